using Norrano.EnvironmentControl.LowPinCount;

namespace LedLib2.H2Ram
{
    /// <summary>
    /// The ISA bridge's shared-memory window, opened and closed through the LPC decode driver.
    /// </summary>
    public class ISABridgeManagement
    {
        public static ISABridgeManagement Instance { get; } = new ISABridgeManagement();

        public bool ShareMemoryEnabled { get; private set; }

        public bool EnableShareMemory(bool enable, out bool wasEnabled)
        {
            wasEnabled = ShareMemoryEnabled;
            LPCBIOSDecode.CreateInstance(LPCBIOSDecodeDeviceTypes.IT8987).Active(
                enable ? LPCBIOSDecodeAddressActionTypes.DecodeOn : LPCBIOSDecodeAddressActionTypes.DecodeOff);
            ShareMemoryEnabled = enable;
            return true;
        }
    }
}
