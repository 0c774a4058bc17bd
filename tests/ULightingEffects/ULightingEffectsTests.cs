using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using InvkSMB;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Devices.ENE.DiskModule;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;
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
            AddDdr4Kit(controller, manufacturers);
        }

        /// <summary>As Ddr4Kit, on the bus as it is (a board already there).</summary>
        public static void AddDdr4Kit(byte controller, params ushort[] manufacturers)
        {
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
        /// <summary>The last 32-byte effect record written to the memory MCU, and whether it was applied (0x28 = 0x0F) after it.</summary>
        internal static byte[] LastRecord()
        {
            var writes = Board.WritesTo(Board.MemoryMcu);
            int last = writes.FindLastIndex(w => w.Kind == "block" && w.Reg == 0x20);
            Assert.True(last >= 0, "no effect record was written");
            Assert.Contains(writes.Skip(last), w => w.Kind == "byte" && w.Reg == 0x28 && w.Data[0] == 0x0F);
            return writes[last].Data;
        }

        [Fact]
        public void It8295KitIsFoundAndTakesStaticColour()
        {
            Board.Ddr4Kit(0x95, 0x04CD, 0x04CD);
            var pdm = Board.DetectRam();
            Assert.True(pdm.IsSupported);
            Assert.Equal(UleMemDeviceVendor.Use_IT8295, pdm.Manufacturer);
            Assert.True(pdm.bCtrl_By_IT8295);

            Assert.Equal(0u, pdm.SetLEDEffect(0x12, 0x34, 0x56, 5, (int)UleLightingEffectModes.Still));
            byte[] record = LastRecord();
            Assert.Equal(0x1F, record[0]);                                   // all five zones
            Assert.Equal((byte)Peripheral_LedMode.Static, record[9]);
            Assert.Equal(0x123456u, BitConverter.ToUInt32(record, 12));

            // LedObject's short form: pattern and packed colour only.
            Assert.Equal(0u, pdm.SetLEDEffect2((int)UleLightingEffectModes.Flash, 0xABCDEF));
            record = LastRecord();
            Assert.Equal((byte)Peripheral_LedMode.Flash, record[9]);
            Assert.Equal(0xABCDEFu, BitConverter.ToUInt32(record, 12));
        }

        [Fact]
        public void It8232KitBreathesAtTheTableTiming()
        {
            Board.Ddr4Kit(0x32, 0x0198, 0x0198);
            var pdm = Board.DetectRam();
            Assert.Equal(UleMemDeviceVendor.Use_IT8232, pdm.Manufacturer);

            Assert.Equal(0u, pdm.SetLEDEffect(0, 0xFF, 0, 3, (int)UleLightingEffectModes.Breath));
            byte[] record = LastRecord();
            Assert.Equal((byte)Peripheral_LedMode.Pulse, record[9]);
            Assert.Equal(0x00FF00u, BitConverter.ToUInt32(record, 12));
            int period = LEDTiming.DDR_PluseTiming[3, 0];
            Assert.Equal(period - period / 2, BitConverter.ToUInt16(record, 20));
        }

        [Fact]
        public void EneKitOnIntelBoardIsFound()
        {
            Board.Ddr4Kit(0x00, 0x04F1, 0x04F1);
            Board.ene_reset();
            Board.ene_attach(0, 1, 2, 8);
            var pdm = new PeripheralDeviceManagement();
            // The board id as LedObject hands it on (LedConverter, internal to LedLib2).
            var to = typeof(LedLib2.LedObject).Assembly.GetType("LedLib2.LedConverter").GetMethod("To", new[] { typeof(LedLib2.MBIdentify) });
            pdm.RAM_LED_Object("", "", new List<UleRamModuleInformation>(), UleMcuTypes.Mcu_IT8297, 0, (UleMBIdentifyNumber)to.Invoke(null, new object[] { LedLib2.MBIdentify.I_Z390 }), false);
            Assert.True(pdm.IsSupported);
            Assert.Equal(UleMemDeviceVendor.ENE, pdm.Manufacturer);
        }

        [Fact]
        public void EneKitTakesColourAndPatternTogether()
        {
            Board.Ddr4Kit(0x00, 0x04F1, 0x04F1);
            Board.ene_reset();
            Board.ene_attach(0, 1, 2, 8);
            var pdm = Board.DetectRam();
            Assert.Equal(UleMemDeviceVendor.ENE, pdm.Manufacturer);

            Assert.Equal(0u, pdm.SetLEDEffect(0xFF, 0, 0, 5, (int)UleLightingEffectModes.Still));
            int[] state = new int[6];
            Assert.Equal(1, Board.ene_state(0, state));
            Assert.Equal(new[] { 1, 0xFF, 0, 0 }, state.Take(4));
        }

        [Fact]
        public void MixedVendorKitIsRefused()
        {
            Board.Ddr4Kit(0x95, 0x04CD, 0x0198);
            var modules = new List<UleRamModuleInformation>();
            var pdm = new PeripheralDeviceManagement();
            pdm.RAM_LED_Object("", "", modules, UleMcuTypes.Mcu_IT8295, 0, UleMBIdentifyNumber.A_X570, false);

            Assert.False(pdm.IsSupported);
            Assert.Equal(new[] { "04CD", "0198" }, modules.Select(m => m.Manufacture));
            pdm.SetLEDEffect(0xFF, 0, 0, 5, (int)UleLightingEffectModes.Still);
            Assert.Empty(Board.WritesTo(Board.MemoryMcu));
        }
    }

    public class DiskLightingTests
    {
        [Fact]
        public void EneSsdIsFoundAndLit()
        {
            Board.ene_reset();
            Board.ene_attach(1, 1, 0, 0);
            var ssd = new EneDiskDevice();
            Assert.True(ssd.IsSupported);
            Assert.Equal(UleDiskDeviceVendor.Ene, ssd.Vendor4Disk);

            Assert.Equal(0u, ssd.SetLedEffect(UleLightingEffectModes.Still, 0x00FF8000, 7, 0));
            int[] state = new int[6];
            Assert.Equal(1, Board.ene_state(1, state));
            Assert.Equal(new[] { 1, 0xFF, 0x80, 0x00, 2, 7 }, state);
        }

        [Fact]
        public void EnePcieCardIsListedAndLitByIndex()
        {
            Board.ene_reset();
            Board.ene_attach(2, 0, 0, 0);
            var pdm = new PeripheralDeviceManagement();
            pdm.Miscellaneous_LED_Object();
            Assert.True(pdm.IsSupported);
            Assert.Equal(new object[] { UleMiscDeviceVendor.ENE_PCIE_SSD }, pdm.ActiveDeviceArray.ToArray());

            Assert.Equal(0u, pdm.MiscENESingleDeviceLedEffect(0, (int)UleLightingEffectModes.Still, 0x00112233, 0, 9, true));
            int[] state = new int[6];
            Board.ene_state(2, state);
            Assert.Equal(new[] { 1, 0x11, 0x22, 0x33 }, state.Take(4));
        }

        [Fact]
        public void EnePcieCardTakesColourAndPatternTogether()
        {
            Board.ene_reset();
            Board.ene_attach(2, 0, 0, 0);
            var pdm = new PeripheralDeviceManagement();
            pdm.Miscellaneous_LED_Object();

            Assert.Equal(0u, pdm.SetLEDEffect(0xFF, 0, 0, 5, (int)UleLightingEffectModes.Still));
            int[] state = new int[6];
            Assert.Equal(1, Board.ene_state(2, state));
            Assert.Equal(new[] { 1, 0xFF, 0, 0 }, state.Take(4));
        }

        [Fact]
        public void EnePcieCardBreathesAtTheFastestSpeed()
        {
            Board.ene_reset();
            Board.ene_attach(2, 0, 0, 0);
            var pdm = new PeripheralDeviceManagement();
            pdm.Miscellaneous_LED_Object();
            try
            {
                // The breath thread first lights the card in the colour, then fades it.
                Assert.Equal(0u, pdm.MiscENESingleDeviceLedEffect(0, (int)UleLightingEffectModes.Breath, 0x00FF0000, 9, 9, true));
                int[] state = new int[6];
                Assert.True(SpinWait.SpinUntil(() => Board.ene_state(2, state) > 0, 2000), "the breath thread sent nothing");
                Assert.Equal(new[] { 1, 0xFF, 0, 0 }, state.Take(4));
            }
            finally
            {
                pdm.TurnOffRamLed();
            }
        }
    }
}
