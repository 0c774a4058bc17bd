/*
 * Drives the LED lighting on memory modules by writing registers of a controller at bus address
 * mcuSAddr, after deciding once at construction whether the installed modules qualify. The
 * deciding checks are the manufacturer name, a part number ending in "l" and, in the second
 * constructor, an X168 value of "16" in the SPD XML. SetLedEffect is the single entry point for
 * lighting changes. It either starts a background thread that animates Breath, Blink and DBlink by
 * rewriting plain colours in a loop, or sends one batch: start command, mode, colour, brightness,
 * speed, done, apply. curMode gates which helpers write anything, so the mode must be set before
 * colour, brightness or speed. Every write goes out once through MCU_Rw, or through Skx_SMB_ByteRW
 * with first argument 0 and then 1 when bIsSkxCpu is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LedLib2.LED_V4;
using System.Threading;
using System.Xml;
using System.IO;
using System.Resources;
using System.Drawing;
using Microsoft.Win32;

using System.Timers;

namespace LedLib2.RAMLed
{
    /// <summary>
    /// Holds the last requested mode, colour, brightness and speed level in fields, so a call that
    /// passes -1 for a setting reuses the stored value.
    /// </summary>
    public class KingstonRamLedObject
    {
        /// <summary>
        /// Returned by every public method while bCanControl is false, and by the set_ helpers when
        /// curMode does not accept the requested change.
        /// </summary>
        public const UInt32 ERROR_INVALID_OPERATION = 0x10DD;
        public const UInt32 ERROR_SUCCESS = 0;

        /// <summary>
        /// Chooses the write path for every register access: two Skx_SMB_ByteRW calls (first
        /// argument 0, then 1) when true, one MCU_Rw call when false.
        /// </summary>
        private bool bIsSkxCpu = false;

        private int ramPatt = 2;
        private int ksColor = 0;
        /// <summary>
        /// Speed level index into BreathTiming and the LEDTiming tables; 0 gives the slowest breath
        /// (1200) and 5 the fastest (200).
        /// </summary>
        private int sp_level = 5;
        /// <summary>
        /// Brightness level kept for the animation thread, which sends it as set_bright(ksBrig_Lv +
        /// 1) on its first frame.
        /// </summary>
        private int ksBrig_Lv = 9;
        /// <summary>
        /// Only bits 16 to 19 are examined (mask 0xF0000), and only when MbMcuType is Mcu_IT8295;
        /// e.g. 0x21234 &amp; 0xF0000 = 0x20000.
        /// </summary>
        private UInt32 MbMcuFwVer = 0;

        /// <summary>
        /// Passed by ref to every bus call; its value is not read anywhere in this class.
        /// </summary>
        private byte pNull = 0;
        /// <summary>
        /// Bus address given to every register write in this class.
        /// </summary>
        private byte mcuSAddr = 0x4E;
        /// <summary>
        /// Full breath period per speed level; KsLedEffThread splits it into 25 equal steps, so
        /// level 5 gives 200 / 25 = 8 ms per step.
        /// </summary>
        private ushort[] BreathTiming = { 1200, 1000, 800, 600, 400, 200 };
        private UInt16 ksSpeed;
        /// <summary>
        /// Gates set_color, set_bright and set_speed, which only write for the modes each one
        /// lists; set_mode and the animation thread update it.
        /// </summary>
        private KingstonLedMode curMode = KingstonLedMode.Static;
        private byte cR = 100;
        private byte cG = 00;
        private byte cB = 00;
        private byte curBright = 7;
        private McuOnMB MbMcuType = McuOnMB.Mcu_NonDetected;

        string CurrentPath5 = "";
        string spdXml = "";

        Thread ksLedEffThd = null;

        System.Timers.Timer RamLedSyncTimer = new System.Timers.Timer();

        /// <summary>
        /// Fixed by the constructor; TurnOff, DarkOff and SetLedEffect refuse to touch hardware
        /// while it is false.
        /// </summary>
        public bool bCanControl
        {
            get; private set;
        }
        public KingstonLedMode CurrentLedMode
        {
            get; private set;
        }

        /// <summary>
        /// Decides controllability from the SPD XML file alone and does not wire the sync timer.
        /// bIsSkxCpu stays false here, so every write takes the MCU_Rw path.
        /// </summary>
        public KingstonRamLedObject(string _spdxml)
        {
            bCanControl = false;
            CurrentLedMode = KingstonLedMode.Unknown;

            spdXml = _spdxml;

            bCanControl = IsKingsLedRamModule(spdXml);
        }

        /// <summary>
        /// Decides controllability from the module list, which then also triggers the X168 check of
        /// _spdxml through ChkCondition2. It stores the controller type and firmware version that
        /// set_speed uses for Breath timings.
        /// </summary>
        public KingstonRamLedObject(string _cur_path2, string _spdxml, List<RamModuleInfo> lstRamInfos, McuOnMB mom,
            uint uMcuOnMBFwVer, bool _bIsSkx)
        {
            bCanControl = false;
            bIsSkxCpu = _bIsSkx;
            CurrentPath5 = _cur_path2;
            CurrentLedMode = KingstonLedMode.Unknown;
            MbMcuType = mom;
            MbMcuFwVer = uMcuOnMBFwVer;
            
            spdXml = _spdxml;

            bCanControl = IsKingsLedRamModule(lstRamInfos);

            // Ticks every 10000 ms once the timer runs.
            RamLedSyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(RamLedSyncTimer_Tick);
            RamLedSyncTimer.Interval = 10000;
        }

        public UInt32 TurnOff()
        {
            if (!bCanControl)
            {
                LogFile.wrLog("[msg_628]: KingstonRamLedObject.TurnOff() - bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }
            // Off carries no colour, brightness or speed, so only the mode write is sent between
            // the start and apply commands.
            return SetLedEffect(KingstonLedMode.Off, -1, -1, -1, -1, -1);
        }

        public UInt32 DarkOff()
        {
            if (!bCanControl)
            {
                LogFile.wrLog("[msg_629]: KingstonRamLedObject.DarkOff() - bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }
            // Static black: set_color(0, 0, 0), then Brightness 9 becomes set_bright(10), which
            // writes 10 * 10 = 100 to 0xDD.
            return SetLedEffect(KingstonLedMode.Static, 0, 0, 0, 9, -1);
        }

        /// <summary>
        /// Every value of -1 means "leave unchanged". Only the status of the last write, Apply in
        /// the direct branch, is returned; earlier failures are overwritten.
        /// </summary>
        public UInt32 SetLedEffect(KingstonLedMode m, int color_R, int color_G, int color_B, int Brightness, int Speed)
        {
            UInt32 ret = 0;

            if (!bCanControl)
            {
                LogFile.wrLog("KingstonRamLedObject.SetPattern() - bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }

            // Aborting first keeps at most one animation thread alive. It also stops an earlier
            // animation before any direct register write, because that thread keeps rewriting
            // colours.
            StopLedEffectThread();

            // Example: 255, 128, 0 packs to 0xFF8000. A color_R of -1 keeps the colour the thread
            // modes last used.
            if (color_R != -1) ksColor = color_R << 16 | color_G << 8 | color_B;
            if (Speed != -1)
            {
                sp_level = Speed;
            }

            switch (m)
            {
                case KingstonLedMode.Breath:
                case KingstonLedMode.Blink:
                case KingstonLedMode.DBlink:
                    {
                        curMode = m;
                        if (Brightness != -1) ksBrig_Lv = Brightness;
                        // Speed is not range-checked. An sp_level outside 0 to 5 throws
                        // IndexOutOfRangeException here, after the previous animation has already
                        // been stopped.
                        ksSpeed = BreathTiming[sp_level];
                        // The thread reads ksColor, sp_level, ksSpeed and ksBrig_Lv when it
                        // starts, so these fields must be set before Start.
                        ksLedEffThd = new System.Threading.Thread(KsLedEffThread);
                        ksLedEffThd.IsBackground = true;
                        ksLedEffThd.Start();
                    }
                    break;
                default:
                    // The start command comes first and SetCmdDone then Apply come last; the
                    // writes in between form one batch.
                    ret = StartSetCmd();

                    // set_mode runs before set_color, set_bright and set_speed because they check
                    // curMode. With Unknown, the mode from the previous call decides what they
                    // accept.
                    if (m != KingstonLedMode.Unknown)
                    {
                        ret = set_mode(m);
                    }

                    if (color_R != -1)
                    {
                        // The casts keep only the low 8 bits of each component, e.g. 300 is sent
                        // as 44. Modes such as Rainbow or ColorCycle make set_color return an
                        // error without writing.
                        ret = set_color((byte)color_R, (byte)color_G, (byte)color_B);
                    }

                    if (Brightness != -1)
                    {
                        // Levels 0 to 9 become 1 to 10, which set_bright scales to 10 to 100.
                        ret = set_bright(Brightness + 1);
                    }

                    if (Speed != -1)
                    {
                        // set_mode already called set_speed(sp_level), and sp_level now equals
                        // Speed, so an explicit Speed sends the same timings a second time.
                        ret = set_speed(Speed);
                    }
                    ret = SetCmdDone();
                    ret = Apply();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns false when the file is missing, cannot be loaded after retries, or fails the
        /// manufacturer or part number test. Any exception, such as a null node or an empty part
        /// number, is caught and also gives false. The result is logged.
        /// </summary>
        private bool IsKingsLedRamModule(string xmlFile)
        {
            bool ret = true;
            XmlDocument xmldoc = new XmlDocument();
            int retry_cnt = 40;
            bool bOpenSpdDump = false;

            try
            {
                if (File.Exists(xmlFile))
                {
                    // A load failure is retried after a 1 s pause, up to 40 attempts, so a locked
                    // or half-written file can block the constructor for about 40 s.
                    while ((bOpenSpdDump == false) && (retry_cnt > 0))
                    {
                        try
                        {
                            xmldoc.Load(xmlFile);
                            bOpenSpdDump = true;
                        }
                        catch (Exception ex)
                        {
                            retry_cnt--;
                            Thread.Sleep(1000);
                        }
                    }

                    if (bOpenSpdDump == false)
                    {
                        LogFile.wrLog("[err_487]: IsKingsLedRamModule(), Open SPD_Dump.xml fail.", true);
                        ret = false;
                        return ret;
                    }

                    XmlNodeList manuNodes = xmldoc.SelectNodes("MemorySPDInfos/MemorySPDInfo/Manufacture");
                    // With several modules, every manufacturer must equal the expected name
                    // exactly (case-insensitive). Every part number must then end in "l"; one
                    // failure sets false, but the loop keeps going.
                    if (manuNodes.Count > 1)
                    {
                        foreach (XmlNode node in manuNodes)
                        {
                            if (node.InnerText.ToLower() != "kingston")
                            {
                                return false;
                            }
                        }

                        XmlNodeList partNumNode = xmldoc.SelectNodes("MemorySPDInfos/MemorySPDInfo/PartNumber");
                        foreach (XmlNode node in partNumNode)
                        {
                            string cLast = node.InnerText.ToLower().Trim();
                            // The last character is taken after trimming; an empty part number
                            // makes Substring(-1) throw, which the outer catch turns into false.
                            if (cLast.Substring(cLast.Length-1) != "l")
                            {
                                ret = false;
                            }
                        }
                    }
                    else
                    {
                        // With one or zero Manufacture nodes, a substring match is enough. With
                        // zero, SelectSingleNode yields null and the dereference throws, which
                        // gives false.
                        if (xmldoc.DocumentElement.SelectSingleNode("/MemorySPDInfos/MemorySPDInfo/Manufacture").InnerText.ToLower().Contains("kingston"))
                        {
                            string curChar = xmldoc.DocumentElement.SelectSingleNode("/MemorySPDInfos/MemorySPDInfo/PartNumber").InnerText.ToLower().Trim();
                            if (curChar.Substring(curChar.Length-1) != "l")
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged, and the result is logged as FALSE below.
                ret = false;
                LogFile.wrLog("[ex424]: IsKingsLedRamModule() thrown an exception, " + ex.Message, true);
            }

            if (ret)
                LogFile.wrLog("[dbg_424]: IsKingsLedRamModule() return TRUE.", true);
            else
                LogFile.wrLog("[dbg_425]: IsKingsLedRamModule() return FALSE.", true);

            return ret;
        }

        /// <summary>
        /// An empty list, or any module whose trimmed, lower-cased manufacturer differs from the
        /// expected name, gives false before the SPD file is opened. A null manufacturer throws and
        /// is caught as false.
        /// </summary>
        private bool IsKingsLedRamModule(List<RamModuleInfo> lstRam)
        {
            bool ret = true;

            if (lstRam.Count < 1)
            {
                return false;
            }

            try
            {
                foreach (RamModuleInfo ram in lstRam)
                {
                    if(ram.mManufacture.ToLower().Trim() != "kingston")
                    {
                        return false;
                    }
                }

                ret = ChkCondition2();
            }
            catch(Exception ex)
            {
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// Every child of the MemorySPDInfos root must have a matching X168 node whose text is
        /// exactly "16". A missing file gives false; any exception is logged and gives false.
        /// </summary>
        private bool ChkCondition2()
        {
            bool ret = true;
            XmlDocument xmldoc = new XmlDocument();

            try
            {
                if (File.Exists(this.spdXml) == false)
                    return false;

                xmldoc.Load(this.spdXml);

                // Loop i pairs the i-th root child with the i-th X168 node in the document. If
                // there are fewer X168 nodes, the indexer yields null and the dereference throws,
                // which the catch turns into false.
                for (int i = 0; i < xmldoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count; i++)
                {
                    string s = xmldoc.SelectNodes("//X168")[i].InnerText;
                    LogFile.wrLog(string.Format("[msg_593]: DDR_{0}, X168 = {1}", i, s), false);
                    if (s != "16")
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex705]: KingstonRamLedObject.ChkCondition2(), " + ex.Message, true);
                ret = false;
            }


            return ret;
        }
        private bool GetSpdXmlPath()
        {
            bool ret = true;
            string val = "";
            RegistryKey regkey = Registry.LocalMachine;
            string regP = @"SOFTWARE\NORRANO\AppCenter\ApInfo\EasyTuneEngineService";
            object regRetVal = new object();

            try
            {
                regkey = regkey.OpenSubKey(regP, true);
                if (regkey != null)
                {
                    val = regkey.GetValue("Path", "").ToString();
                    int lastSlash = val.LastIndexOf(@"\");

                    if (lastSlash != -1)
                    {
                        string path = val.Substring(0, (lastSlash + 1));
                        spdXml = spdXml.Insert(0, path);
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                ret = false;
                LogFile.wrLog("[ex316]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                // regkey now refers to the opened subkey, so this closes the subkey; when the open
                // returned null there is nothing to close.
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Splits a 16-bit timing into the two register bytes the set_speed writes use: 1200 =
        /// 0x04B0 gives MSB 0x04 and LSB 0xB0.
        /// </summary>
        private byte GetMSB(ushort uVal)
        {
            return (byte)(uVal >> 8);
        }
        private byte GetLSB(ushort uVal)
        {
            return (byte)uVal;
        }
        /// <summary>
        /// Writes 1 to register 0xE1 to start a batch. SetCmdDone and Apply write 2 and 3 to the
        /// same register, and SetLedEffect and PollingLedEffect always call the three in that
        /// order.
        /// </summary>
        private UInt32 StartSetCmd()
        {
            UInt32 ret = 0;
            // Every Skx write is sent for first argument 0 and then 1, each followed by a 10 ms
            // pause; only the second status is returned.
            if (bIsSkxCpu)
            {
                ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xE1, 1, ref pNull, 0);
                Thread.Sleep(10);
                ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xE1, 1, ref pNull, 0);
                Thread.Sleep(10);
            }
            else
            {
                ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xE1, 1, ref pNull, 0, 0);
            }
            return ret;
        }
        private UInt32 SetCmdDone()
        {
            UInt32 ret = 0;
            if (bIsSkxCpu)
            {
                ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xE1, 2, ref pNull, 0);
                Thread.Sleep(10);
                ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xE1, 2, ref pNull, 0);
                Thread.Sleep(10);
            }
            else
            {
                ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xE1, 2, ref pNull, 0, 0);
            }
            return ret;
        }
        private UInt32 Apply()
        {
            UInt32 ret = 0;
            if (bIsSkxCpu)
            {
                ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xE1, 3, ref pNull, 0);
                Thread.Sleep(10);
                ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xE1, 3, ref pNull, 0);
                Thread.Sleep(10);
            }
            else
            {
                ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xE1, 3, ref pNull, 0, 0);
            }
            return ret;
        }

        /// <summary>
        /// Each mode family has its own register: 0xE4 for Off, Breath, Blink, DBlink and Static,
        /// 0xE3 for ColorCycle, 0xE2 for Rainbow. The enum value is cast to a byte as the data. Any
        /// other mode returns an error and leaves curMode unchanged.
        /// </summary>
        private UInt32 set_mode(KingstonLedMode m)
        {
            UInt32 ret = 0;

            switch (m)
            {
                case KingstonLedMode.Off:
                case KingstonLedMode.Breath:
                case KingstonLedMode.Blink:
                case KingstonLedMode.DBlink:
                case KingstonLedMode.Static:
                    if (bIsSkxCpu)
                    {
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xE4, (byte)m, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xE4, (byte)m, ref pNull, 0);
                        Thread.Sleep(10);
                        curMode = m;
                    }
                    else
                    {
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xE4, (byte)m, ref pNull, 0, 0);
                        Thread.Sleep(10);
                        curMode = m;
                    }
                    // curMode is already m here, so for Off and Static set_speed finds no case and
                    // returns an error without writing. Only the timed modes send their timings.
                    set_speed(sp_level);
                    break;
                case KingstonLedMode.ColorCycle:
                    if (bIsSkxCpu)
                    {
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xE3, (byte)m, ref pNull, 0);
                        Thread.Sleep(10);
                        curMode = m;
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xE3, (byte)m, ref pNull, 0);
                        Thread.Sleep(10);

                        // Also writes 100 to 0xDD, the register set_bright uses, which is the
                        // value it writes for level 10.
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xDD, 100, ref pNull, 0);
                        Thread.Sleep(10);
                        set_speed(sp_level);
                    }
                    else
                    {
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xE3, (byte)m, ref pNull, 0, 0);
                        Thread.Sleep(10);
                        curMode = m;
                        ret = set_speed(sp_level);

                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDD, 100, ref pNull, 0, 0);
                        Thread.Sleep(10);
                    }
                    break;
                case KingstonLedMode.Rainbow:
                    if (bIsSkxCpu)
                    {
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xE2, (byte)m, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xE2, (byte)m, ref pNull, 0);
                        Thread.Sleep(10);
                    }
                    else
                    {
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xE2, (byte)m, ref pNull, 0, 0);
                        Thread.Sleep(10);
                    }
                    curMode = m;
                    break;
                // Reached by Unknown and any mode not listed above; nothing is written.
                default:
                    return ERROR_INVALID_OPERATION;
            }

            curMode = m;
            return ret;
        }
        /// <summary>
        /// Writes R, G and B to 0xEC, 0xED and 0xEE, only when curMode is Breath, Blink, DBlink or
        /// Static; other modes return an error and leave cR, cG and cB unchanged.
        /// </summary>
        private UInt32 set_color(byte r, byte g, byte b)
        {
            UInt32 ret = 0;

            switch (curMode)
            {
                case KingstonLedMode.Breath:
                case KingstonLedMode.Blink:
                case KingstonLedMode.DBlink:
                case KingstonLedMode.Static:
                    if (bIsSkxCpu)
                    {
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xEC, r, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xED, g, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xEE, b, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xEC, r, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xED, g, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xEE, b, ref pNull, 0);
                        Thread.Sleep(10);
                    }
                    else
                    {
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xEC, r, ref pNull, 0, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xED, g, ref pNull, 0, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xEE, b, ref pNull, 0, 0);
                        Thread.Sleep(10);
                    }
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Recorded after the writes, whatever their returned status.
            cR = r;
            cG = g;
            cB = b;

            return ret;
        }
        /// <summary>
        /// Scales the level by 10 into register 0xDD for ColorCycle, Blink, DBlink and Static;
        /// Breath and Rainbow return an error without writing.
        /// </summary>
        private UInt32 set_bright(int iBright)
        {
            UInt32 ret = 0;
            // Levels 1 to 10 give 10 to 100. The byte cast wraps anything above 25, e.g. 26 * 10 =
            // 260 is sent as 4.
            byte iVal = (byte)(iBright * 10);
            switch (curMode)
            {
                case KingstonLedMode.ColorCycle:
                case KingstonLedMode.Blink:
                case KingstonLedMode.DBlink:
                case KingstonLedMode.Static:
                    if (bIsSkxCpu)
                    {
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, mcuSAddr, 0xDD, iVal, ref pNull, 0);
                        Thread.Sleep(10);
                        ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, mcuSAddr, 0xDD, iVal, ref pNull, 0);
                        Thread.Sleep(10);
                    }
                    else
                    {
                        ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDD, iVal, ref pNull, 0, 0);
                        Thread.Sleep(10);
                    }
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }
            curBright = (byte)iBright;
            return ret;
        }

        /// <summary>
        /// Sends the on, off and extra timing registers that match curMode, taken from the
        /// LEDTiming tables at row iSp. Modes without timings return an error without updating
        /// sp_level. An iSp outside a table's rows throws.
        /// </summary>
        private UInt32 set_speed(int iSp)
        {
            UInt32 ret = 0;
            ushort uVal1 = 0;
            ushort uVal2 = 0;
            ushort uVal3 = 0;
            int tOnTime = 0;
            int tOffTime = 0;
            ushort tOn = 0;
            ushort tOff = 0;

            LogFile.wrLog(string.Format("[msg_745]: KingstonRamLedObject.set_speed({0}).", iSp), false);

            switch (curMode)
            {
                case KingstonLedMode.Breath:
                    {
                        if (MbMcuType == McuOnMB.Mcu_IT8295)
                        {
                            // The firmware major bits pick the offsets; versions other than
                            // 0x1xxxx and 0x2xxxx leave all three values 0.
                            switch (MbMcuFwVer & 0xF0000)
                            {
                                case 0x10000:
                                    // The ushort cast wraps a negative result, e.g. 10 - 20
                                    // becomes 65526, which the clamp below then lowers to 2000.
                                    uVal1 = (ushort)(LEDTiming.PluseTiming[iSp, 0] - 20);
                                    uVal2 = (ushort)(LEDTiming.PluseTiming[iSp, 1] - 20);
                                    break;
                                case 0x20000:
                                    tOnTime = LEDTiming.PluseTiming[iSp, 0];
                                    tOffTime = LEDTiming.PluseTiming[iSp, 1];
                                    switch (iSp)
                                    {
                                        case 0:
                                        case 1:
                                            // For example, with on and off times of 1000 and 1500,
                                            // level 0 sends 880 and 800 with a third value of 800.
                                            uVal1 = (ushort)(tOnTime - 120);
                                            uVal2 = (ushort)(tOffTime - 700);
                                            uVal3 = 800;
                                            break;
                                        case 2:
                                        case 3:
                                            uVal1 = (ushort)(tOnTime - 160);
                                            uVal2 = (ushort)(tOffTime - 500);
                                            uVal3 = 700;
                                            break;
                                        case 4:
                                        case 5:
                                            uVal1 = (ushort)(tOnTime - 160);
                                            uVal2 = (ushort)(tOffTime - 300);
                                            uVal3 = 460;
                                            break;
                                        // Levels outside 0 to 5 use the raw table times with 50 as
                                        // the third value.
                                        default:
                                            uVal1 = (ushort)tOnTime;
                                            uVal2 = (ushort)tOffTime;
                                            uVal3 = 50;
                                            break;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Without that controller type, the table values are sent unchanged
                            // with 100 as the third value.
                            uVal1 = (ushort)LEDTiming.PluseTiming[iSp, 0];
                            uVal2 = (ushort)LEDTiming.PluseTiming[iSp, 1];
                            uVal3 = 100;
                        }

                        // Caps both times at 2000, which also catches the wrapped results of the
                        // subtractions above.
                        if (uVal1 > 2000) uVal1 = 2000;
                        if (uVal2 > 2000) uVal2 = 2000;

                        if (bIsSkxCpu)
                        {
                            for (byte ii = 0; ii < 2; ii++)
                            {
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD7, GetMSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD8, GetLSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD9, GetMSB(uVal2), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDA, GetLSB(uVal2), ref pNull, 0); Thread.Sleep(10);

                                // The Skx path writes fixed bytes 0 and 50 to 0xDB and 0xDC, where
                                // the MCU_Rw path below writes the two bytes of uVal3.
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDB, 0, ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDC, 50, ref pNull, 0); Thread.Sleep(10);

                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDE, 100, ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDF, 0, ref pNull, 0); Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD7, GetMSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD8, GetLSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD9, GetMSB(uVal2), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDA, GetLSB(uVal2), ref pNull, 0, 0); Thread.Sleep(10);

                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDB, GetMSB(uVal3), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDC, GetLSB(uVal3), ref pNull, 0, 0); Thread.Sleep(10);

                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDE, 100, ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDF, 0, ref pNull, 0, 0); Thread.Sleep(10);
                        }
                    }
                    break;

                case KingstonLedMode.Blink:
                    {
                        uVal1 = (ushort)LEDTiming.FlashTiming[iSp, 0];
                        uVal2 = (ushort)LEDTiming.FlashTiming[iSp, 1];
                        uVal3 = (ushort)LEDTiming.FlashTiming[iSp, 2];

                        // The on time sent is the table's third column minus its first, plus 20: a
                        // row of (100, 300, 1000) gives 920.
                        tOn = (ushort)(uVal3 - uVal1);
                        tOn += 20;

                        if (bIsSkxCpu)
                        {
                            for (byte ii = 0; ii < 2; ii++)
                            {
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD3, GetMSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD4, GetLSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDB, GetMSB(tOn), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDC, GetLSB(tOn), ref pNull, 0); Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD3, GetMSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD4, GetLSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDB, GetMSB(tOn), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDC, GetLSB(tOn), ref pNull, 0, 0); Thread.Sleep(10);
                        }
                    }
                    break;

                case KingstonLedMode.DBlink:
                    {
                        uVal1 = (ushort)LEDTiming.FlashTiming[iSp, 0];
                        uVal2 = (ushort)LEDTiming.FlashTiming[iSp, 1];
                        uVal3 = (ushort)LEDTiming.FlashTiming[iSp, 2];

                        // With a row of (100, 300, 1000): tOn = 300 - 100 = 200, and tOff = 1000 -
                        // 200 - 200 + 220 = 820.
                        tOn = (ushort)(uVal2 - uVal1);
                        tOff = (ushort)(uVal3 - 2 * uVal1 - tOn);
                        tOff += (50 + 20 + 50 + 100);

                        if (bIsSkxCpu)
                        {
                            for (byte ii = 0; ii < 2; ii++)
                            {
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD3, GetMSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD4, GetLSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDB, GetMSB(tOn), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xDC, GetLSB(tOn), ref pNull, 0); Thread.Sleep(10);

                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xEA, GetMSB(tOff), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xEB, GetLSB(tOff), ref pNull, 0); Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD3, GetMSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD4, GetLSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDB, GetMSB(tOn), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xDC, GetLSB(tOn), ref pNull, 0, 0); Thread.Sleep(10);

                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xEA, GetMSB(tOff), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xEB, GetLSB(tOff), ref pNull, 0, 0); Thread.Sleep(10);
                        }
                    }
                    break;

                case KingstonLedMode.ColorCycle:
                    {
                        // The cycle time is reduced by 40 and capped at 2000; 0xD3 and 0xD4 get
                        // fixed bytes 0 and 50.
                        uVal1 = (ushort)(LEDTiming.CycleTiming[iSp] - 40);

                        if (uVal1 > 2000) uVal1 = 2000;

                        if (bIsSkxCpu)
                        {
                            for (byte ii = 0; ii < 2; ii++)
                            {
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD3, 0, ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD4, 50, ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD5, GetMSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                                ret = InvkSMBCtrl.Skx_SMB_ByteRW(ii, mcuSAddr, 0xD6, GetLSB(uVal1), ref pNull, 0); Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD3, 0, ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD4, 50, ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD5, GetMSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                            ret = InvkSMBCtrl.MCU_Rw(mcuSAddr, 0xD6, GetLSB(uVal1), ref pNull, 0, 0); Thread.Sleep(10);
                        }
                    }

                    break;
                // Off, Static and Rainbow end here, so set_mode's call for them writes nothing and
                // leaves sp_level as it was.
                default:
                    {
                        return ERROR_INVALID_OPERATION;
                    }
            }
            // Stored only after a supported mode has been written.
            sp_level = iSp;
            return ret;
        }
        /// <summary>
        /// Sends one batch. The first frame (bInit) also switches the hardware to Static and sets
        /// the brightness. Later frames rewrite only the colour, which set_color accepts because
        /// curMode is Static by then.
        /// </summary>
        private void PollingLedEffect(bool bInit, int iColor)
        {
            StartSetCmd();
            if (bInit)
            {
                set_mode(KingstonLedMode.Static);
            }
            // The shifts and byte casts keep bits 16 to 23, 8 to 15 and 0 to 7, so an alpha byte
            // in the top bits is dropped.
            set_color((byte)(iColor >> 16), (byte)(iColor >> 8), (byte)(iColor));
            if (bInit)
            {
                set_bright(ksBrig_Lv + 1);
            }
            SetCmdDone();
            Apply();
        }
        /// <summary>
        /// Animates Breath, Blink and DBlink in software through repeated Static colour batches.
        /// The do/while(false) runs the body once; both animation loops have no exit, so the thread
        /// runs until StopLedEffectThread aborts it.
        /// </summary>
        private void KsLedEffThread()
        {
            do
            {
                int ticks = 25;
                int i = 1;
                int delay;
                int delay2 = 100;
                int tmp_iColor = 0;

                double h = 0, s = 0, l = 0;
                double t_light = 0.5;
                double h_Light = 0.02;
                bool bFlashOn = true;

                Color sysCol;
                // ksColor carries no alpha bits, so the colour is built with alpha 0.
                sysCol = Color.FromArgb(ksColor);

                // The mode is read once at thread start; the first PollingLedEffect call sets
                // curMode to Static, which later mode checks would see.
                if (curMode == KingstonLedMode.Breath)
                {
                    ColorUtil.RGB2HSL(sysCol, out h, out s, out l);

                    // Integer division: BreathTiming 1200 gives 48 ms per step and 200 gives 8 ms.
                    delay = ksSpeed / ticks;

                    // The ramps start from lightness 0.5 in t_light, not from the colour's own
                    // lightness l.
                    PollingLedEffect(true, ksColor);

                    if(delay2 > 0)
                        Thread.Sleep(delay2);

                    while (true)
                    {
                        if (i == 1)
                        {
                            // Lowers lightness 25 times by 0.02, from 0.5 to about 0.0, sending
                            // one frame per step, then pauses 100 ms.
                            for (int j = ticks - 1; j > -1; j--)
                            {
                                t_light -= h_Light;
                                sysCol = ColorUtil.HSL2RGB(h, s, t_light);
                                // ToArgb fills the alpha byte, e.g. red becomes 0xFFFF0000;
                                // PollingLedEffect keeps only the low three bytes.
                                tmp_iColor = sysCol.ToArgb();

                                PollingLedEffect(false, tmp_iColor);
                                Thread.Sleep(delay);
                            }

                            i = 0;

                            if (delay2 > 0)
                                Thread.Sleep(delay2);
                        }
                        else
                        {
                            // Raises lightness back up by 25 steps of 0.02 to about 0.5, so the
                            // two branches alternate into a continuous fade.
                            for (int j = 1; j < ticks + 1; j++)
                            {
                                t_light += h_Light;
                                sysCol = ColorUtil.HSL2RGB(h, s, t_light);
                                tmp_iColor = sysCol.ToArgb();

                                PollingLedEffect(false, tmp_iColor);
                                Thread.Sleep(delay);
                            }

                            i = 1;

                            if (delay2 > 0)
                                Thread.Sleep(delay2);
                        }
                    }
                }
                else if (curMode == KingstonLedMode.Blink || curMode == KingstonLedMode.DBlink)
                {
                    // The three timings come from the DDR_ tables at row sp_level; duty is the
                    // number of flashes per period, 1 for Blink and 2 for DBlink.
                    int all_time;
                    int sync_time;
                    int on_time;
                    int off_time = 0;
                    int sync_off_time = 1;

                    int duty = 0;

                    if (curMode == KingstonLedMode.Blink)
                    {
                        duty = 1;
                        all_time = LEDTiming.DDR_FlashTiming[this.sp_level, 0];
                        on_time = LEDTiming.DDR_FlashTiming[this.sp_level, 1];
                        sync_time = LEDTiming.DDR_FlashTiming[this.sp_level, 2];
                    }
                    else
                    {
                        duty = 2;
                        all_time = LEDTiming.DDR_DFlashTiming[this.sp_level, 0];
                        on_time = LEDTiming.DDR_DFlashTiming[this.sp_level, 1];
                        sync_time = LEDTiming.DDR_DFlashTiming[this.sp_level, 2];
                    }

                    // With all 200, on 500 and sync 1500, off_time = 500 - 200 = 300.
                    off_time = on_time - all_time;

                    // Continuing that example with duty 2: 1500 - 500 * 2 = 500 ms of extra pause
                    // after each group of flashes.
                    sync_off_time = sync_time - on_time * duty;

                    while (true)
                    {
                        // Each flash shows ksColor for all_time ms, then black (colour 0) for
                        // off_time ms.
                        for (i = 0; i < duty; i++)
                        {
                            // Only the first flash sends the full init batch with mode and
                            // brightness; later flashes send colour only.
                            if (bFlashOn)
                            {
                                PollingLedEffect(true, ksColor);
                                bFlashOn = false;
                            }
                            else
                            {
                                PollingLedEffect(false, ksColor);
                            }
                            System.Threading.Thread.Sleep(all_time);
                            
                            PollingLedEffect(false, 0);
                            System.Threading.Thread.Sleep(off_time);
                        }

                        // A zero or negative remainder skips the pause between groups.
                        if (sync_off_time > 0)
                            System.Threading.Thread.Sleep(sync_off_time);
                    }
                }
            } while (false);
        }

        /// <summary>
        /// Aborts the animation thread only while it is running and then drops the reference; a
        /// thread that has already ended stays referenced until the next start replaces it.
        /// </summary>
        private void StopLedEffectThread()
        {
            if(ksLedEffThd != null)
            {
                if (ksLedEffThd.IsAlive)
                {
                    // Abort is the only way the animation loops end.
                    ksLedEffThd.Abort();
                    ksLedEffThd = null;
                }
            }
        }

        /// <summary>
        /// Handler for RamLedSyncTimer's Elapsed event, wired with a 10000 ms interval in the
        /// second constructor.
        /// </summary>
        private void RamLedSyncTimer_Tick(object sender, EventArgs e)
        {
        }
    }
}
