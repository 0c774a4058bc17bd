/*
 * Numbers the condition sources from None = 0 to TimeState = 8, and three memory states starting
 * at Normal = 0.
 */
namespace LedLib2.condition
{
    public enum ConditionMode
    {
        None,
        CpuUsage,
        CpuTemp,
        SysTemp,
        CpuFanSpeed,
        LanSpeed,
        MemoryState,
        SataState,
        TimeState,
    }

    public enum MEMORY_STATE
    {
        Normal = 0,
        Overclock,
        XmpOn
    }
}
