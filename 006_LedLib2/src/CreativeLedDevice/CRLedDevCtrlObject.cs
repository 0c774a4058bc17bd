using System;

namespace LedLib2.CreativeLedDevice
{
    /// <summary>
    /// K08 keyboard and M04 mouse through the CRtive driver (InvkCRtive). A device that answers
    /// SetControlDevice is connected; conntState has bit 0 for K08 and bit 1 for M04.
    /// </summary>
    public class CRLedDevCtrlObject
    {
        public uint cr_ldevConnectState { get; private set; }
        public bool DEV_K08_CanControl { get; private set; }
        public bool DEV_M04_CanControl { get; private set; }

        public event EventHandler<CrLDevConntNotifydEventArgs> CrLDevConntNotify;

        public CRLedDevCtrlObject()
        {
            try
            {
                DEV_K08_CanControl = InvkCRtive.SetControlDevice((int)CR_LED_Device.DEV_K08) == 1;
                DEV_M04_CanControl = InvkCRtive.SetControlDevice((int)CR_LED_Device.DEV_M04) == 1;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex822]: CRLedDevCtrlObject(), " + ex.Message, true);
            }
            cr_ldevConnectState = (DEV_K08_CanControl ? 1u : 0u) | (DEV_M04_CanControl ? 2u : 0u);
            if (cr_ldevConnectState != 0)
            {
                CrLDevConntNotify?.Invoke(this, new CrLDevConntNotifydEventArgs { conntState = cr_ldevConnectState });
            }
        }

        public bool CRDevsConnected()
        {
            return cr_ldevConnectState != 0;
        }

        /// <summary>
        /// bSetColor false sends black with the mode; cycle_time is the effect period in ms.
        /// </summary>
        public bool SetLedMode(CR_LED_Device dev, CR_LED_Mode mode, uint _color, bool bSetColor, uint cycle_time)
        {
            if ((dev == CR_LED_Device.DEV_K08 && !DEV_K08_CanControl) || (dev == CR_LED_Device.DEV_M04 && !DEV_M04_CanControl))
            {
                return false;
            }
            try
            {
                return InvkCRtive.SetMode((int)dev, (int)mode, bSetColor ? _color & 0xFFFFFF : 0, cycle_time) == 1;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex823]: CRLedDevCtrlObject.SetLedMode(), " + ex.Message, true);
                return false;
            }
        }

        public void TurnOffAll()
        {
            SetLedMode(CR_LED_Device.DEV_K08, CR_LED_Mode.Still, 0, false, 0);
            SetLedMode(CR_LED_Device.DEV_M04, CR_LED_Mode.Still, 0, false, 0);
        }
    }
}
