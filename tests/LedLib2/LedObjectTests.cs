using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using LedLib2;
using Xunit;
using Gv = LedLib2.JalmeVik.InvkGvLedApi;
using Smb = InvkSMB.InvkSMBCtrl;

namespace Tests.LedEngine
{
    /// <summary>Boards set up on the stand-ins (InvkSMB, GHidApi.dll, InvkGvLedApi) before LedObject starts.</summary>
    static class Board
    {
        const string Lib = "GHidApi.dll";
        [DllImport(Lib)] public static extern void ghid_reset();
        [DllImport(Lib)] public static extern int ghid_add(ushort vid, ushort pid, ushort usagePage, byte type, ushort reportLen);
        [DllImport(Lib)] public static extern int ghid_log_count();
        [DllImport(Lib)] public static extern int ghid_log_get(int i, byte[] data);

        public static void Reset()
        {
            ghid_reset();
            Smb.Reset();
            Gv.Reset();
        }

        /// <summary>Kernel v5 board (SIV product 4) whose LED id names function type 7: an IT8297 on USB,
        /// with a graphics card on the peripheral driver.</summary>
        public static LedObject IT8297()
        {
            Reset();
            Smb.ModelName = "Z390 TEST BOARD";
            Smb.MBId = (int)MBIdentify.I_Z390;
            Smb.SIVId = 0x40000000;
            Smb.LEDId = 0x08700000;
            ghid_add(0x048D, 0x8297, 0xFF89, 1, 64);
            ghid_add(0x048D, 0x8297, 0xFF89, 2, 64);   // a fan box behind the same ids
            Gv.Attach(0x1001, "TEST VGA");
            return Scanned(new LedObject());
        }

        /// <summary>SIV product 2: an IT8295 on SMBus (slave 0xD0) with firmware 2.1.1 (LED array).</summary>
        public static LedObject IT8295()
        {
            Reset();
            Smb.MBId = (int)MBIdentify.I_Z370;
            Smb.SIVId = 0x20000000;
            Smb.LEDId = 0x08500000;
            Smb.Attach(0xD0).Blocks[0x30] = new byte[] { 0x00, 0x02, 0x01, 0x01 };
            Gv.Attach(0x1001, "TEST VGA");
            return Scanned(new LedObject());
        }

        /// <summary>SIV product 1, function type 6: two IT7236 MCUs on SMBus (0x50, 0x52).</summary>
        public static LedObject IT7236()
        {
            Reset();
            Smb.MBId = (int)MBIdentify.I_Z370;
            Smb.SIVId = 0x10000000;
            Smb.LEDId = 0x00600000;
            Smb.Attach(0x50);
            Smb.Attach(0x52);
            Gv.Attach(0x1001, "TEST VGA");
            return Scanned(new LedObject());
        }

        /// <summary>Waits for the peripheral scan (it runs on a task) to list the devices.</summary>
        public static LedObject Scanned(LedObject led)
        {
            SpinWait.SpinUntil(() => led.lstExtLedDev.Count > 0, 20000);
            return led;
        }

        /// <summary>Reports written to HID device dev (0 the board MCU, 1 the fan box).</summary>
        public static List<byte[]> HidWrites(int dev = 0)
        {
            var list = new List<byte[]>();
            for (int i = 0; i < ghid_log_count(); i++)
            {
                byte[] b = new byte[64];
                if (ghid_log_get(i, b) == dev) list.Add(b);
            }
            return list;
        }
    }

    [Collection("SMBus")]
    public class LedObjectTests
    {
        [Fact]
        public void StartsOnIT8297Board()
        {
            LedObject led = Board.IT8297();
            Assert.Equal(4, led.LedVer);
            Assert.True(led.bUseIT8297);
            Assert.Equal(MBIdentify.I_Z390, led.MB_Id);
            Assert.Contains(led.lstExtLedDev, d => d.extLDev == ExtLedDev.GB_VGACard);
            Assert.Contains(led.lstExtLedDev, d => d.extLDev == ExtLedDev.GB_FanBox);
            // The lighting UI switches on these numbers: device type 0 the card, 8 the fan box (model 49).
            Assert.Equal(0, (int)led.lstExtLedDev.Single(d => d.extLDev == ExtLedDev.GB_VGACard).extLDevCate);
            ExtLedDevInfo fan = led.lstExtLedDev.Single(d => d.extLDev == ExtLedDev.GB_FanBox);
            Assert.Equal(new[] { 8, 49 }, new[] { (int)fan.extLDevCate, (int)fan.extLDev });
        }

        [Fact]
        public void IT8295BoardEffectBrightnessAndLedArray()
        {
            LedObject led = Board.IT8295();
            Assert.True(led.bUseIT8295);
            Assert.True(led.bArrayCtrlSupport);

            // Every zone record (0x20..0x28) gets mode 4 (static), brightness 100, the colour.
            Assert.Equal(0u, led.SetLedEffect_v1(LedMode.StillMode, 0x0000FF, 5, 9));
            Assert.Equal(5, Smb.Writes.Count(w => w.Kind == "block" && w.Reg >= 0x20 && w.Reg <= 0x28 && w.Data[1] == 4 && w.Data[2] == 100 && w.Data[4] == 0xFF));
            Smb.Writes.Clear();
            Assert.Equal(0u, led.SetLedBrightness(3));
            Assert.Equal(5, Smb.Writes.Count(w => w.Kind == "block" && w.Data[2] == 40 && w.Data[4] == 0xFF));

            Smb.Writes.Clear();
            Assert.Equal(0u, led.SetLedArray(LedArrayMode.Still, LedLib2.IT8295.ArrayPattern.Pattern1, System.Drawing.Color.Red, System.Drawing.Color.Blue, 0));
            Assert.Equal(new byte[] { 0, 0, 0xFF, 0 }, Smb.Writes.Single(w => w.Reg == 0x33).Data);
            Assert.Equal(new byte[] { 0xFF, 0, 0, 0 }, Smb.Writes.Single(w => w.Reg == 0x34).Data);
            Assert.Equal(new byte[] { 1 }, Smb.Writes.Single(w => w.Reg == 0x35).Data);
        }

        [Fact]
        public void IT7236PerZone()
        {
            LedObject led = Board.IT7236();
            Assert.True(led.bUseIT7236);
            Thread.Sleep(500);
            Smb.Writes.Clear();
            Assert.True(led.SetLedMode_v4(false, 0, 1, LedMode.StillMode));
            led.ApplyDivs_v4();
            Assert.Contains(Smb.Writes, w => w.Reg == 0x02);
            Assert.All(Smb.Writes, w => Assert.Equal(0x50, w.Addr));
            // All zones: the second MCU is written too.
            Assert.True(led.SetLedMode_v4(true, -1, -1, LedMode.StillMode));
            led.ApplyAll_v4();
            Assert.Contains(Smb.Writes, w => w.Addr == 0x52 && w.Reg == 0x02);
        }

        [Fact]
        public void IT8297CalibrationAndSave()
        {
            LedObject led = Board.IT8297();
            int n = Board.HidWrites().Count;
            led.RGB_Calibration_Step_1(0);
            led.GetStep1Value(2);
            led.RGB_Calibration_Step_2();
            led.GetStep2Value(1);
            led.RGB_Calibration_Step_3();
            led.GetStep3Value(3);
            led.RGB_Calibration_Step_4();
            led.Calibration_Finish(true);
            // The steps show red, then blue, on the zone; the result goes to the calibration report (0x33).
            var writes = Board.HidWrites().Skip(n).ToList();
            Assert.Contains(writes, w => w[1] == 0x20 && w[14] == 0 && w[15] == 0 && w[16] == 0xFF);
            Assert.Contains(writes, w => w[1] == 0x20 && w[14] == 0xFF && w[15] == 0 && w[16] == 0);
            Assert.Contains(writes, w => w[1] == 0x33);

            n = Board.HidWrites().Count;
            Assert.Equal(0u, led.SaveSettingToMcu());
            Assert.Contains(Board.HidWrites().Skip(n), w => w[1] == 0x5E);
        }

        [Fact]
        public void BoardWithoutLedControllerAnswersInvalidOperation()
        {
            Board.Reset();
            Smb.MBId = (int)MBIdentify.I_Z370;
            LedObject led = new LedObject();
            Assert.Equal(0x10DDu, led.SetIT8297LedMode(LedMode.StillMode, 0xFF0000, 5, 9));
            Assert.Empty(Smb.Writes);
            Assert.Equal(0, Board.ghid_log_count());
        }

        [Fact]
        public void WholeSystemEffectReachesBoardAndPeripheral()
        {
            LedObject led = Board.IT8297();
            var vga = Gv.Devices[0x1001].Settings;

            int n = Board.HidWrites().Count;
            Assert.Equal(0u, led.SetLedEffect_v1(LedMode.StillMode, 0x00FF00, 5, 9));
            // Zone record 0x20 on the board MCU and on the fan box: mode 1 (static), colour 00 FF 00.
            Assert.Contains(Board.HidWrites().Skip(n), w => w[1] == 0x20 && w[11] == 1 && w[14] == 0x00 && w[15] == 0xFF && w[16] == 0x00);
            Assert.True(SpinWait.SpinUntil(() => Board.HidWrites(1).Any(w => w[11] == 1 && w[15] == 0xFF), 5000));
            Assert.True(SpinWait.SpinUntil(() => vga.ContainsKey("GvLedSave"), 5000));
            var cfg = (LedLib2.JalmeVik.GVLED_CFG_V1)vga["GvLedSave"];
            Assert.Equal((int)LedLib2.JalmeVik.PERIPHERAL_LED_MODE.STATIC, cfg.nType);
            Assert.Equal(0x00FF00u, cfg.dwColor);

            // Breathing is run by the library: the red level written to the board and to the
            // peripheral changes over time.
            n = Board.HidWrites().Count;
            Assert.Equal(0u, led.SetLedEffect_v1(LedMode.BreathMode, 0xFF0000, 5, 9));
            Thread.Sleep(800);
            led.SetLedEffect_v1(LedMode.StillMode, 0, 5, 9);
            var reds = Board.HidWrites().Skip(n).Where(w => w[1] == 0x20 && w[11] == 1 && w[15] == 0 && w[14] == 0).Select(w => w[16]).Distinct();
            Assert.True(reds.Count() > 2);
        }
    }
}
