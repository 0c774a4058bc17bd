/*
 * Drives the RGB lighting of memory modules through a microcontroller on the SMBus at address
 * 0xE0. The constructor enables control only when every module's manufacturer string contains a
 * fixed vendor name and an SPD dump XML confirms three byte values for each module. When control
 * is enabled, it reads the firmware version, loads the speed timing tables and builds six default
 * lighting entries. The public setters then edit those entries under one lock and call
 * ApplySetting_RM. That method marshals the entries into bytes, writes them in three 32-byte
 * blocks and then sends a commit command. A 20-second timer, started by animated patterns,
 * periodically sends a reset command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;

using LedLib2.LED_V4;
using LedLib2.IT8295;

using Microsoft.Win32;


namespace LedLib2.RAMLed
{
    /// <summary>
    /// RAM模组的灯光模式列表。
    /// </summary>
    public enum TempGroupLedMode : byte
    {
        /// <summary>
        /// Only some of these values have a matching RAM mode, as the trailing comments mark;
        /// SetPattern itself maps RAM_LedMode values onto IT8295.LMode_8295 and does not use this
        /// enum.
        /// </summary>
        Null = 0,
        Pulse = 1,//对应RAM
        Music = 2,//对应RAM
        Cycle = 3,//对应RAM
        Static = 4,//对应RAM
        Flash = 5,//对应RAM
        Random = 6,
        Intelligent = 7,
        Transition = 8,
        Demo = 9,
        Wave = 10,//对应RAM
        StarSlide = 11,//对应RAM
        Meteor = 12,//对应RAM
        Shaking = 13,
        Explode = 14,//对应RAM flow
        Recover = 15,
        DoubleMeteor = 16,//对应RAM rainbow
        ColorStack = 17,//对应RAM
        ColorRain = 18,
        /// <summary>
        /// DFlash and Off lie outside the 0–18 run, so code that treats this enum as a contiguous
        /// range will not see them.
        /// </summary>
        DFlash = 100,//對應RAM w/ IT8295 [msg456676]
        Off = 101,//灯光控制停用, 对应RAM
    };

    /// <summary>
    /// Every public setter returns ERROR_INVALID_OPERATION without touching hardware when the
    /// constructor found the modules unsupported (bCanControl false).
    /// </summary>
    public class TeamGroupRamLedObject
    {
        /// <summary>
        /// 0x10E5 is the value returned when control is not available or the motherboard MCU type
        /// is not handled.
        /// </summary>
        public const UInt32 ERROR_INVALID_OPERATION = 0x10E5;
        public const UInt32 ERROR_SUCCESS = 0;
        /// <summary>
        /// Register indexes for the three 32-byte block writes in ApplySetting_RM, taken in this
        /// order: block i goes to RegIndex2[i].
        /// </summary>
        private byte[] RegIndex2 = { 0x20, 0x22, 0x24 };

        /// <summary>
        /// MCU firmware version.
        /// </summary>
        public UInt32 uFWVer { get; private set; }

        /// <summary>
        /// MCU slave address.
        /// </summary>
        private const byte SlavAddr = 0xE0;

        /// <summary>
        /// Dummy target for the ref argument of InvkSMBCtrl.MCU_Rw; its contents are never read
        /// here.
        /// </summary>
        private byte pNull;

        /// <summary>
        /// b4 - b0 = sp
        /// </summary>
        private int speed;
        /// <summary>
        /// Index into MCU_8295.LedBrightness; SetBrightness always stores 0–9. The start value of
        /// 100 makes the Flash path in SetPattern fall back to index 9 until SetBrightness runs.
        /// </summary>
        private byte bright_level2 = 100;
        private bool bPlugFullDimm = true;

        /// <summary>
        /// 目前支援的RAM模式.
        /// </summary>
        public bool bCanControl { get; private set; }

        /// <summary>
        /// When true, SetColor and SetBrightness skip editing the entries, while SetPattern and
        /// SetSpeed still edit them.
        /// </summary>
        private bool bSkxCpu2;
        /// <summary>
        /// Guards lstSData_RM and the hardware writes in ApplySetting_RM, so that concurrent
        /// setters do not interleave partial updates.
        /// </summary>
        private object lockObj2 = new object();
        /// <summary>
        /// Chooses how SetBrightness and SetSpeed translate their input levels; any MCU other than
        /// IT7236 or IT8295 makes both calls fail.
        /// </summary>
        McuOnMB tgMcuOnMb;

        /// <summary>
        /// Current 8295 mode.
        /// </summary>
        private IT8295.LMode_8295 RunningMode2 = IT8295.LMode_8295.Static; //[msg408869]p23-leds issue

        /// <summary>
        /// Program path.
        /// </summary>
        private String CurrentPath3 = "";

        /// <summary>
        /// 此list存放 IT8295的格式.
        /// </summary>
        List<DataFormat_8295> lstSData_RM = new List<DataFormat_8295>(6);

        /// <summary>
        /// Current ram mode.
        /// </summary>
        public TempGroupLedMode CurrentLedMode { get; private set; }

        /// <summary>
        /// spd xml path。
        /// </summary>
        String spdXml = "SPD_Dump.XML";

        /// <summary>
        /// Not started by the constructor; SetPattern stops it and then restarts it only for Pulse,
        /// Cycle, Flash and DFlash.
        /// </summary>
        private System.Timers.Timer tgRamLedSyncTimer = new System.Timers.Timer();

        /// <summary>
        /// RAM LED Constructor.
        /// </summary>
        /// <param name="_cur_path">Current path.</param>
        /// <param name="lstRamInfos">RAM modules info.</param>
        /// <param name="mom">MCU on motherboard.</param>
        /// <param name="bIsSkx">Is skylake-x.</param>
        public TeamGroupRamLedObject(
            String _cur_path,
            List<RamModuleInfo> lstRamInfos,
            McuOnMB mom,
            bool bIsSkx = false)
        {
            // These start values are what callers see if the module check below fails.
            uFWVer = 0;
            bCanControl = false;

            // Fields are assigned before IsTeamGroupLedRamModule runs, and everything after it is
            // skipped when it returns false.
            tgMcuOnMb = mom;
            bSkxCpu2 = bIsSkx;
            CurrentPath3 = _cur_path;
            CurrentLedMode = TempGroupLedMode.Static;

            bCanControl = IsTeamGroupLedRamModule(lstRamInfos);

            if (bCanControl)
            {
                // A read failure is logged and yields 0, which looks the same as a firmware
                // version of 0.
                uFWVer = GetFWVersion_RM();

                // The speed timings come from sp.xml in the program folder.
                LEDTiming.SetSpXmlPath(CurrentPath3 + "sp.xml");

                // The timing tables must be loaded before any setter indexes PluseTiming,
                // CycleTiming, FlashTiming or WaveTiming with speed.
                LEDTiming.LoadSpeedValFromXml("IT8295", false);

                // Six entries, each starting as mode 4, full brightness and color 0xFF0000.
                // ApplySetting_RM marshals exactly this list, so its count sets the byte size that
                // is sent.
                for (int i = 0; i < 6; i++)
                {
                    DataFormat_8295 s_item = new DataFormat_8295(
                        4,             //led模式(0-7)
                        100,           //最大亮度(0-100) 
                        0,             //呼吸灯的第二个颜色参数(亮度0)
                        (UInt32)0xff0000,       //第一个颜色参数(GRB)
                        0, 0, 0,
                        0, 0);
                    lstSData_RM.Add(s_item);
                }

                // Only wired and given its 20 s interval here; SetPattern decides when it runs.
                tgRamLedSyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(tgRamLedSyncTimer_Tick);
                tgRamLedSyncTimer.Interval = 20000;
            }
        }


        /// <summary>
        /// Get MCU FirmWare version.
        /// </summary>
        /// <returns>MCU FirmWare version.</returns>
        public UInt32 GetFWVersion_RM()
        {
            // Reads four bytes from register 0x30 and reverses them before conversion. For
            // example, pData {0x01,0x02,0x03,0x04} becomes retD {0x04,0x03,0x02,0x01}, which
            // BitConverter reads as 0x01020304 on a little-endian machine.
            UInt32 ulRes = 0;
            byte ucLength = 4;
            byte[] pData = new byte[4];
            byte[] retD = new byte[4];//[msg_81]
            //IT8295 命令reg1 cmd 0x17 reg2 cmd0x30 返回数据4字节,使用struct接收时,高低位调转
            ulRes = InvkSMBCtrl.IT8295_Block_RW(SlavAddr, 0x30, ref ucLength, pData, 1, 0);
            if (ulRes != C_EAPI.ERROR_SUCCESS)
            {
                LogFile.wrLog("[err_351]: 8295 GetFWVersion_RM() fail.", true);
                return 0;
            }

            int j = 3;
            for (int i = 0; i < pData.Length; i++)
            {
                retD[j] = pData[i];//[msg_81]
                j--;
            }

            UInt32 iFrmVer = BitConverter.ToUInt32(retD, 0);//[msg_81]

            return iFrmVer;
        }



        /// <summary>
        /// 设定Ram单色一致模式 ex: 呼吸, 闪烁.
        /// </summary>
        /// <param name="R">灯光颜色 R</param>
        /// <param name="G">灯光颜色 G</param>
        /// <param name="B">灯光颜色 B</param>
        /// <returns>成功则为SUCCESS(0)，否则为返回错误码</returns>
        public UInt32 SetColor(
            int R, int G, int B)
        {
            // Color.FromArgb throws ArgumentException for any component outside 0–255, before the
            // bCanControl check is reached.
            UInt32 ulRes = 0;
            Color clr = Color.FromArgb(R, G, B);
            bool blIsOff = false;

            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            if (clr == Color.Black)
            {
                blIsOff = true;
            }

            // Only the low 24 bits of each entry's dwColor are replaced; the top byte is kept. For
            // example, 0x7F123456 with RGB (0,255,0) becomes 0x7F00FF00.
            lock (lockObj2)
            {
                // On Skylake-X the entries are left unchanged, but ApplySetting_RM below still
                // resends the current list.
                if (!bSkxCpu2)
                {
                    for (int i = 0; i < lstSData_RM.Count; i++)
                    {
                        DataFormat_8295 s_item = lstSData_RM[i];
                        s_item.dwColor &= 0xFF000000;
                        UInt32 nn = (UInt32)clr.ToArgb();
                        nn &= 0xFFFFFF;
                        s_item.dwColor |= nn;

                        // blIsOff forces each entry's mode to Static, so the color is shown
                        // steadily rather than animated.
                        if (blIsOff)
                        {
                            s_item.Mode_Sel = (byte)IT8295.LMode_8295.Static;
                        }

                        lstSData_RM[i] = s_item;
                    }
                }

                ApplySetting_RM();
            }

            return ulRes;
        }


        /// <summary>
        /// Ram灯光模式.
        /// </summary>
        /// <param name="iPattn"></param>
        /// <returns></returns>
        /// <param name="iColor">argb: iColor = (a << 24) | (r << 16) | (g << 8) | b ; iColor = -1 for ignore.</param>
        /// <returns></returns>
        public UInt32 SetPattern(
            int iPattn,
            int iColor = -1)
        {
            // Pattern values that match none of the cases below stay Static.
            UInt32 ulRes = 0;
            IT8295.LMode_8295 it8295_mode = IT8295.LMode_8295.Static;

            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            // The timer is stopped first so that only animated modes leave it running after this
            // call.
            if (tgRamLedSyncTimer.Enabled)
            {
                tgRamLedSyncTimer.Stop();
            }

            RAM_LedMode ledMode = (RAM_LedMode)iPattn;
            switch (ledMode)
            {
                case RAM_LedMode.Still:
                    it8295_mode = IT8295.LMode_8295.Static;
                    break;
                case RAM_LedMode.Breath:
                    it8295_mode = IT8295.LMode_8295.Pulse;
                    break;
                case RAM_LedMode.Flash:
                    it8295_mode = IT8295.LMode_8295.Flash;
                    break;
                case RAM_LedMode.DFlash:
                    it8295_mode = IT8295.LMode_8295.DFlash;
                    break;
                case RAM_LedMode.Cycle:
                    it8295_mode = IT8295.LMode_8295.Cycle;
                    break;
            }

            // Each entry receives the same mode, color and timing, indexed by the current speed
            // value (0 until SetSpeed runs).
            lock (lockObj2)
            {
                for (int i = 0; i < lstSData_RM.Count; i++)
                {
                    DataFormat_8295 s_item = lstSData_RM[i];
                    // DFlash is sent with the mode byte 5 rather than its own enum value; CtrlVal0
                    // set below tells the two flash variants apart (1 for Flash, 2 for DFlash).
                    s_item.Mode_Sel = (byte)
                        (it8295_mode == IT8295.LMode_8295.DFlash ? 5 : (byte)it8295_mode);

                    // A color of -1 keeps each entry's color. Any other value is masked to 24
                    // bits, which clears the top byte: 0x7F00FF00 is stored as 0x0000FF00.
                    if (iColor != -1)
                    {
                        s_item.dwColor = (UInt32)(iColor & 0xFFFFFF);
                    }

                    switch (it8295_mode)
                    {
                        case IT8295.LMode_8295.Pulse:
                            s_item.wTime_base0 = (UInt16)LEDTiming.PluseTiming[speed, 0];
                            s_item.wTime_base1 = (UInt16)LEDTiming.PluseTiming[speed, 1];
                            s_item.MaxBrightness = 100;
                            if (!tgRamLedSyncTimer.Enabled)
                            {
                                tgRamLedSyncTimer.Start();
                            }
                            break;
                        case IT8295.LMode_8295.Cycle:
                            s_item.wTime_base0 = (UInt16)LEDTiming.CycleTiming[speed];
                            s_item.MaxBrightness = 100;
                            s_item.CtrlVal0 = 7;
                            s_item.CtrlVal1 = 0;//flow效果: 0为正常速度, 1为反向
                            if (!tgRamLedSyncTimer.Enabled)
                            {
                                tgRamLedSyncTimer.Start();
                            }
                            break;
                        case IT8295.LMode_8295.Flash:
                        case IT8295.LMode_8295.DFlash:
                            s_item.wTime_base0 = (UInt16)LEDTiming.FlashTiming[speed, 0];
                            s_item.wTime_base1 = (UInt16)LEDTiming.FlashTiming[speed, 1];
                            s_item.wTime_base2 = (UInt16)LEDTiming.FlashTiming[speed, 2];
                            // bright_level2 values of 10 or more (the start value is 100) fall
                            // back to index 9 to stay inside the LedBrightness table.
                            if (bright_level2 < 10)
                            {
                                s_item.MaxBrightness = IT8295.MCU_8295.LedBrightness[bright_level2];
                            }
                            else
                            {
                                s_item.MaxBrightness = IT8295.MCU_8295.LedBrightness[9];
                            }

                            s_item.CtrlVal0 = (byte)(it8295_mode == IT8295.LMode_8295.Flash ? 1 : 2);
                            if (!tgRamLedSyncTimer.Enabled)
                            {
                                tgRamLedSyncTimer.Start();
                            }
                            break;
                        case IT8295.LMode_8295.Music:

                            break;
                        case IT8295.LMode_8295.Static:
                        default:
                            break;
                    }

                    lstSData_RM[i] = s_item;
                }

                // RunningMode2 is updated only when the result is 0, so SetSpeed keeps adjusting
                // the last mode that applied successfully.
                ulRes = ApplySetting_RM();

                if (ulRes == 0)
                {
                    RunningMode2 = it8295_mode;
                }
            }

            return ulRes;
        }


        /// <summary>
        /// Clamps the level to the range of the MCU type, then writes LedBrightness[bright_level2]
        /// into every entry's MaxBrightness.
        /// </summary>
        public UInt32 SetBrightness(int briLevel)
        {
            UInt32 ulRes = 0;
            // IT7236 levels 0–3 map to table indexes 3, 5, 7 and 9. For example, briLevel 5 is
            // clamped to 3 and stored as 9.
            byte[] g_bLedValue = { 3, 5, 7, 9 };

            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            switch (tgMcuOnMb)
            {
                case McuOnMB.Mcu_IT7236:
                    if (briLevel < 0)
                    {
                        briLevel = 0;
                    }
                    if (briLevel > 3) //范围[0, 3]
                    {
                        briLevel = 3;
                    }
                    bright_level2 = g_bLedValue[briLevel];
                    break;
                case McuOnMB.Mcu_IT8295:
                    if (briLevel < 0)
                    {
                        briLevel = 0;
                    }
                    if (briLevel > 9) //范围[0, 9]
                    {
                        briLevel = 9;
                    }
                    bright_level2 = (byte)briLevel;
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // On Skylake-X the level is stored but nothing is written and 0 is returned; the
            // stored level still takes effect in the Flash branch of SetPattern.
            if (!bSkxCpu2)
            {
                lock (lockObj2)
                {
                    for (int i = 0; i < lstSData_RM.Count; i++)
                    {
                        DataFormat_8295 s_item = lstSData_RM[i];
                        s_item.MaxBrightness = MCU_8295.LedBrightness[bright_level2];
                        lstSData_RM[i] = s_item;
                    }

                    LogFile.wrLog("[msg_425]: 8295 SetBrightness() - ApplySetting is called.", false);
                    ulRes = ApplySetting_RM();
                }
            }

            return ulRes;
        }

        /// <summary>
        /// Stores a speed index and recomputes the timing fields only for the mode recorded in
        /// RunningMode2; entries in other modes keep their timings.
        /// </summary>
        public UInt32 SetSpeed(int sp)
        {
            UInt32 ulRes = 0;
            // IT7236 inputs 0–2 map to indexes 9, 5 and 1, so input 0 selects index 9. IT8295
            // inputs are clamped to 0–9 and used directly.
            byte[] g_bLad = { 9, 5, 1 };

            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            switch (tgMcuOnMb)
            {
                case McuOnMB.Mcu_IT7236:
                    if (sp < 0)
                    {
                        sp = 0;
                    }
                    if (sp > 2)
                    {
                        sp = 2;
                    }
                    speed = g_bLad[sp];
                    break;
                case McuOnMB.Mcu_IT8295:
                    if (sp < 0)
                    {
                        sp = 0;
                    }
                    if (sp > 9)
                    {
                        sp = 9;
                    }
                    speed = sp;
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Unlike SetBrightness, this writes to the hardware even on Skylake-X.
            lock (lockObj2)
            {
                for (int i = 0; i < lstSData_RM.Count; i++)
                {
                    DataFormat_8295 s_item = lstSData_RM[i];
                    switch (RunningMode2)
                    {
                        case IT8295.LMode_8295.Pulse:
                            s_item.wTime_base0 = (UInt16)LEDTiming.PluseTiming[speed, 0];
                            s_item.wTime_base1 = (UInt16)LEDTiming.PluseTiming[speed, 1];
                            break;
                        case IT8295.LMode_8295.Flash:
                        case IT8295.LMode_8295.DFlash:
                            s_item.wTime_base0 = (UInt16)LEDTiming.FlashTiming[speed, 0];
                            s_item.wTime_base1 = (UInt16)LEDTiming.FlashTiming[speed, 1];
                            s_item.wTime_base2 = (UInt16)LEDTiming.FlashTiming[speed, 2];
                            break;
                        case IT8295.LMode_8295.Cycle:
                            s_item.wTime_base0 = (UInt16)LEDTiming.CycleTiming[speed];
                            break;
                        // RunningMode2 is set only by SetPattern, whose mapping never yields Wave,
                        // so this branch runs only if RunningMode2 is set to Wave some other way.
                        case IT8295.LMode_8295.Wave:
                            s_item.wTime_base0 = (UInt16)LEDTiming.WaveTiming[speed];
                            break;
                        case IT8295.LMode_8295.Music:
                            break;
                        case IT8295.LMode_8295.Static:
                        default:
                            break;
                    }

                    lstSData_RM[i] = s_item;
                }

                ulRes = ApplySetting_RM();
                LogFile.wrLog("[msg_428]: 8295 SetSpeed() - ApplySetting is called.", false);
            }

            return ulRes;
        }


        /// <summary>
        /// Turn off led.
        /// </summary>
        /// <returns>SUCCESS if successful, otherwise return error code.</returns>
        public UInt32 TurnOff()
        {
            // The value returned is 0 whatever SetPattern reports.
            UInt32 ulRes = 0;
            if (!bCanControl)
            {
                LogFile.wrLog("[warr_415]: CorsairRamLedObject.TurnOff() - bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }

            // Pattern 1 selects whichever mode RAM_LedMode value 1 maps to in SetPattern. Color 0
            // clears all 24 color bits, and SetPattern applies it to every entry.
            SetPattern(1, 0);

            return ulRes;
        }

        /// <summary>
        /// 确认是否为支援的Ram模块.
        /// </summary>
        private bool IsTeamGroupLedRamModule(List<RamModuleInfo> lstRam)
        {
            // Fails when the list is empty, when any module's manufacturer does not contain the
            // vendor substring, or when the SPD check fails; exceptions, such as a null
            // manufacturer, are logged and yield false.
            bool bCorsairRam = true,
                bCan_Control = true;

            if (lstRam.Count < 1)
            {
                return false;
            }

            try
            {
                foreach (RamModuleInfo r in lstRam)
                {
                    // The vendor match is lowercased, trimmed and a substring test, so extra text
                    // around the name still passes.
                    String vendor_new = r.mManufacture.ToLower().Trim();
                    if (!vendor_new.Contains("team group"))
                    {
                        bCorsairRam = bCan_Control = false;
                        break;
                    }
                }

                if (bCan_Control)
                {
                    bCorsairRam = ChkCondition2();
                }
                else
                {
                    bCorsairRam = false;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex701]: IsTeamGroupLedRamModule(), " + ex.Message, true);
                bCorsairRam = false;
            }

            return bCorsairRam;
        }


        /// <summary>
        /// 利用spd [140 141 1EF]檢查是否Team GroupRam RGB.
        /// </summary>
        /// <returns></returns>
        private bool ChkCondition2()
        {
            // Requires the i-th X140, X141 and X1EF nodes in the document to hold the texts "4",
            // "239" and "24" for every child of MemorySPDInfos. A missing node throws, which is
            // caught and reported as false.
            bool ret = true;
            XmlDocument xDoc = new XmlDocument();
            // Setting a null resolver stops Load from fetching external DTDs or entities
            // referenced by the file.
            xDoc.XmlResolver = null;

            try
            {
                ret = GetSpdXmlPath();
                if (!ret)
                {
                    return false;
                }

                xDoc.Load(spdXml);

                // When MemorySPDInfos has no children the loop is skipped and the result stays
                // true.
                for (int i = 0; i < xDoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count; i++)
                {
                    string rm_140 =
                        xDoc.SelectNodes("//X140")[i].InnerText,
                        rm_141 =
                        xDoc.SelectNodes("//X141")[i].InnerText,
                        rm_1EF =
                        xDoc.SelectNodes("//X1EF")[i].InnerText;

                    if (rm_140 != "4" || rm_141 != "239" || rm_1EF != "24")
                    {
                        return (false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex702]: ChkCondition2(), " + ex.Message, true);
                ret = false;
            }

            return ret;
        }


        private bool GetSpdXmlPath()
        {
            bool ret = true;
            RegistryKey XPS = Registry.LocalMachine;
            string reg = "SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\EasyTuneEngineService";
            object val = new object();
            try
            {
                // The key is opened with write access, so a caller without that right gets an
                // exception, which is logged and returns false.
                XPS = XPS.OpenSubKey(reg, true);
                if (null != XPS)
                {
                    val = (object)(XPS.GetValue("Path", ""));

                    string pth = val.ToString();
                    int pos = pth.LastIndexOf(@"\");

                    if (pos != -1)
                    {
                        String pth2 = pth.Substring(0, (pos + 1));
                        spdXml = spdXml.Insert(0, pth2);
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
                val = 0;
                ret = false;
                LogFile.wrLog("[ex336]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                // The key opened above is closed on every path; if OpenSubKey returned null there
                // is nothing to close.
                if (null != XPS)
                {
                    XPS.Close();
                }
            }

            return ret;
        }


        /// <summary>
        /// iApplyBit = [-1(0b111111), 0, 1, 2, 3, 4, 5].
        /// </summary>
        /// <param name="iApplyBit"></param>
        /// <returns></returns>
        public UInt32 ApplySetting_RM(int iApplyBit = -1)
        {
            // Marshals all entries into one contiguous buffer, sends it to the MCU as three
            // 32-byte blocks and then issues command 0x17 to apply them. An iApplyBit of -1 sends
            // the mask 0xFF; otherwise it sends one bit, so 3 sends 8.
            int i;
            UInt32 Result = 0;
            DataFormat_8295[] sDataa = lstSData_RM.ToArray();

            int length = Marshal.SizeOf(typeof(DataFormat_8295));//[msg254038] : marshal from c# to unmanage
            // The total size is cast to a byte, and the loop below copies 96 bytes from it; six
            // entries of 16 bytes fill that exactly, while a shorter buffer makes BlockCopy throw
            // inside the try.
            byte uSize = (byte)(sDataa.Length * length);
            byte[] btA = new byte[uSize];

            // Each entry is written at offset i * length in unmanaged memory so that the bytes
            // keep the marshaled layout and order, then everything is copied to btA and the memory
            // is freed.
            IntPtr ptr = Marshal.AllocHGlobal(uSize);
            for (i = 0; i < sDataa.Length; i++)
            {
                Marshal.StructureToPtr(sDataa[i], ptr + i * length, true);
            }

            Marshal.Copy(ptr, btA, 0, uSize);
            Marshal.FreeHGlobal(ptr);

            int j = 3;
            byte pLen = 0;
            for (i = 0; i < j; i++)
            {
                byte[] d = new byte[32];

                pLen = 32;
                try
                {
                    System.Buffer.BlockCopy(btA, i * 32, d, 0, 32);
                    // A failed block write is logged and the loop goes on with the next block;
                    // Result is then overwritten by the command below, so only its outcome reaches
                    // the caller.
                    Result = InvkSMBCtrl.IT8295_Block_RW(SlavAddr, RegIndex2[i], ref pLen, d, 0, 0);
                    if (Result != C_EAPI.ERROR_SUCCESS)
                    {
                        LogFile.wrLog("[err_157]: ApplySetting_RM() fail.", true);
                    }
                }
                catch (Exception ex)
                {
                    LogFile.wrLog("[ex340]: " + ex.Message, true);
                    Result = ERROR_INVALID_OPERATION;
                }
            }

            if (iApplyBit == -1)
            {
                // 0xE0 here is the same address as SlavAddr.
                Result = InvkSMBCtrl.MCU_Rw(0xE0, 0x17, 0xff, ref pNull, 0, 0);
            }
            else
            {
                int val = (int)Math.Pow(2, iApplyBit);
                Result = InvkSMBCtrl.MCU_Rw(0xE0, 0x17, (byte)val, ref pNull, 0, 0);
            }

            return Result;
        }


        /// <summary>
        /// 设置8295重置(执行代码).
        /// </summary>
        private UInt32 IT8295_Reset2()
        {
            // Sends command 0x1D with value 0 to the MCU and returns the bus call's result code.
            UInt32 RetVal = 0;

            RetVal = InvkSMBCtrl.MCU_Rw(SlavAddr, 0x1d, 0, ref pNull, 0, 0);

            return RetVal;
        }


        /// <summary>
        /// Syncronize timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tgRamLedSyncTimer_Tick(object sender, EventArgs e)
        {
            // Runs on a thread-pool thread every 20 s while the timer is enabled and does not take
            // lockObj2, so it can overlap a setter's block writes.
            IT8295_Reset2();
        }
    }
}
