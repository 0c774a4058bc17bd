using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using LedUsbDongle;
using LedUsbDongle.UsbDongleLORDEVIA;
using Xunit;

namespace Tests.Dongle
{
    /// <summary>Sets up the GHidApi.dll stand-in (stubs/GHidApi) and reads back what the devices got.</summary>
    static class Hid
    {
        const string Lib = "GHidApi.dll";
        [DllImport(Lib)] public static extern void ghid_reset();
        [DllImport(Lib)] public static extern int ghid_add(ushort vid, ushort pid, ushort usagePage, byte type, ushort reportLen);
        [DllImport(Lib)] public static extern void ghid_set_report(int dev, byte id, byte[] data, int len);
        [DllImport(Lib)] public static extern int ghid_log_count();
        [DllImport(Lib)] public static extern int ghid_log_get(int i, byte[] data);

        /// <summary>Attaches a dongle whose info report names it and holds the calibration bytes 00 01 02 00.</summary>
        public static int AddDongle(ushort pid, string name)
        {
            int dev = ghid_add(0x0414, pid, 0xFF89, 5, 64);
            byte[] info = new byte[64];
            info[0] = 0xCC;
            Encoding.ASCII.GetBytes(name).CopyTo(info, 12);
            for (int i = 44; i < 56; i += 4)
                BitConverter.GetBytes(0x00020100u).CopyTo(info, i);
            ghid_set_report(dev, 96, info, 64);
            return dev;
        }

        /// <summary>Reports written from log position start on, with the device each went to.</summary>
        public static List<(int dev, byte[] data)> Written(int start = 0)
        {
            var list = new List<(int, byte[])>();
            for (int i = start; i < ghid_log_count(); i++)
            {
                byte[] b = new byte[64];
                list.Add((ghid_log_get(i, b), b));
            }
            return list;
        }
    }

    [Collection("SMBus")]
    public class DongleTests
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        static LedUsbDongle.LedUsbDongle TwoDongles()
        {
            Hid.ghid_reset();
            InvkSMB.InvkSMBCtrl.Reset();
            Hid.AddDongle(0x0001, "DONGLE-A");
            Hid.ghid_add(0x0414, 0x0001, 0xFF89, 1, 64);   // a board MCU behind the same ids: not a dongle
            Hid.AddDongle(0xA100, "DONGLE-5702");
            var dongle = new LedUsbDongle.LedUsbDongle(Dir);
            Assert.Equal(2, dongle.EnumrateDevices());
            return dongle;
        }

        static byte[] Setting(byte reg, uint zone, byte mode, byte maxBri, uint color, params ushort[] times)
        {
            var b = new List<byte> { 0xCC, reg };
            b.AddRange(BitConverter.GetBytes(zone));
            b.AddRange(new byte[] { 0, 0, 0, 0, 0, mode, maxBri, 0 });
            b.AddRange(BitConverter.GetBytes(color));
            b.AddRange(new byte[4]);
            for (int i = 0; i < 4; i++)
                b.AddRange(BitConverter.GetBytes(i < times.Length ? times[i] : (ushort)0));
            b.AddRange(new byte[4]);
            return b.ToArray();
        }

        [Fact]
        public void FindsTwoDongles()
        {
            TwoDongles();
            // Each dongle is told its strip-0 size (report 52) when it is opened.
            Assert.Equal(new[] { 0, 2 }, Hid.Written().Where(w => w.data[1] == 52).Select(w => w.dev));
        }

        [Fact]
        public void StaticAndBreathingOnOneDivisionReachTheDevice()
        {
            var dongle = TwoDongles();
            int start = Hid.ghid_log_count();
            Assert.Equal(0u, dongle.SetLedEffect(LedUsbDongleMode_8297.Static, 0x123456, 5, 4, 1, false));
            Assert.Equal(0u, dongle.SetLedEffect(LedUsbDongleMode_8297.Pulse, 0x00FF00, 3, 9, 2, false));
            Assert.Equal(0u, dongle.Apply(0x03));

            var w = Hid.Written(start);
            byte[] still = w.Last(x => x.dev == 0 && x.data[1] == 0x21).data;
            Assert.Equal(Setting(0x21, 0x02, 1, 50, 0x123456), still.Take(34));
            byte[] pulse = w.Last(x => x.dev == 2 && x.data[1] == 0x20).data;
            var t = UsbDongleLed.PluseTiming;
            var expect = Setting(0x20, 0x01, 2, 100, 0x00FF00, (ushort)t[3, 0], (ushort)t[3, 1], (ushort)t[3, 2]);
            expect[31] = 1;   // CtrlVal1
            Assert.Equal(expect, pulse.Take(34));
            Assert.Equal(new[] { 0, 2 }, w.Skip(w.FindLastIndex(x => x.data[1] == 0x20) + 1)
                .Where(x => x.data[1] == 40 && x.data[2] == 0x03).Select(x => x.dev));
        }

        [Fact]
        public void CalibrationSwapsRedAndGreenAndSaves()
        {
            var dongle = TwoDongles();
            int start = Hid.ghid_log_count();
            dongle.RGB_Calibration_Step_1(0);
            dongle.GetStep1Value(0, 2);        // red was shown, green was seen
            dongle.RGB_Calibration_Step_2(0);
            dongle.GetStep2Value(0, 1);        // green was shown, red was seen
            dongle.RGB_Calibration_Step_3(0);
            dongle.GetStep3Value(0, 3);
            dongle.Calibration_Finish(0);

            var w = Hid.Written(start).Where(x => x.dev == 0).ToList();
            // Red, then green, then blue lit on division 5 only.
            var shown = w.Where(x => x.data[1] == 0x25 && x.data[11] == 1).Select(x => BitConverter.ToUInt32(x.data, 14) & 0xFFFFFF);
            Assert.Equal(new uint[] { 0xFF0000, 0x008000, 0x0000FF }, shown);
            byte[] pins = w.Last(x => x.data[1] == 51).data;
            Assert.Equal(new byte[] { 0x00, 0x02, 0x01, 0x00, 0x00, 0x01, 0x02, 0x00 }, pins.Skip(2).Take(8));
            Assert.Equal(94, w.Last().data[1]);
        }

        [Fact]
        public void StripOneDigitalEffectStreamsItsOwnFrames()
        {
            TwoDongles();
            InvkSMB.InvkSMBCtrl.MBId = (int)MBIdentify.I_Z390;
            InvkSMB.InvkSMBCtrl.LEDId = 0x19F6F1F;
            var led = new UsbDongleLed(0, 64, Dir);
            int start = Hid.ghid_log_count();
            led.SetLedEffect(LedUsbDongleMode_8297.SMeteor, 0xFF0000, 9, 9, 5, true);
            led.SetLedEffect(LedUsbDongleMode_8297.StarSlide, 0xFF0000, 9, 9, 6, true);
            System.Threading.Thread.Sleep(400);
            led.Enable_DLedStripCtrl(2, false);

            // Strip 1 of this board has 6 LEDs: 18 bytes a frame, at most one star lit (no meteor tails).
            var frames = Hid.Written(start).Where(x => x.dev == 0 && x.data[1] == 0x59).Select(x => x.data).ToList();
            Assert.All(frames, f => Assert.Equal(18, f[4]));
            var lit = frames.Select(f => f.Skip(5).Take(18).Count(v => v != 0)).ToList();
            Assert.Contains(1, lit);
            Assert.All(lit, n => Assert.True(n <= 1));
        }

        [Fact]
        public void StripOneWaveOnAllZonesStartsNoStripZeroFrames()
        {
            var dongle = TwoDongles();
            int start = Hid.ghid_log_count();
            // DWave1 is a strip-1 mode; all zones put it on strip 0, which Init_DLED_Effect refuses.
            dongle.SetLedEffect(LedUsbDongleMode_8297.DWave1, 0xFF0000, 5, 9, -1, true);
            System.Threading.Thread.Sleep(200);
            Assert.DoesNotContain(Hid.Written(start), x => x.data[1] == 0x58);
        }

        [Fact]
        public void HueCycleReturnsToItsStartWhenTheStepDoesNotDivide360()
        {
            // As the colour-cycle threads of 005 start it: a start hue off the step's grid.
            var hsl = new HSLObject();
            hsl.Init_Obj(1, 9, 3);
            Color first = hsl.GetColor();
            for (int i = 0; i < 239; i++)
                hsl.GetColor();
            Assert.Equal(first, hsl.GetColor());
        }

        [Fact]
        public void NoDeviceGivesInvalidOperation()
        {
            Hid.ghid_reset();
            var dongle = new LedUsbDongle.LedUsbDongle(Dir);
            Assert.Equal(0, dongle.EnumrateDevices());
            Assert.Equal(0x10DDu, dongle.SetLedEffect(LedUsbDongleMode_8297.Static, 0xFF, 5, 9, -1, true));
        }
    }
}
