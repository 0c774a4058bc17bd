using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FlashAIOImage;
using FlashAIOImage.device;
using Xunit;

namespace Tests.FlashAIOImage
{
    public class FlashAIOImageTests
    {
        class Progress : IProgress
        {
            public readonly List<int> Stages = new List<int>();
            public Action<int, int> OnUpdate = (percent, stage) => { };
            public bool updateProgress(int percent, int stage) { Stages.Add(stage); OnUpdate(percent, stage); return true; }
            public bool setLable(string info) { return true; }
        }

        readonly Progress progress = new Progress();
        readonly byte[] ap = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
        readonly byte[] image = Enumerable.Range(0, 150000).Select(i => (byte)(i * 7)).ToArray();
        readonly LCDPlatform lcd;

        public FlashAIOImageTests()
        {
            var version = new byte[0x400];
            Encoding.ASCII.GetBytes("AIO: 1.2.3").CopyTo(version, 0);
            lcd = new LCDPlatform
            {
                versionAddress = 0x4000, Flash = new byte[0x10000], ExtFlash = new byte[0x40000],
                APBinData = ap, versionBinData = version, imageBinData = image
            };
        }

        [Fact]
        public void ProgramWritesApImageAndVersion()
        {
            Assert.True(lcd.program(progress));
            Assert.Equal(ap, lcd.Flash.Skip(0x4400).Take(ap.Length));
            Assert.Equal(image, lcd.ExtFlash.Take(image.Length));
            Assert.Equal("1.2.3", lcd.getVersion());
            Assert.Equal(new[] { 1, 4, 5, 6, 7, 8, 9, 2 }, progress.Stages.Distinct());
        }

        [Fact]
        public void VerifyFailureStopsBeforeImageAndVersion()
        {
            progress.OnUpdate = (percent, stage) => { if (stage == 6 && percent == 0) lcd.Flash[0x4400] ^= 0xFF; };
            Assert.False(lcd.program(progress));
            Assert.DoesNotContain(7, progress.Stages);
            Assert.NotEqual("1.2.3", lcd.getVersion());
        }
    }
}
