
/*
 * Wraps a Peripherals_UseIT8295 helper that the constructor creates for a PCIe SSD card, with a
 * fixed manufacturer value, 5, false and the given path. bCanControl is taken once from the
 * helper's bIT8295Exist. TurnOff, SetLedEffect and Apply return ERROR_INVALID_OPERATION while it
 * is false; otherwise they forward to the helper.
 */
using Norrano.ULightingEffects.Devices;
using Peripheral_Device = Norrano.ULightingEffects.Devices.UseIT8295.Peripheral_Device;
using Peripheral_Manufacturer = Norrano.ULightingEffects.Devices.UseIT8295.Peripheral_Manufacturer;

namespace LedLib2.LedDevsUseIT8295
{
    public class PCIeMDot2Card
    {
        public const uint ERROR_INVALID_OPERATION = 0x000010DD;
        public const uint ERROR_NOT_SUPPORTED = 0x00000032;
        public const uint ERROR_SUCCESS = 0x00000000;

        private uint MBMcuFWVer = 0;
        /// <summary>
        /// Starts at 0 and is not set anywhere else in this class.
        /// </summary>
        public uint uMcuFwVer { get; private set; }
        public bool bCanControl { get; private set; }
        /// <summary>
        /// Records the manufacturer passed in; the helper is built with its fixed value regardless.
        /// </summary>
        public string sManafacturer { get; private set; }
        
        private Peripherals_UseIT8295 pphIteObj2 = null;
        private string CurrenPath4 = "";

        public PCIeMDot2Card(string _cur_path, string _manufacturer, uint _uMcuOnMBFwVer)
        {
            uMcuFwVer = 0;
            bCanControl = false;
            CurrenPath4 = _cur_path;
            sManafacturer = _manufacturer;
            MBMcuFWVer = _uMcuOnMBFwVer;
            pphIteObj2 = new Peripherals_UseIT8295(Peripheral_Device.PCIe_SSD_Card, Peripheral_Manufacturer.LiteOn, 5, false, _cur_path);
            bCanControl = pphIteObj2.bIT8295Exist;
        }

        public uint TurnOff()
        {
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            return pphIteObj2.TurnOffLed();
        }

        public uint SetLedEffect(Peripheral_LedMode LMode, int R, int G, int B, int Brig, int Speed, bool _bApply = false)
        {
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            // R, G, B, brightness, speed and _bApply are forwarded unchanged; none of them is
            // range-checked here.
            return pphIteObj2.SetLedEffect(LMode, R, G, B, Brig, Speed, _bApply);
        }


        public uint Apply()
        {
            uint b = 0;
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            if (pphIteObj2 != null)
            {
                b = pphIteObj2.Apply();
            }
            return b;
        }


    }//end of class
}//end of namespace
