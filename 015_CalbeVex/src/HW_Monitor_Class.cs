/*
 * Runs an external hardware-monitor command-line program, reads the sensor XML it writes, and
 * keeps CPU and GPU temperature, fan, clock and usage readings in public fields. Run_Hw_Monitor
 * resets the readings, starts the program and waits up to ten seconds for it. It then calls
 * Import_Easy_XML to parse the output, and after that Set_Value_for_Atc800 to turn CPU fan speed
 * and temperature into the Count and Range levels. A reading of -1 means it was not found or did
 * not parse. Any exception during a run is swallowed.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace CalbeVex
{
    public class HW_Monitor_Class
    {
        public int CPU_temp = -1 ;
        /// <summary>
        /// CPU_Fan is parsed as a double, while the other readings are parsed as int.
        /// </summary>
        public double CPU_Fan = -1 ;
        public int GPU_temp = -1;
        public int GPU_Fan = -1;
        public int GPU_Fre = -1;
        public int GPU_Usage = -1;
        /// <summary>
        /// Range holds a level from 1 to 6 taken from CPU_temp, and Count a level from 1 to 5 taken
        /// from CPU_Fan. Unlike the readings they are not reset, so they keep their previous values
        /// when the program or its XML output is missing.
        /// </summary>
        public int Range;
        public int Count;

        public void Run_Hw_Monitor()
        {
            try
            {
                // Resetting first means a sensor absent from this run's XML reads -1 instead of
                // keeping the last run's value.
                CPU_temp = -1;
                CPU_Fan = -1;
                GPU_temp = -1;
                GPU_Fan = -1;
                GPU_Fre = -1;
                GPU_Usage = -1;

                string Us_Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                string hw_Folder = Us_Folder + "\\NORRANO\\RGBFusion\\UTHardwareMonitorCmd\\";
                Process MyProcess = new Process();


                // Requests all sensor types written to HW.xml. The code below looks for that file
                // in hw_Folder, which is also set as the working directory.
                string Run_Arg = "-t All -o HW.xml" ;
               
                string Run_Prog = hw_Folder + "UTHardwareMonitorCmd.exe";

                if (File.Exists(Run_Prog))
                {
                    MyProcess.StartInfo.WorkingDirectory = hw_Folder;
                    MyProcess.StartInfo.Arguments = Run_Arg;
                    MyProcess.StartInfo.CreateNoWindow = true;
                    MyProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // With UseShellExecute off, the executable is started directly, so
                    // CreateNoWindow takes effect.
                    MyProcess.StartInfo.UseShellExecute = false;
                    MyProcess.StartInfo.FileName = Run_Prog;

                    MyProcess.Start();
                    // Returns after at most 10000 ms whether or not the program has finished.
                    MyProcess.WaitForExit(10000);
                    if (File.Exists(hw_Folder + "HW.xml"))
                    {
                        Import_Easy_XML(hw_Folder + "HW.xml");
                        // Has to follow the import, because it reads the CPU_Fan and CPU_temp
                        // values just parsed.
                        Set_Value_for_Atc800();
                    }
                                     
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Puts CPU fan speed into 300-wide bands above 500. For example, 950 is above 800 and at
        /// most 1100, so Count is 3. Speeds of 0 or below, including the -1 marker, fall to the
        /// else branch along with speeds above 1700, and both give 5.
        /// </summary>
        private void Set_Value_for_Atc800()
        {
            if (CPU_Fan > 0 && CPU_Fan <= 500)
            {
                Count = 1;
            }
            else if (CPU_Fan > 500 && CPU_Fan <= 800)
            {
                Count = 2;
            }
            else if (CPU_Fan > 800 && CPU_Fan <= 1100)
            {
                Count = 3;
            }
            else if (CPU_Fan > 1100 && CPU_Fan <= 1400)
            {
                Count = 4;
            }
            else if (CPU_Fan > 1400 && CPU_Fan <= 1700)
            {
                Count = 5;
            }
            else
            {
                Count = 5;
            }



            // Puts CPU temperature into 10-degree bands. A value of 40 or less, including -1 when
            // unread, gives 1. A value of 55 is above 50 and at most 60, so it gives 3. Anything
            // above 80 gives 6.
            if (CPU_temp <= 40)
            {
                Range = 1;
            }
            else if (CPU_temp > 40 & CPU_temp <= 50)
            {
                Range = 2;
            }
            else if (CPU_temp > 50 & CPU_temp <= 60)
            {
                Range = 3;
            }
            else if (CPU_temp > 60 & CPU_temp <= 70)
            {
                Range = 4;
            }
            else if (CPU_temp > 70 & CPU_temp <= 80)
            {
                Range = 5;
            }
            else if (CPU_temp > 80 & CPU_temp <= 90)
            {
                Range = 6;
            }
            else
            {
                Range = 6;
            }

        }

        /// <summary>
        /// For each SensorData element, takes the text of its Type, Title and Value children. It
        /// then stores Value in the field whose Type and Title pair matches exactly. A value that
        /// does not parse sets that field to -1.
        /// </summary>
        private void Import_Easy_XML(string Xml_File_path)
        {
            string tr_Type = "";
            string tr_Title = "";
            string tr_Value = "";
            // The stream is opened before the try, so a missing or locked file throws out to
            // Run_Hw_Monitor, whose catch discards it.
            FileStream fs = new FileStream(Xml_File_path, System.IO.FileMode.Open);

            XmlTextReader xtr = new XmlTextReader(fs);
            // A null resolver keeps the reader from fetching external resources, such as DTDs,
            // that the file refers to.
            xtr.XmlResolver = null;
            try
            {
                
                XmlDocument doc = new XmlDocument();
                doc.Load(xtr);

                foreach (XmlNode node in doc.GetElementsByTagName("SensorData"))
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name.CompareTo("Type") == 0)
                        {
                            tr_Type = node.ChildNodes[i].InnerText;
                        }
                        if (node.ChildNodes[i].Name.CompareTo("Title") == 0)
                        {
                            tr_Title = node.ChildNodes[i].InnerText;
                        }
                        if (node.ChildNodes[i].Name.CompareTo("Value") == 0)
                        {
                            tr_Value = node.ChildNodes[i].InnerText;
                        }
                    }

                    // Example: Type "Temperature", Title "CPU" and Value "47" set CPU_temp to 47.
                    // Matching is exact, so a title such as "CPU Package" is ignored.
                    if (tr_Type.CompareTo("Temperature") == 0 && tr_Title.CompareTo("CPU") == 0)
                    {
                        if (!int.TryParse(tr_Value, out CPU_temp))
                        {
                            CPU_temp = -1;
                        }
                    }
                    if (tr_Type.CompareTo("Temperature") == 0 && tr_Title.CompareTo("GPU Temperature") == 0)
                    {
                        if (!int.TryParse(tr_Value, out GPU_temp))
                        {
                            GPU_temp = -1;
                        }
                    }

                    if (tr_Type.CompareTo("Fan") == 0 && tr_Title.CompareTo("CPU") == 0)
                    {
                        if (!double.TryParse(tr_Value, out CPU_Fan))
                        {
                            CPU_Fan = -1;
                        }
                    }

                    if (tr_Type.CompareTo("Fan") == 0 && tr_Title.CompareTo("GPU Fan") == 0)
                    {
                        if (!int.TryParse(tr_Value, out GPU_Fan))
                        {
                            GPU_Fan = -1;
                        }
                    }

                    if (tr_Type.CompareTo("Frequency") == 0 && tr_Title.CompareTo("GPU Clock") == 0)
                    {
                        if (!int.TryParse(tr_Value, out GPU_Fre))
                        {
                            GPU_Fre = -1;
                        }
                    }

                    // GPU usage is read from an entry whose Type is "Frequency".
                    if (tr_Type.CompareTo("Frequency") == 0 && tr_Title.CompareTo("GPU Usage") == 0)
                    {
                        if (!int.TryParse(tr_Value, out GPU_Usage))
                        {
                            GPU_Usage = -1;
                        }
                    }

                }


                // Closes the reader and then the stream. The catch below does the same when
                // loading or parsing throws.
                xtr.Close();
                fs.Close();
            }
            catch (Exception)
            {

                if (xtr != null)
                {
                    xtr.Close();
                }
                if (fs!=null)
                {
                    fs.Close();
                }


            }            
        }
    }
}
