/*
 * Byte codes for peripheral LED effects; ConverToPeripheral_LedMode in both DDR device classes
 * chooses among them.
 */
namespace Norrano.ULightingEffects.Devices
{
    public enum Peripheral_LedMode : byte
    {
        Null            = 0x00,
        Static          = 0x01,
        Pulse           = 0x02,
        Flash           = 0x03,
        ColorCycle      = 0x04,
        Meteor          = 0x05,
        Wave            = 0x06,
        Ripple          = 0x07,
                
        /// <summary>
        /// Codes from 0x64 upward form a second block after the basic effects 0x01 to 0x07.
        /// </summary>
        DFlash          = 0x64,
        Breath_Wave     = 0x65,
        Meteor_Mono     = 0x66,
        Ripple_Mono     = 0x67,
        Breath_Wave_V2  = 0x68,
        // Firmware 19 and later: the mono and cycling forms the controller runs itself.
        Breath_Mono     = 0x69,
        Meteor_CyclingMono = 0x6A,
        Ripple_Cycling  = 0x6B,

        /// <summary>
        /// Off shares 0x00 with Null, and Default shares 0xFF with KeepCurrentMode, so each pair
        /// compares equal.
        /// </summary>
        Off             = Null,
        Default         = 0xFF,
                
        KeepCurrentMode = 0xFF
    }
}
