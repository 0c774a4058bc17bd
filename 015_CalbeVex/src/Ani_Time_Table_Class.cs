/*
 * Holds the mutable tables of per-speed timing values that the lighting effects read. Each table
 * has ten rows, and its values mostly fall from the first row to the last. LoadSpeedValFromXml can
 * overwrite the Pulse, Flash, DFlash and Cycle tables from an XML file in a fixed folder under
 * Program Files (x86). Every other table keeps the values compiled here. The tables are static, so
 * a load changes them for every reader in the process, and only readers that run after the load
 * see the new values.
 */
using System;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using UIEffect;


namespace CalbeVex
{
    /// <summary>
    /// Only a shell around the static tables and the loader; an instance holds no state, and the
    /// empty constructor does nothing.
    /// </summary>
    public class Ani_Time_Table_Class
    {
        public Ani_Time_Table_Class()
        {

        }
        /// <summary>
        /// Ten rows of two values, refilled by LoadSpeedValFromXml from the "Breathing" nodes;
        /// wtBase0 goes to column 0 and wtBase1 to column 1.
        /// </summary>
        public static int[,] PluseTiming =
        {
            { 1600, 1600 },
            { 1400, 1400 },
            { 1200, 1200 },
            { 1000, 1000 },
            { 900, 900 },
            { 800, 800 },
            { 700, 700 },
            { 600 ,600 },
            { 500 ,500 },
            { 400 ,400 }
        };

        /// <summary>
        /// Each row keeps the ratio 1 : 1.5 : 4, as in row 0, where 200 × 1.5 = 300 and 200 × 4 =
        /// 800. The table is refilled from the "Flash" nodes, columns 0 to 2 from wtBase0 to
        /// wtBase2.
        /// </summary>
        public static int[,] FlashTiming =
        {
            { 200, 300, 800 },
            { 180, 270, 720 },
            { 160, 240, 640 },
            { 140, 210, 560 },
            { 120, 180, 480 },
            { 100, 150, 400 },
            {  90, 135, 360 },
            {  80, 120, 320 },
            {  70, 105, 280 },
            {  60,  90, 240 }
        };

        /// <summary>
        /// Starts with the same numbers as FlashTiming, but it is a separate array, so loading
        /// "DFlash" nodes leaves FlashTiming untouched.
        /// </summary>
        public static int[,] DFlashTiming =
        {
            { 200, 300,  800 },
            { 180, 270,  720 },
            { 160, 240,  640 },
            { 140, 210,  560 },
            { 120, 180,  480 },
            { 100, 150,  400 },
            {  90, 135,  360 },
            {  80, 120,  320 },
            {  70, 105,  280 },
            {  60,  90,  240 }
        };


        /// <summary>
        /// One value per row, dropping by 100 from 1000 to 100; the only one-column table that the
        /// XML loader refills, from the "Cycle" nodes.
        /// </summary>
        public static int[] CycleTiming =
        {
            1000,
            900,
            800,
            700,
            600,
            500,
            400,
            300,
            200,
            100
        };


        /// <summary>
        /// Never touched by the loader, so these compiled values always apply.
        /// </summary>
        public static int[] WaveTiming =
        {
            300,
            250,
            205,
            165,
            130,
            100,
            75,
            55,
            40,
            30
        };

        /// <summary>
        /// Same numbers as ShakingTiming and RecoverTiming, but each is its own array, so a change
        /// to one does not reach the others.
        /// </summary>
        public static int[] StarSlideTiming =
        {
            230,
            185,
            145,
            110,
            80,
            55,
            35,
            20,
            15,
            10
        };

        /// <summary>
        /// Pairs in which the first value falls from 150 to 10 while the second rises from 1 to 11.
        /// In row 5, for example, the pair is 50 and 4.
        /// </summary>
        public static int[,] MeteorTiming =
        {
            { 150, 1 },
            { 130, 1 },
            { 110, 1 },
            { 90 , 2 },
            { 70 , 3 },
            { 50 , 4 },
            { 35 , 6 },
            { 20 , 8 },
            { 15 , 10 },
            { 10 , 11 }

        };
        /// <summary>
        /// Fixed at compile time; the loader does not read a section for this effect.
        /// </summary>
        public static int[] ShakingTiming =
        {
            230,
            185,
            145,
            110,
            80,
            55,
            35,
            20,
            15,
            10
        };

        /// <summary>
        /// Fixed values falling from 1800 to 400, not refilled from XML.
        /// </summary>
        public static int[] ExplodeTiming =
        {
            1800,
            1600,
            1400,
            1200,
            1000,
            800,
            700,
            600,
            500,
            400
        };

        /// <summary>
        /// Fixed values, the same numbers as StarSlideTiming, not refilled from XML.
        /// </summary>
        public static int[] RecoverTiming =
        {
            230,
            185,
            145,
            110,
            80,
            55,
            35,
            20,
            15,
            10
        };

        /// <summary>
        /// Pairs like MeteorTiming, but the second value starts at 2 and reaches 10 from row 6
        /// onward.
        /// </summary>
        public static int[,] DoubleMeteorTiming =
        {
            { 150, 2 },
            { 130, 2 },
            { 110, 3 },
            { 90 , 3 },
            { 70 , 3 },
            { 50,  4 },
            { 35,  10 },
            { 20,  10 },
            { 15,  10 },
            { 10,  11 }

        };

        /// <summary>
        /// Fixed values; row 6 is 30 here, whereas StarSlideTiming has 35 in that row.
        /// </summary>
        public static int[] ColorStackTiming =
        {
            230,
            185,
            145,
            110,
            80,
            55,
            30,
            20,
            15,
            10
        };

        /// <summary>
        /// Fixed values falling from 140 to 30, not refilled from XML.
        /// </summary>
        public static int[] ColorRainTiming =
        {
            140,
            125,
            110,
            95,
            80,
            70,
            60,
            50,
            40,
            30
        };
        /// <summary>
        /// Node_Select is put into each XPath as "html/&lt;Node_Select&gt;/&lt;Effect&gt;/sp". The
        /// four sections are read in order: Breathing, Flash, DFlash, then Cycle. The return value
        /// is 0 on every path, so callers cannot use it to tell success from failure.
        /// </summary>
        public static uint LoadSpeedValFromXml(String Node_Select)
        {
            // Never assigned anything but 0, in the catch as well as here.
            uint Main_ret_val = 0;

            int i = 0;
            XmlDocument myXmlDocument = new XmlDocument();
            string RGBFusion_dir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\";
            string SpeedXML_Path = RGBFusion_dir + "Sp.xml";

           // With no file the tables keep whatever values they already hold.
           if (File.Exists(SpeedXML_Path) == false)
           {
               return 0;
           }
            // Any exception ends the load and is swallowed. Examples are a malformed file, an sp
            // node that lacks a wtBase attribute (its null Attributes entry throws on .Value), or
            // more than ten valid nodes (row index 10 is out of range). Rows written before the
            // exception stay changed, and later sections are not read.
            try
            {
                myXmlDocument.Load(SpeedXML_Path);

                // i counts only nodes whose attributes all parse, so an unparsable node is skipped
                // and the next good one takes its row. With three nodes where the middle one holds
                // non-numeric text, only rows 0 and 1 change. Rows past the last good node keep
                // their earlier values.
                XmlNodeList nodeList1 = myXmlDocument.SelectNodes("html/" + Node_Select + "/Breathing/sp");
                i = 0;              
                foreach (XmlNode oneNodeinList in nodeList1)
                {
                    int tmp_val0 = 0, tmp_val1 = 0;
                    string base0 = oneNodeinList.Attributes["wtBase0"].Value;
                    string base1 = oneNodeinList.Attributes["wtBase1"].Value;
                    bool ok0 = Int32.TryParse(base0, out tmp_val0);
                    bool ok1 = Int32.TryParse(base1, out tmp_val1);
                    if (ok0 && ok1)
                    {
                        PluseTiming[i, 0] = tmp_val0;
                        PluseTiming[i, 1] = tmp_val1;
                        i++;
                    }
                }
                // i restarts at 0 for every section, so each table is filled from its own first
                // row.
                XmlNodeList nodeList2 = myXmlDocument.SelectNodes("html/" + Node_Select + "/Flash/sp");
                i = 0;
             
                foreach (XmlNode oneNodeinList in nodeList2)
                {
                    int tmp_val0 = 0, tmp_val1 = 0, tmp_val2 = 0;
                    string base0 = oneNodeinList.Attributes["wtBase0"].Value;
                    string base1 = oneNodeinList.Attributes["wtBase1"].Value;
                    string base2 = oneNodeinList.Attributes["wtBase2"].Value;
                    bool ok0 = Int32.TryParse(base0, out tmp_val0);
                    bool ok1 = Int32.TryParse(base1, out tmp_val1);
                    bool ok2 = Int32.TryParse(base2, out tmp_val2);
                    if (ok0 && ok1 && ok2)
                    {
                        FlashTiming[i, 0] = tmp_val0;
                        FlashTiming[i, 1] = tmp_val1;
                        FlashTiming[i, 2] = tmp_val2;
                        i++;
                    }
                }
                // Same pattern as Flash, but written only into DFlashTiming.
                XmlNodeList nodeList3 = myXmlDocument.SelectNodes("html/" + Node_Select + "/DFlash/sp");
                i = 0;
              
                foreach (XmlNode oneNodeinList in nodeList3)
                {
                    int tmp_val0 = 0, tmp_val1 = 0, tmp_val2 = 0;
                    string base0 = oneNodeinList.Attributes["wtBase0"].Value;
                    string base1 = oneNodeinList.Attributes["wtBase1"].Value;
                    string base2 = oneNodeinList.Attributes["wtBase2"].Value;
                    bool ok0 = Int32.TryParse(base0, out tmp_val0);
                    bool ok1 = Int32.TryParse(base1, out tmp_val1);
                    bool ok2 = Int32.TryParse(base2, out tmp_val2);
                    if (ok0 && ok1 && ok2)
                    {
                        DFlashTiming[i, 0] = tmp_val0;
                        DFlashTiming[i, 1] = tmp_val1;
                        DFlashTiming[i, 2] = tmp_val2;
                        i++;
                    }
                }
                // Cycle nodes carry a single wtBase0 value, written to one row each.
                XmlNodeList nodeList4 = myXmlDocument.SelectNodes("html/" + Node_Select + "/Cycle/sp");
                i = 0;
            
                foreach (XmlNode oneNodeinList in nodeList4)
                {
                    int tmp_val0 = 0;
                    string base0 = oneNodeinList.Attributes["wtBase0"].Value;
                    bool ok0 = Int32.TryParse(base0, out tmp_val0);
                    if (ok0)
                    {
                        CycleTiming[i] = tmp_val0;
                        i++;
                    }
                }
            }
            catch (Exception)
            {
                Main_ret_val = 0;
            }
            return Main_ret_val;
        }
    }

}
