/*
 * Finds the peripheral devices reported by the native GvLed library and keeps their ids in a
 * shared singleton. The constructor asks the library for its version and marks the finder
 * supported only when that call returns 0. Initialize passes a 50-entry unmanaged buffer to
 * GvLedInitial, copies it back, and keeps the nonzero ids defined in IxtelioPeripheralDeviceIds.
 * IsDeviceExist searches that list.
 */
using Norrano.ULightingEffects.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Norrano.ULightingEffects.Devices.Norrano
{
    public class IxtelioFindPeripheralDevice
    {
        #region .ctor

        /// <summary>
        /// Created on first access to Instance and reused afterwards.
        /// </summary>
        private static IxtelioFindPeripheralDevice m_instance;
        public IxtelioFindPeripheralDevice()
        {
            Int32 MajorVer = 0;
            Int32 MinorVer = 0;

            this.IsSupported = false;
            this.SDKVersion = new Version(MajorVer, MinorVer);
            this.DeviceIds = new List<IxtelioPeripheralDeviceIds>();

            try
            {
                if (InvkGvLedApi.GvLedGetVersion(ref MajorVer, ref MinorVer) == 0)
                {
                    this.SDKVersion = new Version(MajorVer, MinorVer);
                    this.IsSupported = true;
                }
            }
            catch  
            {
                this.IsSupported = false;
            }
        }

        #endregion

        #region Instance Property

        public static IxtelioFindPeripheralDevice Instance
        {
            get
            {
                return m_instance ?? (m_instance = new IxtelioFindPeripheralDevice());
            }
        }

        #endregion

        #region IPeripheralDeviceBase Member

        public bool IsSupported
        {
            get;
            set;
        }

        public System.Version SDKVersion
        {
            get;
            protected set;
        }

        public List<IxtelioPeripheralDeviceIds> DeviceIds
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns 1 when unsupported, the library's code when GvLedInitial fails, and 0x136 on an
        /// exception. The id list is cleared first, so a failure or a count of 0 leaves it empty.
        /// </summary>
        public uint Initialize(out Int32 pCurrentDeviceCount)
        {
            uint nRet = 0;
            Int32[] iResult = null;
            IntPtr pDeviceIds = IntPtr.Zero;
            IxtelioPeripheralDeviceIds DeviceId = IxtelioPeripheralDeviceIds.None;
            pCurrentDeviceCount = 0;
            if (this.DeviceIds.Count > 0) this.DeviceIds.Clear();
            if (this.IsSupported == false)
            {
                nRet = 1;
                return nRet;
            }

            try
            {
                // A zero-filled buffer of 50 Int32 values, 200 bytes, is copied to unmanaged
                // memory before the call and back after it; the finally block frees it.
                iResult = new Int32[50];
                pDeviceIds = Marshal.AllocHGlobal(iResult.Count() * Marshal.SizeOf(iResult[0]));
                Marshal.Copy(iResult, 0, pDeviceIds, iResult.Count());

                nRet = InvkGvLedApi.GvLedInitial(ref pCurrentDeviceCount, pDeviceIds, 0);
                if (nRet != 0)
                {
                    return nRet;
                }

                if (pCurrentDeviceCount == 0)
                {
                    return nRet;
                }

                Marshal.Copy(pDeviceIds, iResult, 0, iResult.Count());

                // Only the first pCurrentDeviceCount entries are read; a count above 50 makes
                // iResult[i] throw, which the catch turns into 0x136. Duplicate ids are kept.
                for (int i = 0; i < pCurrentDeviceCount; i++)
                {
                    if (iResult[i] == 0x00) 
                        continue;

                    if(Enum.IsDefined(typeof(IxtelioPeripheralDeviceIds), iResult[i]) == false)
                        continue;

                    DeviceId = (IxtelioPeripheralDeviceIds)iResult[i];
                    if (DeviceId == 0x00) continue;
                    this.DeviceIds.Add(DeviceId);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                nRet = 0x136;
            }
            finally
            {
                if (pDeviceIds != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pDeviceIds);
                }
            }

            return nRet;
        }

        /// <summary>
        /// Searches only the list from the last Initialize, so it returns false before that call or
        /// after a failed one.
        /// </summary>
        public bool IsDeviceExist(IxtelioPeripheralDeviceIds targetDeviceId)
        {
            bool bExist = false;

            if (this.DeviceIds.Count == 0)
            {
                return bExist;
            }

            bExist = (this.DeviceIds.IndexOf(targetDeviceId) >= 0);
            return bExist;
        }

        #endregion
    }
}
