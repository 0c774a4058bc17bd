using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using InvkSMB;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Devices.ENE.DiskModule;
using Norrano.ULightingEffects.Metadata.SPD;
using Xunit;

namespace Tests.ULighting
{
    /// <summary>Sets up the board's SMBus (stubs/InvkSMB) and the ENE library (stubs/EneSDK).</summary>
    static class Board
    {
        [DllImport("EneSDK.dll")] public static extern void ene_reset();
        [DllImport("EneSDK.dll")] public static extern void ene_attach(int kind, int detectAnswer, int dimmCount, int ledCount);
        [DllImport("EneSDK.dll")] public static extern int ene_state(int kind, int[] state);

        public const byte MemoryMcu = 0xCE;

        /// <summary>Fresh bus; one DDR4 SPD per manufacturer code, at 0xA0, 0xA2, ...; SPD bytes C8/C9 name the controller.</summary>
        public static void Ddr4Kit(byte controller, params ushort[] manufacturers)
        {
            InvkSMBCtrl.Reset();
            MemorySPDDumpFile.ReleaseInstance();
            for (int i = 0; i < manufacturers.Length; i++)
            {
                SmbDevice spd = InvkSMBCtrl.Attach((byte)(0xA0 + 2 * i));
                spd.Regs[2] = 0x0C;
                spd.Regs[0xC8] = 0x82;
                spd.Regs[0xC9] = controller;
                spd.Regs[0xCA] = 1;
                spd.Regs[0xCB] = 9;
                spd.Page1[0x40] = (byte)(manufacturers[i] >> 8);
                spd.Page1[0x41] = (byte)manufacturers[i];
                Encoding.ASCII.GetBytes("TEST-KIT-3200").CopyTo(spd.Page1, 0x49);
            }
            InvkSMBCtrl.Attach(MemoryMcu);
        }

        public static PeripheralDeviceManagement DetectRam()
        {
            var pdm = new PeripheralDeviceManagement();
            pdm.RAM_LED_Object("", "", new List<UleRamModuleInformation>(), UleMcuTypes.Mcu_IT8295, 0, UleMBIdentifyNumber.A_X570, false);
            return pdm;
        }

        public static List<SmbWrite> WritesTo(byte addr) => InvkSMBCtrl.Writes.Where(w => w.Addr == addr).ToList();
    }

    [Collection("SMBus")]
    public class RamLightingTests
    {
        [Fact]
        public void It8295KitIsFoundAndTakesStaticColour()
        {
            Board.Ddr4Kit(0x95, 0x04CD, 0x04CD);
            var pdm = Board.DetectRam();
            Assert.True(pdm.IsSupported);
            Assert.Equal(UleMemDeviceVendor.Use_IT8295, pdm.Manufacturer);
            Assert.True(pdm.bCtrl_By_IT8295);

            InvkSMBCtrl.Writes.Clear();
            Assert.Equal(0u, pdm.SetLEDEffect(0x12, 0x34, 0x56, 5, (int)UleLightingEffectModes.Still));
            foreach (var w in InvkSMBCtrl.Writes) Console.WriteLine(w);
        }
    }
}
