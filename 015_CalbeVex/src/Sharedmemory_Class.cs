/*
 * Publishes the current LED settings to other processes through a named memory-mapped area and
 * applies change requests written into it. The constructor creates the LED helper and starts a
 * background thread. That thread loads the settings, creates the map and mutex, and writes the
 * struct followed by the start and end times as "HH:mm" text, then polls every 100 ms. A request
 * appears as Fun_Type Write in the map: the thread marks it Wait, echoes it, applies it through
 * Set_LED_Struct, and moves through Reset back to Ready. It gets there when mode-0 applying
 * finishes, when applying fails, when an apply-success event arrives, or after about 100 polls in
 * Wait. Every access to the map in this class holds the named mutex.
 */
using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace CalbeVex
{
    public class Sharedmemory_Class
    {
        /// <summary>
        /// Import_Led_Struce holds the state last read from the map, or the request in progress;
        /// Outport_Led_Struce is what this process writes back.
        /// </summary>
        Led_struct Import_Led_Struce;
        Led_struct Outport_Led_Struce;

        /// <summary>
        /// Ten 4-byte fields in sequential layout, so Marshal.SizeOf gives 40 and the time strings
        /// start at byte 40. Anything else reading the map must use the same field order.
        /// </summary>
        struct Led_struct
        {
            public Int32 Fun_Type;
            public UInt32 Current_Easy_Color;
            public int Current_Pattern;
            public int Current_Profile;
            public int Current_Mode;
            public int Other_Mode;
            public int Brightness;
            public int Speed;
            public int Support_Flag;
            public int Write_mcu_fun;
        }

        /// <summary>
        /// States of Fun_Type in the map. Write is only ever read here, never set by this class;
        /// Wait marks a request being applied; Reset makes the next pass publish Ready.
        /// </summary>
        private const int Fun_Type_Ready = 0;
        private const int Fun_Type_Write = 1;
        private const int Fun_Type_Reset = 2;
        private const int Fun_Type_Wait = 3;

        /// <summary>
        /// Values of Write_mcu_fun that choose what Set_LED_Struct applies in mode 0; 0 and unknown
        /// values apply the whole easy-mode setting.
        /// </summary>
        private const int Write_mcu_All = 0;
        private const int Write_mcu_Bri = 1;
        private const int Write_mcu_Speed = 2;
        private const int Write_mcu_Color = 3;
        private const int Write_mcu_Reset = 4;

        Thread SH_Thread;
        string SH_file_name = "Ledxml";
        string mutex_header = "Ledmut";
        bool mutexCreated;
        Mutex mutex;
        Comm_LED_Fun Led_Fun_Xml;
        bool Thread_Flag = true;
        /// <summary>
        /// Polls left in the Wait state before Ready is forced; 100 polls of 100 ms come to roughly
        /// 10 seconds.
        /// </summary>
        int timeout = 100;
        string CurrentPath = Environment.CurrentDirectory;
        bool Off_flag = false;
        /// <summary>
        /// Subscribes one handler to both apply events before the thread starts.
        /// </summary>
        public Sharedmemory_Class()
        {
            Led_Fun_Xml = new Comm_LED_Fun(true);
            Led_Fun_Xml.Set_Sync(false);
            Led_Fun_Xml.ApplyAdv_Success += Led_Fun_Xml_Apply_Success;
            Led_Fun_Xml.ApplyEZ_Success += Led_Fun_Xml_Apply_Success;
            SH_Thread = new Thread(new ThreadStart(Start_Sheard_Memory));
            SH_Thread.IsBackground = true;
            SH_Thread.Start();
        }

        /// <summary>
        /// Runs on whichever thread raises the event. It waits 100 ms, then sets Reset so the next
        /// poll publishes Ready.
        /// </summary>
        private void Led_Fun_Xml_Apply_Success()
        {
            Thread.Sleep(100);
            timeout = 100;
            Import_Led_Struce.Fun_Type = 2;
        }
        /// <summary>
        /// Writes Outport_Led_Struce and both times at the same offsets as the initial write. The
        /// time arrays are created fresh here, so the buffers in the polling loop keep their
        /// contents.
        /// </summary>
        private void Write_to_Map_File(MemoryMappedFile mmf)
        {
            mutex.WaitOne();
            mmf.CreateViewAccessor().Write<Led_struct>(0, ref Outport_Led_Struce);
            int offset = Marshal.SizeOf(typeof(Led_struct));
            var myStr = Encoding.ASCII.GetBytes(Led_Fun_Xml.S_Date.ToString("HH:mm"));
            mmf.CreateViewAccessor().WriteArray<byte>(offset, myStr, 0, myStr.Length);
            var myStr1 = Encoding.ASCII.GetBytes(Led_Fun_Xml.E_Date.ToString("HH:mm"));
            mmf.CreateViewAccessor().WriteArray<byte>(offset + myStr.Length, myStr1, 0, myStr1.Length);
            mutex.ReleaseMutex();
        }

        private void Get_SDate(ref Led_struct Temp_Struct, string date)
        {
            int vo = Encoding.ASCII.GetBytes(date).Length;
        }
        private void Start_Sheard_Memory()
        {
            try
            {
                if (Creative_Map_File() == true)
                {
                    Get_SDate(ref Outport_Led_Struce, Led_Fun_Xml.S_Date.ToString("HH:mm"));
                    string MapFileName = SH_file_name;
                    // CreateNew throws if a map with this name already exists, so only one
                    // instance can run this loop; the exception goes to the log. 10000 bytes
                    // leaves ample room for the roughly 50 used.
                    MemoryMappedFile mmf = MemoryMappedFile.CreateNew(MapFileName, 10000);
                    // Opens the named mutex if another process has already created it, without
                    // taking ownership; mutexCreated records which case happened.
                    mutex = new Mutex(false, mutex_header, out mutexCreated);
                    mutex.WaitOne();
                    mmf.CreateViewAccessor().Write<Led_struct>(0, ref Outport_Led_Struce);
                    int offset = Marshal.SizeOf(typeof(Led_struct));
                    // With the usual ':' time separator each time is 5 bytes, at offsets 40 and
                    // 45. Those lengths fix how many bytes the loop reads back later.
                    var myStr = Encoding.ASCII.GetBytes(Led_Fun_Xml.S_Date.ToString("HH:mm"));
                    mmf.CreateViewAccessor().WriteArray<byte>(offset, myStr, 0, myStr.Length);
                    var myStr1 = Encoding.ASCII.GetBytes(Led_Fun_Xml.E_Date.ToString("HH:mm"));
                    mmf.CreateViewAccessor().WriteArray<byte>(offset + myStr.Length, myStr1, 0, myStr1.Length);
                    mutex.ReleaseMutex();
                    while (Thread_Flag == true)
                    {
                        if (Import_Led_Struce.Fun_Type == Fun_Type_Write)
                        {
                            // Marks the request Wait before echoing it, so the map no longer shows
                            // Write and the request is not taken twice.
                            Import_Led_Struce.Fun_Type = Fun_Type_Wait;
                            Outport_Led_Struce = Import_Led_Struce;
                            Write_to_Map_File(mmf);

                            // Pattern 10 with Other_Mode 6 takes new start and end times from the
                            // bytes read in the previous poll; the echo above has already written
                            // the old times.
                            if (Import_Led_Struce.Current_Pattern == 10 && Import_Led_Struce.Other_Mode == 6)
                            {
                                Set_Day_time(myStr, myStr1);
                            }
                            // A failed apply goes to Reset, so the map returns to Ready instead of
                            // waiting out the timeout.
                            if (Set_LED_Struct() == false)
                            {
                                Import_Led_Struce.Fun_Type = Fun_Type_Reset;
                            }
                        }
                        else if (Import_Led_Struce.Fun_Type == Fun_Type_Reset)
                        {
                            timeout=100;
                            Import_Led_Struce.Fun_Type = Fun_Type_Ready;
                            // Support_Flag always keeps this process's own value; the rest of the
                            // state is taken from Import_Led_Struce.
                            var Own_Support_Flag = Outport_Led_Struce.Support_Flag;
                            Outport_Led_Struce = Import_Led_Struce;
                            Outport_Led_Struce.Support_Flag = Own_Support_Flag;
                            Write_to_Map_File(mmf);
                        }
                        else
                        {
                            if (Import_Led_Struce.Fun_Type == Fun_Type_Wait)
                            {
                                // No apply event arrived in time, so after 100 polls the request
                                // is dropped to Ready.
                                timeout--;
                                if (timeout == 0)
                                {
                                    timeout = 100;
                                    Import_Led_Struce.Fun_Type = Fun_Type_Ready;
                                    var Own_Support_Flag = Outport_Led_Struce.Support_Flag;
                                    Outport_Led_Struce = Import_Led_Struce;
                                    Outport_Led_Struce.Support_Flag = Own_Support_Flag;
                                    Write_to_Map_File(mmf);
                                }
                            }

                            // Reading the map replaces Import_Led_Struce, which is how a Write
                            // from outside is picked up on the next pass.
                            mutex.WaitOne();
                            mmf.CreateViewAccessor().Read<Led_struct>(0, out Import_Led_Struce);
                            mmf.CreateViewAccessor().ReadArray<byte>(offset, myStr, 0, myStr.Length);
                            mmf.CreateViewAccessor().ReadArray<byte>(offset + myStr.Length, myStr1, 0, myStr1.Length);
                            mutex.ReleaseMutex();
                        }
                        Thread.Sleep(100);
                    }
                }
                else
                {
                    Write_to_Log("Fail load LED Function");
                }
            }
            catch (System.Exception e)
            {
                try
                {
                    Write_to_Log("Start_Sheard_Memory Exception:" + e.Message);
                }
                catch (System.Exception)
                {
                }
            }

        }

        /// <summary>
        /// For non-zero modes, loads Pro&lt;n&gt;.xml, where n is Current_Profile, from a fixed
        /// folder under the 32-bit Program Files directory through CommUI.Inport_from_xml.
        /// Set_LED_Struct does not move to Reset on this path, so only the apply-success handler or
        /// the Wait timeout ends the request.
        /// </summary>
        private void Set_Current_Adv_Mode()
        {
            System.Collections.Generic.List<CommUI.Area_class> Struct_Area_obj = new System.Collections.Generic.List<CommUI.Area_class>();

            CommUI.Inport_from_xml(Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\Pro"
                + Led_Fun_Xml.Current_Profile.ToString() + ".xml", null);
        }

        /// <summary>
        /// Parses the "HH:mm" bytes with DateTime.Parse, which gives that time on the current day.
        /// A parse error is logged and stops at the first failing value.
        /// </summary>
        private void Set_Day_time(byte[] S_date, byte[] E_date)
        {
            try
            {
                string date = Encoding.ASCII.GetString(S_date);
                Led_Fun_Xml.S_Date = DateTime.Parse(date);
                date = Encoding.ASCII.GetString(E_date);
                Led_Fun_Xml.E_Date = DateTime.Parse(date);
            }
            catch (System.Exception e)
            {
                Write_to_Log("Set_Day_time Exception:" + e.Message);
            }
        }
        /// <summary>
        /// Copies the request into Led_Fun_Xml, applies it, and returns false after logging any
        /// exception. Mode 0 picks the action from Write_mcu_fun and then sets Reset; other modes
        /// load a profile instead. In both cases Led_Fun_Xml is then passed to
        /// CommUI.Set_Easy_Pattern_color_Key.
        /// </summary>
        private bool Set_LED_Struct()
        {
            try
            {
                Led_Fun_Xml.Current_Easy_Color = CommUI.Int_To_Color(Import_Led_Struce.Current_Easy_Color);
                Led_Fun_Xml.Current_Mode = Import_Led_Struce.Current_Mode;
                Led_Fun_Xml.Current_Pattern = Import_Led_Struce.Current_Pattern;
                Led_Fun_Xml.Current_Profile = Import_Led_Struce.Current_Profile;
                Led_Fun_Xml.Other_Mode = Import_Led_Struce.Other_Mode;

                if (Led_Fun_Xml.Current_Mode == 0)
                {

                    switch (Import_Led_Struce.Write_mcu_fun)
                    {
                        case Write_mcu_Bri:
                            Set_Bri();
                            break;
                        case Write_mcu_Color:
                            Set_Current_Ez_Mode();
                            break;
                        case Write_mcu_Speed:
                            Set_Speed();
                            break;
                        case Write_mcu_Reset:
                            Set_Reset();
                            break;
                        case Write_mcu_All:
                        default:
                            Set_Current_Ez_Mode();
                            break;

                    }
                    Set_to_Ready();
                }
                else
                {
                    Set_Current_Adv_Mode();
                }
                CommUI.Set_Easy_Pattern_color_Key(Led_Fun_Xml);
                return true;
            }
            catch (Exception e)
            {
                Write_to_Log(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Set_Speed and Set_Bri each change only one value: they set its flag, copy it from the
        /// request, and pass it on.
        /// </summary>
        private void Set_Speed()
        {
            Led_Fun_Xml.Set_Speed_Flag = true;
            Led_Fun_Xml.Speed = Import_Led_Struce.Speed;
            Led_Fun_Xml.Set_Speed(Led_Fun_Xml.Speed);
        }
        private void Set_Bri()
        {

            Led_Fun_Xml.Set_Brightness_Flag = true;
            Led_Fun_Xml.Brightness = Import_Led_Struce.Brightness;
            Led_Fun_Xml.Set_Brightness(Led_Fun_Xml.Brightness);
        }
        private void Set_to_Off()
        {
        }
        private void Set_to_Ready()
        {
            timeout = 100;
            Import_Led_Struce.Fun_Type = Fun_Type_Reset;
        }
        private void Set_Reset()
        {
            Led_Fun_Xml.Reset_Current_Mode();
        }
        /// <summary>
        /// Sets both flags and values, then maps Current_Pattern to an LedMode number, for example
        /// pattern 9 to 5 and pattern 8 to 0. Patterns 3 and 7, and values outside 0 to 11, match
        /// no case and send nothing.
        /// </summary>
        private void Set_Current_Ez_Mode()
        {
            Led_Fun_Xml.Set_Brightness_Flag = true;
            Led_Fun_Xml.Set_Speed_Flag = true;
            Led_Fun_Xml.Speed = Import_Led_Struce.Speed;
            Led_Fun_Xml.Brightness = Import_Led_Struce.Brightness;
            switch (Led_Fun_Xml.Current_Pattern)
            {
                case 9:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)5, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 2:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)4, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 1:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)3, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 4:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)6, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 8:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)0, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 10:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)10, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 5:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)7, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 0:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)2, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 6:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)8, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 11:
                    Led_Fun_Xml.Set_Ezmode_Direct((LedLib2.LedMode)11, Led_Fun_Xml.Current_Easy_Color);
                    break;

            }
        }
        /// <summary>
        /// Fills Outport_Led_Struce from the settings returned by
        /// CommUI.Get_Easy_Pattern_color_Key, which replace Led_Fun_Xml; Other_Mode always starts
        /// as 2 and Fun_Type as Ready. If any step throws, it logs the error and returns false, and
        /// the thread then ends.
        /// </summary>
        private bool Creative_Map_File()
        {
            try
            {
                Led_Fun_Xml = CommUI.Get_Easy_Pattern_color_Key(Led_Fun_Xml);

                // Support_Flag is recomputed only when LedFuncType is non-zero.
                if (Led_Fun_Xml.LEd_Layout.LedFuncType != 0)
                {
                    Led_Fun_Xml.LEd_Layout.Set_Support_Flag();
                }
                Outport_Led_Struce.Brightness = Led_Fun_Xml.Brightness;
                Outport_Led_Struce.Speed = Led_Fun_Xml.Speed;
                Outport_Led_Struce.Current_Easy_Color = CommUI.Color_To_Int(Led_Fun_Xml.Current_Easy_Color);
                Outport_Led_Struce.Current_Mode = Led_Fun_Xml.Current_Mode;
                Outport_Led_Struce.Current_Pattern = Led_Fun_Xml.Current_Pattern;
                Outport_Led_Struce.Current_Profile = Led_Fun_Xml.Current_Profile;
                Outport_Led_Struce.Fun_Type = Fun_Type_Ready;
                Outport_Led_Struce.Support_Flag = Led_Fun_Xml.LEd_Layout.Support_Flag;
                Outport_Led_Struce.Other_Mode = 2;
                Outport_Led_Struce.Write_mcu_fun = Write_mcu_All;
                return true;
            }
            catch (Exception e)
            {
                Write_to_Log(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates the Application-log source on first use. Creating a source usually needs
        /// administrator rights and can throw, which is why the outer catch in Start_Sheard_Memory
        /// guards its own call to this method.
        /// </summary>
        private void Write_to_Log(string Msg)
        {
            string sSource = "Sharedmemory_Class";
            string sLog = "Application";
            string sEvent = Msg;

            if (!EventLog.SourceExists(sSource))
            {
                EventLog.CreateEventSource(sSource, sLog);
            }

            EventLog.WriteEntry(sSource, sEvent);
        }
    }
}
