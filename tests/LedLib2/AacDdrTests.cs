using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using AACDDR;
using LedLib2.AACRamLedObject;
using Xunit;

namespace Tests.LedEngine
{
    /// <summary>The RAM controller library AACDDR_Lib.dll is the ENE stand-in (stubs/EneSDK).</summary>
    [Collection("SMBus")]
    public class AacDdrTests
    {
        const string Lib = "AACDDR_Lib.dll";
        [DllImport(Lib)] static extern void ene_reset();
        [DllImport(Lib)] static extern void ene_attach(int kind, int detectAnswer, int dimmCount, int ledCount);
        [DllImport(Lib)] static extern int ene_state(int kind, int[] state);

        static List<RamModuleInfomation.RamModuleInfo> Modules(string vendor)
        {
            var m = new RamModuleInfomation.RamModuleInfo { mManufacture = vendor, mPartNumber = "TEST" };
            return new List<RamModuleInfomation.RamModuleInfo> { m, m };
        }

        [Theory]
        [InlineData("A-DATA Technology", DDR_Type.ADATA_DDR, true)]
        [InlineData("Kingmax Semiconductor", DDR_Type.KingMax_DDR, true)]
        [InlineData("KLEVV", DDR_Type.ADATA_DDR, false)]
        public void ModulesMatchTheChosenVendor(string vendor, DDR_Type sel, bool controllable)
        {
            ene_reset();
            ene_attach(0, 0, 2, 5);
            Assert.Equal(controllable, new AACRamLedObject(Modules(vendor), (int)sel).bCanControl);
        }

        [Fact]
        public void VendorFromSpdDumpAndEffectsReachController()
        {
            ene_reset();
            ene_attach(0, 0, 2, 5);
            // G.Skill signature in the first module's SPD bytes.
            File.WriteAllText("SPD_Dump.XML", "<MemorySPDInfos><M0><X140>4</X140><X141>205</X141><X161>0</X161><X162>0</X162><X168>0</X168></M0></MemorySPDInfos>");
            var ram = new AACRamLedObject(0);
            Assert.True(ram.bCanControl);

            int[] st = new int[6];
            Assert.Equal(0u, ram.SetLedEffect(255, 0, 0, AACDDRLedMode.PatternType_Still, 0));
            ene_state(0, st);
            Assert.Equal(new[] { 1, 255, 0, 0 }, new[] { st[0], st[1], st[2], st[3] });

            int calls = ene_state(0, st);
            Assert.Equal(0u, ram.SetLedEffect(0, 0, 255, AACDDRLedMode.PatternType_Breath, 3));
            Assert.True(SpinWait.SpinUntil(() => ene_state(0, st) > calls + 3, 5000));
            ram.DarkOff();

            File.WriteAllText("SPD_Dump.XML", "<MemorySPDInfos><M0><X140>9</X140><X141>9</X141><X161>0</X161><X162>0</X162><X168>0</X168></M0></MemorySPDInfos>");
            var unknown = new AACRamLedObject(0);
            Assert.False(unknown.bCanControl);
            Assert.Equal(AACRamLedObject.ERROR_INVALID_OPERATION, unknown.SetLedEffect(255, 0, 0, AACDDRLedMode.PatternType_Still, 0));
        }
    }
}
