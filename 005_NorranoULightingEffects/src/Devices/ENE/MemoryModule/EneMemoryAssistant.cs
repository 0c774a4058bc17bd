/*
 * Finds which memory-module slots answer with an accepted MCU ID over SMBus. McuAddresses holds
 * the candidate addresses: Init fills it from SPD addresses found by MemorySPDAssistant or from
 * WMI device locators, adding 0x40 to each, and the ToMcuAddress overloads build similar lists in
 * a caller's list. Find probes only what McuAddresses holds, so one of these has to fill it first.
 * Under the SMBus mutex, Find reads each MCU ID, stores a per-address result in
 * m_mcuExistStatusTable, and after one completed probe answers later calls from that table.
 */
using System;
using System.Collections.Generic;
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Metadata.SPD;

namespace Norrano.ULightingEffects.Devices.ENE.MemoryModule
{
    public class EneMemoryAssistant
    {
        private static EneMemoryAssistant m_instance;

        /// <summary>
        /// Word written at offset 0 before the ID is read back.
        /// </summary>
        private const UInt32 VAL_MCU_ID_COMMAND = 0x1CF0;
        /// <summary>
        /// Either of these two IDs counts as a present device.
        /// </summary>
        private const ushort VAL_MCU_ID = 0x0268;
        private const ushort VAL_MCU_ID_NEW = 0x0053;

        /// <summary>
        /// Candidate MCU addresses that Find probes.
        /// </summary>
        private List<UInt16> m_mcuAddressTable;
        /// <summary>
        /// Result of the last probe for each address: true when the ID matched.
        /// </summary>
        private Dictionary<ushort, Boolean> m_mcuExistStatusTable;

        /// <summary>
        /// 建構子
        /// </summary>
        public EneMemoryAssistant()
        {
            // Starting false means the first Find call probes the bus.
            IsRunFindProc = false;
            this.m_mcuAddressTable = new List<ushort>();
            this.m_mcuExistStatusTable = new Dictionary<ushort, bool>();
        }

        public static EneMemoryAssistant Instance
        {
            get
            {
                // Lazily creates one shared object, although the public constructor can still
                // create others.
                return m_instance ?? (m_instance = new EneMemoryAssistant());
            }
        }

        /// <summary>
        /// Reads the number of memory devices from WMI and passes it on to the count overload.
        /// </summary>
        public void ToMcuAddress(ref List<UInt16> mcuAddressTable)
        {
            WmiPhysicalMemoryArrayInfo memoryInfo = null;

            if (mcuAddressTable == null)
            {
                return;
            }

            if (mcuAddressTable.Count > 0)
            {
                mcuAddressTable.Clear();
            }

            WmiPhysicalMemoryArray.Read(out memoryInfo);
            ToMcuAddress((Int32)memoryInfo.MemoryDevices, ref mcuAddressTable);
        }

        /// <summary>
        /// Builds addresses from 0xE0 in steps of 2: a count of 3 gives 0xE0, 0xE2 and 0xE4, and a
        /// count of 0 is treated as 4 slots.
        /// </summary>
        public void ToMcuAddress(Int32 spdDeviceCount, ref List<UInt16> mcuAddressTable)
        {
            Int32 slotCounts = 0;
            ushort lastAddress = 0x0;

            if (mcuAddressTable == null)
            {
                return;
            }

            if (mcuAddressTable.Count > 0)
            {
                mcuAddressTable.Clear();
            }

            slotCounts = spdDeviceCount;
            if (slotCounts == 0)
            {
                slotCounts = 4; //預設上限4
            }

            lastAddress = 0xE0;
            for (Int32 i = 0; i < slotCounts; i++)
            {
                if (i > 0)
                {
                    lastAddress = (ushort)(lastAddress + 0x02);
                }

                mcuAddressTable.Add(lastAddress);
            }
        }

        /// <summary>
        /// Adds 0x40 to each SPD address, so 0xA0 becomes 0xE0. A null or empty source leaves the
        /// destination empty.
        /// </summary>
        public void ToMcuAddress(List<UInt16> sourceSpdAddressTable, ref List<UInt16> destinationMcuAddressTable)
        {
            Int32 slotCounts = 0;
            UInt16 mcuAddress = 0x0;

            if (destinationMcuAddressTable == null)
            {
                return;
            }

            if (destinationMcuAddressTable.Count > 0)
            {
                destinationMcuAddressTable.Clear();
            }

            if (sourceSpdAddressTable == null || sourceSpdAddressTable.Count == 0)
            {
                return;
            }

            slotCounts = sourceSpdAddressTable.Count;
            for (Int32 i = 0; i < slotCounts; i++)
            {
                mcuAddress = (ushort)(sourceSpdAddressTable[i] + 0x40);
                destinationMcuAddressTable.Add(mcuAddress);
            }
        }

        /// <summary>
        /// Find sets this after a completed probe; setting it back to false makes the next Find
        /// probe again.
        /// </summary>
        public Boolean IsRunFindProc { get; set; }

        public List<UInt16> McuAddresses
        {
            get
            {
                return m_mcuAddressTable;
            }
            set
            {
                m_mcuAddressTable = value;
            }
        }

        /// <summary>
        /// Gets the SPD addresses found by MemorySPDAssistant, shifts each by 0x40, and replaces
        /// McuAddresses with the result.
        /// </summary>
        public void Init()
        {
            MemorySPDAssistant memSPDMgr = null;
            List<UInt16> spdDeviceAddresses = null;

            memSPDMgr = MemorySPDAssistant.Instance;
            if (memSPDMgr == null)
                return;
            spdDeviceAddresses = new List<ushort>();
            memSPDMgr.Find(ref spdDeviceAddresses);

            if (spdDeviceAddresses == null)
                return;
            Int32 spdDeviceCount = spdDeviceAddresses.Count;

            List<UInt16> mcuAddressTable = new List<ushort>();
            this.ToMcuAddress(spdDeviceAddresses, ref mcuAddressTable);

            // If McuAddresses has been set to null, CopyTable returns early and nothing is stored.
            this.CopyTable(mcuAddressTable, ref m_mcuAddressTable);
        }

        public void Init(List<WmiPhysicalMemoryInfo> sourcePhysicalMemoryInfos)
        {
            List<String> deviceLocaters = null;
            List<ushort> deviceAddresses = null;
            ushort mcuAddress = 0x0;

            // Null or empty input returns before the clear, so the existing addresses stay.
            if (sourcePhysicalMemoryInfos == null || sourcePhysicalMemoryInfos.Count == 0)
            {
                return;
            }

            this.McuAddresses.Clear();

            deviceLocaters = new List<string>();
            deviceAddresses = new List<ushort>();

            // =====================================
            // 先把DeviceLocater取出，存放於List中
            // =====================================
            foreach (WmiPhysicalMemoryInfo info in sourcePhysicalMemoryInfos)
            {
                deviceLocaters.Add(info.DeviceLocator);
            }

            // =====================================
            // 主機板上DIMM對應的SPD/EEPROM位址
            // =====================================
            WmiPhysicalMemoryInfo.ToAddress(deviceLocaters, ref deviceAddresses);
            // If no locator maps to an address, McuAddresses stays empty.
            if (deviceAddresses.Count == 0)
            {
                return;
            }

            mcuAddress = 0x0;
            for (Int32 i = 0; i < deviceAddresses.Count; i++)
            {
                mcuAddress = (ushort)(deviceAddresses[i] + 0x40);
                McuAddresses.Add(mcuAddress);
            }
        }

        /// <summary>
        /// Fills the caller's list with the addresses whose MCU ID matched. A null list is ignored.
        /// </summary>
        public void Find(ref List<UInt16> existDeviceAddresses)
        {
            List<UInt16> mcuAddresses = null;
            UInt16 deviceMcuID = 0x0;
            Boolean isNewDevice = false;

            // ==================================
            // 參數檢查
            // ==================================
            if (existDeviceAddresses == null)
            {
                return;
            }

            if (existDeviceAddresses.Count > 0)
            {
                existDeviceAddresses.Clear();
            }

            // After a completed probe, results come from the cached table without touching the
            // bus.
            if (this.IsRunFindProc == true)
            {
                this.CopyStatusTable(this.m_mcuExistStatusTable, ref existDeviceAddresses);
                return;
            }

            // ====================================
            // 輔助元件初始化
            // ====================================

            UleMutexAssistant.Open();
            // If the bus cannot be obtained, the list stays empty and IsRunFindProc stays false,
            // so the next call tries again.
            if (UleMutexAssistant.WaitSmBus(-1) == false)
            {
                return;
            }

            // ====================================
            // 逐一偵測
            // ====================================
            try
            {
            this.m_mcuExistStatusTable.Clear();
            mcuAddresses = new List<ushort>();
            // Probes a copy of the address table, not the live list.
            this.CopyTable(this.m_mcuAddressTable, ref mcuAddresses);

            for (Int32 i = 0; i < mcuAddresses.Count; i++)
            {
                isNewDevice = false;
                if (ReadMcuID(mcuAddresses[i], out deviceMcuID) == false)
                {
                    // A failed read records the address as absent.
                    this.m_mcuExistStatusTable.Add(mcuAddresses[i], isNewDevice);
                }
                else
                {
                    if (deviceMcuID == VAL_MCU_ID || deviceMcuID == VAL_MCU_ID_NEW)
                    {
                        isNewDevice = true;
                    }

                    // Dictionary.Add throws on a duplicate address. The finally block still
                    // releases the bus, and IsRunFindProc stays false.
                    this.m_mcuExistStatusTable.Add(mcuAddresses[i], isNewDevice);
                }
            }

            this.CopyStatusTable(this.m_mcuExistStatusTable, ref existDeviceAddresses);
            }
            finally
            {
                // Releases the bus on every path once it has been obtained, including when an
                // exception is thrown.
                UleMutexAssistant.ReleaseSmBus();
            }

            // Reached only when the probe finishes without an exception.
            this.IsRunFindProc = true;
        }

        /// <summary>
        /// Replaces the destination's contents with the source values; a null destination is left
        /// untouched.
        /// </summary>
        private void CopyTable(List<UInt16> sourceValue, ref List<UInt16> destinationValue)
        {
            Int32 valueCounts = 0;

            if (destinationValue == null)
            {
                return;
            }

            if (destinationValue.Count > 0)
            {
                destinationValue.Clear();
            }

            if (sourceValue == null || sourceValue.Count == 0)
            {
                return;
            }

            valueCounts = sourceValue.Count;
            for (Int32 i = 0; i < valueCounts; i++)
            {
                destinationValue.Add(sourceValue[i]);
            }
        }

        /// <summary>
        /// Keeps only the addresses marked true.
        /// </summary>
        private void CopyStatusTable(Dictionary<ushort, Boolean> sourceValue, ref List<UInt16> destinationValue)
        {
            if (destinationValue == null)
            {
                return;
            }

            if (destinationValue.Count > 0)
            {
                destinationValue.Clear();
            }

            if (sourceValue == null || sourceValue.Count == 0)
            {
                return;
            }

            Int32 valueCounts = sourceValue.Count;
            foreach (KeyValuePair<ushort, Boolean> item in sourceValue)
            {
                if (item.Value == true)
                {
                    destinationValue.Add(item.Key);
                }
            }
        }

        /// <summary>
        /// Writes the ID command, then reads a word from the OvrdTable_Slot offset. It returns true
        /// only when both transfers return 0, and any exception gives false.
        /// </summary>
        private Boolean ReadMcuID(ushort mcuAddress, out UInt16 deviceMcuID)
        {
            Boolean result = false;

            Byte mcuAddr = 0, OptRW = 0, OpOffsetAddr = 0;
            UInt16 OpIDcommand = 0, value = 0;

            deviceMcuID = 0;
            // Only the low byte of the address is sent; 0xE0 stays 0xE0.
            mcuAddr = (Byte)mcuAddress;

            try
            {
                // Each transfer waits 50 ms first, so probing four slots takes at least 400 ms.
                System.Threading.Thread.Sleep(50);
                OptRW = (byte)UleLedWordOperation.WR;
                OpOffsetAddr = 0;
                OpIDcommand = (UInt16)VAL_MCU_ID_COMMAND;
                UInt32 ret = InvkSMBCtrl.SMB_Word_RW(mcuAddr, OpOffsetAddr, OptRW, OpIDcommand, ref value);
                if (ret != 0)
                {
                    return result;
                }
                System.Threading.Thread.Sleep(50);
                OptRW = (byte)UleLedWordOperation.RD;
                OpOffsetAddr = (byte)UleOffsetRegister.OvrdTable_Slot;
                OpIDcommand = 0x0;
                value = 0x0;
                result = InvkSMBCtrl.SMB_Word_RW(mcuAddr, OpOffsetAddr, OptRW, OpIDcommand, ref value) == 0 ? true : false;
                // The value read is stored even when the second transfer fails.
                deviceMcuID = value;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }
}
