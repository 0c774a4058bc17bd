/*
 * Reads BIOS and baseboard identification through WMI queries in root\CIMV2. Two static searchers
 * are shared by all instances; each static property runs its query again and returns one property
 * of the first result as a string. It returns an empty string when there is no result or anything
 * throws. The constructor copies all four values into instance fields, so creating a WMI object
 * runs the BIOS query twice and the baseboard query twice, and the fields do not change
 * afterwards.
 */
using System;
using System.Management;

namespace CalbeVex
{
    public class WMI
    {
        static ManagementObjectSearcher searcher_BIOS = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
        static ManagementObjectSearcher searcher_BaseBoard = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
        public string BIOSVersion;
        public string BIOS_Manufacturer;
        public string Base_board_Manufacturer;
        public string Product;
        public WMI()
        {
            BIOSVersion = mBIOSVersion;
            BIOS_Manufacturer = mBIOS_Manufacturer;
            Base_board_Manufacturer = mBase_board_Manufacturer;
            Product=mProduct;
        }
        public static string mBIOSVersion
        {
            get
            {
                try
                {
                    // Returns from inside the loop, so only the first instance is read; a null
                    // property value makes ToString throw, which also yields an empty string.
                    foreach (ManagementObject BaseObject in searcher_BIOS.Get())
                    {
                        return BaseObject["SMBIOSBIOSVersion"].ToString();

                    }
                    return "";
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        public static string mBIOS_Manufacturer
        {
            get
            {
                try
                {
                    foreach (ManagementObject BaseObject in searcher_BIOS.Get())
                    {
                        return BaseObject["Manufacturer"].ToString();

                    }
                    return "";
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        public static string mBase_board_Manufacturer
        {
            get
            {
                try
                {
                    foreach (ManagementObject BaseObject in searcher_BaseBoard.Get())
                    {
                        return BaseObject["Manufacturer"].ToString();

                    }
                    return "";
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        public static string mProduct
        {
            get
            {
                try
                {
                    foreach (ManagementObject BaseObject in searcher_BaseBoard.Get())
                    {
                        return BaseObject["Product"].ToString();

                    }
                    return "";
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
    }
}
