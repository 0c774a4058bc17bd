using System;
using System.IO;
using FlashAIOImage.device;

namespace FlashAIOImage
{
    /// <summary>
    /// Flashes the AP, version and image files to the LCD MCU (the stubs/HT32F stand-in), printing
    /// each stage and percent, then prints the version read back.
    /// </summary>
    class Program
    {
        class ConsoleProgress : IProgress
        {
            public bool updateProgress(int percent, int stage) { Console.WriteLine("stage " + stage + ": " + percent + "%"); return true; }
            public bool setLable(string info) { Console.WriteLine(info); return true; }
        }

        static int Main(string[] args)
        {
            if (args.Length != 3) {
                Console.WriteLine("usage: FlashAIOImage <AP file> <version file> <image file>");
                return 2;
            }
            byte[][] data = new byte[3][];
            for (int i = 0; i < 3; i++) {
                try {
                    data[i] = File.ReadAllBytes(args[i]);
                } catch (Exception ex) {
                    Console.WriteLine("cannot read " + args[i] + ": " + ex.Message);
                    return 1;
                }
            }
            // The stand-in's internal flash holds the version record at versionAddress and the AP
            // after it; its external flash holds the image in whole 64 KiB blocks.
            LCDPlatform lcd = new LCDPlatform { APBinData = data[0], versionBinData = data[1], imageBinData = data[2], versionAddress = 0x4000 };
            lcd.Flash = new byte[lcd.versionAddress + 0x400 + data[0].Length];
            lcd.ExtFlash = new byte[(data[2].Length + LCDPlatform.blockSize - 1) / LCDPlatform.blockSize * LCDPlatform.blockSize];
            if (!lcd.program(new ConsoleProgress())) {
                Console.WriteLine("flashing failed");
                return 1;
            }
            Console.WriteLine("version: " + lcd.getVersion());
            return 0;
        }
    }
}
