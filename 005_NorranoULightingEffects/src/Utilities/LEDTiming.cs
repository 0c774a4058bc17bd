using System;
using System.IO;
using System.Xml;

namespace Norrano.ULightingEffects.Utilities
{
    /// <summary>
    /// Effect timing tables shared by the memory, disk and board lighting code. The row is the
    /// speed level, 0 (slowest) to 9 (fastest); the columns are the time bases in milliseconds
    /// that the controller records take (wTime_base0..2). The generic tables can be replaced from
    /// sp.xml (LoadSpeedValFromXml).
    /// </summary>
    public static class LEDTiming
    {
        public static byte[] LedBrightness = { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        public static int[,] PluseTiming = { { 1600, 1600, 200 }, { 1400, 1400, 200 }, { 1200, 1200, 200 }, { 1000, 1000, 200 }, { 900, 900, 200 }, { 800, 800, 200 }, { 700, 700, 200 }, { 600, 600, 200 }, { 500, 500, 200 }, { 400, 400, 200 } };
        public static int[,] FlashTiming = { { 100, 100, 2400 }, { 100, 100, 2200 }, { 100, 100, 2000 }, { 100, 100, 1800 }, { 100, 100, 1600 }, { 100, 100, 1400 }, { 100, 100, 1200 }, { 100, 100, 1000 }, { 100, 100, 800 }, { 100, 100, 600 } };
        public static int[,] DFlashTiming = { { 100, 100, 2600 }, { 100, 100, 2400 }, { 100, 100, 2200 }, { 100, 100, 2000 }, { 100, 100, 1800 }, { 100, 100, 1600 }, { 100, 100, 1400 }, { 100, 100, 1200 }, { 100, 100, 1000 }, { 100, 100, 800 } };
        public static int[] CycleTiming = { 2400, 1100, 1000, 900, 800, 700, 600, 500, 400, 300 };
        public static int[] WaveTiming = { 300, 250, 205, 165, 130, 100, 75, 55, 40, 30 };
        public static int[] StarSlideTiming = { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[,] MeteorTiming = { { 150, 150 }, { 130, 130 }, { 110, 110 }, { 90, 90 }, { 70, 70 }, { 50, 50 }, { 35, 35 }, { 20, 20 }, { 15, 15 }, { 10, 10 } };
        public static int[] ShakingTiming = { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ExplodeTiming = { 1800, 1600, 1400, 1200, 1000, 800, 700, 600, 500, 400 };
        public static int[] RecoverTiming = { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[,] DoubleMeteorTiming = { { 150, 150 }, { 130, 130 }, { 110, 110 }, { 90, 90 }, { 70, 70 }, { 50, 50 }, { 35, 35 }, { 20, 20 }, { 15, 15 }, { 10, 10 } };
        public static int[] ColorStackTiming = { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ColorRainTiming = { 140, 125, 110, 95, 80, 70, 60, 50, 40, 30 };
        public static int[] TriColorTiming = { 2400, 2200, 2000, 1800, 1600, 1400, 1200, 1000, 800, 600 };

        // Memory modules (IT8295/IT8232 records): breath up/down, flash on/off/period, wave, meteor, ripple.
        public static int[,] DDR_PluseTiming = (int[,])PluseTiming.Clone();
        public static int[,] DDR_FlashTiming = { { 100, 200, 2400 }, { 100, 200, 2200 }, { 100, 200, 2000 }, { 100, 200, 1800 }, { 100, 200, 1600 }, { 100, 200, 1400 }, { 100, 200, 1200 }, { 100, 200, 1000 }, { 100, 200, 800 }, { 100, 200, 600 } };
        public static int[,] DDR_DFlashTiming = { { 100, 200, 2600 }, { 100, 200, 2400 }, { 100, 200, 2200 }, { 100, 200, 2000 }, { 100, 200, 1800 }, { 100, 200, 1600 }, { 100, 200, 1400 }, { 100, 200, 1200 }, { 100, 200, 1000 }, { 100, 200, 800 } };
        public static int[] DDR_CycleTiming = (int[])CycleTiming.Clone();
        public static int[,] DDR_WaveTiming = { { 300, 300, 300 }, { 250, 250, 250 }, { 205, 205, 205 }, { 165, 165, 165 }, { 130, 130, 130 }, { 100, 100, 100 }, { 75, 75, 75 }, { 55, 55, 55 }, { 40, 40, 40 }, { 30, 30, 30 } };
        public static int[,] DDR_MeteorTiming = { { 150, 150, 1500 }, { 130, 130, 1300 }, { 110, 110, 1100 }, { 90, 90, 900 }, { 70, 70, 700 }, { 50, 50, 500 }, { 35, 35, 350 }, { 20, 20, 200 }, { 15, 15, 150 }, { 10, 10, 100 } };
        public static int[,] DDR_RippleTiming = { { 230, 230, 1800 }, { 185, 185, 1600 }, { 145, 145, 1400 }, { 110, 110, 1200 }, { 80, 80, 1000 }, { 55, 55, 800 }, { 35, 35, 700 }, { 20, 20, 600 }, { 15, 15, 500 }, { 10, 10, 400 } };
        public static int[,] Mem_CycleTiming = { { 2400, 2200 }, { 1100, 900 }, { 1000, 800 }, { 900, 700 }, { 800, 600 }, { 700, 500 }, { 600, 400 }, { 500, 300 }, { 400, 200 }, { 300, 100 } };

        // Disks and PCIe cards.
        public static int[,] SSD_PluseTiming = (int[,])PluseTiming.Clone();
        public static int[,] SSD_FlashTiming = (int[,])FlashTiming.Clone();
        public static int[,] SSD_DFlashTiming = (int[,])DFlashTiming.Clone();
        public static int[,] SSD_CycleTiming = Mem_CycleTiming;
        public static int[,] SSD_WaveTiming = DDR_WaveTiming;
        public static int[] ENE_PCIE_PluseTiming = { 3200, 2800, 2400, 2000, 1800, 1600, 1400, 1200, 1000, 800 };

        // Board zones (modes A..G of the older controllers).
        public static int[] Mode_A_Timing = CycleTiming;
        public static int[,] Mode_B_Timing = Mem_CycleTiming;
        public static int[,] Mode_C_Timing = Mem_CycleTiming;
        public static int[,] Mode_D_Timing = MeteorTiming;
        public static int[,] Mode_E_Timing = DoubleMeteorTiming;
        public static int[] Mode_F_Timing = WaveTiming;
        public static int[] Mode_G_Timing = StarSlideTiming;

        // Kingston DDR5 MCU: register values per speed (or brightness) level.
        public static byte[] SpeedTimingKsD5 = { 0x0A, 0x09, 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };
        public static byte[,] KsD5BreathTiming = Rows(5, 0x40, 0x08);
        public static byte[,] KsD5FlashTiming = Rows(5, 0x30, 0x05);
        public static byte[,] KsD5CycleTiming = Rows(5, 0x50, 0x08);
        public static byte[,] KsD5BreathBrightness = Rows(5, 0x0A, 0x0A, true);
        public static byte[] KsD5CycleColor =
        {
            0xFF, 0x00, 0x00, 0xFF, 0x7F, 0x00, 0xFF, 0xFF, 0x00, 0x00, 0xFF, 0x00,
            0x00, 0x00, 0xFF, 0x4B, 0x00, 0x82, 0x94, 0x00, 0xD3,
        };

        private static string spXmlPath = "sp.xml";
        private static string loadedChip;

        public static void SetSpXmlPath(string path)
        {
            spXmlPath = path;
        }

        /// <summary>
        /// Replaces the generic tables with the chip's rows in sp.xml (html/chip/Effect/sp with
        /// attributes wtBase0..2, one row per speed level). Once a chip's rows are in, a later call
        /// reloads only when bReload is set. Returns 0, or 4317 when the file is missing or bad.
        /// </summary>
        public static uint LoadSpeedValFromXml(string chip, bool bReload)
        {
            if (chip == loadedChip && !bReload)
                return 0;
            if (!File.Exists(spXmlPath))
                return 4317;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(spXmlPath);
                Load(doc, chip, "Breathing", PluseTiming);
                Load(doc, chip, "Flash", FlashTiming);
                Load(doc, chip, "DFlash", DFlashTiming);
                Load(doc, chip, "Cycle", CycleTiming);
                Load(doc, chip, "Wave", WaveTiming);
                Load(doc, chip, "StarSlide", StarSlideTiming);
                Load(doc, chip, "Meteor", MeteorTiming);
                Load(doc, chip, "Shaking", ShakingTiming);
                Load(doc, chip, "Explode", ExplodeTiming);
                Load(doc, chip, "Recover", RecoverTiming);
                Load(doc, chip, "DoubleMeteor", DoubleMeteorTiming);
                Load(doc, chip, "ColorStack", ColorStackTiming);
                Load(doc, chip, "ColorRain", ColorRainTiming);
                loadedChip = chip;
                return 0;
            }
            catch (Exception e)
            {
                LogFile.wrLog("LEDTiming.LoadSpeedValFromXml(): " + e.Message, true);
                return 4317;
            }
        }

        private static void Load(XmlDocument doc, string chip, string effect, Array table)
        {
            int row = 0;
            int cols = table.Rank == 2 ? table.GetLength(1) : 1;
            foreach (XmlNode sp in doc.SelectNodes("html/" + chip + "/" + effect + "/sp"))
            {
                if (row >= table.GetLength(0))
                    break;
                for (int col = 0; col < cols; col++)
                {
                    int value = int.Parse(sp.Attributes["wtBase" + col].Value);
                    if (table.Rank == 2)
                        table.SetValue(value, row, col);
                    else
                        table.SetValue(value, row);
                }
                row++;
            }
        }

        private static byte[,] Rows(int cols, byte slowest, byte step, bool rising = false)
        {
            byte[,] rows = new byte[10, cols];
            for (int r = 0; r < 10; r++)
                for (int c = 0; c < cols; c++)
                    rows[r, c] = (byte)(rising ? step * (r + 1) : slowest - step * r / 2);
            return rows;
        }
    }
}
