using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using LedLib2;
using Xunit;
using Smb = InvkSMB.InvkSMBCtrl;

namespace Tests.LedEngine
{
    /// <summary>Boards set up on the stand-ins (InvkSMB, GHidApi.dll) before LedObject starts.</summary>
    static class Board
    {
        const string Lib = "GHidApi.dll";
        [DllImport(Lib)] public static extern void ghid_reset();
        [DllImport(Lib)] public static extern int ghid_add(ushort vid, ushort pid, ushort usagePage, byte type, ushort reportLen);
        [DllImport(Lib)] public static extern int ghid_log_count();
        [DllImport(Lib)] public static extern int ghid_log_get(int i, byte[] data);

        static void Reset()
        {
            ghid_reset();
            Smb.Reset();
            LedLib2.JalmeVik.InvkGvLedApi.Reset();
        }

        /// <summary>Kernel v5 board (SIV product 4) whose LED id names function type 7: an IT8297 on USB.</summary>
        public static LedObject IT8297()
        {
            Reset();
            Smb.ModelName = "Z390 TEST BOARD";
            Smb.MBId = (int)MBIdentify.I_Z390;
            Smb.SIVId = 0x40000000;
            Smb.LEDId = 0x08700000;
            ghid_add(0x048D, 0x8297, 0xFF89, 1, 64);
            return new LedObject();
        }
    }

    public class LedObjectTests
    {
        [Fact]
        public void StartsOnIT8297Board()
        {
            LedObject led = Board.IT8297();
            Assert.Equal(4, led.LedVer);
            Assert.True(led.bUseIT8297);
            Assert.Equal(MBIdentify.I_Z390, led.MB_Id);
        }
    }
}
