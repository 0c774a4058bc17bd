using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LedLib2;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Utilities;
using Tests.Dongle;
using Xunit;
using Gv = LedLib2.JalmeVik.InvkGvLedApi;
using Smb = InvkSMB.InvkSMBCtrl;

namespace Tests.LedEngine
{
    /// <summary>Boards set up on the stand-ins (InvkSMB, GHidApi.dll, InvkGvLedApi) before LedObject starts.</summary>
    static class Board
    {
        public static void Reset()
        {
            Hid.ghid_reset();
            Smb.Reset();
            Gv.Reset();
        }

        /// <summary>A board with a graphics card on the peripheral driver; attach adds its LED controllers.</summary>
        static LedObject Start(MBIdentify mb, int siv, uint ledId, Action attach)
        {
            Reset();
            Smb.MBId = (int)mb;
            Smb.SIVId = siv;
            Smb.LEDId = ledId;
            attach();
            Gv.Attach(0x1001, "TEST VGA");
            return Scanned(new LedObject());
        }

        /// <summary>Kernel v5 board (SIV product 4) whose LED id names function type 7: an IT8297 on USB
        /// and a fan box behind the same ids.</summary>
        public static LedObject IT8297() => Start(MBIdentify.I_Z390, 0x40000000, 0x08700000, () =>
        {
            Smb.ModelName = "Z390 TEST BOARD";
            Hid.ghid_add(0x048D, 0x8297, 0xFF89, 1, 64);
            Hid.ghid_add(0x048D, 0x8297, 0xFF89, 2, 64);
        });

        /// <summary>SIV product 2: an IT8295 on SMBus (slave 0xD0) with firmware 2.1.1 (LED array).</summary>
        public static LedObject IT8295() => Start(MBIdentify.I_Z370, 0x20000000, 0x08500000,
            () => Smb.Attach(0xD0).Blocks[0x30] = new byte[] { 0x00, 0x02, 0x01, 0x01 });

        /// <summary>SIV product 1, function type 6: two IT7236 MCUs on SMBus (0x50, 0x52).</summary>
        public static LedObject IT7236() => Start(MBIdentify.I_Z370, 0x10000000, 0x00600000, () =>
        {
            Smb.Attach(0x50);
            Smb.Attach(0x52);
        });

        /// <summary>Waits for the peripheral scan (it runs on a task) to list the devices.</summary>
        public static LedObject Scanned(LedObject led)
        {
            SpinWait.SpinUntil(() => led.lstExtLedDev.Count > 0, 20000);
            return led;
        }

        /// <summary>Reports written to HID device dev (0 the board MCU, 1 the fan box).</summary>
        public static List<byte[]> HidWrites(int dev = 0) => Hid.Written().Where(w => w.dev == dev).Select(w => w.data).ToList();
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
        public void IT8295EffectBrightnessAndSpeed()
        {
            // The chip's speed rows come from sp.xml beside the program: levels 0..2 breathe at 700 ms here.
            File.WriteAllText("sp.xml", "<html><IT8295><Breathing>" + string.Concat(Enumerable.Repeat("<sp wtBase0='700' wtBase1='700' wtBase2='90'/>", 3)) + "</Breathing></IT8295></html>");
            int[,] saved = (int[,])LEDTiming.PluseTiming.Clone();
            try
            {
                LedObject led = Board.IT8295();
                Assert.True(led.bUseIT8295);
                var vga = Gv.Devices[0x1001].Settings;

                // Every zone record (0x20..0x28) gets mode 4 (static), brightness 100, the colour.
                Assert.Equal(0u, led.SetLedEffect_v1(LedMode.StillMode, 0x0000FF, 5, 9));
                Assert.Equal(5, Smb.Writes.Count(w => w.Kind == "block" && w.Reg >= 0x20 && w.Reg <= 0x28 && w.Data[1] == 4 && w.Data[2] == 100 && w.Data[4] == 0xFF));
                Smb.Writes.Clear();
                Assert.Equal(0u, led.SetLedBrightness(3));
                Assert.Equal(5, Smb.Writes.Count(w => w.Kind == "block" && w.Data[2] == 40 && w.Data[4] == 0xFF));

                // Breathing (mode 1) at speed 5, then speed 2 alone: the records and the graphics card take the 700 ms period.
                Assert.Equal(0u, led.SetLedEffect_v1(LedMode.BreathMode, 0xFF0000, 5, 9));
                Assert.DoesNotContain(Smb.Writes, w => w.Kind == "block" && BitConverter.ToUInt16(w.Data, 8) == 700);
                Smb.Writes.Clear();
                Assert.Equal(0u, led.SetSpeed(2));
                Assert.Equal(5, Smb.Writes.Count(w => w.Kind == "block" && w.Data[1] == 1 && BitConverter.ToUInt16(w.Data, 8) == 700));
                Assert.Equal(700u, ((LedLib2.JalmeVik.GVLED_CFG_V1)vga["GvLedSet"]).dwTime1);
            }
            finally
            {
                File.Delete("sp.xml");
                Array.Copy(saved, LEDTiming.PluseTiming, saved.Length);
            }
        }

        [Fact]
        public void IT8295LedArrayAndSave()
        {
            LedObject led = Board.IT8295();
            Assert.True(led.bArrayCtrlSupport);
            Smb.Writes.Clear();
            Assert.Equal(0u, led.SetLedArray(LedArrayMode.Still, LedLib2.IT8295.ArrayPattern.Pattern1, System.Drawing.Color.Red, System.Drawing.Color.Blue, 0));
            Assert.Equal(new byte[] { 0, 0, 0xFF, 0 }, Smb.Writes.Single(w => w.Reg == 0x33).Data);
            Assert.Equal(new byte[] { 0xFF, 0, 0, 0 }, Smb.Writes.Single(w => w.Reg == 0x34).Data);
            Assert.Equal(new byte[] { 1 }, Smb.Writes.Single(w => w.Reg == 0x35).Data);

            Smb.Writes.Clear();
            Assert.Equal(0u, led.SaveSettingToMcu());
            Assert.Equal("byte D0:1E 00", Smb.Writes.Single().ToString());
        }

        [Fact]
        public void IT8295EasyEffectReachesRamKitAsTheSameEffect()
        {
            LedObject led = Board.IT8295();
            // The scan finds the RAM through WMI (Windows): an IT8232 kit found by 005 is handed to the engine as the scan does.
            ULighting.Board.AddDdr4Kit(0x32, 0x0198, 0x0198);
            typeof(LedObject).GetField("ram_led_obj", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(led, ULighting.Board.DetectRam());
            led.bSyncRAM = true;
            // The engine's easy mode on every division: still, then auto (colour cycle).
            Assert.True(led.SetLedMode_v4(true, -1, -1, LedMode.StillMode));
            Assert.Equal((byte)Peripheral_LedMode.Static, ULighting.RamLightingTests.LastRecord()[9]);
            Assert.True(led.SetLedMode_v4(true, -1, -1, LedMode.AutoMode));
            Assert.Equal((byte)Peripheral_LedMode.ColorCycle, ULighting.RamLightingTests.LastRecord()[9]);
        }

        [Fact]
        public void IT7236OneDivision()
        {
            LedObject led = Board.IT7236();
            Assert.True(led.bUseIT7236);
            // The MCU defaults are written on a task at start: wait until the bus is quiet.
            for (int c = -1; c != Smb.Writes.Count; Thread.Sleep(300))
                c = Smb.Writes.Count;
            Smb.Writes.Clear();
            // Division 1 (MCU 0x50, zone 2) as the lighting window sets one area: colour, mode, apply.
            Assert.Equal(0u, led.SetDivColor(1, System.Drawing.Color.FromArgb(0x12, 0x34, 0x56)));
            Assert.True(led.SetLedMode_v4(false, 0, 1, LedMode.StillMode));
            led.ApplyDivs_v4();
            var w = Smb.Writes.Select(x => (x.Addr, x.Reg, x.Data[0])).ToList();
            // Zone 2's colour (page 1, 0x08..0x0A) and still mode (0x13 = 0x10, 0x11 = 0), then the MCU starts (0x02 = 1).
            Assert.Equal(new[] { (0x08, 0x12), (0x09, 0x34), (0x0A, 0x56), (0x13, 0x10), (0x11, 0) }, w.Where(x => x.Reg >= 0x08 && x.Reg <= 0x13).Distinct().Select(x => ((int)x.Reg, (int)x.Item3)));
            Assert.Equal((0x50, 0x02, 1), ((int)w.Last().Addr, (int)w.Last().Reg, (int)w.Last().Item3));
            // Zone 1 (0x01, 0x03) and the second MCU are left alone.
            Assert.DoesNotContain(w, x => x.Addr != 0x50 || x.Reg == 0x01 || x.Reg == 0x03);
        }

        // The lighting UI's jobs, in the order Comm_LED_Fun (WPF, not run here) calls the engine.
        [Fact]
        public void IT7236WholeSystemEffectReachesMcus()
        {
            LedObject led = Board.IT7236();
            for (int c = -1; c != Smb.Writes.Count; Thread.Sleep(300))
                c = Smb.Writes.Count;
            Smb.Writes.Clear();
            // Set_Effect on IT7236: colour to every MCU, still mode on all, start.
            led.esy_SetColor_v4(System.Drawing.Color.FromArgb(0x12, 0x34, 0x56));
            led.SetLedMode_v4(true, 0, 0, LedMode.StillMode);
            led.ApplyAll_v4();
            foreach (byte mcu in new byte[] { 0x50, 0x52 })
                Assert.Equal(new[] { 0x12, 0x34, 0x56 }, Smb.Writes.Where(w => w.Addr == mcu && w.Reg >= 0x08 && w.Reg <= 0x0A).Select(w => (int)w.Data[0]).Distinct());
            Assert.Equal("byte 50:02 09", Smb.Writes.Last(w => w.Reg == 0x02).ToString());
        }

        [Fact]
        public void IT8297BoardZone()
        {
            LedObject led = Board.IT8297();
            // Apply_Areas: board division 2 alone, breathing in 00 00 FF.
            int n = Board.HidWrites().Count;
            Assert.Equal(0u, led.SetDivLedEffect(2, LedMode.BreathMode, 0x0000FF, 5, 9));
            var w = Board.HidWrites().Skip(n).ToList();
            Assert.Contains(w, r => r[1] == 0x22 && r[11] == 2 && r[14] == 0xFF);
            Assert.DoesNotContain(w, r => r[1] >= 0x20 && r[1] <= 0x27 && r[1] != 0x22);
        }

        [Fact]
        public void IT8297Off()
        {
            LedObject led = Board.IT8297();
            led.SetLedEffect_v1(LedMode.StillMode, 0x00FF00, 5, 9);
            // Off_LED / Reboot_Setting(true): static black on the board's zone records.
            int n = Board.HidWrites().Count;
            led.SetLedEffect_v1(LedMode.Off, 0, 5, 9);
            Assert.Contains(Board.HidWrites().Skip(n), r => r[1] == 0x20 && r[11] == 1 && r[14] == 0 && r[15] == 0 && r[16] == 0);
        }

        [Fact]
        public void IT8295CalibrationShowsRed()
        {
            LedObject led = Board.IT8295();
            led.SetLedEffect_v1(LedMode.StillMode, 0x0000FF, 5, 9);
            Smb.Writes.Clear();
            led.RGB_Calibration_Step_1(0);
            // Zone record 0x20: static (4), colour B G R = 00 00 FF.
            Assert.Contains(Smb.Writes, x => x.Kind == "block" && x.Reg == 0x20 && x.Data[1] == 4 && x.Data[4] == 0 && x.Data[6] == 0xFF);
        }

        [Fact]
        public void IT8297Calibration()
        {
            LedObject led = Board.IT8297();
            int n = Board.HidWrites().Count;
            led.RGB_Calibration_Step_1(5);   // the first digital strip
            led.GetStep1Value(2);            // red was shown, green was seen
            led.RGB_Calibration_Step_2();
            led.GetStep2Value(1);            // green was shown, red was seen
            led.RGB_Calibration_Step_3();
            led.GetStep3Value(3);
            led.RGB_Calibration_Step_4();
            led.Calibration_Finish(true);
            // Red, green, blue shown on the strip's zone record (0x25); its pin order (B, G, R) in the
            // calibration report (0x33) has G and R swapped.
            var writes = Board.HidWrites().Skip(n).ToList();
            var shown = writes.Where(w => w[1] == 0x25 && w[11] == 1).Select(w => BitConverter.ToUInt32(w, 14) & 0xFFFFFF);
            Assert.Equal(new uint[] { 0xFF0000, 0x008000, 0x0000FF }, shown);
            Assert.Equal(new byte[] { 0, 2, 1, 0 }, writes.Last(w => w[1] == 0x33).Skip(2).Take(4));
        }

        [Fact]
        public void BoardWithoutLedControllerAnswersInvalidOperation()
        {
            Board.Reset();
            Smb.MBId = (int)MBIdentify.I_Z370;
            LedObject led = new LedObject();
            led.SetLedEffect_v1(LedMode.StillMode, 0xFF0000, 5, 9);   // goes to the peripherals only (none here)
            Assert.Equal(0x10DDu, led.SetLedBrightness(9));
            Assert.Equal(0x10DDu, led.SaveSettingToMcu());
            Assert.Empty(Smb.Writes);
            Assert.Equal(0, Hid.ghid_log_count());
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

            // Breathing is run by the library: the red level sent to the board and to the fan box changes frame by frame.
            int[] start = { Board.HidWrites(0).Count, Board.HidWrites(1).Count };
            Assert.Equal(0u, led.SetLedEffect_v1(LedMode.BreathMode, 0xFF0000, 5, 9));
            Thread.Sleep(800);
            led.SetLedEffect_v1(LedMode.StillMode, 0, 5, 9);
            for (int dev = 0; dev < 2; dev++)
                Assert.True(Board.HidWrites(dev).Skip(start[dev]).Where(w => w[11] == 1 && w[15] == 0 && w[14] == 0).Select(w => w[16]).Distinct().Count() > 2);

            // Saved on the board MCU (command 0x5E).
            n = Board.HidWrites().Count;
            Assert.Equal(0u, led.SaveSettingToMcu());
            Assert.Contains(Board.HidWrites().Skip(n), w => w[1] == 0x5E);
        }

        [Fact]
        public void IT8297BreathingSpeedChange()
        {
            LedObject led = Board.IT8297();
            Assert.Equal(0u, led.SetIT8297LedMode(LedMode.BreathMode, 0xFF0000, 5, 9));
            int n = Board.HidWrites().Count;
            led.SetSpeed(0);
            // The board's pulse record (mode 2) takes level 0's time base, which is above 255 ms.
            byte[] w = Board.HidWrites().Skip(n).Last(r => r[1] == 0x20 && r[11] == 2);
            Assert.Equal(LedLib2.IT8297.MCU_8297.PluseTiming[0, 0], BitConverter.ToUInt16(w, 22));
        }

        [Fact]
        public void IT8297DirectControlStripGrowsWhileSending()
        {
            LedObject led = Board.IT8297();
            Assert.True(led.InitDStripDirectCtrl(1, 20));
            Assert.True(led.DStripDirectControlStart(1));
            // The LED count goes up to 100 while frames go out: the last LED (bytes 297..299) reaches
            // the strip in the report at offset 285 (0x011D), 15 bytes long.
            Assert.True(led.InitDStripDirectCtrl(1, 100));
            byte[] frame = new byte[300];
            frame[299] = 0xAB;
            led.UpdateDDCBuffer(1, frame);
            bool sent = SpinWait.SpinUntil(() => Board.HidWrites().Any(r => r[0] == 0xCC && r[2] == 0x1D && r[3] == 1 && r[4] == 15 && r[19] == 0xAB), 3000);
            led.SetLedEffect_v1(LedMode.Off, 0, 5, 9);   // ends direct control
            Assert.True(sent);
        }

        [Fact]
        public void SataAndMemoryConditionsOnIT8297Board()
        {
            // The easy mode's "other" conditions on an IT8297 board, which has no IT7236 MCU.
            LedObject led = Board.IT8297();
            Assert.Equal(0u, led.SetConditionMode((int)LedLib2.condition.ConditionMode.SataState));
            Assert.Equal(0u, led.SetConditionMode((int)LedLib2.condition.ConditionMode.MemoryState));
        }

        [Fact]
        public void IT8295BoardWithoutControllerObjectTakesEffect()
        {
            // SIV product 3, AX370 type 4: the LED id names an IT8295, but no controller object is made for it.
            Board.Reset();
            Smb.MBId = (int)MBIdentify.A_AX370;
            Smb.SIVId = 0x30000000;
            Smb.LEDId = 0x00400000;
            Gv.Attach(0x1001, "TEST VGA");
            LedObject led = Board.Scanned(new LedObject());
            Assert.True(led.bUseIT8295);
            // The whole-system effect still reaches the peripherals.
            led.SetLedEffect_v1(LedMode.StillMode, 0x00FF00, 5, 9);
            var vga = Gv.Devices[0x1001].Settings;
            Assert.True(SpinWait.SpinUntil(() => vga.TryGetValue("GvLedSet", out object c) && ((LedLib2.JalmeVik.GVLED_CFG_V1)c).dwColor == 0x00FF00u, 5000));
        }

        [Fact]
        public void PcieM2CardNeedsTheIT8295ChipId()
        {
            // The scan probes the PCIe M.2 card at SMBus 0xCC: a device there with another chip id is not driven.
            foreach (ushort id in new ushort[] { 0x1234, 0x9582 })
            {
                Board.Reset();
                Smb.MBId = (int)MBIdentify.I_Z370;
                Smb.Attach(0xCC).Words[0xED] = id;
                Gv.Attach(0x1001, "TEST VGA");
                LedObject led = Board.Scanned(new LedObject());
                Assert.Equal(id == 0x9582, SpinWait.SpinUntil(() => led.lstExtLedDev.ToArray().Any(d => d.extLDev == ExtLedDev.LiteOn_PCIeSSD), 2000));
            }
        }
    }
}
