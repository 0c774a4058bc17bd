using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;

namespace Norrano.ULightingEffects.Metadata.SPD
{
    /// <summary>
    /// Win32_PhysicalMemory WMI Class
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa394347(v=vs.85).aspx
    /// 
    /// http://www.codeproject.com/Articles/21258/Hardware-Information-Using-WMI-NET-C
    /// </summary>
    [Serializable]
    public class WmiPhysicalMemoryInfo : System.ICloneable, 
                                        System.IEquatable<WmiPhysicalMemoryInfo>
    {
        #region Constructor

        public WmiPhysicalMemoryInfo()
        {
            // Nothing to do.
        }

        public WmiPhysicalMemoryInfo(ManagementObject mo)
        {
            // Some of are used to temp store the value.
            UInt64
                tmpUInt64 = 0;
            UInt32
                tmpUInt32 = 0;

            // Check the parameter.
            if (mo == null)
                return;

            // Value in bytes for the physical memory
            if (mo.Properties["Capacity"].Value != null)
            {
                // Fields whose WMI value is null or does not parse keep their defaults: 0, null or
                // Unknown.
                if (UInt64.TryParse(mo.Properties["Capacity"].Value.ToString(), out tmpUInt64) == true)
                    Capacity = tmpUInt64;
            }

            // Configured speed of the physical memory, in megatransfers per second (MT/s)
            if (mo.Properties["ConfiguredClockSpeed"].Value != null)
            {
                if (UInt32.TryParse(mo.Properties["ConfiguredClockSpeed"].Value.ToString(), out tmpUInt32) == true)
                    ConfiguredClockSpeed = tmpUInt32;
            }

            // Name of the physical memory manufacturer
            if (mo.Properties["Manufacturer"].Value != null)
                Manufacturer = mo.Properties["Manufacturer"].Value.ToString();

            // Serial number of the physical memory
            if (mo.Properties["SerialNumber"].Value != null)
                SerialNumber = mo.Properties["SerialNumber"].Value.ToString();

            if (mo.Properties["SMBIOSMemoryType"].Value != null)
            {
                // The raw number is cast to the enum without any range check, so values with no
                // named member are still stored.
                if (UInt32.TryParse(mo.Properties["SMBIOSMemoryType"].Value.ToString(), out tmpUInt32) == true)
                    SMBIOSMemoryType = (SMBIOSMemoryTypes)tmpUInt32;
            }

            // Maximum speed of the physical memory, in nanoseconds
            if (mo.Properties["Speed"].Value != null)
            {
                if (UInt32.TryParse(mo.Properties["Speed"].Value.ToString(), out tmpUInt32) == true)
                    Speed = tmpUInt32;
            }

            if (mo.Properties["DeviceLocator"].Value != null)
            {
                DeviceLocator = mo.Properties["DeviceLocator"].Value.ToString();
            }

            if (mo.Properties["PartNumber"].Value != null)
            {
                PartNumber = mo.Properties["PartNumber"].Value.ToString();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Convert the DeviceLocator value on the Memory SPD to value of address.
        /// </summary>
        /// <param name="sourceDeviceLocatorTable">
        ///     The source of DeviceLocator value.
        /// </param>
        /// <param name="destinationSpdAddressTable">
        ///     The destination of the address.
        /// </param>
        public static void ToAddress(List<string> sourceDeviceLocatorTable, ref List<UInt16> destinationSpdAddressTable)
        {
            UInt16 
                address = 0;
            WmiPhysicalMemoryArrayInfo
                currentPhysicalMemoryArrayInfo = null;


            // Check for parameter
            if (destinationSpdAddressTable == null)
                return;

            if (destinationSpdAddressTable.Count > 0)
                destinationSpdAddressTable.Clear();

            if (sourceDeviceLocatorTable == null || sourceDeviceLocatorTable.Count == 0)
                return;

            for (int index = 0; index < sourceDeviceLocatorTable.Count; index++)
            {
                address = InnerToAddress(sourceDeviceLocatorTable[index]);
                if (address != 0)
                    destinationSpdAddressTable.Add(address);
            }
            
            // Some of memory device does not found the device locator, for example:
            // Kingston's ddr3 2x16=32G, this mark ddlc1 ddlc2 rather than driver locator 1 and 2 to SPD DUMP.PV.XML or SPD Dump.zip.
            // To resovle these this problem, should use the GetMemoryArray for retrive total item number of the memory.
            // Check the destinationSpdAddressTable is empty?
            if (destinationSpdAddressTable.Count > 0)
                return;

            // To retrive the total memory device memory.
            WmiPhysicalMemoryArray.Read(out currentPhysicalMemoryArrayInfo);
            if (currentPhysicalMemoryArrayInfo != null &&
                currentPhysicalMemoryArrayInfo.MemoryDevices > 0)
            {
                // These memory device information must create manually.
                address = 0xA0;
                for (int memoryDeviceIndex = 0; memoryDeviceIndex < currentPhysicalMemoryArrayInfo.MemoryDevices; memoryDeviceIndex++)
                {
                    if (memoryDeviceIndex > 0)
                        address += 0x02;
                    
                    destinationSpdAddressTable.Add(address);
                }
            }
        }

        /// <summary>
        ///		Change the SMBIOS memory type to strind type value.
        /// </summary>
        /// <param name="newSMBIOSMemoryType">
        ///     SMBIOSMemoryType
        /// </param>
        /// <returns>memoryType
        ///     MemoryType of text.
        /// </returns>
        public static string MemoryTypeToString(UInt32 newSMBIOSMemoryType)
        {
            // Codes not listed here, including 0 for unknown, also come back as "DDR".
            string memoryType = "DDR";
            switch (newSMBIOSMemoryType)
            {
                case 0x12:
                    memoryType = "DDR";
                    break;
                case 0x13:
                case 0x14:
                    memoryType = "DDR 2";
                    break;
                case 0x18:
                    memoryType = "DDR 3";
                    break;
                case 0x1A:
                case 0x1E:
                    memoryType = "DDR 4";
                    break;
                case (0x22):
                case (0x23):
                    memoryType = "DDR 5";
                    break;
            }

            return memoryType;
        }

        /// <summary>
        ///     Change the capacity to string type value feature MByte.
        /// </summary>
        /// <param name="newCapacity">
        ///     The capacity value for convert.
        /// </param>
        public static string CapacityToString(UInt64 newCapacity)
        {
            // Zero gives "0 GBytes" even though nonzero values are shown in MBytes. The division
            // rounds down: 1610612736 bytes gives "1536 MBytes".
            string capacityMByte = @"0 GBytes";
            const string
                format = @"{0} MBytes";
            UInt64
                mByteValue = 0;

            if (newCapacity > 0)
            {
                mByteValue = newCapacity / (1024 * 1024);
                capacityMByte = string.Format(format, mByteValue);
            }

            return capacityMByte;
        }
        #endregion

        #region Properties

        ///     <summary>
        /// 		Value in bytes for the physical memory
        ///     </summary>
        public UInt64 Capacity
        {
            get;
            set;
        }
        ///     <summary>
        /// 		Configured speed of the physical memory, in megatransfers per second (MT/s)
        ///     </summary>
        public UInt32 ConfiguredClockSpeed
        {
            get;
            set;
        }
        ///     <summary>
        /// 		Name of the physical memory manufacturer
        ///     </summary>
        public string Manufacturer
        {
            get;
            set;
        }
        ///     <summary>
        /// 		Serial number of the physical memory
        ///     </summary>
        public string SerialNumber
        {
            get;
            set;
        }
        /// <summary>
        /// The memory type of the physical memory, as defined by the SMBIOS specification.
        /// </summary>
        public SMBIOSMemoryTypes SMBIOSMemoryType
        {
            get;
            set;
        }
        /// <summary>
        /// Maximum speed of the physical memory, in nanoseconds
        /// </summary>
        public UInt32 Speed
        {
            get;
            set;
        }
        /// <summary>
        /// Parameter for locate the position of Memory device.
        /// </summary>
        public string DeviceLocator
        {
            get;
            set;
        }
        /// <summary>
        /// Part number of the physical memory
        /// </summary>
        public string PartNumber
        {
            get;
            set;
        }
        #endregion

        #region System.ICloneable Member

        /// <summary>
        /// DeviceLocator and PartNumber are not copied, yet Equals compares DeviceLocator, so a
        /// clone need not equal its source.
        /// </summary>
        public Object Clone()
        {
            return new WmiPhysicalMemoryInfo
            {
                Capacity = this.Capacity,
                ConfiguredClockSpeed = this.ConfiguredClockSpeed,
                Manufacturer = this.Manufacturer,
                SerialNumber = this.SerialNumber,
                SMBIOSMemoryType = this.SMBIOSMemoryType,
                Speed = this.Speed
            };
        }
        #endregion

        #region System.IEquatable<BackupMemoryInfo> Members

        /// <summary>
        /// Text fields are compared ignoring case under en-US rules. PartNumber is not compared.
        /// Passing a null other throws.
        /// </summary>
        public bool Equals(WmiPhysicalMemoryInfo other)
        {
            bool pResult = false;
            CultureInfo ci = new CultureInfo("en-US");

            if (Capacity != other.Capacity)
                return pResult;

            if (ConfiguredClockSpeed != other.ConfiguredClockSpeed)
                return pResult;

            if (SMBIOSMemoryType != other.SMBIOSMemoryType)
                return pResult;

            if (Speed != other.Speed)
                return pResult;

            if (string.Compare(Manufacturer, other.Manufacturer, true, ci) != 0)
                return pResult;

            if (string.Compare(SerialNumber, other.SerialNumber, true, ci) != 0)
                return pResult;

            if (string.Compare(DeviceLocator, other.DeviceLocator, true, ci) != 0)
                return pResult;

            pResult = true;

            return pResult;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Only a match after index 0 counts, so a locator that begins with "-A1" gives 0. A1 is
        /// tested first, so text that holds both "-A1" and "-B2" gives 0xA0.
        /// </summary>
        private static UInt16 InnerToAddress(string deviceLocatorText)
        {
            UInt16 address = 0;


            if (string.IsNullOrEmpty(deviceLocatorText) == true ||
                string.IsNullOrWhiteSpace(deviceLocatorText) == true)
                return address;

            if (deviceLocatorText.IndexOf("-A1") > 0)
            {
                address = 0xA0;
                return address;
            }
            else if (deviceLocatorText.IndexOf("-A2") > 0)
            {
                address = 0xA2;
                return address;
            }
            else if (deviceLocatorText.IndexOf("-B1") > 0)
            {
                address = 0xA4;
                return address;
            }
            else if (deviceLocatorText.IndexOf("-B2") > 0)
            {
                address = 0xA6;
                return address;
            }

            return address;
        }
        #endregion
    }
}
