/*
 * Byte codes that select LED strip 0 or strip 1.
 */
namespace Norrano.ULightingEffects.IT8297
{
    public enum LED_Strip : byte
    {
        Strip_0 = 0x58,
        Strip_1 = 0x59,
    };
}
