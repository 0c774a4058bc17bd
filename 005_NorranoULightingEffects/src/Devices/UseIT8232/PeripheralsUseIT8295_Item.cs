/*
 * Declares device, manufacturer and LED mode codes. Peripheral_Device and Peripheral_LedMode are
 * byte-backed, so each member converts to exactly one byte, while manufacturer codes are plain
 * ints.
 */
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Sdk;

namespace Norrano.ULightingEffects.Devices.UseIT8232
{
    public enum Peripheral_Device : byte
    {
        Unknown_Device = 0x00,
        DDR = 0xCE,
        PCIe_SSD_Card = 0xCC,
    }

    public enum Peripheral_Manufacturer
    {
        Unknown_Manufacturer = 0,
        TeamGroup = 1,
        LiteOn = 2,
        VColor = 3,
        Norrano = 4
    }

    /// <summary>
    /// Codes 0x01 to 0x07 and 0x64 to 0x68 name modes; KeepCurrentMode takes 0xFF, the top of the
    /// byte range.
    /// </summary>
    public enum Peripheral_LedMode : byte
    {
        Null = 0x00,
        Static = 0x01,
        Pulse = 0x02,
        Flash = 0x03,
        ColorCycle = 0x04,
        Meteor = 0x05,
        Wave = 0x06,
        Ripple = 0x07,
        DFlash = 0x64,
        Breath_Wave = 0x65,
        Meteor_Mono = 0x66,
        Ripple_Mono = 0x67,
        Breath_Wave_V2 = 0x68,
        KeepCurrentMode = 0xFF,
    }

}
