/*
 * Holds common state for peripheral devices backed by the shared IxtelioFindPeripheralDevice
 * finder. The constructor copies the finder's SDK version when supported but leaves IsSupported
 * false either way. InitializeLib reruns device discovery when forced or when no ids are cached,
 * then copies the finder's ids into the caller's list.
 */
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Utilities;
using System;
using System.Collections.Generic;

namespace Norrano.ULightingEffects.Devices.Norrano
{
    public class IxtelioGenericPeripheralDevice
    {
        #region .ctor

        public IxtelioGenericPeripheralDevice()
            : base()
        {
            IxtelioFindPeripheralDevice finder = null;
            this.IsSupported = false;
            this.SDKVersion = new Version(0, 0);
            this.ID = IxtelioPeripheralDeviceIds.None;

            finder = IxtelioFindPeripheralDevice.Instance;
            if (!finder.IsSupported) return;
            this.SDKVersion = finder.SDKVersion;

            this.IsSupported = false;
        }

        #endregion

        #region Member

        public bool IsSupported
        {
            get;
            set;
        }

        public Version SDKVersion
        {
            get;
            protected set;
        }

        public IxtelioPeripheralDeviceIds ID
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns 1 if the finder is unsupported, the finder's code if discovery fails, 2 if
        /// discovery finds no device, and 0 otherwise. The caller's list is appended to without
        /// being cleared, so reusing one list repeats ids.
        /// </summary>
        protected uint InitializeLib(Boolean bForceInit, ref List<IxtelioPeripheralDeviceIds> pCurrentDeviceIds)
        {
            uint nRet = 0;
            IxtelioFindPeripheralDevice finder = null;
            Int32 pCurrentDeviceCount = 0;

            finder = IxtelioFindPeripheralDevice.Instance;

            // Default is error return because it has aleady init by Main UI.
            nRet = 1;
            if (!finder.IsSupported) return nRet;

            if (bForceInit == true || finder.DeviceIds.Count == 0)
            {
                // Re-Init, that means peripheral device has be plug or un-plug.
                nRet = finder.Initialize(out pCurrentDeviceCount);

                if (nRet != 0) return nRet;


                if (pCurrentDeviceCount == 0)
                {
                    // It is no control device found, return error.
                    nRet = 2;
                    return nRet;
                }
            }

            for (int i = 0; i < finder.DeviceIds.Count; i++)
            {
                pCurrentDeviceIds.Add(finder.DeviceIds[i]);
            }

            nRet = 0;
            return nRet;
        }

        #endregion
    }
}
