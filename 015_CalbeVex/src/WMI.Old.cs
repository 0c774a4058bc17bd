/*
 * Reads BIOS and motherboard identification through WMI. Two static searchers query Win32_BIOS and
 * Win32_BaseBoard in root\CIMV2. Each static property runs its query again and returns one
 * property of the first object found. It returns "" when no object comes back or anything throws,
 * including a null property value. The constructor stores four values in public fields, which
 * costs four WMI queries per instance.
 */
using System;
using System.Management;

namespace CalbeVex
{
    public class WMI
    {
        /// <summary>
        /// Created once and shared by all instances; each property call runs Get() again rather
        /// than caching results.
        /// </summary>
        private static ManagementObjectSearcher searcher_BIOS = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
        private static ManagementObjectSearcher searcher_BaseBoard = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
        public string BIOSVersion;
        public string BIOS_Manufacturer;
        public string Base_board_Manufacturer;
        public string Product;

        /// <summary>
        /// Each assignment runs a separate query; the fields are not refreshed afterwards.
        /// </summary>
        public WMI()
        {
            BIOSVersion = mBIOSVersion;
            BIOS_Manufacturer = mBIOS_Manufacturer;
            Base_board_Manufacturer = mBase_board_Manufacturer;
            Product = mProduct;
        }

        public static string mBIOSVersion
        {
            get
            {
                try
                {
                    foreach (ManagementObject mo in searcher_BIOS.Get())
                    {
                        // Returns from inside the loop, so only the first BIOS object is read even
                        // if several exist.
                        return mo["SMBIOSBIOSVersion"].ToString();
                    }
                }
                catch (Exception)
                {
                    // A query failure or a null SMBIOSBIOSVersion, whose ToString throws, both
                    // give an empty string.
                    return "";
                }
                // Reached only when the query returns no objects.
                return "";
            }
        }

        public static string mBIOS_Manufacturer
        {
            get
            {
                try
                {
                    foreach (ManagementObject mo in searcher_BIOS.Get())
                    {
                        return mo["Manufacturer"].ToString();
                    }
                }
                catch (Exception)
                {
                    return "";
                }
                return "";
            }
        }

        public static string mBase_board_Manufacturer
        {
            get
            {
                try
                {
                    // Uses the baseboard searcher; on a machine reporting several boards only the
                    // first is read.
                    foreach (ManagementObject mo in searcher_BaseBoard.Get())
                    {
                        return mo["Manufacturer"].ToString();
                    }
                }
                catch (Exception)
                {
                    return "";
                }
                return "";
            }
        }

        public static string mProduct
        {
            get
            {
                try
                {
                    foreach (ManagementObject mo in searcher_BaseBoard.Get())
                    {
                        // Board model name from the first Win32_BaseBoard object; "" when absent
                        // or on error.
                        return mo["Product"].ToString();
                    }
                }
                catch (Exception)
                {
                    return "";
                }
                return "";
            }
        }
    }
}
