using System.IO;
using LedLib2.RAMLed;
using Xunit;

namespace Tests.LedEngine
{
    [Collection("SMBus")]
    public class RamLedTests
    {
        [Fact]
        public void KingstonFirstBreathKeepsCurrentSpeed()
        {
            Board.Reset();
            string spd = Path.GetFullPath("Kingston_SPD.xml");
            File.WriteAllText(spd, "<MemorySPDInfos><MemorySPDInfo><Manufacture>Kingston</Manufacture><PartNumber>TEST-L</PartNumber></MemorySPDInfo></MemorySPDInfos>");
            var ram = new KingstonRamLedObject(spd);
            Assert.True(ram.bCanControl);

            Assert.Equal(0u, ram.SetLedEffect(KingstonLedMode.Breath, 255, 0, 0, -1, -1));
            ram.TurnOff();
        }
    }
}
