using System;
using System.Management;

namespace Norrano.ULightingEffects.Metadata.SPD
{
    // From Root/CIMV2
    internal class WmiPhysicalMemoryArray
    {
        /// <summary>
        /// Read the physical memory array information.
        /// </summary>
        /// <param name="currentPhysicalMemoryArrayInfo">
        /// The return variable called  memory aray information.
        /// </param>
        public static void Read(out WmiPhysicalMemoryArrayInfo currentPhysicalMemoryArrayInfo)
        {
            // Looks only at the first instance returned. Any WMI error leaves the result null, and
            // callers must handle that.
            currentPhysicalMemoryArrayInfo = null;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                // There have only one item.
                foreach(ManagementObject queryObj in searcher.Get())
                {
                    currentPhysicalMemoryArrayInfo = new WmiPhysicalMemoryArrayInfo(queryObj);
                    break;
                }
                    
            }
            catch (Exception)
            {
            }
        }
        
    }

    internal class WmiPhysicalMemoryArrayInfo : System.ICloneable,
                                        System.IEquatable<WmiPhysicalMemoryArrayInfo>
    {
        #region Constructor
        public WmiPhysicalMemoryArrayInfo()
        {
            // Nothing to do.
        }

        /// <summary>
        /// MemoryDevices stays 0 when the property is null or does not parse as UInt16.
        /// </summary>
        public WmiPhysicalMemoryArrayInfo(ManagementObject mo)
        {
            // Some of are used to temp store the value.
            UInt16
                tmpUInt16 = 0;

            // Check the parameter.
            if (mo == null)
                return;

            // Num of Slot
            if (mo.Properties["MemoryDevices"].Value != null)
            {
                if (UInt16.TryParse(mo.Properties["MemoryDevices"].Value.ToString(), out tmpUInt16) == true)
                    MemoryDevices = tmpUInt16;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        ///     Number of physical memory array devices.
        /// </summary>
        public UInt16 MemoryDevices
        {
            get;
            set;
        }
        #endregion

        #region System.ICloneable Member
        public Object Clone()
        {
            return new WmiPhysicalMemoryArrayInfo 
            {
                MemoryDevices = this.MemoryDevices
            };
        }
        #endregion

        #region System.IEquatable<MemoryDeviceBase> Members

        /// <summary>
        /// Compares only MemoryDevices. Passing a null other throws.
        /// </summary>
        public bool Equals(WmiPhysicalMemoryArrayInfo other)
        {
            bool pResult = false;

            if (MemoryDevices != other.MemoryDevices)
                return pResult;

            pResult = true;

            return pResult;
        }

        #endregion

    }
}
