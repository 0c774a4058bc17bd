// Stand-in for the LPC BIOS-decode driver (LPCBIOSDecode), not the real driver. It opens and closes
// the board's LPC decode windows around BIOS/SIO access; here it only keeps which decoder the run
// or test says the board uses (Usage) and every action asked of it (Actions).
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.LowPinCount
{
    public enum LPCBIOSDecodeUsages
    {
        None = 0,
        OEM_H2R_Device = 1,
        BIOS_SMBIOS_Device = 2
    }

    public enum LPCBIOSDecodeDeviceTypes
    {
        None,
        IT8987,
        DecodeGPIO,
        DecodeCGPIO,
        NuvotonLPCIO,
        FintekLPCEIO
    }

    public enum LPCBIOSDecodeAddressActionTypes
    {
        DecodeOff,
        DecodeOn,
        H2RAction,
        EFlashAction
    }

    public class LPCBIOSDecode
    {
        /// <summary>Which decode path the board uses; set by the run or test.</summary>
        public static LPCBIOSDecodeUsages Usage = LPCBIOSDecodeUsages.None;
        /// <summary>"device action" for every Active call, in order.</summary>
        public static readonly List<string> Actions = new List<string>();

        public LPCBIOSDecodeDeviceTypes DeviceType { get; private set; }
        public bool DecodeActive { get; private set; }

        public static void Find(out LPCBIOSDecodeUsages usage)
        {
            usage = Usage;
        }

        public static LPCBIOSDecode CreateInstance(LPCBIOSDecodeDeviceTypes type)
        {
            return new LPCBIOSDecode { DeviceType = type };
        }

        public void Active(LPCBIOSDecodeAddressActionTypes action)
        {
            DecodeActive = action != LPCBIOSDecodeAddressActionTypes.DecodeOff;
            lock (Actions) Actions.Add(DeviceType + " " + action);
        }
    }
}
