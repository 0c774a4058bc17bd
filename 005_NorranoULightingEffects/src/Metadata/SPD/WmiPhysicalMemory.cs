/*
 * Reads every Win32_PhysicalMemory module once, in the constructor, and wraps each one in a
 * WmiPhysicalMemoryInfo. From that list it sets MemoryType and IsMixed, so both reflect the
 * modules present when the instance was built. Later changes need a new instance, and the shared
 * Instance is created only once. IsManufacture checks the same cached list against a known vendor
 * name.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Norrano.ULightingEffects.Metadata.SPD
{
    public class WmiPhysicalMemory
    {
        private static WmiPhysicalMemory m_instance;

        private List<WmiPhysicalMemoryInfo> m_memoryDeviceInfos;

        #region Constructor/Destructor
        public WmiPhysicalMemory()
        {
            m_memoryDeviceInfos = new List<WmiPhysicalMemoryInfo>();

            MemoryType = SMBIOSMemoryTypes.Unknown;
            IsMixed = false;

            // Query failures are swallowed. The finally block still derives MemoryType and IsMixed
            // from whatever modules were added before the failure.
            try
            {
                RetrieveWmiInfo(ref m_memoryDeviceInfos);
            }
            catch (Exception)
            {
                // Nothing to do.
            }
            finally
            {
                if (m_memoryDeviceInfos.Count > 0)
                {
                    // Only the first module decides MemoryType; the other modules are not checked
                    // for a different type.
                    MemoryType = m_memoryDeviceInfos[0].SMBIOSMemoryType;
                    IsMixed = CheckMix(m_memoryDeviceInfos);
                }
            }
        }
        #endregion

        #region Properties
        public static WmiPhysicalMemory Instance
        {
            get
            {
                return m_instance ?? (m_instance = new WmiPhysicalMemory());
            }
        }

        public SMBIOSMemoryTypes MemoryType
        {
            get;
            set;
        }

        public List<WmiPhysicalMemoryInfo> Infos
        {
            // Returns the internal list itself, so callers that modify it change what
            // IsManufacture and later readers see.
            get
            {
                return m_memoryDeviceInfos;
            }
        }

        public bool IsMixed
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// To check the group is single manufacture?
        /// </summary>
        /// <param name="targetManufacture">
        /// The targeted manufacture text.
        /// </param>
        /// <returns>
        /// true: The memory is single manufacture.
        /// false: The memory is based on mixed type. (mixed multiple manufacture item)
        /// </returns>
        public bool IsManufacture(WmiPhysicalMemoryVendors targetManufacture)
        {
            // Maps the vendor enum to a fixed name and requires every module's Manufacturer to
            // equal it, ignoring case. Only Kingston is mapped, so any other value returns false.
            // The match is whole-string: a module reporting "Kingston Technology" makes the result
            // false.
            bool pResult = false;

            string targetTestText = null;

            // No modules means false, not a vacuous true.
            if (Infos.Count == 0)
                return pResult;

            switch (targetManufacture)
            {
                case WmiPhysicalMemoryVendors.Kingston:
                    targetTestText = "Kingston";
                    break;
            }

            if (string.IsNullOrEmpty(targetTestText) == true ||
                string.IsNullOrWhiteSpace(targetTestText) == true)
                return pResult;

            pResult = CheckSamesManufacture(targetTestText, Infos);

            return pResult;
        }

        #endregion

        #region Private Methods
        private void RetrieveWmiInfo(ref List<WmiPhysicalMemoryInfo> pMemoryDeviceInfos)
        {
            ManagementObjectCollection pMos = null;

            // Check for parameter.
            if (pMemoryDeviceInfos == null)
                return;

            if (pMemoryDeviceInfos.Count > 0)
                pMemoryDeviceInfos.Clear();
            
            ManagementClass managementClass = new ManagementClass("Win32_PhysicalMemory");
            pMos = managementClass.GetInstances();
            // When WMI reports no instances, the list stays empty.
            if (pMos.Count == 0)
                return;
            
            foreach (ManagementObject mo in pMos)
            {
                WmiPhysicalMemoryInfo pSerializedMemoryDeviceBase = new WmiPhysicalMemoryInfo(mo);

                pMemoryDeviceInfos.Add(pSerializedMemoryDeviceBase);

            }
        }

        /// <summary>
        /// Reports true as soon as any module's Manufacturer differs from the first one's, ignoring
        /// case. For ["Kingston", "kingston", "Samsung"], index 1 compares equal and index 2
        /// differs, giving true. Zero or one module gives false. string.Compare treats two null
        /// manufacturers as equal.
        /// </summary>
        private bool CheckMix(List<WmiPhysicalMemoryInfo> memoryDeviceInfos)
        {
            bool pResult = false;

            int maxCount = 0;
            string pat = null;
            StringComparison sc = StringComparison.InvariantCultureIgnoreCase;


            // Check for parameter
            if (memoryDeviceInfos == null || memoryDeviceInfos.Count <= 1)
                return pResult;

            maxCount = memoryDeviceInfos.Count;

            pat = memoryDeviceInfos[0].Manufacturer;
            for (int index = 1; index < maxCount; index++)
            {
                if (string.Compare(pat, memoryDeviceInfos[index].Manufacturer, sc) != 0)
                {
                    // find out!!!
                    pResult = true;
                    break;
                }
            }
            return pResult;
        }

        /// <summary>
        /// To check the group is single manufacture?
        /// </summary>
        /// <param name="memoryVendorText">
        /// The targeted mforacute text.
        /// </param>
        /// <param name="memoryDeviceInfos">
        /// The properx.
        /// </param>
        private bool CheckSamesManufacture(string memoryVendorText, List<WmiPhysicalMemoryInfo> memoryDeviceInfos)
        {
            // Starts from true and turns false at the first module whose Manufacturer differs from
            // memoryVendorText, ignoring case.
            bool pResult = false;
            int
                maxCount = 0;
            string pat = null;
            StringComparison sc = StringComparison.InvariantCultureIgnoreCase;


            // Check for parameter
            if (string.IsNullOrEmpty(memoryVendorText) ||
                string.IsNullOrWhiteSpace(memoryVendorText))
                return pResult;

            // A null or empty module list returns false, before the result is set to true.
            if (memoryDeviceInfos == null || memoryDeviceInfos.Count == 0)
                return pResult;

            pResult = true;
            maxCount = memoryDeviceInfos.Count;
            pat = memoryVendorText;

            for (int index = 0; index < maxCount; index++)
            {
                if (string.Compare(pat, memoryDeviceInfos[index].Manufacturer, sc) != 0)
                {
                    // find out!!!
                    pResult = false;
                    break;
                }
            }
            


            return pResult;
        }
        #endregion
    }
}
