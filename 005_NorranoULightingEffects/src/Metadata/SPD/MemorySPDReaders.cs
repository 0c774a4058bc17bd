using System;
using System.Collections.Generic;
using System.Text;
using Norrano.ULightingEffects.LED_V4;

namespace Norrano.ULightingEffects.Metadata.SPD
{
    /// <summary>
    /// Reads each present module's SPD over the SMBus. The JEDEC manufacturer code, part number,
    /// type and the lighting bytes come from the SPD; WMI's names, capacity and serial number,
    /// where WMI has them, replace the SPD's manufacturer code and part number.
    /// </summary>
    public abstract class MemorySPDReader : MemorySPDBase
    {
        public override void Read(ref List<MemorySPDInfo> pDdrSPDInfos)
        {
            if (pDdrSPDInfos == null)
                return;
            if (pDdrSPDInfos.Count > 0)
                pDdrSPDInfos.Clear();

            List<UInt16> addresses = new List<UInt16>();
            MemorySPDAssistant.Instance.Find(ref addresses);

            UleMutexAssistant.Open();
            UleMutexAssistant.WaitSmBus(-1);
            try
            {
                foreach (UInt16 address in addresses)
                {
                    MemorySPDInfo info = ReadModule((byte)address);
                    if (info != null)
                        pDdrSPDInfos.Add(info);
                }
            }
            finally
            {
                UleMutexAssistant.ReleaseSmBus();
            }

            List<MemorySPDInfo> wmiInfos = new List<MemorySPDInfo>();
            WmiReadInfo(ref wmiInfos);
            AssignBasicInfo(wmiInfos, ref pDdrSPDInfos);
        }

        /// <summary>
        /// One SPD byte by its offset in the whole SPD; -1 when the module does not answer.
        /// </summary>
        protected abstract int ReadByte(byte slaveAddress, int offset);

        protected abstract MemorySPDInfo ReadModule(byte slaveAddress);

        protected static int ReadRegister(byte slaveAddress, byte register)
        {
            byte value = 0;
            return InvkSMBCtrl.MCU_Rw(slaveAddress, register, 0, ref value, 1, 0) == InvkSMBCtrl.StatusSuccess ? value : -1;
        }

        protected static void WriteRegister(byte slaveAddress, byte register, byte value)
        {
            byte unused = 0;
            InvkSMBCtrl.MCU_Rw(slaveAddress, register, value, ref unused, 0, 0);
        }

        protected string ReadText(byte slaveAddress, int offset, int length)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                int c = ReadByte(slaveAddress, offset + i);
                if (c > 0x1F && c < 0x7F)
                    text.Append((char)c);
            }
            return text.ToString().Trim();
        }

        protected static string ManufacturerCode(int bank, int id) => string.Format("{0:X2}{1:X2}", bank & 0x7F, id);
    }

    /// <summary>
    /// DDR4 SPD (EE1004): 512 bytes in two pages of 256, chosen by a write to 0x6C (page 0) or
    /// 0x6E (page 1).
    /// </summary>
    public class MemorySPD4 : MemorySPDReader
    {
        private const byte SPA0 = 0x6C, SPA1 = 0x6E;

        protected override int ReadByte(byte slaveAddress, int offset)
        {
            WriteRegister(offset < 0x100 ? SPA0 : SPA1, 0, 0);
            return ReadRegister(slaveAddress, (byte)(offset & 0xFF));
        }

        protected override MemorySPDInfo ReadModule(byte slaveAddress)
        {
            if (ReadByte(slaveAddress, 2) != 0x0C)
                return null;
            MemorySPDInfo info = new MemorySPDInfo
            {
                Type = WmiPhysicalMemoryInfo.MemoryTypeToString((UInt32)SMBIOSMemoryTypes.DDR4),
                XC8 = ReadByte(slaveAddress, 0xC8),
                XC9 = ReadByte(slaveAddress, 0xC9),
                XCA = ReadByte(slaveAddress, 0xCA),
                XCB = ReadByte(slaveAddress, 0xCB),
                X140 = ReadByte(slaveAddress, 0x140),
                X141 = ReadByte(slaveAddress, 0x141),
                X161 = ReadByte(slaveAddress, 0x161),
                X162 = ReadByte(slaveAddress, 0x162),
                X168 = ReadByte(slaveAddress, 0x168),
                X1EF = ReadByte(slaveAddress, 0x1EF),
                PartNumber = ReadText(slaveAddress, 0x149, 20),
            };
            info.Manufacture = ManufacturerCode(info.X140, info.X141);
            WriteRegister(SPA0, 0, 0);
            return info;
        }
    }

    /// <summary>
    /// DDR5 SPD hub (SPD5118): 1024 bytes in pages of 128; MR11 selects the page and the page's
    /// bytes are read at 0x80-0xFF.
    /// </summary>
    public class MemorySPD5 : MemorySPDReader
    {
        private const byte MR11 = 0x0B;

        protected override int ReadByte(byte slaveAddress, int offset)
        {
            WriteRegister(slaveAddress, MR11, (byte)(offset >> 7));
            return ReadRegister(slaveAddress, (byte)(0x80 | (offset & 0x7F)));
        }

        protected override MemorySPDInfo ReadModule(byte slaveAddress)
        {
            if (ReadByte(slaveAddress, 2) != 0x12)
                return null;
            MemorySPDInfo info = new MemorySPDInfo
            {
                Type = WmiPhysicalMemoryInfo.MemoryTypeToString((UInt32)SMBIOSMemoryTypes.DDR5),
                XC8 = ReadByte(slaveAddress, 0xC8),
                XC9 = ReadByte(slaveAddress, 0xC9),
                XCA = ReadByte(slaveAddress, 0xCA),
                XCB = ReadByte(slaveAddress, 0xCB),
                X243 = ReadByte(slaveAddress, 0x243),
                X244 = ReadByte(slaveAddress, 0x244),
                PartNumber = ReadText(slaveAddress, 0x209, 30),
            };
            info.Manufacture = ManufacturerCode(ReadByte(slaveAddress, 0x200), ReadByte(slaveAddress, 0x201));
            WriteRegister(slaveAddress, MR11, 0);
            return info;
        }
    }
}
