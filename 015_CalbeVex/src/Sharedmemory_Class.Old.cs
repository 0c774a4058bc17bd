/*
 * Passes LED settings between a named memory-mapped file ("Ledxml", 10000 bytes) and a
 * Comm_LED_Fun controller. The constructor starts a background thread that seeds the map with the
 * controller's saved state plus two "HH:mm" time strings, then polls it every 100 ms under the
 * named mutex "Ledmut". Fun_Type in the shared struct drives a handshake: when the map reads
 * Write, the thread publishes Wait, applies the settings to the controller, and later publishes
 * Ready. That happens when a success callback or the easy-mode path sets Reset, or after 100 polls
 * without one. Failures go to the Windows Application event log.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows;
using System.Text;
using System.Diagnostics;


namespace CalbeVex
{
    public class Sharedmemory_Class
    {


        /// <summary>
        /// States of the Fun_Type handshake field: Ready idle, Write request pending, Reset return
        /// to Ready on the next poll, Wait request being applied.
        /// </summary>
        const int Fun_Type_Ready = 0;
        const int Fun_Type_Write = 1;
        const int Fun_Type_Reset=2;
        const int Fun_Type_Wait = 3;
      
        /// <summary>
        /// Values of Write_mcu_fun that choose what Set_LED_Struct applies in mode 0; All and
        /// unknown values apply the full easy mode.
        /// </summary>
        const int Write_mcu_All     = 0;
        const int Write_mcu_Bri     = 1;
        const int Write_mcu_Speed   = 2;
        const int Write_mcu_Color   = 3;
        const int Write_mcu_Reset = 4;
      


        /// <summary>
        /// Binary layout shared through the map at offset 0. Its ten 4-byte fields marshal to 40
        /// bytes, so the start time string occupies bytes 40–44 and the end time bytes 45–49.
        /// Changing a field changes every offset for all readers of the map.
        /// </summary>
        struct Led_struct
        {
            public int Fun_Type;
            public uint Current_Easy_Color;
            public int Current_Pattern;
            public int Current_Profile;
            public int Current_Mode;
            public int Other_Mode;
            public int Brightness;
            public int Speed;
            public int Support_Flag;
            public int Write_mcu_fun;
        }

        Thread SH_Thread;
        String SH_file_name = "Ledxml";
        String mutex_header = "Ledmut";
        String CurrentPath = System.Environment.CurrentDirectory;
        /// <summary>
        /// Last struct read from the map; the polling thread and Led_Fun_Xml_Apply_Success both
        /// change its Fun_Type.
        /// </summary>
        Led_struct Import_Led_Struce=new Led_struct();
        /// <summary>
        /// Struct that is written to the map; the loop copies Import_Led_Struce into it before each
        /// write.
        /// </summary>
        Led_struct Outport_Led_Struce = new Led_struct();


        Boolean Thread_Flag = true;
        /// <summary>
        /// Polls left before a Wait state is forced back to Ready; 100 polls at 100 ms each is
        /// about 10 seconds.
        /// </summary>
        int timeout=100;

        bool mutexCreated;
        Mutex mutex;

        Comm_LED_Fun Led_Fun_Xml;
        Boolean Off_flag = false;

        public Sharedmemory_Class()
        {
           
            // Sync is switched off, and both apply-success events go to one handler that ends the
            // Wait state.
            Led_Fun_Xml = new Comm_LED_Fun(true);
            Led_Fun_Xml.Set_Sync(false);

            Led_Fun_Xml.ApplyAdv_Success +=new Comm_LED_Fun.ApplyADv_Success_delegate(Led_Fun_Xml_Apply_Success);
            Led_Fun_Xml.ApplyEZ_Success +=new Comm_LED_Fun.ApplyEZ_Success_delegate(Led_Fun_Xml_Apply_Success);

            SH_Thread = new Thread(Start_Sheard_Memory);
            // A background thread does not keep the process alive, so the polling loop ends when
            // the application exits.
            SH_Thread.IsBackground = true;
            SH_Thread.Start();
        }


        /// <summary>
        /// Waits 100 ms, then sets Reset; the polling thread sees it on its next pass, restarts the
        /// timeout and publishes Ready.
        /// </summary>
        private void Led_Fun_Xml_Apply_Success()
        {
            System.Threading.Thread.Sleep(100);
            timeout = 100;
            Import_Led_Struce.Fun_Type = Fun_Type_Reset;
            Debug.WriteLine("OK");
        }

        /// <summary>
        /// Writes the outgoing struct, then the controller's start and end times as ASCII "HH:mm"
        /// right after it, all under the mutex so a reader never sees a half-written record.
        /// </summary>
        void Write_to_Map_File(MemoryMappedFile mmf)
        {
            mutex.WaitOne();
            mmf.CreateViewAccessor().Write<Led_struct>(0, ref Outport_Led_Struce);
            // Offset of the time strings, e.g. 40 for the current struct; the end time follows at
            // 40 + 5 = 45.
            UInt32 Stunctsize = (UInt32)Marshal.SizeOf(typeof(Led_struct));
            byte[] rgs = ASCIIEncoding.ASCII.GetBytes(Led_Fun_Xml.S_Date.ToString("HH:mm"));
            mmf.CreateViewAccessor().WriteArray(Stunctsize, rgs, 0, rgs.Length);
            byte[] rgs2 = ASCIIEncoding.ASCII.GetBytes(Led_Fun_Xml.E_Date.ToString("HH:mm"));
            mmf.CreateViewAccessor().WriteArray(Stunctsize + rgs.Length, rgs2, 0, rgs2.Length);
            mutex.ReleaseMutex();
        }
        void Get_SDate(ref Led_struct Temp_Struct,string date)
        {
            byte[] rgs = ASCIIEncoding.ASCII.GetBytes(date);
            int size = rgs.Length;
 
        }
        void Start_Sheard_Memory()
        {
            try
            {

           
            int Write_timeout = 0;
            // Creative_Map_File fills Outport_Led_Struce from saved settings; on failure the map
            // is never created and the thread ends after logging.
            if (Creative_Map_File() == true)
            {
                Get_SDate(ref Outport_Led_Struce, Led_Fun_Xml.S_Date.ToString("HH:mm"));
                // CreateNew throws if a map with this name already exists; the outer catch then
                // logs the message and the thread ends.
                MemoryMappedFile mmf = MemoryMappedFile.CreateNew(SH_file_name, 10000);
                // The mutex is opened without initial ownership and acquired once by WaitOne,
                // matching the single ReleaseMutex that follows.
                mutex = new Mutex(false, mutex_header, out mutexCreated);
                mutex.WaitOne();
                mmf.CreateViewAccessor().Write<Led_struct>(0, ref Outport_Led_Struce);
                 UInt32 Stunctsize = (UInt32)Marshal.SizeOf(typeof(Led_struct));
                 // rgs and rgs2 are kept for the whole loop: they are the buffers that later polls
                 // fill from the map, and their 5-byte length sets how much is read.
                 byte[] rgs = ASCIIEncoding.ASCII.GetBytes(Led_Fun_Xml.S_Date.ToString("HH:mm"));
                 mmf.CreateViewAccessor().WriteArray(Stunctsize, rgs, 0, rgs.Length);
                 byte[] rgs2 = ASCIIEncoding.ASCII.GetBytes(Led_Fun_Xml.E_Date.ToString("HH:mm"));
                 mmf.CreateViewAccessor().WriteArray(Stunctsize+rgs.Length, rgs2, 0, rgs2.Length);
                mutex.ReleaseMutex();
                // Thread_Flag is not changed elsewhere in this class, so the loop runs until the
                // background thread ends with the process.
                while (Thread_Flag == true)
                {

                    if (Import_Led_Struce.Fun_Type == Fun_Type_Write)
                    {
                        // Wait is set before the copy, so the map shows the request is taken and a
                        // later poll does not handle the same Write again.
                        Import_Led_Struce.Fun_Type = Fun_Type_Wait;
                        Outport_Led_Struce = Import_Led_Struce;
                        Write_to_Map_File(mmf);
                        // Pattern 10 with Other_Mode 6 takes its times from the map: the buffers
                        // last read there are parsed into the controller's start and end dates
                        // before the settings are applied.
                        if(Import_Led_Struce.Current_Pattern == 10 && Import_Led_Struce.Other_Mode == 6)
                        {
                            Set_Day_time(rgs, rgs2);
                        }
                        // If applying fails, the next poll takes the Reset branch and publishes
                        // Ready right away instead of waiting for the timeout.
                        if (Set_LED_Struct() == false)
                            Import_Led_Struce.Fun_Type = Fun_Type_Reset;
                    }
                    else if (Import_Led_Struce.Fun_Type == Fun_Type_Reset)
                    {
                        timeout = 100;
                        Import_Led_Struce.Fun_Type = Fun_Type_Ready;
                        // The imported struct replaces the outgoing one, but Support_Flag is kept
                        // from the outgoing copy so the value found at startup is what the map
                        // reports.
                        Write_timeout = Outport_Led_Struce.Support_Flag;
                        Outport_Led_Struce = Import_Led_Struce;
                        Outport_Led_Struce.Support_Flag = Write_timeout;
                        Write_to_Map_File(mmf);
                    }
                    else
                    {
                        // Because && short-circuits, timeout only counts down while in Wait; on
                        // reaching zero the same Ready publish as in Reset is done.
                        if (Import_Led_Struce.Fun_Type == Fun_Type_Wait && ((--timeout) == 0) )
                        {
                             timeout = 100;
                             Import_Led_Struce.Fun_Type = Fun_Type_Ready;
                             Write_timeout = Outport_Led_Struce.Support_Flag;
                             Outport_Led_Struce = Import_Led_Struce;
                             Outport_Led_Struce.Support_Flag = Write_timeout;
                             Write_to_Map_File(mmf);                           
                        }
                   
                        mutex.WaitOne();

                     
                        // Reading the whole struct overwrites Import_Led_Struce, including
                        // Fun_Type; this is how a Write set in the map reaches the branch above.
                        mmf.CreateViewAccessor().Read<Led_struct>(0, out Import_Led_Struce);
                        
                         mmf.CreateViewAccessor().ReadArray(Stunctsize, rgs, 0, rgs.Length);
                        
                         mmf.CreateViewAccessor().ReadArray(Stunctsize + rgs.Length, rgs2, 0, rgs2.Length);
                        mutex.ReleaseMutex();

                    }

                    // Sets the poll rate; it also sets the length of one timeout step.
                    Thread.Sleep(100);
                }
            }
            else 
            {
                Write_to_Log ("Fail load LED Function");

            }

            }
            catch (Exception e) 
            {
                // Logging itself can throw, for example when the event source cannot be created,
                // so that error is swallowed to keep the thread from faulting.
                try
                {
                    Write_to_Log ("Start_Sheard_Memory Exception:"+e.Message);
                }
                catch (Exception)
                {
                }
            }
            

        }

        /// <summary>
        /// Advanced mode: builds the profile file path from the 32-bit Program Files folder and the
        /// current profile number, e.g. profile 3 gives "...\Pro3.xml", and passes it to
        /// CommUI.Inport_from_xml.
        /// </summary>
        private void Set_Current_Adv_Mode()
        {
           
   
            List<CommUI.Area_class> Temp_area_list = new List<CommUI.Area_class>();
            String FilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\Pro" + Led_Fun_Xml.Current_Profile.ToString() + ".xml";
   
            CommUI.Inport_from_xml(FilePath, null);

        }


        /// <summary>
        /// Parses the two ASCII "HH:mm" buffers into the controller's start and end dates; a parse
        /// error is logged and any date already set stays as it is.
        /// </summary>
        private void Set_Day_time(byte[] S_date, byte[] E_date)
        {
            try
            {
                String Day = ASCIIEncoding.ASCII.GetString(S_date);
                Led_Fun_Xml.S_Date = DateTime.Parse(Day);

                Day = ASCIIEncoding.ASCII.GetString(E_date);
                Led_Fun_Xml.E_Date = DateTime.Parse(Day);
            }
            catch (Exception e)
            {
                Write_to_Log ("Set_Day_time Exception:"+e.Message);
            }

        }

        /// <summary>
        /// Copies the imported fields into the controller, then applies them: mode 0 takes the
        /// easy-mode path chosen by Write_mcu_fun, any other mode imports the profile file.
        /// Afterwards the controller is passed to CommUI.Set_Easy_Pattern_color_Key. It returns
        /// false on any exception, which makes the caller publish Ready on the next poll.
        /// </summary>
        private Boolean Set_LED_Struct()
        {
            try
            {

                // The shared struct stores the color as a uint; CommUI converts it back to the
                // controller's color type.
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
                    // In mode 0 the request is marked Reset at once, so Ready is published on the
                    // next poll; other modes stay in Wait until the success callback or the
                    // timeout.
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
                Write_to_Log (e.Message);
                return false;
            }
           
        }

        /// <summary>
        /// The speed flag is set before the value and the call to Set_Speed; Set_Current_Ez_Mode
        /// sets the same flag.
        /// </summary>
        private void Set_Speed()
        {
            Led_Fun_Xml.Set_Speed_Flag = true;
            Led_Fun_Xml.Speed = Import_Led_Struce.Speed;
            Led_Fun_Xml.Set_Speed(Led_Fun_Xml.Speed);
        }

        /// <summary>
        /// Same pattern as Set_Speed, for brightness.
        /// </summary>
        private void Set_Bri()
        {
            Led_Fun_Xml.Set_Brightness_Flag = true;
            Led_Fun_Xml.Brightness = Import_Led_Struce.Brightness;
            Led_Fun_Xml.Set_Brightness(Led_Fun_Xml.Brightness);
        }
        private void Set_to_Off()
        { }
 

        /// <summary>
        /// Restarts the timeout and requests Reset; the polling loop then publishes Ready.
        /// </summary>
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
        /// Sets brightness and speed, then maps Current_Pattern to an LED mode, e.g. 9 to RAINBOW
        /// or 11 to STATIC. A pattern not in the switch, such as 3 or 7, sends nothing to the
        /// device.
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
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_RAINBOW, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 2:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_WAVE, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 1:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_FLASH, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 4:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_MUSIC, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 8:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_FIREFLY, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 10:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_DAYTIME, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 5:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_CYCLE, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 0:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_BREATH, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 6:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_COLORMIX, Led_Fun_Xml.Current_Easy_Color);
                    break;
                case 11:
                    Led_Fun_Xml.Set_Ezmode_Direct(LedLib2.LedMode.LED_MODE_STATIC, Led_Fun_Xml.Current_Easy_Color);
                    break;
             
                default:
                    break;
            }
        }
       

        /// <summary>
        /// Loads saved settings into the controller through CommUI and copies them into the first
        /// struct written to the map. The support flag is computed only when the layout reports a
        /// nonzero LedFuncType. Fun_Type starts as Ready, Other_Mode as 2 and Write_mcu_fun as All.
        /// Returns false, after logging, if any step throws.
        /// </summary>
        Boolean Creative_Map_File()
        {
            try
            {
            
                Led_Fun_Xml = CommUI.Get_Easy_Pattern_color_Key(Led_Fun_Xml);
                if (Led_Fun_Xml.LEd_Layout.LedFuncType != 0u)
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
                Write_to_Log (e.Message);
                return false;
            }
           
        }

        /// <summary>
        /// Writes to the Application event log under this class's source, creating the source on
        /// first use; CreateEventSource usually needs administrator rights, and its failure
        /// propagates to the caller.
        /// </summary>
        void Write_to_Log(String Msg)
        {
            String sSource;
            String sLog;
            String sEvent;

            sSource = "Sharedmemory_Class";
            sLog = "Application";
            sEvent = Msg;

            if (!EventLog.SourceExists(sSource))
                EventLog.CreateEventSource(sSource, sLog);


            EventLog.WriteEntry(sSource, sEvent);
        }
    }
}
