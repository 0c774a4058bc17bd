/*
 * Detects a supported keyboard through a library probe and drives its per-key LEDs through
 * InvkGvLedApi calls. The constructor runs InitializeLib first with false and then with true,
 * sharing one id list between the two calls. It stops at the first pass whose list yields a known
 * keyboard id; otherwise IsSupported and ID stay at false and None. EnableRealTimeProcedure starts
 * or stops real-time mode and SetupColor sends colour rows, and both refuse with code 1 until
 * detection has succeeded.
 */
using System;
using System.Collections.Generic;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Win32;
using Norrano.ULightingEffects.Utilities;
using Norrano.ULightingEffects.Devices.Rules;
using Norrano.ULightingEffects.Metadata;

namespace Norrano.ULightingEffects.Devices.Norrano.Keyboard
{
    public class IxtelioKeyboardDevice : IxtelioGenericPeripheralDevice, IUleInputOutputDevice
    {
        /// <summary>
        /// Returned by both public methods when no keyboard was detected or ID is None, and by
        /// SetupColor also when the colour array is empty.
        /// </summary>
        private const uint ERR_CODE_COMPONENT_NOT_FOUND = 1;

        public IxtelioKeyboardDevice()
        {
            uint uRet = 0;
            IxtelioPeripheralDeviceIds id = IxtelioPeripheralDeviceIds.None;
            List<IxtelioPeripheralDeviceIds> checkRet=null;

            this.ID=IxtelioPeripheralDeviceIds.None;
            this.IsSupported = false;
            this.Type = UleDeviceTypes.Keyboard;

            checkRet = new List<IxtelioPeripheralDeviceIds>();
            // A non-zero library result from the first probe ends construction with the device
            // unsupported, and the second probe is not tried.
            uRet=this.InitializeLib(false,ref checkRet);
            if(0 != uRet)
            {
                return;
            }
            id = FindDevice(checkRet);

            if (IxtelioPeripheralDeviceIds.None != id)
            {
                this.IsSupported = true;
                this.ID = id;
                return;
            }

            // Reached only when the first probe found neither keyboard id; checkRet is passed by
            // ref again, so the second probe works on the same list object.
            uRet = this.InitializeLib(true, ref checkRet);
            if (0 != uRet)
            {
                return;
            }

            // An empty list after the second probe leaves the device unsupported; FindDevice would
            // return None for it anyway.
            if(0==checkRet.Count)
            {
                return;
            }

            id = FindDevice(checkRet);

            if(IxtelioPeripheralDeviceIds.None != id)
            {
                this.IsSupported = true;
                this.ID = id;
            }

        }

        #region Custom Public interface
        public UleMemDeviceVendor Vendor { get; set; }        
        public UleDeviceTypes Type { get; set; }

        public uint EnableRealTimeProcedure(bool bEnable)
        {
            uint uRet = 0;
            int id = 0;

            uRet = ERR_CODE_COMPONENT_NOT_FOUND;
            if (false == this.IsSupported)
            {
                return uRet;
            }

            if (IxtelioPeripheralDeviceIds.None == this.ID)
            {
                return uRet;
            }
            // The enum value itself is passed to the native calls as the device number.
            id = (int)this.ID;

            if (true == bEnable)
            {
                uRet = InvkGvLedApi.GvKKBRealTimeLedStart(id);
            }
            else
            {
                uRet = InvkGvLedApi.GvKKBRealTimeLedStop(id);
            }
            return uRet;
        }

        /// <summary>
        /// Each inner list is sent as row i in list order. Every row is sent, and the first
        /// non-zero per-row result is returned, or 0 when all rows succeed.
        /// </summary>
        public uint SetupColor(List<List<uint>> newKeyboardColorArray)
        {
            uint uRet = 0;
            int id = 0;

            uRet = ERR_CODE_COMPONENT_NOT_FOUND;

            if (false == this.IsSupported)
            {
                return uRet;
            }

            // The list must not be null, because Count is read before any other use.
            if (0 == newKeyboardColorArray.Count)
            {
                return uRet;
            }

            if (IxtelioPeripheralDeviceIds.None == this.ID)
            {
                return uRet;
            }
            id = (int)this.ID;

            uRet = 0;
            for(int i = 0; i < newKeyboardColorArray.Count;i++)
            {
                // Row i goes out with index i, and each row keeps its own length.
                uint[] newArray = newKeyboardColorArray[i].ToArray();
                uint rowRet = InvkGvLedApi.GvKKBRealTimeLedMapping(id, i, newArray);
                // Only the first failure is kept, and later rows are still sent after it; for
                // example, per-row results 0, 5, 7 return 5.
                if (0 == uRet)
                {
                    uRet = rowRet;
                }
            }

            return uRet;
        }
        #endregion Custom Public interface

        #region Private methods
        private IxtelioPeripheralDeviceIds FindDevice(List<IxtelioPeripheralDeviceIds> sourceDeviceIds)
        {
            IxtelioPeripheralDeviceIds iRet=IxtelioPeripheralDeviceIds.None;
            if(0 == sourceDeviceIds.Count)
            {
                return iRet;
            }
            // K7 is checked before K9, so a list holding both ids yields K7.
            if(0<=sourceDeviceIds.IndexOf(IxtelioPeripheralDeviceIds.SELTEVIA_K7_Keyboard))
            {
                iRet = IxtelioPeripheralDeviceIds.SELTEVIA_K7_Keyboard;
            }
            else if(0<=sourceDeviceIds.IndexOf(IxtelioPeripheralDeviceIds.SELTEVIA_K9_Keyboard))
            {
                iRet=IxtelioPeripheralDeviceIds.SELTEVIA_K9_Keyboard;
            }
            else
            {
                iRet=IxtelioPeripheralDeviceIds.None;
            }

            return iRet;
        }
        #endregion Private methods    
    }
}
