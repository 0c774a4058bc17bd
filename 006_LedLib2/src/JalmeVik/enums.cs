// Enums of LedLib2.JalmeVik with the members its callers use.
namespace LedLib2.JalmeVik
{
    /// <summary>
    /// AIO cooler / ATC800 panel patterns.
    /// </summary>
    public enum ATC800_Pattern
    {
        TYPE_ATC800_CONSISTENT,
        TYPE_ATC800_PULSING,
        TYPE_ATC800_FLASH,
        TYPE_ATC800_DUAL_FLASH,
        TYPE_ATC800_CYCLINGS,
        TYPE_ATC800_COLOR_SHIFT,
        TYPE_ATC800_GRADIENT,
        TYPE_ATC800_WAVE,
        TYPE_ATC800_RAINBOW_LOOP,
        TYPE_ATC800_3_COLOR_CYCLINGS,
        TYPE_ATC800_RADIATE,
        TYPE_AIOV2_SPIN,
        TYPE_AIOV2_SWITCH,
        TYPE_AIOV2H_AORURA,
        TYPE_AIOV2H_COUNTER_CLOCK_WISE,
        TYPE_AIOV2H_CPU_TEMPA,
        TYPE_AIOV2H_CPU_TEMPB,
        TYPE_AIOV2H_LEGO
    }

    /// <summary>
    /// AC700G case patterns.
    /// </summary>
    public enum AC700G_Pattern
    {
        TYPE_AC700G_CONSISTENT,
        TYPE_AC700G_PULSING,
        TYPE_AC700G_FLASH,
        TYPE_AC700G_DUAL_FLASH,
        TYPE_AC700G_CYCLINGS,
        TYPE_AC700G_COLOR_SHIFT,
        TYPE_AC700G_GRADIENT,
        TYPE_AC700G_3_WAVE,
        TYPE_AC700G_7_WAVE
    }
}
