using System;
using System.Linq;
using System.Threading;
using LedLib2;
using LedLib2.LedDevsUseIT8295;
using Tests.Dongle;
using Xunit;
using Smb = InvkSMB.InvkSMBCtrl;

namespace Tests.LedEngine
{
    [Collection("SMBus")]
    public class MonitorLedTests
    {
        [Fact]
        public void IT8295BoardFlashesMonitorAtFastestSpeed()
        {
            // An IT8295 board (SIV product 2) and a SELTEVIA monitor on USB (device type 3), whose MCU answers the info query.
            Board.Reset();
            Smb.MBId = (int)MBIdentify.I_Z370;
            Smb.SIVId = 0x20000000;
            Smb.LEDId = 0x08500000;
            Smb.Attach(0xD0).Blocks[0x30] = new byte[] { 0x00, 0x02, 0x01, 0x01 };
            int mon = Hid.ghid_add(0x048D, 0x8295, 0xFF89, 3, 64);
            byte[] info = new byte[64];
            info[0] = 0xCC;
            info[1] = 3;
            Hid.ghid_set_report(mon, 0x60, info, 64);
            LedObject led = Board.Scanned(new LedObject());

            // Flash at speed 9: both zone records (0x20, 0x21) take row 9's period.
            int n = Hid.ghid_log_count();
            Assert.Equal(0u, led.SetLedEffect_v1(LedMode.FlashMode, 0xFF0000, 9, 9));
            Assert.True(SpinWait.SpinUntil(() => Hid.Written(n).Count(w => w.data[1] == 0x20 || w.data[1] == 0x21) >= 2, 5000));
            foreach (var w in Hid.Written(n).Where(w => w.data[1] == 0x20 || w.data[1] == 0x21))
                Assert.Equal(MonitorLED.FlashTiming[9, 2], BitConverter.ToUInt16(w.data, 26));
        }
    }
}
