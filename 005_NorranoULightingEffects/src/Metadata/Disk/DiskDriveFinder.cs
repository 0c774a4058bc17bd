/*
 * Lists the physical disk drives that WMI reports in Win32_DiskDrive. It then narrows them to the
 * drives named in RGBSSDSupported.xml whose MCU vendor is among the requested flags. The
 * vendor-filtered Find first runs the WMI Find to get raw drives, then loads the supported list,
 * then matches each drive model by substring through DiskDriveBriefInfo.IndexOf. Callers pass in
 * their own list, which both methods clear and refill. The shared Instance is created lazily on
 * first access.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Norrano.ULightingEffects.Metadata.Disk
{
    public class DiskDriveFinder
    {
        private static DiskDriveFinder m_instance;
        /// <summary>
        /// Only a file name; the vendor-filtered Find resolves it against the current working
        /// directory through MetadataAssistant.
        /// </summary>
        private const string TXT_XML_FILE_NAME = "RGBSSDSupported.xml";

        #region Constructor/Destructor
        public DiskDriveFinder()
        {
            // Nothing to do.
        }
        #endregion

        #region Properties

        public static DiskDriveFinder Instance
        {
            get
            {
                // The instance is created on first access. The constructor is public, so separate
                // instances can still be made.
                return m_instance ?? (m_instance = new DiskDriveFinder());
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Clears the caller's list and adds one DiskDriveInfo per drive. A null list is left
        /// untouched. Any exception during the query stops the loop, so the list keeps the drives
        /// added before the failure.
        /// </summary>
        public void Find(ref List<DiskDriveInfo> pDiskDriveInfos)
        {
            // Check for parameter
            if (pDiskDriveInfos == null)
                return;

            if (pDiskDriveInfos.Count > 0)
                pDiskDriveInfos.Clear();

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskDrive");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    DiskDriveInfo pDiskDriveInfo = new DiskDriveInfo();

                    // Convert.ToString gives an empty string for a missing (null) property, and
                    // Convert.ToInt32 gives 0, so absent WMI values do not throw here.
                    pDiskDriveInfo.DeviceID = Convert.ToString(queryObj["DeviceID"]);
                    pDiskDriveInfo.FirmwareRevision = Convert.ToString(queryObj["FirmwareRevision"]);
                    pDiskDriveInfo.Index = Convert.ToInt32(queryObj["Index"]);
                    pDiskDriveInfo.Model = Convert.ToString(queryObj["Model"]);
                    pDiskDriveInfo.Name = Convert.ToString(queryObj["Name"]);
                    pDiskDriveInfo.SerialNumber = Convert.ToString(queryObj["SerialNumber"]);
                    pDiskDriveInfo.Size = Convert.ToString(queryObj["Size"]);
                    pDiskDriveInfo.Status = Convert.ToString(queryObj["Status"]);

                    pDiskDriveInfos.Add(pDiskDriveInfo);
                }
            }
            catch (Exception)
            {
                // Nothing to do.
            }
        }

        public void Find(McuVendors targetMcuVendor, ref List<DiskDriveBriefInfo> supportedDiskDeviceInfos)
        {
            List<DiskDriveBriefInfo>
                SupportedDiskDriveBriefInfos = null;
            List<DiskDriveInfo>
                nativedDiskDriveInfos = null;
            int
                findModel = 0;

            // Check for parameter.
            if (supportedDiskDeviceInfos == null)
                return;
            
            // The output is cleared before any early return, so every exit path after the null
            // check leaves the caller with an empty list or only matched entries.
            if (supportedDiskDeviceInfos.Count > 0)
                supportedDiskDeviceInfos.Clear();

            // An Unknown vendor request yields an empty result without querying WMI or the XML
            // file.
            if (targetMcuVendor == McuVendors.Unknown)
                return;

            nativedDiskDriveInfos = new List<DiskDriveInfo>();
            Find(ref nativedDiskDriveInfos);
            // If information is empty, this's means that did not find any information feature 
            // the support Disk Device on the system, so just return immediately.
            if (nativedDiskDriveInfos.Count == 0)
                return;


            // To reading the RGBSSDSupported.xml feature the GenericConfigurationFile's class member function Read.
            Xml.GenericConfigurationFile<List<DiskDriveBriefInfo>> writer =
                              new Xml.GenericConfigurationFile<List<DiskDriveBriefInfo>>(MetadataAssistant.GetCurrentWorkingDirectory(TXT_XML_FILE_NAME));

            SupportedDiskDriveBriefInfos = new List<DiskDriveBriefInfo>();
            // If the XML cannot be read or lists no models, nothing is matched and the output
            // stays empty.
            if (writer.Read(ref SupportedDiskDriveBriefInfos) == false ||
                SupportedDiskDriveBriefInfos.Count == 0)
                return;

            foreach (DiskDriveInfo item in nativedDiskDriveInfos)
            {
                // Drives with a blank model are skipped before lookup.
                if (string.IsNullOrEmpty(item.Model) || string.IsNullOrWhiteSpace(item.Model))
                    continue;

                // The first matching entry wins, so the order of entries in the XML decides which
                // one applies when several model strings are contained in the same drive model.
                findModel = DiskDriveBriefInfo.IndexOf(item.Model, SupportedDiskDriveBriefInfos);
                if (findModel == -1)
                    continue;
                
                // HasFlag is true when every bit of the entry's vendor value is set in
                // targetMcuVendor. An entry whose vendor value is zero therefore passes for any
                // target. A clone is added per matching drive, so two identical drives produce two
                // independent entries.
                if (targetMcuVendor.HasFlag(SupportedDiskDriveBriefInfos[findModel].MCUVendor) == true)
                    supportedDiskDeviceInfos.Add((DiskDriveBriefInfo)SupportedDiskDriveBriefInfos[findModel].Clone());
            }
        }

        /// <summary>
        /// Builds a two-entry list in the same format the vendor-filtered Find reads back and
        /// writes it to the given path. Returns the writer's success flag.
        /// </summary>
        private bool TestWriteInfo2File(string xmlFilePath)
        {
            List<DiskDriveBriefInfo>
                SupportedDiskDriveBriefInfos = new List<DiskDriveBriefInfo>();

            Xml.GenericConfigurationFile<List<DiskDriveBriefInfo>> writer =
                                new Xml.GenericConfigurationFile<List<DiskDriveBriefInfo>>(xmlFilePath);

            SupportedDiskDriveBriefInfos.Add(new DiskDriveBriefInfo {
                Model = "Netac NVMe SSD 512GB",
                MCUVendor = McuVendors.ENE,
                MediaType = DiskDriveTypes.SSDModuleM2
            });
            SupportedDiskDriveBriefInfos.Add(new DiskDriveBriefInfo {
                Model = "PLEXTOR PX-512M10PY",
                MCUVendor = McuVendors.ENE,
                MediaType = DiskDriveTypes.PCIeSSDModule
            });

            return writer.Write(SupportedDiskDriveBriefInfos);
        }

        #endregion
    }
}
