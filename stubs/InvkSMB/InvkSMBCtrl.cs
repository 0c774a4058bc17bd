// Stand-in for the board's SMBus/I2C/GPIO/BIOS driver layer (InvkSMBCtrl), not the real driver.
// It models the board: each SMBus slave address that the run or test attaches has a register file;
// writes are stored and logged, reads are answered from what was written. The board identity and
// the BIOS LED settings are set by the run or test (static members below); nothing is fixed here.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace InvkSMB
{
    public static class hr
    {
        public const uint S_OK = 0;
    }

    /// <summary>One SMBus slave: byte registers, word registers and block registers.</summary>
    public class SmbDevice
    {
        public byte[] Regs = new byte[256];
        /// <summary>Second 256-byte page of a DDR4 SPD EEPROM (read while page 1 is selected).</summary>
        public byte[] Page1 = new byte[256];
        public Dictionary<byte, ushort> Words = new Dictionary<byte, ushort>();
        public Dictionary<byte, byte[]> Blocks = new Dictionary<byte, byte[]>();
    }

    /// <summary>One write that reached the bus: kind ("byte", "word", "block"), slave, register, data.</summary>
    public class SmbWrite
    {
        public string Kind;
        public byte Addr;
        public byte Reg;
        public byte[] Data;
        public override string ToString() => $"{Kind} {Addr:X2}:{Reg:X2} {BitConverter.ToString(Data)}";
    }

    public class InvkSMBCtrl
    {
        public const uint StatusSuccess = 0;
        /// <summary>Returned when no slave answers at the address (ERROR_INVALID_OPERATION).</summary>
        public const uint StatusNoDevice = 0x10DD;

        // Board identity and state, set by the run or test.
        public static string ModelName = "";
        public static int MBId, SIVId;
        public static uint LEDId;
        public static int I2CReady, SkxCpuType;
        public static bool SmbMutex;
        public static int BeatGpio;
        public static int[] PchGpio = new int[3];

        // BIOS LED settings: setup strings (null = not offered), current values, saves.
        public static bool EzSetup;
        public static string LedModeSetup, LedPwrStateSetup, LedPwrOnStateSetup;
        public static int LedMode, LedPwrState, LedPwrOnState, TrueColor, BiosSaves;

        /// <summary>SPD page selected by the last write to 0x6C (page 0) or 0x6E (page 1), as DDR4 SPDs do.</summary>
        public static int SpdPage;

        public static readonly Dictionary<byte, SmbDevice> Devices = new Dictionary<byte, SmbDevice>();
        public static readonly List<SmbWrite> Writes = new List<SmbWrite>();
        static readonly object sync = new object();

        protected InvkSMBCtrl() { }

        /// <summary>Clears the board: no slaves, no writes, empty identity and BIOS.</summary>
        public static void Reset()
        {
            lock (sync) { Devices.Clear(); Writes.Clear(); SpdPage = 0; }
            ModelName = ""; MBId = SIVId = I2CReady = SkxCpuType = BeatGpio = 0; LEDId = 0;
            SmbMutex = EzSetup = false; PchGpio = new int[3];
            LedModeSetup = LedPwrStateSetup = LedPwrOnStateSetup = null;
            LedMode = LedPwrState = LedPwrOnState = TrueColor = BiosSaves = 0;
        }

        /// <summary>Attaches a slave at the (7-bit shifted) address and returns it for seeding.</summary>
        public static SmbDevice Attach(byte addr)
        {
            lock (sync)
            {
                if (!Devices.TryGetValue(addr, out SmbDevice d)) Devices[addr] = d = new SmbDevice();
                return d;
            }
        }

        static uint Access(byte addr, Func<SmbDevice, bool> op)
        {
            lock (sync)
                return Devices.TryGetValue(addr, out SmbDevice d) && op(d) ? StatusSuccess : StatusNoDevice;
        }

        static void Log(string kind, byte addr, byte reg, params byte[] data) =>
            Writes.Add(new SmbWrite { Kind = kind, Addr = addr, Reg = reg, Data = data });

        static uint ByteRW(byte addr, byte reg, byte val, ref byte data, byte rw)
        {
            if (rw != 1 && (addr == 0x6C || addr == 0x6E)) { SpdPage = addr == 0x6E ? 1 : 0; return StatusSuccess; }
            byte r = data;
            uint st = Access(addr, d =>
            {
                if (rw == 1) r = (SpdPage == 1 && addr >= 0xA0 && addr <= 0xAE ? d.Page1 : d.Regs)[reg];
                else { d.Regs[reg] = val; Log("byte", addr, reg, val); }
                return true;
            });
            data = r;
            return st;
        }

        static uint WordRW(byte addr, byte reg, byte rw, ushort val, ref ushort data)
        {
            ushort r = data;
            uint st = Access(addr, d =>
            {
                if (rw == 1) d.Words.TryGetValue(reg, out r);
                else { d.Words[reg] = val; Log("word", addr, reg, (byte)val, (byte)(val >> 8)); }
                return true;
            });
            data = r;
            return st;
        }

        static uint BlockRW(byte addr, byte reg, ref byte len, byte[] data, byte rw)
        {
            byte n = len;
            uint st = Access(addr, d =>
            {
                if (rw == 1)
                {
                    if (!d.Blocks.TryGetValue(reg, out byte[] b)) b = new byte[0];
                    n = (byte)Math.Min(b.Length, data.Length);
                    Array.Copy(b, data, n);
                }
                else
                {
                    byte[] b = new byte[Math.Min(n, data.Length)];
                    Array.Copy(data, b, b.Length);
                    d.Blocks[reg] = b;
                    Log("block", addr, reg, b);
                }
                return true;
            });
            len = n;
            return st;
        }

        public static uint LibInitial() => StatusSuccess;

        public static void GetModelName(byte[] buf)
        {
            byte[] b = Encoding.ASCII.GetBytes(ModelName ?? "");
            Array.Copy(b, buf, Math.Min(b.Length, buf.Length));
        }

        public static int GetMBId() => MBId;
        public static int GetSIVId() => SIVId;
        public static uint GetLEDId() => LEDId;
        public static int I2C_Ready() => I2CReady;
        public static int GetSkxCpuType() => SkxCpuType;
        public static void SetSMBMutex() => SmbMutex = true;
        public static void ReGetSMBusInfo() { }
        public static void DelayMicroSeconds(int us) => Thread.Sleep(us / 1000);

        public static uint MCU_Rw(int addr, byte reg, byte val, ref byte data, byte rw = 0, uint waitMs = 0)
            => ByteRW((byte)addr, reg, val, ref data, rw);
        public static uint MCU_Rw2(byte addr, byte reg, byte val, ref byte data, byte rw = 0)
            => ByteRW(addr, reg, val, ref data, rw);
        public static uint Skx_SMB_ByteRW(byte ch, byte addr, byte reg, byte val, ref byte data, byte rw = 0)
            => ByteRW(addr, reg, val, ref data, rw);
        public static uint SMB_ReceiveByte(byte addr, byte reg, ref byte data)
            => ByteRW(addr, reg, 0, ref data, 1);

        public static uint SMB_Word_RW(byte addr, byte reg, byte rw, ushort val, ref ushort data)
            => WordRW(addr, reg, rw, val, ref data);
        public static uint SMB_Word_RW2(byte addr, byte reg, byte rw, ushort val, ref ushort data)
            => WordRW(addr, reg, rw, val, ref data);
        public static uint Skx_SMB_WordRW(byte ch, byte addr, byte reg, ushort val, ref ushort data, byte rw = 0)
            => WordRW(addr, reg, rw, val, ref data);

        public static uint IT8295_Block_RW(byte addr, byte reg, ref byte len, byte[] data, byte rw = 0, uint waitMs = 0)
            => BlockRW(addr, reg, ref len, data, rw);
        public static uint IT8295_Block_RW2(byte addr, byte reg, ref byte len, byte[] data, byte rw = 0)
            => BlockRW(addr, reg, ref len, data, rw);

        public static bool BeatGpioCtrl(int level) { BeatGpio = level; return true; }
        public static void Pch_D0_D1_D2_Ctrl(int d0, int d1, int d2) => PchGpio = new[] { d0, d1, d2 };

        // BIOS ("EZ setup") LED settings.
        public static uint ChkEzSetupSupport() => EzSetup ? StatusSuccess : StatusNoDevice;
        static int Len(string s) => s == null ? -1 : s.Length;
        static void Copy(StringBuilder sb, int max, string s) { sb.Clear(); sb.Append((s ?? "").Length > max ? s.Substring(0, max) : s); }
        public static int GetLedSetupDataLength() => Len(LedModeSetup);
        public static int GetLedPwrSteSetupDataLength() => Len(LedPwrStateSetup);
        public static int GetLedPwrOnSteSetupDataLength() => Len(LedPwrOnStateSetup);
        public static void GetLedModeSetupData(StringBuilder sb, int max) => Copy(sb, max, LedModeSetup);
        public static void GetLedPwrStateSetupData(StringBuilder sb, int max) => Copy(sb, max, LedPwrStateSetup);
        public static void GetLedPwrOnStateSetupData(StringBuilder sb, int max) => Copy(sb, max, LedPwrOnStateSetup);
        public static int GetLedModeCurrentValue() => LedMode;
        public static int GetLedPwrStateCurrentValue() => LedPwrState;
        public static int GetLedPwrOnStateCurrentValue() => LedPwrOnState;
        public static int GetTrueColorVal() => TrueColor;
        public static uint SetLedModeToBios(int v) { LedMode = v; return StatusSuccess; }
        public static uint SetLedPwrStateToBios(int v) { LedPwrState = v; return StatusSuccess; }
        public static uint SetLedPwrOnStateToBios(int v) { LedPwrOnState = v; return StatusSuccess; }
        public static uint SetTrueColorValueToBios(uint rgb) { TrueColor = (int)rgb; return StatusSuccess; }
        public static uint SaveToBios() { BiosSaves++; return StatusSuccess; }
    }

    /// <summary>Instance access to the same driver layer.</summary>
    public class InvkSMBCtrlHelper
    {
        public static InvkSMBCtrlHelper Instance { get; } = new InvkSMBCtrlHelper();
        protected InvkSMBCtrlHelper() { }
        public uint LibInitial() => InvkSMBCtrl.LibInitial();
    }
}

// Each part's own namespace reaches the same stand-in through an empty subclass.
namespace LedLib2.LED_V4 { public class InvkSMBCtrl : InvkSMB.InvkSMBCtrl { } }
namespace Norrano.ULightingEffects.LED_V4
{
    public class InvkSMBCtrl : InvkSMB.InvkSMBCtrl { }
    public class InvkSMBCtrlHelper : InvkSMB.InvkSMBCtrlHelper { }
}
namespace LedUsbDongle.LED_V4 { public class InvkSMBCtrl : InvkSMB.InvkSMBCtrl { } }
