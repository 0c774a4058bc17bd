using System;

namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    /// <summary>
    /// Here 0x00 means keep the current mode, unlike Peripheral_LedMode, where 0x00 means off.
    /// </summary>
    internal enum KingstonLedMode
    {
        Unknown     = -1,
        KeepCurrentMode = 0x00,
        Off         = 0x01,
        Running     = 0x02, // Running LED (Reserved)
        Breath      = 0x03, //Breath Light 
        ColorCycle      = 0x04,//Color Cycling
        Rainbow      = 0x05,//Rainbow (Reserved)
        Blink      = 0x06,//Blink 
        DBlink     = 0x07,//Double Blink
        Meteor     = 0x08,//Meteor (Reserved)
        Static = 0x09,//Static LED
    }
}
