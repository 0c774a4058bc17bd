using System;
using System.Collections;
using System.Collections.Generic;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Metadata.SPD
{
    #region class MemorySPDAssistant

    /// <summary>
    /// Probes memory slot addresses on the system bus and caches the ones that answer. The cache is
    /// filled only once per instance, so slots that appear later are not seen until a new instance
    /// exists.
    /// </summary>
    internal class MemorySPDAssistant
    {
        #region Members
        /// <summary>
        /// Created lazily by Instance with no locking, so two threads that reach it first could
        /// each build an instance and each call LibInitial.
        /// </summary>
        private static MemorySPDAssistant m_instance;

        private List<UInt16> m_spdAddressTable;
        #endregion

        #region Constructor/Destructor
        public MemorySPDAssistant()
        {
            m_spdAddressTable = new List<ushort>();

            // The bus helper library is initialised here, before any CheckDdrExist probe goes
            // through it.
            LED_V4.InvkSMBCtrlHelper.Instance.LibInitial();
        }
        #endregion

        #region Properties
        public static MemorySPDAssistant Instance
        {
            get
            {
                return m_instance ?? (m_instance = new MemorySPDAssistant());
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fills the caller's list with the addresses that answered a probe. Probing runs only
        /// while the cache is empty. Later calls copy the cache. A null list returns before the bus
        /// is touched.
        /// </summary>
        public void Find(ref List<UInt16> existSpdSlaveAdressTable)
        {
            // Parameter checking.
            if (existSpdSlaveAdressTable == null)
                return;
            
            if (existSpdSlaveAdressTable.Count > 0)
                existSpdSlaveAdressTable.Clear();

            if (m_spdAddressTable == null)
                m_spdAddressTable = new List<UInt16>();


            {
                // If RetrieveSlotCount reports 2 slots, GenerateAddressTable still builds 4
                // addresses: 0xA0, 0xA2, 0xA4, 0xA6.
                int ddrSlotCount = 0;
                List<UInt16> ddrSlotAddressTable = null;
                UInt16 testAddress = 0x0000;


                // for 10D5 (even see it as 9D6), this technique must acces the spd for ddr when reading the spd for ddr.
                UleMutexAssistant.Open();

                // wait smbus
                UleMutexAssistant.WaitSmBus(-1);

                // A cache that is not empty is reused as it stands. If no address answered, the
                // cache stays empty, so the next call probes again.
                if (m_spdAddressTable.Count == 0)
                {
                    ddrSlotAddressTable = new List<UInt16>();
                    // 1. Retrieve total slot count.
                    RetrieveSlotCount(out ddrSlotCount);
                    // 2. Generate the address table
                    GenerateAddressTable(ddrSlotCount, ref ddrSlotAddressTable);
                    // 3. Validate the address exist?
                    for (int index = 0; index < ddrSlotAddressTable.Count; index++)
                    {
                        testAddress = ddrSlotAddressTable[index];
                        // A slot counts as present only when a one-byte read at its address
                        // returns error code 0.
                        if (CheckDdrExist(testAddress))
                        {
                            // Found out!!!
                            m_spdAddressTable.Add(testAddress);
                        }
                    }
                }

                // Copy to Outside the content of SPD Address Table.
                for (int index = 0; index < m_spdAddressTable.Count; index++)
                    existSpdSlaveAdressTable.Add(m_spdAddressTable[index]);

                // Release the slots.
                UleMutexAssistant.ReleaseSmBus();
            }

            
            
        }

        /// <summary>
        /// Builds addresses that start at 0xA0 and step by 0x02, one per slot, with a minimum of 4
        /// entries. For example, 6 slots give 0xA0 through 0xAA.
        /// </summary>
        private void GenerateAddressTable(int ddrSlotCount, ref List<UInt16> ddrSlotAddressTable)
        {
            UInt16
                startAddress = 0;
            int
                finalSlotCount = 0;

            // Parameter checking.
            if (ddrSlotAddressTable == null)
                return;

            if (ddrSlotAddressTable.Count > 0)
                ddrSlotAddressTable.Clear();
            
            finalSlotCount = ddrSlotCount;
            // Pads to at least 4 addresses, so a slot count of 0 or 1 from WMI still probes the
            // first four addresses.
            if (finalSlotCount < 4)
                finalSlotCount = 4;

            // Start SPD Address is 0xA0.
            startAddress = 0xA0;
            for (int index = 0; index < finalSlotCount; index++)
            {
                // First slot use default address, the others slot alshould increase by 0x02.
                if (index > 0)
                    startAddress += 0x02;

                ddrSlotAddressTable.Add(startAddress);
            }
        }

        /// <summary>
        /// Reads the slot count from Win32_PhysicalMemoryArray. It falls back to 4 when WMI returns
        /// nothing or reports 0, so the caller never gets 0.
        /// </summary>
        private void RetrieveSlotCount(out int ddrSlotCount)
        {
            WmiPhysicalMemoryArrayInfo currentPhysicalMemoryArrayInfo = null;


            ddrSlotCount = 0;
            WmiPhysicalMemoryArray.Read(out currentPhysicalMemoryArrayInfo);
            if (currentPhysicalMemoryArrayInfo != null)
                ddrSlotCount = currentPhysicalMemoryArrayInfo.MemoryDevices;

            if (ddrSlotCount == 0)
            {
                ddrSlotCount = 4;
            }
        }

        /// <summary>
        /// Returns true only when the read reports success. Any exception from the native call is
        /// swallowed and counts as an absent slot.
        /// </summary>
        private bool CheckDdrExist(UInt16 spdAddress)
        {
            bool pResult = false;

            try
            {
                // The address is truncated to its low byte. Every generated address fits in a byte
                // as long as the slot count stays below 48.
                byte slaveAddress = (byte)spdAddress;
                // Because this regitser is byte type. 
                byte wAddress16 = 0;
                byte wAddress8 = 0;
                byte readByte = byte.MinValue;
                const byte BYTE_TO_READ = 0x01;
                UInt32 errorCode = 0;

                errorCode = LED_V4.InvkSMBCtrl.MCU_Rw(slaveAddress, wAddress16, wAddress8, ref readByte, BYTE_TO_READ, 0);

                pResult = errorCode == 0x00;
            }
            catch (Exception)
            {
                pResult = false;
            }

            return pResult;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Base reader for module details. Read fills the list from WMI, and subclasses may override
    /// it.
    /// </summary>
    public class MemorySPDBase
    {
        #region Constructor/Destructor
        public MemorySPDBase()
        {
            // The name carries the "Global\\" prefix so that a named mutex opened with it is
            // visible across sessions. Each instance sets it again from this default.
            MutexName = "Global\\Access_SMBUS.HTP.Method";
        }
        #endregion

        #region Properties

        public string MutexName
        {
            get;
            set;
        }        
        #endregion

        #region Methods
        /// <summary>
        /// A null list is ignored. An existing list is cleared before WMI results are added, so its
        /// earlier contents are always lost.
        /// </summary>
        public virtual void Read(ref List<MemorySPDInfo> pDdrSPDInfos)
        {
            if (pDdrSPDInfos == null)
                return;

            if (pDdrSPDInfos.Count > 0)
                pDdrSPDInfos.Clear();

            WmiReadInfo(ref pDdrSPDInfos);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Builds one entry per Win32_PhysicalMemory module, in WMI order. Title and the numeric X
        /// fields stay at their defaults. If WMI reported no modules, the list ends up empty.
        /// </summary>
        protected void WmiReadInfo(ref List<MemorySPDInfo> pDdrSPDInfos)
        {
            WmiPhysicalMemory pWmiPhysicalMemory = null;

            if (pDdrSPDInfos == null)
                return;
            
            if (pDdrSPDInfos.Count > 0)
                pDdrSPDInfos.Clear();

            pWmiPhysicalMemory = WmiPhysicalMemory.Instance;
            if (pWmiPhysicalMemory == null)
                return;
            foreach (WmiPhysicalMemoryInfo pWmiPhysicalMemoryInfo in pWmiPhysicalMemory.Infos)
            {                
                MemorySPDInfo pMemorySPDInfo = new MemorySPDInfo();

                pMemorySPDInfo.Manufacture = pWmiPhysicalMemoryInfo.Manufacturer;
                // Capacity becomes text in MBytes. For example, 8589934592 bytes becomes "8192
                // MBytes".
                pMemorySPDInfo.Capacity = WmiPhysicalMemoryInfo.CapacityToString(pWmiPhysicalMemoryInfo.Capacity);
                pMemorySPDInfo.SerialNumber = pWmiPhysicalMemoryInfo.SerialNumber;
                pMemorySPDInfo.PartNumber = pWmiPhysicalMemoryInfo.PartNumber;
                pMemorySPDInfo.Type = WmiPhysicalMemoryInfo.MemoryTypeToString((UInt32)pWmiPhysicalMemoryInfo.SMBIOSMemoryType);

                pDdrSPDInfos.Add(pMemorySPDInfo);
            }

            
        }

        /// <summary>
        ///     Copy total content of sourceValue to destinationValue.
        /// </summary>
        /// <param name="sourceValue">
        ///     New value.
        /// </param>
        /// <param name="destinationValue">
        ///     The List<UInt16> for wanna to copy.
        /// </param>
        protected void CopyTable(List<UInt16> sourceValue, ref List<UInt16> destinationValue)
        {
            // Check for parameter.
            if (destinationValue == null)
                return;

            if (destinationValue.Count > 0)
                destinationValue.Clear();

            // The destination is cleared even when the source is null or empty, so this call can
            // also be used to empty it.
            if (sourceValue == null || sourceValue.Count == 0)
                return;

            for (int index = 0; index < sourceValue.Count; index++)
                destinationValue.Add(sourceValue[index]);
        }

        /// <summary>
        ///     Copy information's content from sourceValue to destionalValue.
        /// </summary>
        /// <param name="sourceValue">
        ///     The source.
        /// </param>
        /// <param name="destinationValue">
        ///     The destincation value.
        /// </param>
        protected void CopyInfo(List<MemorySPDInfo> sourceValue, ref List<MemorySPDInfo> destinationValue)
        {
            // Check for paramater
            if (destinationValue == null)
                return;

            // Each entry is added as a Clone, so later edits to the source do not show up in the
            // destination.
            if (destinationValue.Count > 0)
                destinationValue.Clear();

            if (sourceValue == null || sourceValue.Count == 0)
                return;
            foreach (MemorySPDInfo pator in sourceValue)
            {
                destinationValue.Add((MemorySPDInfo)pator.Clone());
            }
        }

        /// <summary>
        /// Assign the basic information to destincation list.
        /// </summary>
        /// <param name="sourceInfos">
        ///     The information is copy from this parameter.
        /// </param>
        /// <param name="destincationInfos">
        ///     The information is copy to this paramter.
        /// </param>
        protected void AssignBasicInfo(List<MemorySPDInfo> sourceInfos, ref List<MemorySPDInfo> destincationInfos)
        {
            // Check the parameter.

            if (sourceInfos == null || sourceInfos.Count == 0)
                return;

            // An empty destination is left as is; this method never adds entries.
            if (destincationInfos == null || destincationInfos.Count == 0)
                return;

            {
                int
                    maxCount = 0;


                maxCount = sourceInfos.Count;
                if (maxCount > destincationInfos.Count)
                    maxCount = destincationInfos.Count;

                for (int index = 0; index < maxCount; index++)
                {
                    destincationInfos[index].Manufacture = sourceInfos[index].Manufacture;
                    destincationInfos[index].Capacity = sourceInfos[index].Capacity;
                    destincationInfos[index].SerialNumber = sourceInfos[index].SerialNumber;
                    destincationInfos[index].PartNumber = sourceInfos[index].PartNumber;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// General wrapper class for storing and retriving key element from spd_dump.xml file.
    /// </summary>
    public class MemorySPDDumpFile : Xml.XmlBaseFile
    {
        /// <summary>
        /// Only one instance is ever kept. Whichever CreateInstance or Instance call runs first
        /// decides where the data comes from, and later calls ignore their arguments until
        /// ReleaseInstance is called.
        /// </summary>
        private static MemorySPDDumpFile m_instance;

        private List<MemorySPDInfo> m_spdInfos;

        #region Constructor/Destructor
        public MemorySPDDumpFile() : this(SMBIOSMemoryTypes.Unknown)
        {
        }

        /// <summary>
        /// DDR5 selects MemorySPD5, and every other type, including Unknown, falls back to
        /// MemorySPD4. The data is read once, here.
        /// </summary>
        public MemorySPDDumpFile(SMBIOSMemoryTypes memType)
        {
            MemorySPDBase
                pProtocol = null;

            m_spdInfos = new List<MemorySPDInfo>();

            if (memType == SMBIOSMemoryTypes.DDR5)
                pProtocol = new MemorySPD5();
            else
                pProtocol = new MemorySPD4();

            // No FilePath is set on this path, so a later Refresh finds no usable path and leaves
            // the list empty.
            pProtocol.Read(ref m_spdInfos);
        }

        /// <summary>
        /// Constructor with a valid xml file path for retriving information.
        /// </summary>
        /// <param name="xmlFilePath">
        /// The xml file's path for retriving information.
        /// </param>
        public MemorySPDDumpFile(string xmlFilePath)
        {
            // FilePath is set before the check because Exists on the next lines tests that path.
            FilePath = xmlFilePath;
            m_spdInfos = new List<MemorySPDInfo>();

            // If the path is missing or does not exist, SPDInfos is left empty instead of an
            // exception being thrown.
            if (string.IsNullOrEmpty(xmlFilePath) == false &&
                string.IsNullOrWhiteSpace(xmlFilePath) == false &&
                this.Exists == true)
            {
                ReadMemoryInfo2File(xmlFilePath, ref m_spdInfos);
            }

        }
        #endregion

        #region Properties

        public static MemorySPDDumpFile Instance
        {
            get
            {
                return m_instance ?? (m_instance = new MemorySPDDumpFile());
            }
        }

        /// <summary>
        /// Intend to create the singleton 
        /// </summary>
        /// <param name="filePath">
        /// The xml file's path for creaeting singleton instance.
        /// </param>
        /// <returns>
        /// The created singleton of the MemorySPDDumpFile.
        /// </returns>
        public static MemorySPDDumpFile CreateInstance(string filePath)
        {
            return m_instance ?? (m_instance = new MemorySPDDumpFile(filePath));
        }
        
        public static MemorySPDDumpFile CreateInstance(SMBIOSMemoryTypes memType)
        {
            return m_instance ?? (m_instance = new MemorySPDDumpFile(memType));
        }

        /// <summary>
        /// Only drops the reference, so the next Instance or CreateInstance call builds a new
        /// object. Callers that still hold the old one keep its data.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (m_instance != null)
                m_instance = null;
        }

        /// <summary>
        /// Returns the live list, not a copy. Refresh clears and refills this same object.
        /// </summary>
        public List<MemorySPDInfo> SPDInfos
        {
            get
            {
                return m_spdInfos;
            }
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// To refresh the information inside m_spdInfos from the xml file.
        /// </summary>
        public void Refresh()
        {
            string actualFilePath = string.Empty;


            // The list is cleared before the path is checked, so a bad path leaves it empty.
            if (m_spdInfos.Count > 0)
                m_spdInfos.Clear();

            actualFilePath = FilePath;
            if (string.IsNullOrEmpty(actualFilePath) == false &&
                string.IsNullOrWhiteSpace(actualFilePath) == false &&
                this.Exists == true)
            {
                ReadMemoryInfo2File(actualFilePath, ref m_spdInfos);
            }

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Read the the memory spd information from xml file.
        /// </summary>
        /// <param name="filePath">
        /// The xml file path.
        /// </param>
        /// <param name="pMemorySpdInfos">
        /// store the memoroy spd information readed from xml file. 
        /// </param> 
        private bool ReadMemoryInfo2File(string filePath, ref List<MemorySPDInfo> pMemorySpdInfos)
        {
            bool pResult = false;


            // Check for parameter.
            if (string.IsNullOrEmpty(filePath) == true ||
                string.IsNullOrWhiteSpace(filePath) == true)
                return pResult;

            // Calls .Count directly, so the list must not be null.
            if (pMemorySpdInfos.Count > 0)
                pMemorySpdInfos.Clear();

            try
            {
                System.Xml.Linq.XElement xEle = System.Xml.Linq.XElement.Load(filePath);
                IEnumerable<System.Xml.Linq.XElement> xEles = xEle.Elements();

                foreach (System.Xml.Linq.XElement xelem in xEles)
                {
                    // based on the xelem to generate the MemorySPDInfo and record it inside pMemorySpdInfos.
                    MemorySPDInfo pMemorySSDInfo = Norrano.Xml.XmlGenerater.FromXElement<MemorySPDInfo>(xelem);

                    if (pMemorySSDInfo != null)
                        pMemorySpdInfos.Add(pMemorySSDInfo);
                }

                pResult = true;
            }
            catch
            {
                pResult = false;
            }

            return pResult;
        }
        #endregion
    }

    #region class MemorySPDInfo
    /// <summary>
    /// MemorySPDInfo stores necessary SPD data from <see cref="MemorySPDDumpFile"/>.
    /// </summary>
    public class MemorySPDInfo : ICloneable
    {
        #region Constructor
        /// <summary>
        /// Constructor method of MemorySPDInfo.
        /// </summary>
        public MemorySPDInfo()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        public string Title
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Capacity.
        /// </summary>
        public string Capacity
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Manufacture.
        /// </summary>
        public string Manufacture
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public string Type
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Part Number.
        /// </summary>
        public string PartNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Serial Number.
        /// </summary>
        public string SerialNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X140.
        /// </summary>
        public int X140
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X141.
        /// </summary>
        public int X141
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X1EF.
        /// </summary>
        public int X1EF
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X161.
        /// </summary>
        public int X161
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X162.
        /// </summary>
        public int X162
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X168.
        /// </summary>
        public int X168
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets XC8.
        /// </summary>
        public int XC8
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets XC9.
        /// </summary>
        public int XC9
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets XCA.
        /// </summary>
        public int XCA
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets XCB.
        /// </summary>
        public int XCB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X243.
        /// </summary>
        public int X243
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets X244.
        /// </summary>
        public int X244
        {
            get;
            set;
        }
        #endregion

        #region ICloneable Member
        /// <summary>
        /// Title is not copied, so a clone always has a null Title.
        /// </summary>
        public object Clone()
        {
            return new MemorySPDInfo {
                Capacity = this.Capacity,
                Manufacture = this.Manufacture,
                Type = this.Type,
                PartNumber = this.PartNumber,
                SerialNumber = this.SerialNumber,
                X140 = this.X140,
                X141 = this.X141,
                X1EF = this.X1EF,
                X161 = this.X161,
                X162 = this.X162,
                X168 = this.X168,
                XC8 = this.XC8,
                XC9 = this.XC9,
                XCA = this.XCA,
                XCB = this.XCB,
                X243 = this.X243,
                X244 = this.X244,
            };
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Locates SPD_Dump.XML in this order: the given path, then the folder named by the registry
    /// Path value, then ProgramFiles, then the working directory. The first existing file wins. On
    /// failure oSpdXml is set to "" and the method returns false.
    /// </summary>
    internal static class SPDDumpFilePath
    {
        #region set SPD_Dump xml file path

        /// <summary>
        /// Gets the path of SPD_Dump.XML.
        /// </summary>
        /// <returns>
        /// True, If successfully obtain the path of SPD_Dump.XML.
        /// False, if failed to get the path of SPD_Dump.XML.
        /// </returns>
        public static bool Get(string xmlFilePath, out string oSpdXml)
        {
            bool pResult = true;

            int testValue;
            Microsoft.Win32.RegistryKey hkml = Microsoft.Win32.Registry.LocalMachine;


            testValue = 0;
            const string REG_PATH = @"SOFTWARE\NORRANO\AppCenter\ApInfo\EasyTuneEngineService";
            string spdXmlFilePath = "SPD_Dump.XML";

            LogFile.wrLog("SPDDumpFilePath.Get input spdXml:" + xmlFilePath, true);
            try
            {
                // An existing input path returns right away. The finally block still runs and
                // closes the LocalMachine root.
                if (System.IO.File.Exists(xmlFilePath)) {
                    oSpdXml = xmlFilePath;
                    pResult = true;
                    LogFile.wrLog("SPDDumpFilePath.1 spdXml:" + xmlFilePath, true);
                    return pResult;
                }
                
                // Tune Registry folder.
                hkml = hkml.OpenSubKey(REG_PATH, false);

                if (hkml != null)
                {
                    // Path is expected to name a file, so the text up to and including the last
                    // '\\' is taken as its folder. For example, "C:\\X\\app.exe" gives "C:\\X\\".
                    string backupApPath = hkml.GetValue("Path", String.Empty).ToString(); ;

                    // Retrive the path for RGB Fusion application.
                    testValue = backupApPath.LastIndexOf('\\');
                    if (testValue != -1)
                    {
                        string apPath = backupApPath.Substring(0, testValue + 1);

                        // Prepends the folder, so the name becomes, for example,
                        // "C:\\X\\SPD_Dump.XML".
                        spdXmlFilePath = spdXmlFilePath.Insert(0, apPath);
                        if (System.IO.File.Exists(spdXmlFilePath) == true)
                            pResult = true;
                        else
                            pResult = false;


                    }
                    else
                        pResult = false;
                }
                else
                    pResult = false;

                if (pResult)
                {
                    LogFile.wrLog("SPDDumpFilePath.2 spdXml:" + spdXmlFilePath, true);
                }


                // The first time ?
                if (pResult == false)
                {
                    // The name is reset because the registry step may already have prepended a
                    // folder to it.
                    spdXmlFilePath = "SPD_Dump.XML";
                    // Environment.SpecialFolder.ProgramFiles follows the process bitness, so a
                    // 32-bit process gets the x86 folder.
                    spdXmlFilePath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Norrano\\RGBFusion"), spdXmlFilePath);
                    if (System.IO.File.Exists(spdXmlFilePath))
                    {
                        LogFile.wrLog("SPDDumpFilePath.3 spdXml:" + spdXmlFilePath, true);
                        pResult = true;
                    }
                }

                if (pResult == false)
                {
                    spdXmlFilePath = MetadataAssistant.GetCurrentWorkingDirectory("SPD_Dump.XML");
                    if (System.IO.File.Exists(spdXmlFilePath))
                    {
                        LogFile.wrLog("SPDDumpFilePath.4 spdXml:" + spdXmlFilePath, true);
                        pResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                pResult = false;
                LogFile.wrLog("SPDDumpFilePath.Get() get exception:" + ex.Message, true);
            }
            finally
            {
                // Closes the opened subkey, or the LocalMachine root when the subkey was not found
                // or the method returned early.
                if (hkml != null)
                    hkml.Close();
            }
            if (pResult)
            {
                oSpdXml = spdXmlFilePath;
            }
            else
            {
                oSpdXml = "";
            }
            LogFile.wrLog("SPDDumpFilePath.Get output spdXml:" + oSpdXml, true);

            return pResult;
        }

        #endregion
    }
}
