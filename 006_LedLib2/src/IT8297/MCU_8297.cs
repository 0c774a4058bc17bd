/*
 * Drives an LED controller MCU through HID feature reports. Each command is a 64-byte buffer that
 * starts with 0xcc, followed by a command byte, and is sent through InvkGHidApi with
 * uFeatureLength. Lighting effects are staged in three steps: a DataFormat_8297 is filled in
 * setting_data, write_to_mcu writes it to one of eight groups (command 0x20 plus the group), and
 * Apply makes it visible by sending a group bitmask. Addressable strips take a separate path:
 * Set_Digital_LED_Strip precomputes frames into per-strip buffers and saves a ModeParam, and the
 * next Apply starts two threads per strip, one that refills a locked display buffer and one that
 * streams it in 57-byte packets with a 20 ms pause. The constructor must read the device's info
 * report first, because that report sets the chip version, strip LED counts and colour
 * calibration; on failure uConnected holds ERROR_INVALID_OPERATION and most later calls return at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using LedLib2.LED_V4;

namespace LedLib2.IT8297
{
    /// <summary>
    /// Holds per-device state: the handle, the last effect in setting_data, strip buffers,
    /// calibration bytes and worker threads. The speed tables and the sp.xml path are static and
    /// shared by every instance, so reloading sp.xml through one instance changes the timings used
    /// by all of them.
    /// </summary>
    public class MCU_8297
    {
        /// <summary>
        /// Builds an instance for an IT8297-type device: mcuType keeps its field default of
        /// McuType.IT8297, and chip_ver starts at AX until the info report says otherwise. If the
        /// handle is -1, or the info read does not return exactly 1, uConnected is left at
        /// ERROR_INVALID_OPERATION; every method that checks uConnected then returns that code
        /// without touching the device.
        /// </summary>
        public MCU_8297(int iHandle, UInt16 FeatrueLen, UInt32 uLedId, MBIdentify _mbid, string cur_path, string model_name)
        {
            devHandle = iHandle;
            McuIndex = 0;
            uFeatureLength = FeatrueLen;
            uFwVer = (UInt32)0;
            bClearParam = false;
            // uConnected must be 0 before GetMcuInfo runs, because GetFwVersion, which GetMcuInfo
            // calls, returns early when uConnected holds the error code.
            uConnected = (UInt32)0;
            m_LedId = uLedId;
            MbId2 = _mbid;
            ModelName = model_name;
            ProductString = "";

            current_path = cur_path;
            // Provisional value; when mcuType is IT8297, ByteArray_To_IT8297_Info overwrites it
            // from the chip id.
            chip_ver = ChipVer.AX;

            // spXml2 is static, so only the first instance constructed chooses the folder; later
            // instances with a different cur_path still read that first sp.xml. current_path is
            // joined as given, so it needs a trailing separator.
            if (spXml2 == "")
                spXml2 = current_path + "sp.xml";

            if (devHandle != -1)
            {
                // Only a return of exactly 1 counts as success here, although GetMcuInfo itself
                // parses the reply for any positive count.
                if (GetMcuInfo() == 1)
                {
                    // The assembly is kept for Init_DLED_Effect, which reads the embedded scenario
                    // XML from it; it is set only when the connect succeeds.
                    _assembly = Assembly.GetExecutingAssembly();
                    // The result is ignored: if sp.xml is missing or malformed, the built-in table
                    // defaults, or whatever rows were already read, stay in use.
                    LoadSpeedValFromXml();
                }
                else
                {
                    uConnected = (UInt32)ERROR_INVALID_OPERATION;
                }
            }
            else
            {
                // A handle of -1 means no device was opened, so the info read is skipped and the
                // instance is marked unusable.
                uConnected = (UInt32)ERROR_INVALID_OPERATION;
            }
        }

        /// <summary>
        /// Same as the other constructor, except that it takes the MCU type and starts chip_ver at
        /// BX. mcuType is assigned before GetMcuInfo because that call switches m_pid to 0x5702 for
        /// McuType.IT5702, and ByteArray_To_IT8297_Info branches on the type. For McuType.IT8297
        /// the chip id still overrides chip_ver.
        /// </summary>
        public MCU_8297(int iHandle, UInt16 FeatrueLen, UInt32 uLedId, MBIdentify _mbid, string cur_path, string model_name, McuType mType)
        {
            devHandle = iHandle;
            McuIndex = 0;
            uFeatureLength = FeatrueLen;
            uFwVer = (UInt32)0;
            bClearParam = false;
            uConnected = (UInt32)0;
            m_LedId = uLedId;

            MbId2 = _mbid;
            ModelName = model_name;
            ProductString = "";

            current_path = cur_path;
            mcuType = mType;
            chip_ver = ChipVer.BX;

            if (spXml2 == "")
                spXml2 = current_path + "sp.xml";

            if (devHandle != -1)
            {
                if (GetMcuInfo() == 1)
                {
                    _assembly = Assembly.GetExecutingAssembly();
                    LoadSpeedValFromXml();
                }
                else
                {
                    uConnected = (UInt32)ERROR_INVALID_OPERATION;
                }
            }
            else
            {
                uConnected = (UInt32)ERROR_INVALID_OPERATION;
            }
        }

        public bool Connect()
        {
            return false;
        }

        /// <summary>
        /// Asks the HID layer to drop the device matching m_vid and m_pid. For IT5702 parts m_pid
        /// may already be 0x5702 from GetMcuInfo. Any positive result counts as success.
        /// </summary>
        public bool Disconnect()
        {
            if (InvkGHidApi.DisconnectDevice(m_vid, m_pid, 0) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Overwrites the static timing tables from sp.xml, one section at a time in document
        /// order. Within a section, rows whose attributes all parse as integers fill the table from
        /// row 0 upward. A row that fails to parse is skipped without using up a row: a file with
        /// rows A, bad, B writes A to row 0 and B to row 1, and rows past those keep their previous
        /// values. Returns 0 on success, or ERROR_INVALID_OPERATION when the file is missing or any
        /// exception occurs.
        /// </summary>
        public static UInt32 LoadSpeedValFromXml()
        {
            UInt32 ret_val = 0;
            int iRow = 0;
            XmlDocument doc = new XmlDocument();

            // A missing file leaves bSpXmlLoaded2 untouched and the tables as they were.
            if (File.Exists(spXml2) == false)
            {
                LogFile.wrLog("[warr_173]: sp.xml is not found.", true);
                return (UInt32)ERROR_INVALID_OPERATION;
            }

            try
            {
                // An exception anywhere below stops the load partway. Examples are a missing
                // wtBase attribute, which gives a null reference, or more than ten parsed rows,
                // which overruns the 10-row tables. Sections already read keep their new values
                // and later sections keep their old ones.
                doc.Load(spXml2);

                // The XPath is relative to the document: the root element must be html, with an
                // IT8297 child that holds one element per effect, each containing sp rows.
                XmlNodeList node1 = doc.SelectNodes("html/IT8297/Breathing/sp");
                iRow = 0;
                foreach (XmlNode item in node1)
                {
                    int WBase0 = 0;
                    int WBase1 = 0;
                    int WBase2 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;
                    string strWBase1 = item.Attributes["wtBase1"].Value;
                    string strWBase2 = item.Attributes["wtBase2"].Value;

                    bool b1 = int.TryParse(strWBase0, out WBase0);
                    bool b2 = int.TryParse(strWBase1, out WBase1);
                    bool b3 = int.TryParse(strWBase2, out WBase2);

                    // Only complete rows count, and iRow is the speed level being filled, 0 to 9.
                    if (b1 && b2 && b3)
                    {
                        PluseTiming[iRow, 0] = WBase0;
                        PluseTiming[iRow, 1] = WBase1;
                        PluseTiming[iRow, 2] = WBase2;

                        iRow += 1;
                    }
                }

                XmlNodeList node2 = doc.SelectNodes("html/IT8297/Flash/sp");
                iRow = 0;
                foreach (XmlNode item in node2)
                {
                    int WBase0 = 0;
                    int WBase1 = 0;
                    int WBase2 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;
                    string strWBase1 = item.Attributes["wtBase1"].Value;
                    string strWBase2 = item.Attributes["wtBase2"].Value;

                    bool b1 = int.TryParse(strWBase0, out WBase0);
                    bool b2 = int.TryParse(strWBase1, out WBase1);
                    bool b3 = int.TryParse(strWBase2, out WBase2);

                    if (b1 && b2 && b3)
                    {
                        FlashTiming[iRow, 0] = WBase0;
                        FlashTiming[iRow, 1] = WBase1;
                        FlashTiming[iRow, 2] = WBase2;

                        iRow += 1;
                    }
                }

                XmlNodeList node3 = doc.SelectNodes("html/IT8297/DFlash/sp");
                iRow = 0;
                foreach (XmlNode item in node3)
                {
                    int WBase0 = 0;
                    int WBase1 = 0;
                    int WBase2 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;
                    string strWBase1 = item.Attributes["wtBase1"].Value;
                    string strWBase2 = item.Attributes["wtBase2"].Value;

                    bool b1 = int.TryParse(strWBase0, out WBase0);
                    bool b2 = int.TryParse(strWBase1, out WBase1);
                    bool b3 = int.TryParse(strWBase2, out WBase2);

                    if (b1 && b2 && b3)
                    {
                        DFlashTiming[iRow, 0] = WBase0;
                        DFlashTiming[iRow, 1] = WBase1;
                        DFlashTiming[iRow, 2] = WBase2;

                        iRow += 1;
                    }
                }

                // Cycle rows carry two values, matching the [10,2] shape of CycleTiming; a wtBase2
                // attribute, if present, is not read.
                XmlNodeList node4 = doc.SelectNodes("html/IT8297/Cycle/sp");
                iRow = 0;
                foreach (XmlNode item in node4)
                {
                    int WBase0 = 0;
                    int WBase1 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;
                    string strWBase1 = item.Attributes["wtBase1"].Value;

                    bool b1 = int.TryParse(strWBase0, out WBase0);
                    bool b2 = int.TryParse(strWBase1, out WBase1);

                    if (b1 && b2)
                    {
                        CycleTiming[iRow, 0] = WBase0;
                        CycleTiming[iRow, 1] = WBase1;
                        iRow += 1;
                    }
                }

                // From here on, each section fills a single-column table from wtBase0 only; any
                // other attributes are not read.
                XmlNodeList node5 = doc.SelectNodes("html/IT8297/Wave/sp");
                iRow = 0;
                foreach (XmlNode item in node5)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        WaveTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node6 = doc.SelectNodes("html/IT8297/StarSlide/sp");
                iRow = 0;
                foreach (XmlNode item in node6)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        StarSlideTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node7 = doc.SelectNodes("html/IT8297/Meteor/sp");
                iRow = 0;
                foreach (XmlNode item in node7)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        MeteorTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node8 = doc.SelectNodes("html/IT8297/Shaking/sp");
                iRow = 0;
                foreach (XmlNode item in node8)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        ShakingTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node9 = doc.SelectNodes("html/IT8297/Explode/sp");
                iRow = 0;
                foreach (XmlNode item in node9)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        ExplodeTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node10 = doc.SelectNodes("html/IT8297/Recover/sp");
                iRow = 0;
                foreach (XmlNode item in node10)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        RecoverTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node11 = doc.SelectNodes("html/IT8297/DoubleMeteor/sp");
                iRow = 0;
                foreach (XmlNode item in node11)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        DoubleMeteorTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node12 = doc.SelectNodes("html/IT8297/ColorStack/sp");
                iRow = 0;
                foreach (XmlNode item in node12)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        ColorStackTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                XmlNodeList node13 = doc.SelectNodes("html/IT8297/ColorRain/sp");
                iRow = 0;
                foreach (XmlNode item in node13)
                {
                    int WBase0 = 0;
                    string strWBase0 = item.Attributes["wtBase0"].Value;

                    if (int.TryParse(strWBase0, out WBase0))
                    {
                        ColorRainTiming[iRow] = WBase0;
                        iRow += 1;
                    }
                }

                // Set only when every section was read without an exception; a failed load does
                // not clear it.
                bSpXmlLoaded2 = true;
            }
            catch (Exception ex)
            {
                // The tables are not rolled back on failure, so they may mix new and old rows.
                LogFile.wrLog("[ex527]: LoadSpeedVal(), " + ex.Message, true);
                ret_val = (UInt32)ERROR_INVALID_OPERATION;
            }

            return ret_val;
        }

        /// <summary>
        /// Writes Static mode with colour 0 through SetLedEffect. With the default -1 it targets
        /// every group and applies at once. With a division it only writes that group (bSync
        /// becomes false), so the caller must Apply it. Brightness 9 is passed, but Static clamps
        /// it to level 8.
        /// </summary>
        public UInt32 TurnOffLed(int iDivis = -1)
        {
            bool bSync = true;

            if (uConnected == ERROR_INVALID_OPERATION) return uConnected;

            if (iDivis != -1) bSync = false;

            return SetLedEffect(LMode_8297.Static, 0, 0, 9, iDivis, bSync);
        }

        /// <summary>
        /// Central effect setter. It builds a fresh setting_data for the mode, writes it to a group
        /// with write_to_mcu and, when bApplyNow is true, applies it. Divisions -1 means the whole
        /// device, written as group 0 with zone mask 0xff; 0..7 select a group and zone bit
        /// 2^Divisions; 5 and 6 also pick addressable strip 0 or 1 for the strip modes. Every mode
        /// case ends with goto case Beat, which does the shared colour, write and apply work.
        /// Without bApplyNow nothing becomes visible until Apply is called.
        /// </summary>
        public UInt32 SetLedEffect(LMode_8297 mode, int iColor, int speed_Lv,
            int Brightness_Lv, int Divisions = -1, bool bApplyNow = false)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            int iApplyChannle = 0;
            // Set only for the system patterns, which get an extra 100 ms before Apply.
            bool bModifiedUpgradeDelay = false;
            // Stays Strip_0 unless Divisions is 6, so a strip mode called with a division other
            // than 5 or 6 drives strip 0.
            LED_Strip iStrip = LED_Strip.Strip_0;

            // Returns before setting_data is replaced, so a disconnected instance keeps its last
            // setting object.
            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;
            #endregion

            // A new object on every call: fields that a mode does not assign keep the defaults of
            // a fresh DataFormat_8297, never the previous effect's values.
            setting_data = new DataFormat_8297();

            // Serialises this method with SetLedEffectEx, which takes the same lock.
            lock (lockObj3)
            {
                // Any new effect first stops the host-side beat flash loop and the colour-cycling
                // swave thread, so those run only until the next effect call.
                if ((FlashThd != null) && FlashThd.IsAlive)
                {
                    FlashThd.Abort();
                    FlashThd = null;
                }

                if ((SWaveMode1Thd != null) && SWaveMode1Thd.IsAlive)
                {
                    SWaveMode1Thd.Abort();
                    SWaveMode1Thd = null;
                }

                #region --- Enable/Disable Digital/RGB Mode ---
                // Whole-device call: both strips lose digital control (CtrlBit 2), and clearing
                // both flags stops Apply from restarting their frame threads.
                if (Divisions == -1)
                {
                    Enable_DLedStripCtrl(2, false);
                    bSetDigitalMode_0 = false;
                    bSetDigitalMode_1 = false;
                }
                else if ((byte)mode < 100 || (byte)mode > 110)
                {
                    switch (Divisions)
                    {
                        case 5:
                            {
                                bSetDigitalMode_0 = false;
                                StopFrameThread(1);
                                Enable_DLedStripCtrl(0, false);
                            }
                            break;

                        case 6:
                            {
                                bSetDigitalMode_1 = false;
                                StopFrameThread(2);
                                Enable_DLedStripCtrl(1, false);
                            }
                            break;
                    }
                }
                #endregion

                // Records the requested level per strip; Init_DLED_Effect later passes it to the
                // wave objects for SWave and DWave1. The raw speed_Lv is stored, not the validated
                // sp_level.
                switch (Divisions)
                {
                    case 5: iStrip = LED_Strip.Strip_0; strip0_speed_lv = speed_Lv; break;
                    case 6: iStrip = LED_Strip.Strip_1; strip1_speed_lv = speed_Lv; break;
                }

                #region --- Set zone ---
                if (Divisions == -1)
                {
                    // COLOR_BLUE is 0x0000ff, used here only as a bitmask with all eight low zone
                    // bits set.
                    setting_data.Zone_Sel0 = COLOR_BLUE;
                }
                else
                {
                    // Example: Divisions 5 gives 2^5 = 32 (0x20), and Divisions 0 gives 1. The
                    // Wave-family cases below overwrite this with 0.
                    setting_data.Zone_Sel0 = (UInt32)Math.Pow(2.0, Divisions);
                }
                #endregion

                // A speed_Lv outside 0..9 keeps the previous sp_level (5 for a new instance), so
                // the table lookups below stay in range.
                sp_level = Valid_Speed(speed_Lv);

                switch (mode)
                {
                    #region --- mode 0 ~ 3 ---
                    // Static ignores speed and writes wTime_base0 as 0. Brightness is clamped to
                    // level 8, so a request for 9 writes LedBrightness[8] = 90 rather than 100. A
                    // value of -1 keeps the default MaxBrightness of the new setting.
                    case LMode_8297.Static:
                        {
                            setting_data.Mode_Sel = (byte)mode;
                            setting_data.wTime_base0 = (UInt16)0;

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                if (Brightness_Lv > 8)
                                    Brightness_Lv = 8;

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                        }
                        goto case LMode_8297.Beat;

                    // Timings come from the PluseTiming row for sp_level; for example, level 5
                    // gives 800, 800, 200. MaxBrightness is fixed at 90 and Brightness_Lv is not
                    // read.
                    case LMode_8297.Pulse:
                        {
                            setting_data.Mode_Sel = (byte)mode;

                            setting_data.wTime_base0 = (UInt16)PluseTiming[sp_level, 0];
                            setting_data.wTime_base1 = (UInt16)PluseTiming[sp_level, 1];
                            setting_data.wTime_base2 = (UInt16)PluseTiming[sp_level, 2];
                            setting_data.MaxBrightness = (byte)90;
                            setting_data.CtrlVal0 = 0;
                            setting_data.CtrlVal1 = 1;
                        }
                        goto case LMode_8297.Beat;

                    // Example at level 0: FlashTiming gives 100, 100, 2400. Besides the table and
                    // Mode_Sel, the only difference from DFlash written here is CtrlOem0: 1 here,
                    // 2 there.
                    case LMode_8297.Flash:
                        {
                            setting_data.Mode_Sel = (byte)mode;

                            sp_level = Valid_Speed(speed_Lv);

                            setting_data.wTime_base0 = (UInt16)FlashTiming[sp_level, 0];
                            setting_data.wTime_base1 = (UInt16)FlashTiming[sp_level, 1];
                            setting_data.wTime_base2 = (UInt16)FlashTiming[sp_level, 2];

                            #region --- update brightness ---
                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                            #endregion

                            setting_data.CtrlVal0 = 0;
                            setting_data.CtrlVal1 = 1;
                            setting_data.CtrlOem0 = 0x01;
                        }
                        goto case LMode_8297.Beat;

                    // Mode_Sel is written as the literal 3 rather than taken from the enum; at
                    // level 0 the timings are 100, 100, 2600.
                    case LMode_8297.DFlash:
                        {
                            setting_data.Mode_Sel = 3;

                            setting_data.wTime_base0 = (UInt16)DFlashTiming[sp_level, 0];
                            setting_data.wTime_base1 = (UInt16)DFlashTiming[sp_level, 1];
                            setting_data.wTime_base2 = (UInt16)DFlashTiming[sp_level, 2];

                            #region --- update brightness ---
                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                            #endregion

                            setting_data.CtrlVal0 = 0;
                            setting_data.CtrlVal1 = 1;
                            setting_data.CtrlOem0 = 0x02;
                        }
                        goto case LMode_8297.Beat;
                    #endregion

                    // Beat-driven flashing. Mode_Sel is never set, so the written setting keeps
                    // the default of a new DataFormat_8297. The flash pattern comes from the host:
                    // FlashThread toggles a GPIO after Beat_Enable(true).
                    case LMode_8297.FlashUseBeatMode:
                    case LMode_8297.DFlashUseBeatMode:
                        {
                            #region --- update brightness ---
                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                            #endregion

                            // Switches the controller into beat mode before the host-side GPIO
                            // loop starts.
                            Beat_Enable(true);

                            // The mode is passed so the thread knows whether to pulse once or
                            // twice per cycle. The thread reads sp_level once at its start, so a
                            // later speed change does not reach a running thread.
                            FlashThd = new Thread(new ParameterizedThreadStart(FlashThread));
                            FlashThd.IsBackground = true;
                            FlashThd.Start(mode);
                        }
                        goto case LMode_8297.Beat;

                    #region --- mode 5 ~ 8 ---
                    // Two timings from CycleTiming, for example 2400 and 2200 at level 0, written
                    // together with CtrlVal0 7.
                    case LMode_8297.ColorCycle:
                        {
                            setting_data.Mode_Sel = (byte)mode;

                            setting_data.wTime_base0 = (UInt16)CycleTiming[sp_level, 0];
                            setting_data.wTime_base1 = (UInt16)CycleTiming[sp_level, 1];

                            #region --- update brightness ---
                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                            #endregion

                            setting_data.CtrlVal0 = 0x07;
                        }
                        goto case LMode_8297.Beat;

                    // Written as Mode_Sel 1 with a fixed wTime_base0 of 800; the speed and
                    // brightness arguments are not read.
                    case LMode_8297.Transition:
                        {
                            setting_data.Mode_Sel = 1;

                            setting_data.wTime_base0 = 800;
                        }
                        goto case LMode_8297.Beat;

                    // Fixed wTime_base0 of 100; the last value written to CtrlVal0 is 5.
                    case LMode_8297.Random:
                        {
                            setting_data.Mode_Sel = (byte)mode;
                            setting_data.wTime_base0 = 100;
                            setting_data.CtrlVal0 = 1;
                            setting_data.CtrlVal0 = 5;

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                        }
                        goto case LMode_8297.Beat;
                    #endregion

                    #region --- wave and system pattern modes ---
                    // A fully fixed setting written as Mode_Sel 6 with brightness 100; speed and
                    // Brightness_Lv are not read. Mode_Sel 6 also makes a whole-device apply use
                    // channel 1 instead of 255.
                    case LMode_8297.Wave:
                        {
                            setting_data.Mode_Sel = (byte)6;
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(570);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0x00);
                            setting_data.CtrlOem1 = (byte)(0x00);
                        }
                        goto case LMode_8297.Beat;

                    // The Wave-family cases clear Zone_Sel0 and Zone_Sel1, which discards the zone
                    // computed from Divisions, and write fixed timings. Only Brightness_Lv comes
                    // from the caller; an out-of-range level maps to 6, which is LedBrightness 70.
                    case LMode_8297.Wava1:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(mode);
                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(1200);
                            setting_data.wTime_base1 = (UInt16)(100);
                            setting_data.wTime_base2 = (UInt16)(360);
                            setting_data.wTime_base3 = (UInt16)(1200);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    // Wave2 and Wave4 share one setting, with Mode_Sel taken from each enum value.
                    case LMode_8297.Wave2:
                    case LMode_8297.Wave4:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(mode);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(200);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave3:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(mode);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(840);
                            setting_data.wTime_base1 = (UInt16)(20);
                            setting_data.wTime_base2 = (UInt16)(200);
                            setting_data.wTime_base3 = (UInt16)(840);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    // From Wave5 on, odd-numbered waves write Mode_Sel 9 and even-numbered ones
                    // write 10, whatever the enum value. On a whole-device call, modes 9 and 10
                    // are applied on channel 1.
                    case LMode_8297.Wave5:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(100);
                            setting_data.wTime_base1 = (UInt16)(30);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave6:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(200);
                            setting_data.wTime_base1 = (UInt16)(30);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave7:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(120);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave8:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(30);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave9:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(60);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x02);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave10:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            // The only wave with preset colours in both dwColor0 and dwColor1; a
                            // caller colour other than -1 still replaces dwColor0 in the Beat
                            // case.
                            setting_data.dwColor0 = (UInt32)(0xe0ffd0);
                            setting_data.dwColor1 = (UInt32)(0x4b0082);
                            setting_data.wTime_base0 = (UInt16)(5000);
                            setting_data.wTime_base1 = (UInt16)(2000);
                            setting_data.wTime_base2 = (UInt16)(500);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0);
                            setting_data.CtrlVal1 = (byte)(0);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave11:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(100);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave12:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(130);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            // CtrlVal0 reuses the constant GROUP_LED_COUT, which is 32.
                            setting_data.CtrlVal0 = (byte)(GROUP_LED_COUT);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave13:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor1 = setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(360);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave14:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }

                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(160);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(22);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    // From Wave15 on, MaxBrightness is fixed and Brightness_Lv is not read.
                    case LMode_8297.Wave15:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(900);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x04);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave16:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(250);
                            setting_data.wTime_base1 = (UInt16)(200);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x10);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave17:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(550);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave18:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(125);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(GROUP_LED_COUT);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave19:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(650);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave20:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(500);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x08);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave21:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(100);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x31);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave22:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(200);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x15);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    // Wave23 and Wave24 write zero brightness and zero timings; only the mode
                    // number is set.
                    case LMode_8297.Wave23:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(0);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(0);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x00);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave24:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(0);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(0);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x00);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    // In the Beat case, Wave25 and Wave26 are forced onto group 2.
                    case LMode_8297.Wave25:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(75);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(650);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Wave26:
                        {
                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(75);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(350);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x0e);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    // Each system pattern logs its mode. The Beat case then puts SysPattern1 and
                    // SysPattern2 on group 1 and the _MCU1 pair on group 0, and adds a 100 ms wait
                    // before Apply.
                    case LMode_8297.SysPattern1:
                        {
                            LogFile.wrLog("[msg_0114]: Set mode to SysPattern1", false);

                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(500);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.SysPattern2:
                        {
                            LogFile.wrLog("[msg_0115]: Set mode to SysPattern2", false);

                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(30);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(90);
                            setting_data.wTime_base1 = (UInt16)(500);
                            setting_data.wTime_base2 = (UInt16)(3000);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x27);
                            setting_data.CtrlVal1 = (byte)(0x01);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.SysPattern1_MCU1:
                        {
                            LogFile.wrLog("[msg_0116]: Set mode to SysPattern1_MCU1", false);

                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(9);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(0);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(360);
                            setting_data.wTime_base1 = (UInt16)(0);
                            setting_data.wTime_base2 = (UInt16)(0);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x07);
                            setting_data.CtrlVal1 = (byte)(0x00);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.SysPattern2_MCU1:
                        {
                            LogFile.wrLog("[msg_0117]: Set mode to SysPattern2_MCU1", false);

                            setting_data.Zone_Sel1 = setting_data.Zone_Sel0 = (byte)(0);
                            setting_data.Mode_Sel = (byte)(10);
                            setting_data.MaxBrightness = (byte)(100);
                            setting_data.MinBrightness = (byte)(30);
                            setting_data.dwColor0 = (UInt32)(0x0);
                            setting_data.dwColor1 = (UInt32)(0x0);
                            setting_data.wTime_base0 = (UInt16)(90);
                            setting_data.wTime_base1 = (UInt16)(500);
                            setting_data.wTime_base2 = (UInt16)(3000);
                            setting_data.wTime_base3 = (UInt16)(0);
                            setting_data.CtrlVal0 = (byte)(0x27);
                            setting_data.CtrlVal1 = (byte)(0x01);
                            setting_data.CtrlOem0 = (byte)(0);
                            setting_data.CtrlOem1 = (byte)(0);
                        }
                        goto case LMode_8297.Beat;
                    #endregion

                    #region --- Add for Digital/RGB strip ---
                    // The strip effects pick the timing for sp_level, so a speed_Lv outside 0..9
                    // keeps the previous level.
                    case LMode_8297.SWave:
                        // The strip cases hand the per-LED work to Set_Digital_LED_Strip together
                        // with the table value for sp_level. That value becomes ModeParam.speed
                        // and later serves as the update thread's sleep; for example,
                        // MeteorTiming[5] gives 50 ms between frames. They still fall into Beat,
                        // which writes setting_data to the group with only zone and colour set.
                        Set_Digital_LED_Strip(iStrip, mode, Color.Black, Color.Black, Brightness_Lv, WaveTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.StarSlide:
                        // UIntToColor splits iColor as 0xAARRGGBB, so -1 becomes white with alpha
                        // 255; the strip colour objects take only R, G and B.
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, StarSlideTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.SMeteor:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, MeteorTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.Shaking:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, ShakingTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.Recover:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, RecoverTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.DoubleMeteor:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, DoubleMeteorTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.ColorStack:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, ColorStackTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    // The _Mono variants share their timing tables with the full-colour modes.
                    // Init_DLED_Effect is what turns scenario colour indices into the foreground
                    // colour for them.
                    case LMode_8297.ColorStack_Mono:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, ColorStackTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.ColorRain:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, ColorRainTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.ColorRain_Mono:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, ColorRainTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.DWave1:
                        Set_Digital_LED_Strip(iStrip, mode, UIntToColor((UInt32)iColor), Color.Black, Brightness_Lv, WaveTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.TriColor:
                        // TriColor takes its colours from tri_color_data, filled by
                        // AdvancedSetMode or AdvSetMode2, so the black arguments go unused. It
                        // runs with direction 1 (reversed groups) and takes its timing from
                        // LEDTiming.TriColorTiming.
                        Set_Digital_LED_Strip(iStrip, mode, Color.Black, Color.Black, Brightness_Lv, LEDTiming.TriColorTiming[sp_level], 1);
                        goto case LMode_8297.Beat;
                    #endregion

                    #region --- setting effect ---
                    // Shared tail of every mode. Choosing LMode_8297.Beat directly writes a
                    // setting with only zone and colour set.
                    case LMode_8297.Beat:
                        {
                            if (iColor != -1)
                            {
                                // Only the low 24 bits are kept, so 0x12ff8000 becomes 0xff8000;
                                // -1 leaves the colour the mode case chose.
                                setting_data.dwColor0 = (UInt32)((UInt32)iColor & 0x00ffffff);
                            }

                            #region --- select which mcu was done ---
                            switch (mode)
                            {
                                case LMode_8297.Wave25:
                                case LMode_8297.Wave26:
                                    // These overrides come after the strip handling at the top, so
                                    // they change only the group written and the apply bit.
                                    // Divisions 2, for example, writes command 0x22 and applies
                                    // mask 4.
                                    Divisions = 2;
                                    break;
                                case LMode_8297.SysPattern1:
                                case LMode_8297.SysPattern2:
                                    Divisions = 1;
                                    bModifiedUpgradeDelay = true;
                                    break;
                                case LMode_8297.SysPattern1_MCU1:
                                case LMode_8297.SysPattern2_MCU1:
                                    Divisions = 0;
                                    bModifiedUpgradeDelay = true;
                                    break;
                            }
                            #endregion

                            // The group is Divisions, with -1 mapped to group 0 inside
                            // write_to_mcu; a value above 7 returns an error and sends nothing.
                            ret_val = write_to_mcu(Divisions);

                            // Without bApplyNow the group holds the new setting, but the old one
                            // stays visible until an Apply that covers this group.
                            if (bApplyNow == true)
                            {
                                #region --- select apply channel ---
                                // Whole-device effects apply on channel 1 for Mode_Sel 6, 9 and
                                // 10, and on 255 for everything else. Otherwise the mask is just
                                // the group's bit; for example, Divisions 6 gives 64.
                                if (Divisions == -1)
                                    if ((setting_data.Mode_Sel == 6) || (setting_data.Mode_Sel == 9) || (setting_data.Mode_Sel == 10))
                                        iApplyChannle = 1;
                                    else
                                        iApplyChannle = 255;
                                else
                                    iApplyChannle = (int)Math.Pow(2.0, Divisions);
                                #endregion

                                #region --- add to solve the modified mode ---
                                if (bModifiedUpgradeDelay)
                                {
                                    // SpinUntil with a predicate that never returns true simply
                                    // waits out the full timeout, here 100 ms.
                                    SpinWait.SpinUntil(() => { return false; }, 100);
                                }
                                #endregion

                                // Apply also restarts the frame threads of any strip flagged in
                                // bSetDigitalMode_0 or bSetDigitalMode_1, so a strip effect starts
                                // here when bApplyNow is true.
                                ret_val = Apply(iApplyChannle);

                                // Fixed 10 ms gap after the apply.
                                SpinWait.SpinUntil(() => { return false; }, 10);

                                #region --- Add for DRAM lighting error ---
                                // For this board and LED id pair, any Mode_Sel 9 effect is
                                // followed by a second setting written to group 1 and applied with
                                // mask 2. setting_data is replaced, so a later SetBrightness or
                                // SetSpeed edits this second setting, not the wave.
                                if (MbId2 == MBIdentify.I_X299G && m_LedId == 0x24001DF &&
                                    setting_data.Mode_Sel == 9)
                                {
                                    setting_data = new DataFormat_8297();

                                    setting_data.Zone_Sel0 = (byte)(0x30);
                                    setting_data.Zone_Sel1 = (byte)(0x00);
                                    setting_data.Mode_Sel = (byte)(4);
                                    setting_data.MaxBrightness = (byte)(100);
                                    setting_data.wTime_base0 = (UInt16)(2000);
                                    setting_data.wTime_base1 = (UInt16)(1500);
                                    setting_data.CtrlVal0 = (byte)(0x07);
                                    // These results replace ret_val, so the method reports the
                                    // outcome of the second apply.
                                    ret_val = write_to_mcu(1);
                                    ret_val = Apply(2);
                                }
                                #endregion
                            }
                        }
                        break;
                    #endregion

                    default:
                        // An unknown mode writes nothing. By this point, though, the thread aborts
                        // and the strip-control changes above have already happened.
                        ret_val = (UInt32)ERROR_INVALID_OPERATION;
                        break;
                }
            }

            return ret_val;
        }

        /// <summary>
        /// Static-only variant that takes the zone bitmask directly as action_zone instead of
        /// deriving it from a division. It always turns off digital control of both strips, always
        /// writes group 0, and applies channel 1 when bApplyNow is true. Any other mode returns
        /// ERROR_INVALID_OPERATION before anything is written, although strip control has already
        /// been dropped. Unlike SetLedEffect, it stops only the swave thread, not FlashThd.
        /// </summary>
        public UInt32 SetLedEffectEx(LMode_8297 mode, int iColor, int speed_Lv,
            int Brightness_Lv, UInt32 action_zone, bool bApplyNow = false)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;
            #endregion

            setting_data = new DataFormat_8297();

            lock (lockObj3)
            {
                if ((SWaveMode1Thd != null) && SWaveMode1Thd.IsAlive)
                {
                    SWaveMode1Thd.Abort();
                    SWaveMode1Thd = null;
                }

                Enable_DLedStripCtrl(2, false);
                bSetDigitalMode_0 = false;
                bSetDigitalMode_1 = false;

                // Uses the same bit-per-zone layout that SetLedEffect builds as 2^Divisions; for
                // example, 0x05 sets the bits divisions 0 and 2 would set.
                setting_data.Zone_Sel0 = action_zone;

                sp_level = Valid_Speed(speed_Lv);

                switch (mode)
                {
                    #region --- mode 0 ~ 3 ---
                    case LMode_8297.Static:
                        {
                            setting_data.Mode_Sel = (byte)mode;
                            setting_data.wTime_base0 = (UInt16)0;

                            if (Brightness_Lv != -1)
                            {
                                Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                                if (Brightness_Lv > 8)
                                    Brightness_Lv = 8;

                                setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                            }
                        }
                        break;

                    default:
                        return (UInt32)ERROR_INVALID_OPERATION;
                    #endregion
                }

                // Same 24-bit masking as in SetLedEffect; -1 keeps the default colour of the new
                // setting.
                if (iColor != -1)
                {
                    setting_data.dwColor0 = (UInt32)((UInt32)iColor & 0x00ffffff);
                }

                ret_val = write_to_mcu(-1);

                if (bApplyNow == true)
                {
                    // Channel 1 is group 0's bit, the only group this method writes.
                    ret_val = Apply(1);
                }
            }

            return ret_val;
        }

        /// <summary>
        /// Changes only MaxBrightness of the setting left by the last effect call, resends it to
        /// group 0 whatever group that effect used, then applies every group. Level 9 is accepted
        /// here (LedBrightness[9] = 100), unlike Static in SetLedEffect, which caps at 90. An
        /// out-of-range level returns an error and sends nothing. The write's own result is
        /// ignored; Apply's result is returned.
        /// </summary>
        public UInt32 SetBrightness(int _Lv)
        {
            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;

            if (_Lv < 0 || _Lv > 9) return (UInt32)ERROR_INVALID_OPERATION;
            setting_data.MaxBrightness = LedBrightness[_Lv];
            write_to_mcu();

            return Apply(-1);
        }

        /// <summary>
        /// Re-times only a pulse-type setting. When the last setting's Mode_Sel is 2, it reloads
        /// the three PluseTiming values for the new level, rewrites group 0 and applies every
        /// group; any other mode returns an error without writing.
        /// </summary>
        public UInt32 SetSpeed(int _Lv)
        {
            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;
            // sp_level changes before the mode check, so even a rejected call changes the level
            // that later strip effects and FlashThread start with.
            sp_level = Valid_Speed(_Lv);
            if (setting_data.Mode_Sel == 2)
            {
                setting_data.wTime_base0 = (UInt16)PluseTiming[sp_level, 0];
                setting_data.wTime_base1 = (UInt16)PluseTiming[sp_level, 1];
                setting_data.wTime_base2 = (UInt16)PluseTiming[sp_level, 2];
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }

            write_to_mcu();

            return Apply(-1);
        }

        /// <summary>
        /// Sends command 0x31 with 1 or 0 in byte 2. It reuses the shared setting_buf, clearing it
        /// first, and counts success only when the write returns exactly 1.
        /// </summary>
        public UInt32 Beat_Enable(bool bEnable)
        {
            UInt32 ret_val = 0;

            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;

            Array.Clear(setting_buf, 0, setting_buf.Length);

            setting_buf[0] = (byte)(0xcc);
            setting_buf[1] = (byte)(0x31);

            if (bEnable)
                setting_buf[2] = (byte)1;
            else
                setting_buf[2] = (byte)0;

            if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength) != 1)
            {
                ret_val = (UInt32)ERROR_INVALID_OPERATION;
            }

            return ret_val;
        }

        /// <summary>
        /// Sends command 0x28 with a bitmask of the groups whose written settings should become
        /// active. Afterwards it restarts the frame threads of every strip flagged for digital
        /// mode, using the ModeParam saved by Set_Digital_LED_Strip, so each Apply restarts the
        /// scenario animations from their first frame. Unlike the other writers, it treats any
        /// non-zero write result as success.
        /// </summary>
        public UInt32 Apply(int iApplyBit)
        {
            byte[] tmpBuf = new byte[64];

            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;

            tmpBuf[0] = m_reportId;
            tmpBuf[1] = 0x28;

            // -1 becomes 0xff for all eight groups. Example: Apply(0x60) activates groups 5 and 6
            // only; the byte cast keeps only the low 8 bits of larger values.
            if (iApplyBit == -1)
                tmpBuf[2] = (byte)0xff;
            else
                tmpBuf[2] = (byte)iApplyBit;

            // The result is checked only after the strip threads have been restarted, so they
            // restart even when the apply write fails.
            int iRet = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, tmpBuf, (byte)uFeatureLength);

            if (bSetDigitalMode_0)
                Start_DLED_Effect(paramStrip0.ledstrip, paramStrip0.mode, paramStrip0.speed);

            if (bSetDigitalMode_1)
                Start_DLED_Effect(paramStrip1.ledstrip, paramStrip1.mode, paramStrip1.speed);

            // bClearParam always ends up false after an Apply.
            if (bClearParam == true) bClearParam = false;

            if (iRet == 0)
                return (UInt32)ERROR_INVALID_OPERATION;
            else
                return 0;
        }

        /// <summary>
        /// Turns every group off with an immediate apply; nothing else is prepared.
        /// </summary>
        public void InitRandom()
        {
            TurnOffLed();
        }

        /// <summary>
        /// Prepares a strip for host-driven frames: 1 selects strip 0, and 2 selects strip 1 on BX
        /// chips only (otherwise nothing happens). The strip's animation threads are stopped and
        /// its mode flag is cleared so Apply will not restart them. The strip is then given count
        /// code 4 (1024 LEDs), and its DC_DLED helper is initialised with the caller's LED count.
        /// </summary>
        public void init_dstrip_direct_control(int _selectStrip, int _max_led_count)
        {
            switch (_selectStrip)
            {
                case 1:
                    StopFrameThread(1);
                    bSetDigitalMode_0 = false;
                    // For strip 0 this also enables digital control, blanks all 1024 LEDs and
                    // pushes that frame once. For strip 1 (argument 2), clear_dstrip_for_dc
                    // returns without doing anything.
                    clear_dstrip_for_dc((int)_selectStrip);
                    // Usually sends nothing: clear_dstrip_for_dc has just set the same count, and
                    // SetDLedOutputCount1 writes only on a change.
                    SetDLedOutputCount1(4, -1);
                    dcStrip0.Initial((byte)devHandle, _max_led_count);
                    break;
                case 2:
                    if (chip_ver == ChipVer.BX)
                    {
                        StopFrameThread(2);
                        bSetDigitalMode_1 = false;
                        clear_dstrip_for_dc((int)_selectStrip);
                        SetDLedOutputCount1(-1, 4);
                        dcStrip1.Initial((byte)devHandle, _max_led_count);
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the same 1/2 numbering as the init method, so unlike the end and update methods, 3
        /// does not start both strips.
        /// </summary>
        public void dstrip_direct_control_start(int _selectStrip)
        {
            switch (_selectStrip)
            {
                case 1: dcStrip0.OutputLED(true); break;
                case 2: if (chip_ver == ChipVer.BX) dcStrip1.OutputLED(true); break;
            }
        }

        /// <summary>
        /// Takes a bitmask: 1 is strip 0, 2 is strip 1, 3 is both. Output stops, and the LED-count
        /// code falls back to 0 (32 LEDs) for strip 0. For strip 1 it becomes 2 (256) on boards
        /// matched by AllOnBoard_DLED_MB and 0 otherwise, the same defaults the info parse sets at
        /// connect. chip_ver is not checked here.
        /// </summary>
        public void dstrip_direct_control_end(int _selectStrip)
        {
            if ((_selectStrip & 0x1) != 0)
            {
                dcStrip0.OutputLED(false);
                SetDLedOutputCount1(0, -1); 
            }

            if ((_selectStrip & 0x2) != 0)
            {
                dcStrip1.OutputLED(false);
                if (AllOnBoard_DLED_MB())
                    SetDLedOutputCount1(-1, 2);
                else
                    SetDLedOutputCount1(-1, 0);
            }
        }

        /// <summary>
        /// Passes the same frame array to the helper of each strip selected in the bitmask (1, 2 or
        /// 3).
        /// </summary>
        public void update_ddc_buffer(int _selectStrip, byte[] dArray)
        {
            if ((_selectStrip & 0x1) != 0)
            {
                dcStrip0.update_buffer(dArray);
            }

            if ((_selectStrip & 0x2) != 0)
            {
                dcStrip1.update_buffer(dArray);
            }
        }

        /// <summary>
        /// Shows one colour on one division. Every group 0..7 is written as Mode_Sel 1 at
        /// brightness 100, black except iDivs, and then applied. After a 100 ms wait the iDivs
        /// group is rewritten with colour 0 and applied again. The ARGB value of _c goes into
        /// dwColor0 unmasked, and the write results are not checked, so the return is 0 once the
        /// argument checks pass.
        /// </summary>
        public UInt32 Run_Random(int iDivs, Color _c, int SpecialNum = 0)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            DataFormat_8297 myRGB = new DataFormat_8297();
            int iSize = Marshal.SizeOf(typeof(DataFormat_8297));
            byte[] buf = new byte[iSize];
            // Unmanaged scratch memory for marshalling the struct, reused for every group and
            // freed at the end of the method.
            IntPtr Buffer = Marshal.AllocHGlobal(iSize);
            UInt32 uRand = 0;

            // iDivs must lie in 0..7, the group range.
            if (uConnected == ERROR_INVALID_OPERATION || iDivs < 0 || iDivs > 7) return (UInt32)ERROR_INVALID_OPERATION;

            uRand = (UInt32)_c.ToArgb();
            #endregion

            // Digital strip control is dropped so the strips follow the group settings.
            Enable_DLedStripCtrl(2, false);
            bSetDigitalMode_0 = false;
            bSetDigitalMode_1 = false;

            #region --- Turn off all effect if exist ---
            for (int i = 0; i < 8; i++)
            {
                // Zone bit for group i; for example, i = 3 gives 8.
                myRGB.Zone_Sel0 = (UInt32)Math.Pow(2.0, i);
                myRGB.Mode_Sel = 1;
                myRGB.MaxBrightness = 100;

                if (i == iDivs)
                {
                    // SpecialNum 1 on division 3 replaces the colour with 0x00ff00.
                    if (SpecialNum == 1)
                        if (iDivs == 3)
                            uRand = 0x00ff00;

                    myRGB.dwColor0 = uRand;
                }
                else
                {
                    myRGB.dwColor0 = 0;
                }

                Marshal.StructureToPtr(myRGB, Buffer, true);
                Marshal.Copy(Buffer, buf, 0, iSize);
                Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = (byte)(0xcc);
                // Command byte 0x20 + i selects the group, the same layout write_to_mcu uses.
                setting_buf[1] = (byte)((byte)GROUP_LED_COUT + i);
                Array.Copy(buf, 0, setting_buf, 2, buf.Length);

                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            }
            #endregion
            Apply(-1);

            SpinWait.SpinUntil(() => { return false; }, 100);

            #region --- Run effect for specific divisions ---
            // The byte cast is enough, since 2^7 = 128 still fits.
            myRGB.Zone_Sel0 = (byte)(Math.Pow(2.0, iDivs));
            myRGB.dwColor0 = (UInt32)0;
            Marshal.StructureToPtr(myRGB, Buffer, true);
            Marshal.Copy(Buffer, buf, 0, iSize);
            Array.Clear(setting_buf, 0, setting_buf.Length);
            setting_buf[0] = (byte)(0xcc);
            setting_buf[1] = (byte)((byte)GROUP_LED_COUT + iDivs);
            Array.Copy(buf, 0, setting_buf, 2, buf.Length);

            InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            #endregion

            Apply(-1);
            
            SpinWait.SpinUntil(() => { return false; }, 10);

            Marshal.FreeHGlobal(Buffer);

            return ret_val;
        }

        /// <summary>
        /// Lights only group calibr_divis with _c (unmasked ARGB), blanks the other seven, and
        /// applies all of them. calibr_divis comes from SetCalibrationDivis and must lie in 0..7.
        /// </summary>
        public UInt32 CalibrateShowColor(Color _c)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            DataFormat_8297 myRGB = new DataFormat_8297();
            int iSize = Marshal.SizeOf(typeof(DataFormat_8297));
            byte[] buf = new byte[iSize];
            IntPtr Buffer = Marshal.AllocHGlobal(iSize);
            int iContRet = 0;

            if (uConnected == ERROR_INVALID_OPERATION || calibr_divis < 0 || calibr_divis > 7) return (UInt32)ERROR_INVALID_OPERATION;
            #endregion

            Enable_DLedStripCtrl(2, false);
            bSetDigitalMode_0 = false;
            bSetDigitalMode_1 = false;

            #region --- Turn off all effect if exist ---
            for (int i = 0; i < 8; i++)
            {
                myRGB.Zone_Sel0 = (UInt32)Math.Pow(2.0, i);
                myRGB.Mode_Sel = 1;
                myRGB.MaxBrightness = 100;

                if (i == calibr_divis)
                    myRGB.dwColor0 = (UInt32)_c.ToArgb();
                else
                    myRGB.dwColor0 = 0;

                Marshal.StructureToPtr(myRGB, Buffer, true);
                Marshal.Copy(Buffer, buf, 0, iSize);
                Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = (byte)(0xcc);
                setting_buf[1] = (byte)((byte)GROUP_LED_COUT + i);
                Array.Copy(buf, 0, setting_buf, 2, buf.Length);

                iContRet = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            }
            #endregion

            // The apply result is stored but is not what the method returns.
            ret_val = Apply(-1);

            SpinWait.SpinUntil(() => { return false; }, 100);

            #region --- Read Calibration Return ---
            // iContRet holds only the result of the last write, the one for group 7.
            if (iContRet != 1)
            {
                return (UInt32)ERROR_INVALID_OPERATION;
            }
            else
            {
                return (UInt32)0;
            }
            #endregion
        }

        /// <summary>
        /// Keeps strip_ctrl_bit (bit 0 strip 0, bit 1 strip 1) in step with the device, sending
        /// command 0x32 with the whole byte only when it changes. CtrlBit 0 or 1 picks one strip,
        /// and 2 picks both. The first call always writes: enabling replaces the byte with CtrlBit
        /// + 1 (0 gives 1, 1 gives 2, 2 gives 3), and disabling clears bits from the initial 0.
        /// Returns true when no write was needed or when the write returned 1.
        /// </summary>
        public bool Enable_DLedStripCtrl(byte CtrlBit, bool bEnable)
        {
            #region --- Declare Variable ---
            bool b_need_write_bit = false;
            byte[] data_buf = new byte[64];

            if (CtrlBit < 0 && CtrlBit > 2) return false;
            #endregion

            if (bFirstRun)
            {
                b_need_write_bit = true;

                if (bEnable)
                    strip_ctrl_bit = (byte)(CtrlBit + 1);
                else
                {
                    switch (CtrlBit)
                    {
                        case 0: strip_ctrl_bit &= 0xfe; break;
                        case 1: strip_ctrl_bit &= 0xfd; break;
                        case 2: strip_ctrl_bit &= 0xfc; break;
                    }
                }

                bFirstRun = false;
            }
            else
            {
                #region --- do_set_digital_led ---
                if (bEnable)
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            if ((strip_ctrl_bit & 0x1) == 0)
                            {
                                strip_ctrl_bit |= 1;
                                b_need_write_bit = true;
                            }
                            break;

                        case 1:
                            if ((strip_ctrl_bit & 0x2) == 0)
                            {
                                strip_ctrl_bit |= 2;
                                b_need_write_bit = true;
                            }
                            break;

                        // Both bits are set only when neither was set; if one is already on,
                        // nothing changes and nothing is sent.
                        case 2:
                            if ((strip_ctrl_bit & 0x3) == 0)
                            {
                                strip_ctrl_bit |= 3;
                                b_need_write_bit = true;
                            }
                            break;
                    }
                }
                #endregion
                #region --- do_set_digital_led_off ---
                else
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            if ((strip_ctrl_bit & 0x1) > 0)
                            {
                                strip_ctrl_bit &= 0xfe;
                                b_need_write_bit = true;
                            }
                            break;

                        case 1:
                            if ((strip_ctrl_bit & 0x2) > 0)
                            {
                                strip_ctrl_bit &= 0xfd;
                                b_need_write_bit = true;
                            }
                            break;

                        case 2:
                            // Clears both bits if either one is set.
                            if ((strip_ctrl_bit & 0x3) > 0)
                            {
                                strip_ctrl_bit &= 0xfc;
                                b_need_write_bit = true;
                            }
                            break;
                    }
                }
                #endregion
            }

            if (b_need_write_bit)
            {
                // All frame threads stop once no strip remains under digital control.
                if (strip_ctrl_bit == 0) StopFrameThread(3);

                data_buf[0] = m_reportId;
                data_buf[1] = (byte)0x32;
                data_buf[2] = strip_ctrl_bit;

                if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength) != 1)
                    return false;
                else
                    return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Entry point that takes scene data. The first entry supplies colour, speed and
        /// brightness, and for TriColor the first three supply the colours, so the list needs one
        /// entry, or three for TriColor. When the TestSpeed registry value is non-zero, sp.xml is
        /// reloaded on every call, so edited timings take effect without a restart. The effect is
        /// written but not applied (bApplyNow keeps its false default); the caller must call Apply.
        /// </summary>
        public UInt32 AdvancedSetMode(int iDivision, LMode_8297 mode,
            List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData, int SpecialNum = 0)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            Object obj = new Object(); ;
            int iVal = 0;
            UInt32 uColor1 = (UInt32)lstCSData[0].Color;

            #region --- Get TestSpeed value ---
            // The status is ignored; on any failure obj is set to 0, which skips the reload.
            GetRegVal("TestSpeed", ref obj);

            try
            {
                // Convert.ToInt32 throws for registry values it cannot convert; the catch then
                // leaves iVal at 0.
                iVal = Convert.ToInt32(obj);
            }
            catch (Exception exc)
            {
                LogFile.wrLog("[ex625]: AdvancedSetMode(), " + exc.Message, true);
            }

            if (iVal != 0) LoadSpeedValFromXml();
            #endregion
            #endregion

            if (mode == LMode_8297.TriColor)
            {
                // Reads lstCSData[0..2]; a shorter list throws ArgumentOutOfRangeException here.
                for (int i = 0; i < 3; i++)
                {
                    tri_color_data[i] = lstCSData[i].Color;
                }
            }

            // Same division 3 green override as Run_Random, but only when the colour is not black,
            // so black stays black.
            if (SpecialNum == 1)
                if (iDivision == 3)
                    if (uColor1 != 0)
                        uColor1 = 0x00ff00;

            // Speed and brightness come from the first entry.
            ret_val = SetLedEffect(mode,
                (int)uColor1, lstCSData[0].Speed, lstCSData[0].Bri, iDivision);

            return ret_val;
        }

        /// <summary>
        /// Same TestSpeed reload as AdvancedSetMode, with these differences: one colour fills all
        /// three tri-colour slots, speed level 0 and brightness level 8 (LedBrightness 90) are
        /// used, and the caller chooses whether to apply at once.
        /// </summary>
        public UInt32 AdvSetMode2(int iDivision, LMode_8297 mode, UInt32 uColor, bool _bApply)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            Object obj = new Object(); ;
            int iVal = 0;

            #region --- Get TestSpeed value ---
            GetRegVal("TestSpeed", ref obj);

            try
            {
                iVal = Convert.ToInt32(obj);
            }
            catch (Exception exc)
            {
                LogFile.wrLog("[ex625]: AdvancedSetMode(), " + exc.Message, true);
            }

            if (iVal != 0) LoadSpeedValFromXml();
            #endregion
            #endregion
                
            if (mode == LMode_8297.TriColor)
            {
                for (int i = 0; i < 3; i++)
                {
                    tri_color_data[i] = uColor;
                }
            }

            ret_val = SetLedEffect(mode, (int)uColor, 
                0, 8, iDivision, _bApply);

            return ret_val;
        }

        /// <summary>
        /// Restarts the two worker threads of one strip for the strip modes. The show thread
        /// streams the display buffer to the device, and the update thread refills it. Old threads
        /// are aborted first, so each strip runs at most one pair, and both new threads share one
        /// ModeParam. Any other mode returns ERROR_INVALID_OPERATION; an unknown strip value
        /// returns 0 without starting anything.
        /// </summary>
        public UInt32 Start_DLED_Effect(LED_Strip _strip, LMode_8297 _mode, int _Speed)
        {
            UInt32 ret_val = 0;

            switch (_mode)
            {
                case LMode_8297.SWave:
                case LMode_8297.StarSlide:
                case LMode_8297.SMeteor:
                case LMode_8297.Shaking:
                case LMode_8297.Recover:
                case LMode_8297.DoubleMeteor:
                case LMode_8297.ColorStack:
                case LMode_8297.ColorStack_Mono:
                case LMode_8297.ColorRain:
                case LMode_8297.ColorRain_Mono:
                case LMode_8297.DWave1:
                case LMode_8297.TriColor:
                    {
                        switch (_strip)
                        {
                            case LED_Strip.Strip_0:
                                #region --- LED_Strip.Strip_0 ---
                                if ((DStrip0_ShowFrameThd != null) && DStrip0_ShowFrameThd.IsAlive)
                                {
                                    DStrip0_ShowFrameThd.Abort();
                                    DStrip0_ShowFrameThd = null;
                                }

                                if ((DStrip0_UpdateFrameThd != null) && DStrip0_UpdateFrameThd.IsAlive)
                                {
                                    DStrip0_UpdateFrameThd.Abort();
                                    DStrip0_UpdateFrameThd = null;
                                }

                                DStrip0_ShowFrameThd = new Thread(new ParameterizedThreadStart(show_frame_thread0));
                                DStrip0_ShowFrameThd.IsBackground = true;

                                DStrip0_UpdateFrameThd = new Thread(new ParameterizedThreadStart(udpate_frame_thread0));
                                DStrip0_UpdateFrameThd.IsBackground = true;
                                ModeParam param0 = new ModeParam(_strip, _mode, _Speed);

                                DStrip0_ShowFrameThd.Start(param0);
                                DStrip0_UpdateFrameThd.Start(param0);
                                #endregion
                                break;

                            case LED_Strip.Strip_1:
                                #region --- LED_Strip.Strip_1 ---
                                if ((DStrip1_ShowFrameThd != null) && DStrip1_ShowFrameThd.IsAlive)
                                {
                                    DStrip1_ShowFrameThd.Abort();
                                    DStrip1_ShowFrameThd = null;
                                }

                                if ((DStrip1_UpdateFrameThd != null) && DStrip1_UpdateFrameThd.IsAlive)
                                {
                                    DStrip1_UpdateFrameThd.Abort();
                                    DStrip1_UpdateFrameThd = null;
                                }

                                DStrip1_ShowFrameThd = new Thread(new ParameterizedThreadStart(show_frame_thread1));
                                DStrip1_ShowFrameThd.IsBackground = true;
                                DStrip1_UpdateFrameThd = new Thread(new ParameterizedThreadStart(udpate_frame_thread1));
                                DStrip1_UpdateFrameThd.IsBackground = true;
                                ModeParam param1 = new ModeParam(_strip, _mode, _Speed);
                                DStrip1_ShowFrameThd.Start(param1);
                                DStrip1_UpdateFrameThd.Start(param1);
                                #endregion
                                break;
                        }
                    }
                    break;

                default:
                    ret_val = (UInt32)ERROR_INVALID_OPERATION;
                    break;
            }

            return ret_val;
        }

        /// <summary>
        /// Sends the 16-byte calibration table cal_strip with command 0x33 and makes it the
        /// committed copy in cal_strip_default. With iFunc 0, the slot of calibr_divis is first
        /// reset to {0,1,2,0}, the same bytes FillCalValue writes for 0x020100. Division 5 uses
        /// offset 0, 6 offset 4, 4 offset 8 and 1 offset 12; any other division returns an error
        /// with nothing sent. With any other iFunc, the current cal_strip, as edited by
        /// GetCalibrationValue, is sent as is.
        /// </summary>
        public UInt32 SetStripPinDefine(int iFunc)
        {
            byte[] data_buf = new byte[64];
            byte[] array = new byte[4] { 0, 1, 2, 0 };
            data_buf[0] = m_reportId;
            data_buf[1] = 0x33;

            if (iFunc == 0)
            {
                int iIndex;
                switch (calibr_divis)
                {
                    case 1: iIndex = 12; break;
                    case 4: iIndex = 8; break;
                    case 5: iIndex = 0; break;
                    case 6: iIndex = 4; break;
                    default: return (UInt32)ERROR_INVALID_OPERATION;
                }

                Array.Copy(array, 0, cal_strip, iIndex, array.Length);
                Array.Copy(array, 0, cal_strip_default, iIndex, array.Length);
            }

            // Committing here means the next GetCalibrationValue round starts from the values just
            // sent.
            Array.Copy(cal_strip, cal_strip_default, cal_strip.Length);
            Array.Copy(cal_strip, 0, data_buf, 2, cal_strip.Length);
            // The write result is checked only after the host-side correction has been refreshed.
            int iRet = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);
            UpdateCorrectionValue();

            if (iRet != 1)
                return (UInt32)ERROR_INVALID_OPERATION;
            else
                return 0;
        }

        /// <summary>
        /// Selects the division that CalibrateShowColor lights and whose slot the calibration
        /// methods edit. There is no range check here; the methods that use it check it.
        /// </summary>
        public void SetCalibrationDivis(int _divis)
        {
            calibr_divis = _divis;
        }

        /// <summary>
        /// Copies the B, G and R bytes of the working table into the host-side correction. Division
        /// 5 updates strip 0 from offset 0, and division 6 updates strip 1 from offset 4; other
        /// divisions change nothing. Colour objects built afterwards use the new correction.
        /// </summary>
        public void UpdateCorrectionValue()
        {
            int idx = -1;

            switch (calibr_divis)
            {
                case 5:
                    idx = 0;
                    Cal_For_DStrip0.B = cal_strip[idx + 0];
                    Cal_For_DStrip0.G = cal_strip[idx + 1];
                    Cal_For_DStrip0.R = cal_strip[idx + 2];
                    break;
                case 6:
                    idx = 4;
                    Cal_For_DStrip1.B = cal_strip[idx + 0];
                    Cal_For_DStrip1.G = cal_strip[idx + 1];
                    Cal_For_DStrip1.R = cal_strip[idx + 2];
                    break;
            }
        }

        /// <summary>
        /// Edits the working table cal_strip for calibr_divis (1, 4, 5 or 6) using the committed
        /// defaults. iStep 1, 2 or 3 picks the R, G or B slot as the source, and color_see picks
        /// the slot that receives that default byte. Example, division 5 with defaults {0,1,2,0}:
        /// step 1 with color_see 2 sets cal_strip[1] = default[2] = 2. A color_see equal to iStep,
        /// or outside 1..3, changes nothing but still returns 0. Nothing is sent until
        /// SetStripPinDefine.
        /// </summary>
        public UInt32 GetCalibrationValue(int iStep, int color_see)
        {
            UInt32 ret_val = (UInt32)0;
            int idxR = 0, idxG = 0, idxB = 0;

            #region --- Determine the index of buffer ---
            // Divisions 4 to 6 pass, and so does 1; the switch below repeats the check.
            if (calibr_divis < 4 || calibr_divis > 6)
            {
                if (calibr_divis != 1)
                {
                    return ERROR_INVALID_OPERATION;
                }
            }

            switch (calibr_divis)
            {
                case 1:
                    int idx2 = 12;
                    idxB = idx2;
                    idxG = idx2 + 1;
                    idxR = idx2 + 2;
                    break;

                case 4:
                    int idx1 = 8;
                    idxB = idx1;
                    idxG = idx1 + 1;
                    idxR = idx1 + 2;
                    break;

                case 5:
                    int idx0 = 0;
                    idxB = idx0;
                    idxG = idx0 + 1;
                    idxR = idx0 + 2;
                    break;

                case 6:
                    int idx3 = 4;
                    idxB = idx3;
                    idxG = idx3 + 1;
                    idxR = idx3 + 2;
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }
            #endregion

            switch (iStep)
            {
                case 1:
                    switch (color_see)
                    {
                        case 2:
                            cal_strip[idxG] = cal_strip_default[idxR];
                            break;
                        case 3:
                            cal_strip[idxB] = cal_strip_default[idxR];
                            break;
                    }
                    break;

                case 2:
                    switch (color_see)
                    {
                        case 1:
                            cal_strip[idxR] = cal_strip_default[idxG];
                            break;
                        case 3:
                            cal_strip[idxB] = cal_strip_default[idxG];
                            break;
                    }
                    break;

                case 3:
                    switch (color_see)
                    {
                        case 1:
                            cal_strip[idxR] = cal_strip_default[idxB];
                            break;
                        case 2:
                            cal_strip[idxG] = cal_strip_default[idxB];
                            break;
                    }
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }

            return ret_val;
        }

        /// <summary>
        /// Sends command 0x5e with no payload; success means the write returned exactly 1.
        /// </summary>
        public UInt32 SaveSetting()
        {
            byte[] data_buf = new byte[64];

            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;

            data_buf[0] = m_reportId;
            data_buf[1] = (byte)0x5e;

            int iRet = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);

            LogFile.wrLog("[msg_186]: MCU_8297.SaveSetting() is called.", false);

            if (iRet != 1)
                return (UInt32)ERROR_INVALID_OPERATION;
            else
                return (UInt32)0;
        }

        /// <summary>
        /// Starts host-driven colour cycling on groups 0..3. The wave object is initialised with
        /// strip 0's correction, a per-update delay is derived, everything is turned off, and then
        /// swave_mode1_thread runs until SetLedEffect, SetLedEffectEx or StopEffectThread aborts
        /// it. Speed_Lv must lie in 0..9 because it indexes WaveTiming directly.
        /// </summary>
        public void Start_SWaveMode1(int Direction, int Speed_Lv, int Brightness_Lv)
        {
            int Time_Delay = 0;

            DStrip1_WavObj.Init_Data(Brightness_Lv, Speed_Lv, Direction, Cal_For_DStrip0);

            switch (Speed_Lv)
            {
                case 2:
                case 3:
                    Time_Delay = 3;
                    break;

                case 4:
                case 5:
                    Time_Delay = 5;
                    break;

                default:
                    Time_Delay = 1;
                    break;
            }

            // Worked values: level 2 gives Time_Delay 3, setupDelay 10 and 205 / 10 = 20 ms. Level
            // 0 gives setupDelay 30 and 300 / 30 = 10 ms. Level 9 gives 30 / 30 = 1 ms.
            int setupDelay = 30 / Time_Delay;

            Time_Delay = WaveTiming[Speed_Lv] / setupDelay;

            // TurnOffLed goes through SetLedEffect, which aborts any existing swave thread, so it
            // must run before the new thread is stored; called afterwards, it would kill the
            // thread just started.
            TurnOffLed();

            SWaveMode1Thd = new Thread(new ParameterizedThreadStart(swave_mode1_thread));
            SWaveMode1Thd.IsBackground = true;
            SWaveMode1Thd.Start(Time_Delay);
        }

        /// <summary>
        /// Writes an all-zero payload to groups from..7 (commands 0x20 + from up to 0x27), applies
        /// every group and waits 100 ms. Example: from = 4 clears groups 4..7 and leaves 0..3
        /// unchanged; from = 8 or more writes nothing but still applies. It uses its own buffer,
        /// not setting_buf.
        /// </summary>
        public void ClearIT8297Parameter(int from)
        {
            byte[] tmpBuf = new byte[64];
            int iStrip = from;

            Array.Clear(tmpBuf, 0, tmpBuf.Length);
            tmpBuf[0] = (byte)(0xcc);

            for (; iStrip < 8; iStrip++)
            {
                tmpBuf[1] = (byte)((byte)GROUP_LED_COUT + iStrip);
                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, tmpBuf, (byte)uFeatureLength);
            }

            Apply(-1);

            SpinWait.SpinUntil(() => { return false; }, 100);
        }

        /// <summary>
        /// Clearing the mode flags first stops the next Apply from restarting strip threads. Then
        /// both strips' frame threads and the swave thread are aborted; the beat flash thread is
        /// left running.
        /// </summary>
        public void StopEffectThread()
        {
            bSetDigitalMode_0 = false;
            bSetDigitalMode_1 = false;
            StopFrameThread();

            if ((SWaveMode1Thd != null) && SWaveMode1Thd.IsAlive)
            {
                SWaveMode1Thd.Abort();
                SWaveMode1Thd = null;
            }
        }

        /// <summary>
        /// Writes black Static settings to groups 5 and 6 without applying them, then activates
        /// both with a single Apply(0x60) (0x20 | 0x40). Only the Apply result is returned.
        /// </summary>
        public UInt32 TurnOff_DStrip()
        {
            SetLedEffect(LMode_8297.Static, 0, 0, 9, 5);
            SetLedEffect(LMode_8297.Static, 0, 0, 9, 6);
            UInt32 ret = Apply(0x60);

            SpinWait.SpinUntil(() => { return false; }, 100);

            return ret;
        }

        /// <summary>
        /// Clears every group. Then, on the two board and LED id pairs listed, it writes a mode-4
        /// setting to group 0 and applies mask 1, which is group 0's bit. setting_data is replaced,
        /// so a later SetBrightness edits this setting. On other boards only the clear happens, and
        /// 0 is returned.
        /// </summary>
        public UInt32 SetExternalStripToCCycle()
        {
            #region --- clear internal led effect ---
            UInt32 ret = 0;
            ClearIT8297Parameter(0);

            if ((MbId2 == MBIdentify.A_X599 && m_LedId == 0x23001DF) ||
                (MbId2 == MBIdentify.I_Z490 && m_LedId == 0x29001DF))
            {
                setting_data = new DataFormat_8297();

                setting_data.Zone_Sel0 = (byte)(0x72);
                setting_data.Zone_Sel1 = (byte)(0x00);
                setting_data.Mode_Sel = (byte)(4);
                setting_data.MaxBrightness = (byte)(100);
                setting_data.wTime_base0 = (UInt16)(2000);
                setting_data.wTime_base1 = (UInt16)(1500);
                setting_data.CtrlVal0 = (byte)(0x07);

                // A further 10 ms pause after the clear's 100 ms wait, before the new setting is
                // written.
                SpinWait.SpinUntil(() => { return false; }, 10);

                ret = write_to_mcu(0);
                ret = Apply(1);

                SpinWait.SpinUntil(() => { return false; }, 100);
            }
            #endregion

            return ret;
        }

        #region --- private method ---
        /// <summary>
        /// Reads a value under the application's HKLM key into obj, using 0 when the value is
        /// absent. IsFirstRun is a one-shot flag: reading 1 resets it to 0. The key is opened for
        /// writing, so the open throws when that access is denied. Any failure sets obj to 0 and
        /// returns ERROR_INVALID_OPERATION, so callers see the value as 0.
        /// </summary>
        private UInt32 GetRegVal(string ValName, ref Object obj)
        {
            UInt32 uStatus = 0;

            RegistryKey lmkey = Registry.LocalMachine;
            string key = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";

            try
            {
                lmkey = lmkey.OpenSubKey(key, true);

                if (lmkey != null)
                {
                    obj = lmkey.GetValue(ValName, 0);

                    // (int)obj throws if IsFirstRun is stored as something other than a DWORD; the
                    // catch below then sets obj to 0.
                    if ((ValName == "IsFirstRun") && (((int)obj) == 1))
                    {
                        lmkey.SetValue("IsFirstRun", 0);
                    }
                }
                else
                {
                    obj = 0;
                    uStatus = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception exc)
            {
                obj = 0;
                uStatus = ERROR_INVALID_OPERATION;

                LogFile.wrLog("[ex339]: GetRegVal(), " + exc.Message, true);
            }
            finally
            {
                // lmkey now refers to the opened subkey, or still to LocalMachine if the open
                // threw, and that key is the one closed.
                if (lmkey != null)
                    lmkey.Close();
            }

            return uStatus;
        }

        /// <summary>
        /// Requests the 64-byte info report (0xcc, 0x60). On any positive read it parses the reply
        /// and logs the firmware version. For McuType.IT5702, m_pid is switched to 0x5702 first,
        /// and that change stays for every later HID call of this instance. Returns the raw read
        /// result.
        /// </summary>
        private int GetMcuInfo()
        {
            int iRet = 0;

            if (devHandle == -1) return iRet;

            Array.Clear(info_array, 0, info_array.Length);
            info_array[0] = (byte)(0xcc);
            info_array[1] = (byte)(0x60);

            if (mcuType == McuType.IT5702) m_pid = 0x5702;

            // The reply overwrites info_array in place.
            iRet = InvkGHidApi.ReadDataFromDevice(m_vid, m_pid, (byte)devHandle, info_array, (byte)64);

            if (iRet > 0)
            {
                ByteArray_To_IT8297_Info(info_array);
                GetFwVersion();
            }

            return iRet;
        }

        /// <summary>
        /// Maps a 4-bit count code to an LED count: 0 → 32, 1 → 64, 2 → 256, 3 → 512, 4 → 1024.
        /// Other codes give 0, whereas get_max_count falls back to 32.
        /// </summary>
        private UInt32 GetLedCount(UInt32 iVal)
        {
            switch (iVal)
            {
                case 0: return (UInt32)32;
                case 1: return (UInt32)64;
                case 2: return (UInt32)256;
                case 3: return (UInt32)512;
                case 4: return (UInt32)1024;
                default: return (UInt32)0;
            }
        }

        /// <summary>
        /// Strip 0's code is the low nibble and strip 1's the high nibble. Example: 0x24 gives 1024
        /// for strip 0 and 256 for strip 1; other strip numbers give 0.
        /// </summary>
        private UInt32 GetStripLedCount(UInt32 uVal, int iStrip)
        {
            UInt32 iRet = 0;

            switch (iStrip)
            {
                case 0: //strip 0
                    iRet = GetLedCount(uVal & 0x0f);
                    break;

                case 1: //strip 1
                    iRet = GetLedCount(((UInt32)uVal >> 4) & 0x0f);
                    break;

                default: return 0;
            }

            return iRet;
        }

        /// <summary>
        /// Overlays the raw reply on IT8297_Info by pinning the array, so the struct layout must
        /// match the reply byte for byte and fit within its 64 bytes. From it come the product
        /// string, McuIndex, chip version, default strip LED counts and both calibration copies. An
        /// exception is logged and keeps whatever was set before it; the pin is always released.
        /// </summary>
        private void ByteArray_To_IT8297_Info(byte[] ary)
        {
            GCHandle handle = GCHandle.Alloc(ary, GCHandleType.Pinned);

            try
            {
                it8297_info = (IT8297_Info)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(IT8297_Info));

                // Trailing NUL padding is removed; the rest of the bytes are kept as ASCII.
                ProductString = Encoding.ASCII.GetString(it8297_info.ProductString).TrimEnd((char)0x00);
                // McuIndex comes from the device's own number field, replacing the 0 the
                // constructor set.
                McuIndex = it8297_info.DeviceNum;

                if (mcuType == McuType.IT8297)
                {
                    #region --- Get chip id ---
                    // A chip id equal to this value marks a BX chip; anything else is treated as
                    // AX.
                    if (it8297_info.ChipId == 0x82970100)
                    {
                        chip_ver = ChipVer.BX;
                        #region --- Set GPIO default type ---
                        // BX default LED-count codes: strip 0 gets code 0 (32 LEDs); strip 1 gets
                        // code 2 (256) on boards matched by AllOnBoard_DLED_MB and 0 (32)
                        // otherwise. The first call always writes, since the counts start at 0 and
                        // get_max_count(0) is 32.
                        if (AllOnBoard_DLED_MB())
                            SetDLedOutputCount1(0, 2);
                        else
                            SetDLedOutputCount1(0, 0);

                        // Set after the device write, so the host treats strip 1 as 6 LEDs while
                        // the device keeps the code just sent. Since 6 has no code, a later
                        // SetDLedOutputCount1 call that keeps strip 1 (-1) encodes it as 0.
                        if (MbId2 == MBIdentify.A_X570 && m_LedId == 0x120005F)
                            STRIP1_MAX_LED_COUNT = 6;
                        #endregion
                    }
                    else
                    {
                        chip_ver = ChipVer.AX;
                        // The AX path writes strip 0's nibble through SetDLedOutputCount, which
                        // takes the high nibble from the info reply.
                        SetDLedOutputCount(0, 0);

                        // On AX, strip 1 gets 6 LEDs for this one board and LED id pair and 0
                        // elsewhere; a count of 0 makes Init_DLED_Effect reject strip 1 effects.
                        if (MbId2 == MBIdentify.I_Z390 && m_LedId == 0x1A0005F) 
                            STRIP1_MAX_LED_COUNT = 6;  
                        else
                            STRIP1_MAX_LED_COUNT = 0; 
                    }
                    #endregion
                }
                else
                {
                    // Other MCU types, such as IT5702, take the BX default counts without a chip
                    // id check.
                    if (AllOnBoard_DLED_MB())
                        SetDLedOutputCount1(0, 2);
                    else
                        SetDLedOutputCount1(0, 0);
                }

                // The 16-byte table has four 4-byte slots. Offsets 0 and 4 come from the device's
                // strip 0 and strip 1 values, while 8 and 12 get the fixed 0x020100 (bytes 0, 1,
                // 2, 0). The working copy starts out equal to the committed one.
                FillCalValue(it8297_info.CalStrip0, 0);
                FillCalValue(it8297_info.CalStrip1, 4);
                FillCalValue((UInt32)0x020100, 8);
                FillCalValue((UInt32)0x020100, 12);
                Array.Copy(cal_strip_default, cal_strip, cal_strip.Length);

                #region --- read correction value from EEPROM ---
                // Byte 2 of the packed value is R, byte 1 is G and byte 0 is B, matching the B, G,
                // R order FillCalValue leaves in the table.
                Cal_For_DStrip0.R = (byte)((it8297_info.CalStrip0 >> 16) & 0xff);
                Cal_For_DStrip0.G = (byte)((it8297_info.CalStrip0 >> 8) & 0xff);
                Cal_For_DStrip0.B = (byte)((it8297_info.CalStrip0) & 0xff);

                // Only BX chips and IT5702 parts have a separate strip 1 value; AX reuses strip
                // 0's correction for strip 1.
                if ((chip_ver == ChipVer.BX) || (mcuType == McuType.IT5702))
                {
                    Cal_For_DStrip1.R = (byte)((it8297_info.CalStrip1 >> 16) & 0xff);
                    Cal_For_DStrip1.G = (byte)((it8297_info.CalStrip1 >> 8) & 0xff);
                    Cal_For_DStrip1.B = (byte)((it8297_info.CalStrip1) & 0xff);
                }
                else
                {
                    Cal_For_DStrip1.R = (byte)((it8297_info.CalStrip0 >> 16) & 0xff);
                    Cal_For_DStrip1.G = (byte)((it8297_info.CalStrip0 >> 8) & 0xff);
                    Cal_For_DStrip1.B = (byte)((it8297_info.CalStrip0) & 0xff);
                }

                #endregion
            }
            catch (Exception exc)
            {
                LogFile.wrLog("[ex257]: Conver to IT8297_Info fail, " + exc.Message, true);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// True for four specific board and LED id pairs. These get a 256-LED default for strip 1,
        /// and some of them also get the extra writes in SetExternalStripToCCycle (two pairs) and
        /// the Mode_Sel 9 follow-up in SetLedEffect (one pair).
        /// </summary>
        private bool AllOnBoard_DLED_MB()
        {
            bool bRet = false;

            if ((MbId2 == MBIdentify.A_X570 && m_LedId == 0x260005F) ||
                (MbId2 == MBIdentify.I_X299G && m_LedId == 0x24001DF) ||
                (MbId2 == MBIdentify.A_X599 && m_LedId == 0x23001DF) ||
                (MbId2 == MBIdentify.I_Z490 && m_LedId == 0x29001DF))
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Stores uVal little-endian into four table bytes starting at start_idx. Example: 0x020100
        /// at offset 8 writes 00, 01, 02, 00 to offsets 8..11.
        /// </summary>
        private void FillCalValue(UInt32 uVal, int start_idx)
        {
            for (int i = 0; i < 4; i++)
            {
                int tmp = i * 8;
                byte tmpByte = (byte)(uVal >> tmp);

                cal_strip_default[start_idx + i] = tmpByte;
            }
        }

        /// <summary>
        /// Reverses the byte order of FW_Ver before storing it in uFwVer. Example on a
        /// little-endian host: a field value of 0x04030201 becomes 0x01020304. Returns false only
        /// when disconnected or on an exception.
        /// </summary>
        private bool GetFwVersion()
        {
            bool ret = true;

            if (uConnected == ERROR_INVALID_OPERATION) return false;

            try
            {
                byte[] b_ary = BitConverter.GetBytes(it8297_info.FW_Ver);
                Array.Reverse(b_ary);
                uFwVer = BitConverter.ToUInt32(b_ary, 0);

                LogFile.wrLog(string.Format("[msg_4752]: MCU FW Version is 0x{0:X8}", uFwVer), false);
            }
            catch (Exception e)
            {
                LogFile.wrLog("[ex624]: GetFwVersion() fail, " + e.Message, true);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Serialises setting_data into setting_buf as [0xcc][0x20 + group][struct bytes] and sends
        /// it. iDivis -1 means group 0, and a value above 7 is refused after marshalling, before
        /// anything is sent. The struct must fit the 62 bytes after the header, or Array.Copy
        /// throws; the catch then logs it and returns ERROR_INVALID_OPERATION. Success means the
        /// write returned exactly 1.
        /// </summary>
        private UInt32 write_to_mcu(int iDivis = -1)
        {
            UInt32 ret = 0;
            if (uConnected == ERROR_INVALID_OPERATION) return (UInt32)ERROR_INVALID_OPERATION;
            try
            {
                int iSize = Marshal.SizeOf(typeof(DataFormat_8297));
                byte[] buf = new byte[iSize];
                IntPtr Buffer = Marshal.AllocHGlobal(iSize);

                Marshal.StructureToPtr(setting_data, Buffer, true);
                Marshal.Copy(Buffer, buf, 0, iSize);
                // Freed before the division check, so the early return below leaves no allocation
                // behind.
                Marshal.FreeHGlobal(Buffer);

                Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = (byte)(0xcc);

                if (iDivis > 7) return (UInt32)ERROR_INVALID_OPERATION;
                if (iDivis == -1) iDivis = 0;

                // Example: iDivis 5 gives command byte 0x25.
                setting_buf[1] = (byte)((byte)GROUP_LED_COUT + iDivis);
                Array.Copy(buf, 0, setting_buf, 2, buf.Length);

                if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength) != 1)
                {
                    ret = (UInt32)ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex258]: write_to_mcu(), " + ex.Message, true);
                ret = (UInt32)ERROR_INVALID_OPERATION;
            }

            return ret;
        }

        /// <summary>
        /// Any level outside 0..9 falls back to 6, which LedBrightness maps to 70.
        /// </summary>
        private int IsValid_Brightness(int bri)
        {
            int iBri;

            if (bri < 0 || bri > 9)
                iBri = 6;
            else
                iBri = bri;

            return iBri;
        }

        /// <summary>
        /// An out-of-range speed keeps the current sp_level rather than a fixed default, so the
        /// fallback depends on earlier calls; a new instance starts at 5.
        /// </summary>
        private int Valid_Speed(int _sp)
        {
            int iSp;

            if (_sp >= 0 && _sp < 10)
                iSp = _sp;
            else
                iSp = sp_level;

            return iSp;
        }

        /// <summary>
        /// Prepares a strip for a frame-based effect. It sizes the display and wave buffers at
        /// three bytes per LED. It then either seeds wave data (SWave on either strip, DWave1 on
        /// strip 1 only) or reads the mode's scenario from the embedded XML and expands each line
        /// into one full-strip frame in lstDLedScene0 or lstDLedScene1. It also sets the 57-byte
        /// packet split the show thread uses. Returns 0, or ERROR_INVALID_OPERATION for a bad strip
        /// or mode, a zero-length strip 1, or a scenario load failure.
        /// </summary>
        private UInt32 Init_DLED_Effect(
            LED_Strip _strip, LMode_8297 _LMode, int _Brightness, myColorObj fgColor, myColorObj bgColor)
        {
            UInt32 ret_val = 0;
            int iMax_Count = 0, iMax_Data_Bytes = 0;
            bool bFound = false;
            string StrPath = "";
            XmlReaderSettings set = new XmlReaderSettings();
            XmlDocument doc = new XmlDocument();
            List<string> lstScenario = new List<string>();
            List<myColorObj> lstSceObj = new List<myColorObj>();

            switch (_strip)
            {
                case LED_Strip.Strip_0:
                    if (lstDLedScene0.Count > 0) lstDLedScene0.Clear();
                    iMax_Count = (int)STRIP0_MAX_LED_COUNT;
                    // Example: 32 LEDs give 96 bytes per frame.
                    iMax_Data_Bytes = STRIP0_MAX_DATA_BYTES = iMax_Count * 3;
                    strip0_display_buff = new byte[STRIP0_MAX_DATA_BYTES];
                    strip0_wave_buff = new byte[STRIP0_MAX_DATA_BYTES];
                    break;

                case LED_Strip.Strip_1:
                    // Strip 1 needs a non-zero count; AX chips other than the one special board
                    // set it to 0.
                    if (STRIP1_MAX_LED_COUNT < 1) return (UInt32)ERROR_INVALID_OPERATION;
                    if (lstDLedScene1.Count > 0) lstDLedScene1.Clear();
                    iMax_Count = (int)STRIP1_MAX_LED_COUNT;
                    iMax_Data_Bytes = STRIP1_MAX_DATA_BYTES = iMax_Count * 3;
                    strip1_display_buff = new byte[STRIP1_MAX_DATA_BYTES];
                    strip1_wave_buff = new byte[STRIP1_MAX_DATA_BYTES];
                    break;

                default:
                    return (UInt32)ERROR_INVALID_OPERATION;
            }

            // Reset on every call; only the _Mono modes set it, and then every colour index uses
            // the foreground colour.
            bColorToMonoc = false;

            switch (_LMode)
            {
                // SWave and DWave1 have no scenario; the wave object fills the display buffer
                // directly.
                case LMode_8297.SWave:
                    switch (_strip)
                    {
                        case LED_Strip.Strip_0:
                            // Wave speed uses the raw level recorded in SetLedEffect, not
                            // sp_level.
                            DStrip0_WavObj.Init_Data(_Brightness, strip0_speed_lv, 1, Cal_For_DStrip0);
                            CopyWaveData(0);
                            break;

                        case LED_Strip.Strip_1:
                            DStrip1_WavObj.Init_Data(_Brightness, strip1_speed_lv, 1, Cal_For_DStrip1);
                            CopyWaveData(1);
                            break;

                        default:
                            return (UInt32)ERROR_INVALID_OPERATION;
                    }
                    break;

                case LMode_8297.DWave1:
                    if (_strip == LED_Strip.Strip_1)
                    {
                        DStrip1_WavObj.Init_Data(_Brightness, strip1_speed_lv, 1, Cal_For_DStrip1);
                        CopyWaveData(1);
                    }
                    else
                        return (UInt32)ERROR_INVALID_OPERATION;
                    break;

                // Paths inside the embedded scenario XML; the _Mono modes reuse the full-colour
                // scenarios.
                case LMode_8297.StarSlide: StrPath = "scenario/mode_B_star_slide"; break;
                case LMode_8297.SMeteor: StrPath = "scenario/mode_D_meteor"; break;
                case LMode_8297.Shaking: StrPath = "scenario/mode_E_shaking"; break;
                case LMode_8297.Recover: StrPath = "scenario/mode_F_recover"; break;
                case LMode_8297.DoubleMeteor: StrPath = "scenario/mode_G_double_meteor"; break;
                case LMode_8297.ColorStack: StrPath = "scenario/mode_H_color_stack"; break;
                case LMode_8297.ColorStack_Mono: StrPath = "scenario/mode_H_color_stack"; bColorToMonoc = true; break;
                case LMode_8297.ColorRain: StrPath = "scenario/mode_J_color_rain"; break;
                case LMode_8297.ColorRain_Mono: StrPath = "scenario/mode_J_color_rain"; bColorToMonoc = true; break;

                case LMode_8297.TriColor: StrPath = "scenario/mode_K_tri_color"; break;
                default: return (UInt32)ERROR_INVALID_OPERATION;
            }

            switch (_LMode)
            {
                case LMode_8297.SWave:
                case LMode_8297.DWave1:
                    break;

                default:
                    #region --- Load Scenario from XML region ---
                    try
                    {
                        // Scenario data comes from the assembly's embedded resource, not a file.
                        // _assembly is null if the constructor did not connect, and the resulting
                        // exception is caught below.
                        StreamReader textReader =
                            new StreamReader(_assembly.GetManifestResourceStream("LedLib2.XmlResource.Scenario.xml"));
                        set.IgnoreComments = true;
                        // The reader settings skip comments in the resource.
                        using (XmlReader reader = XmlReader.Create(textReader, set))
                        {
                            doc.Load(reader);

                            XmlNode node = doc.SelectSingleNode(StrPath);
                            // group_led_count is the pattern width in LEDs, and each child's
                            // content string describes one frame.
                            string strGroupLed = ((XmlElement)node).GetAttribute("group_led_count");
                            group_led_count = int.Parse(strGroupLed);

                            foreach (XmlNode item in node.ChildNodes)
                            {
                                string strContent = ((XmlElement)item).GetAttribute("content");
                                lstScenario.Add(strContent);
                            }
                        }
                    }
                    catch (Exception genEX)
                    {
                        // The failure is only recorded: the method carries on with whatever lines
                        // were read and returns the error at the end.
                        ret_val = (UInt32)ERROR_INVALID_OPERATION;

                        LogFile.wrLog("[ex542]: Get_LED_Scenario(), " + genEX.Message, true);
                    }

                    // group_led_count is a field, so after a failed parse it still holds the value
                    // from the last successful load; it is 0 only if no load has ever succeeded.
                    if (group_led_count < 1)
                    {
                        return (UInt32)ERROR_INVALID_OPERATION;
                    }
                    else
                    {
                        // Example: 32 LEDs with group_led_count 10 give out_times 3 and
                        // led_remainder 2.
                        out_times = iMax_Count / group_led_count;
                        led_remainder = iMax_Count % group_led_count;
                    }
                    #endregion
                    break;
            }

            #region --- Determine to send 55 bytes ---
            // Frames are sent in 57-byte chunks plus a remainder. Example: 96 bytes give 1 full
            // chunk and 39 bytes left over; 1024 LEDs (3072 bytes) give 53 chunks and 51 bytes
            // left over.
            if (_strip == LED_Strip.Strip_0)
            {
                times1 = STRIP0_MAX_DATA_BYTES / 57;
                iLed1 = STRIP0_MAX_DATA_BYTES % 57;
            }
            else
            {
                times2 = STRIP1_MAX_DATA_BYTES / 57;
                iLed2 = STRIP1_MAX_DATA_BYTES % 57;
            }
            #endregion

            // Each content line becomes one frame; lines are kept in file order, and the update
            // thread cycles through them.
            foreach (string strLine in lstScenario)
            {
                int i = 0, x = 0, y = 0, z = 0;
                string strLedColor = "";
                lstSceObj.Clear();

                string[] strSplit;

                if (bFound == false)
                {
                    #region --- Split group_led_count ---
                    // Each LED takes two characters, a colour selector and a brightness digit, so
                    // a line needs at least 2 × group_led_count characters or Substring throws.
                    // Example: "f9g-" gives the foreground colour at level 9, then the background
                    // colour unchanged.
                    for (x = 0; x < group_led_count; i += 2, x += 1)
                    {
                        strLedColor = strLine.Substring(i, 2);
                        strSplit = new string[] { strLedColor.Substring(0, 1), strLedColor.Substring(1, 1) };

                        // Selectors: f is foreground, g is background, and 0..6 index the rainbow
                        // list, or for 0..2 the tri-colour list in TriColor mode. Any other
                        // selector adds no LED to the group.
                        switch (strSplit[0])
                        {
                            #region --- foreground color ---
                            case "f":
                                {
                                    // A second character 0..9 rebuilds the colour at that
                                    // brightness level; '-' or any other character adds the
                                    // prepared colour object as is.
                                    if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                    {
                                        int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                        myColorObj tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                        lstSceObj.Add(tmpColor);
                                    }
                                    else
                                        lstSceObj.Add(fgColor);
                                    break;
                                }
                            #endregion

                            #region --- background color ---
                            case "g":
                                {
                                    if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                    {
                                        int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                        myColorObj tmpColor = new myColorObj(bgColor.R, bgColor.G, bgColor.B, iVal, Cal_For_DStrip0);
                                        lstSceObj.Add(tmpColor);
                                    }
                                    else
                                        lstSceObj.Add(bgColor);
                                    break;
                                }

                            #endregion

                            #region --- rainbow color group 0 ~ 6 ---
                            case "0":
                                {
                                    // In the _Mono modes every rainbow index uses the foreground
                                    // colour, with the correction of the strip being set.
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                            {
                                                // TriColor reads indices 0..2 from lstTriColor
                                                // instead of the rainbow list.
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    tmpColor = new myColorObj(lstTriColor[0].R, lstTriColor[0].G,
                                                        lstTriColor[0].B, iVal, Cal_For_DStrip0);
                                                }
                                                else
                                                {
                                                    tmpColor = new myColorObj(lstRainbow0[0].R, lstRainbow0[0].G,
                                                        lstRainbow0[0].B, iVal, Cal_For_DStrip0);
                                                }
                                            }
                                            else
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    tmpColor = new myColorObj(lstTriColor[0].R, lstTriColor[0].G,
                                                        lstTriColor[0].B, iVal, Cal_For_DStrip1);
                                                }
                                                else
                                                {
                                                    tmpColor = new myColorObj(lstRainbow1[0].R, lstRainbow1[0].G,
                                                        lstRainbow1[0].B, iVal, Cal_For_DStrip1);
                                                }
                                            }

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    lstSceObj.Add(lstTriColor[0]);
                                                }
                                                else
                                                {
                                                    lstSceObj.Add(lstRainbow0[0]);
                                                }
                                            }
                                            else
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    lstSceObj.Add(lstTriColor[0]);
                                                }
                                                else
                                                {
                                                    lstSceObj.Add(lstRainbow1[0]);
                                                }
                                            }

                                        }
                                    }
                                    break;
                                }

                            case "1":
                                {
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    tmpColor = new myColorObj(lstTriColor[1].R, lstTriColor[1].G,
                                                        lstTriColor[1].B, iVal, Cal_For_DStrip0);
                                                }
                                                else
                                                {
                                                    tmpColor = new myColorObj(lstRainbow0[1].R, lstRainbow0[1].G,
                                                        lstRainbow0[1].B, iVal, Cal_For_DStrip0);
                                                }
                                            }
                                            else
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    tmpColor = new myColorObj(lstTriColor[1].R, lstTriColor[1].G,
                                                        lstTriColor[1].B, iVal, Cal_For_DStrip1);
                                                }
                                                else
                                                {
                                                    tmpColor = new myColorObj(lstRainbow1[1].R, lstRainbow1[1].G,
                                                        lstRainbow1[1].B, iVal, Cal_For_DStrip1);
                                                }
                                            }

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    lstSceObj.Add(lstTriColor[1]);
                                                }
                                                else
                                                {
                                                    lstSceObj.Add(lstRainbow0[1]);
                                                }
                                            }
                                            else
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    lstSceObj.Add(lstTriColor[1]);
                                                }
                                                else
                                                {
                                                    lstSceObj.Add(lstRainbow1[1]);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }

                            case "2":
                                {
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    tmpColor = new myColorObj(lstTriColor[2].R, lstTriColor[2].G,
                                                        lstTriColor[2].B, iVal, Cal_For_DStrip0);
                                                }
                                                else
                                                {
                                                    tmpColor = new myColorObj(lstRainbow0[2].R, lstRainbow0[2].G,
                                                        lstRainbow0[2].B, iVal, Cal_For_DStrip0);
                                                }
                                            }
                                            else
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    tmpColor = new myColorObj(lstTriColor[2].R, lstTriColor[2].G,
                                                        lstTriColor[2].B, iVal, Cal_For_DStrip1);
                                                }
                                                else
                                                {
                                                    tmpColor = new myColorObj(lstRainbow1[2].R, lstRainbow1[2].G,
                                                        lstRainbow1[2].B, iVal, Cal_For_DStrip1);
                                                }
                                            }

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    lstSceObj.Add(lstTriColor[2]);
                                                }
                                                else
                                                {
                                                    lstSceObj.Add(lstRainbow0[2]);
                                                }
                                            }
                                            else
                                            {
                                                if (_LMode == LMode_8297.TriColor)
                                                {
                                                    lstSceObj.Add(lstTriColor[2]);
                                                }
                                                else
                                                {
                                                    lstSceObj.Add(lstRainbow1[2]);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }

                            case "3":
                                {
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(lstRainbow0[3].R, lstRainbow0[3].G, lstRainbow0[3].B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(lstRainbow1[3].R, lstRainbow1[3].G, lstRainbow1[3].B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                                lstSceObj.Add(lstRainbow0[3]);
                                            else
                                                lstSceObj.Add(lstRainbow1[3]);
                                        }
                                    }
                                    break;
                                }

                            case "4":
                                {
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(lstRainbow0[4].R, lstRainbow0[4].G, lstRainbow0[4].B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(lstRainbow1[4].R, lstRainbow1[4].G, lstRainbow1[4].B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                                lstSceObj.Add(lstRainbow0[4]);
                                            else
                                                lstSceObj.Add(lstRainbow1[4]);
                                        }
                                    }
                                    break;
                                }

                            case "5":
                                {
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(lstRainbow0[5].R, lstRainbow0[5].G, lstRainbow0[5].B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(lstRainbow1[5].R, lstRainbow1[5].G, lstRainbow1[5].B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                                lstSceObj.Add(lstRainbow0[5]);
                                            else
                                                lstSceObj.Add(lstRainbow1[5]);
                                        }
                                    }
                                    break;
                                }

                            case "6":
                                {
                                    if (bColorToMonoc == true)
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                            lstSceObj.Add(fgColor);
                                    }
                                    else
                                    {
                                        if (strSplit[1] != "-" && (strSplit[1][0] >= '0' && strSplit[1][0] <= '9'))
                                        {
                                            int iVal = (int)char.GetNumericValue(strSplit[1][0]);
                                            myColorObj tmpColor;

                                            if (_strip == LED_Strip.Strip_0)
                                                tmpColor = new myColorObj(lstRainbow0[6].R, lstRainbow0[6].G, lstRainbow0[6].B, iVal, Cal_For_DStrip0);
                                            else
                                                tmpColor = new myColorObj(lstRainbow1[6].R, lstRainbow1[6].G, lstRainbow1[6].B, iVal, Cal_For_DStrip1);

                                            lstSceObj.Add(tmpColor);
                                        }
                                        else
                                        {
                                            if (_strip == LED_Strip.Strip_0)
                                                lstSceObj.Add(lstRainbow0[6]);
                                            else
                                                lstSceObj.Add(lstRainbow1[6]);
                                        }
                                    }
                                    break;
                                }
                            #endregion

                            default:
                                break;
                        }
                    }
                    #endregion

                    // Three bytes per LED of the group, in the order GetArray returns them.
                    byte[] buf = new byte[lstSceObj.Count * 3];

                    #region --- Copy all group_led_count data into buf ---
                    // Direction 0 keeps the group in line order; any other value reverses it, so
                    // A, B, C is written as C, B, A.
                    if (iDirection == 0)
                    {
                        for (y = 0; (y < lstSceObj.Count); y++)
                        {
                            Array.Copy(lstSceObj[y].GetArray(), 0, buf, (y * 3), 3);
                        }
                    }
                    else
                    {
                        for (z = 0, y = (lstSceObj.Count - 1); y > -1; y--)
                        {
                            Array.Copy(lstSceObj[y].GetArray(), 0, buf, (z * 3), 3);
                            z++;
                        }
                    }
                    #endregion

                    // Each frame is a new full-strip array, so the frames in the list do not share
                    // storage.
                    byte[] data_buf = new byte[iMax_Data_Bytes];

                    z = 0;

                    #region --- out_times ---
                    // The group pattern is repeated out_times times; with 32 LEDs and width 10
                    // that is three 30-byte copies.
                    for (y = 0; y < out_times; y++)
                    {
                        Array.Copy(buf, 0, data_buf, z, buf.Length);
                        z += buf.Length;
                    }
                    #endregion

                    #region --- led_remainder ---
                    // The tail gets only the first led_remainder LEDs of the pattern; in that
                    // example, 6 bytes.
                    if (led_remainder != 0)
                        Array.Copy(buf, 0, data_buf, z, (led_remainder * 3));
                    #endregion

                    // Frames go to the list of the strip being set, which was emptied at the
                    // start.
                    if (_strip == LED_Strip.Strip_0)
                        lstDLedScene0.Add(data_buf);
                    else
                        lstDLedScene1.Add(data_buf);

                } // if (bFound == false) end...
            }

            return ret_val;
        }

        /// <summary>
        /// Maps code to LED count like GetLedCount, except that unknown codes, including 0 and -1,
        /// give 32.
        /// </summary>
        private UInt32 get_max_count(int Val)
        {
            switch (Val)
            {
                case 1: return (UInt32)64;
                case 2: return (UInt32)256;
                case 3: return (UInt32)512;
                case 4: return (UInt32)1024;
                default: return (UInt32)32;
            }
        }

        /// <summary>
        /// Inverse of get_max_count; counts with no code, such as 32 or 6, give 0.
        /// </summary>
        private byte get_max_count_setting(UInt32 led_count)
        {
            switch (led_count)
            {
                case 64: return (byte)1;
                case 256: return (byte)2;
                case 512: return (byte)3;
                case 1024: return (byte)4;
                default: return (byte)0;
            }
        }

        /// <summary>
        /// Replaces one nibble of the LED-count byte and sends command 0x34. The other nibble comes
        /// from Strip_Ctrl_Length0 in the info reply, not from the current counts. Example: strip 1
        /// with code 2 keeps the reply's low nibble and sets the high nibble to 2. The cached count
        /// for the chosen strip is updated before the write, whatever its result.
        /// </summary>
        private bool SetDLedOutputCount(int sel_strip, int iVal)
        {
            byte[] data_buf = new byte[64];
            byte setting = (byte)it8297_info.Strip_Ctrl_Length0;
            UInt32 uVal = 0;

            // iVal -1 and iVal 0 both give 32 through get_max_count's fallback.
            uVal = get_max_count(iVal);
            if(sel_strip == 0)
            {
                STRIP0_MAX_LED_COUNT = uVal;
                #region --- External ---
                setting &= 0xf0;
                setting |= (byte)iVal;
                #endregion
            }
            else
            {
                STRIP1_MAX_LED_COUNT = uVal;
                #region --- Internal ---
                setting &= 0x0f;
                setting |= (byte)(iVal << 4);
                #endregion
            }

            #region --- Committed to 8297 ---
            data_buf[0] = m_reportId;
            data_buf[1] = (byte)0x34;
            data_buf[2] = setting;

            if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength) != 1)
                return false;
            else
                return true;
            #endregion
        }

        /// <summary>
        /// Builds the whole LED-count byte (strip 0 in the low nibble, strip 1 in the high nibble)
        /// and sends command 0x34 only when a requested count differs from the cached one. -1 keeps
        /// a strip's current count, encoded from the cache. Example: (4, -1) with strip 1 at 256
        /// and strip 0 not already 1024 sends 4 | 2 &lt;&lt; 4 = 0x24. Returns true only after a
        /// write that returned 1, so a call that changes nothing returns false.
        /// </summary>
        private bool SetDLedOutputCount1(int strip0, int strip1)
        {
            byte[] data_buf = new byte[64];
            byte setting = 0;
            UInt32 uVal = 0;
            bool b_chang = false;
            int iRet = 0;

            if (strip0 == -1)
            {
                // A kept strip is re-encoded from its cached count; a count with no code, such as
                // 6, encodes as 0.
                setting |= (byte)get_max_count_setting(STRIP0_MAX_LED_COUNT);
            }
            else
            {
                uVal = get_max_count(strip0);
                if (uVal != STRIP0_MAX_LED_COUNT)
                {
                    STRIP0_MAX_LED_COUNT = uVal;

                    #region --- External ---
                    setting |= (byte)strip0;
                    #endregion
                    b_chang = true;
                }
            }

            if (strip1 == -1)
            {
                setting |= (byte)(get_max_count_setting(STRIP1_MAX_LED_COUNT) << 4);
            }
            else
            {
                uVal = get_max_count(strip1);
                if (uVal != STRIP1_MAX_LED_COUNT)
                {
                    STRIP1_MAX_LED_COUNT = uVal;

                    #region --- Internal ---
                    setting |= (byte)(strip1 << 4);
                    #endregion
                    b_chang = true;
                }
            }

            #region --- Committed to 8297 ---
            if(b_chang)
            {
                data_buf[0] = m_reportId;
                data_buf[1] = (byte)0x34;
                data_buf[2] = setting;
                iRet = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);
            }

            if (iRet != 1)
                return false;
            else
                return true;
            #endregion
        }

        /// <summary>
        /// Rebuilds the seven rainbow colours for one strip at the given brightness, with that
        /// strip's correction, in the order COLOR_RED through COLOR_PURPLE; scenario selectors 0..6
        /// index this list.
        /// </summary>
        private void InitRainbowColorData(LED_Strip _strip, int _brightness)
        {
            if (_strip == LED_Strip.Strip_0)
            {
                if (lstRainbow0.Count > 0) lstRainbow0.Clear();

                myColorObj color_0 = new myColorObj((byte)255, (byte)0, (byte)0, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_0);
                myColorObj color_1 = new myColorObj((byte)255, (byte)127, (byte)0, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_1);
                myColorObj color_2 = new myColorObj((byte)255, (byte)255, (byte)0, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_2);
                myColorObj color_3 = new myColorObj((byte)0, (byte)255, (byte)0, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_3);
                myColorObj color_4 = new myColorObj((byte)0, (byte)0, (byte)255, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_4);
                myColorObj color_5 = new myColorObj((byte)75, (byte)0, (byte)130, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_5);
                myColorObj color_6 = new myColorObj((byte)148, (byte)0, (byte)211, _brightness, Cal_For_DStrip0);
                lstRainbow0.Add(color_6);
            }
            else
            {
                if (lstRainbow1.Count > 0) lstRainbow1.Clear();

                myColorObj color_0 = new myColorObj((byte)255, (byte)0, (byte)0, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_0);
                myColorObj color_1 = new myColorObj((byte)255, (byte)127, (byte)0, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_1);
                myColorObj color_2 = new myColorObj((byte)255, (byte)255, (byte)0, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_2);
                myColorObj color_3 = new myColorObj((byte)0, (byte)255, (byte)0, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_3);
                myColorObj color_4 = new myColorObj((byte)0, (byte)0, (byte)255, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_4);
                myColorObj color_5 = new myColorObj((byte)75, (byte)0, (byte)130, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_5);
                myColorObj color_6 = new myColorObj((byte)148, (byte)0, (byte)211, _brightness, Cal_For_DStrip1);
                lstRainbow1.Add(color_6);
            }
        }

        /// <summary>
        /// Host-side flash loop for the beat modes. It drives the beat GPIO on for the first timing
        /// value and off for the second, repeats that iCount times, then sleeps for the rest of the
        /// cycle (the third value minus the first two). DFlashUseBeatMode pulses twice using the
        /// FlashTiming row, and FlashUseBeatMode pulses once using the DFlashTiming row. Example,
        /// DFlashUseBeatMode at sp_level 5: 100 on, 100 off, twice, then 1400 - 200 = 1200 ms. It
        /// runs until SetLedEffect aborts it.
        /// </summary>
        private void FlashThread(object obj)
        {
            int iCount = 1;
            int iTime1 = 0, iTime2 = 0, iTime3 = 0;
            int i = 0;
            LMode_8297 mode = (LMode_8297)obj;

            // Any other mode ends the thread immediately.
            if (mode != LMode_8297.FlashUseBeatMode && mode != LMode_8297.DFlashUseBeatMode) return;

            if (mode == LMode_8297.DFlashUseBeatMode)
            {
                iCount = 2;
                iTime1 = FlashTiming[sp_level, 0];
                iTime2 = FlashTiming[sp_level, 1];
                iTime3 = FlashTiming[sp_level, 2] - (FlashTiming[sp_level, 0] + FlashTiming[sp_level, 1]);
            }
            else
            {
                iTime1 = DFlashTiming[sp_level, 0];
                iTime2 = DFlashTiming[sp_level, 1];
                iTime3 = DFlashTiming[sp_level, 2] - (DFlashTiming[sp_level, 0] + DFlashTiming[sp_level, 1]);
            }

            while (true)
            {
                for (i = 0; i < iCount; i++)
                {
                    InvkSMBCtrl.BeatGpioCtrl(1);
                    Thread.Sleep(iTime1);
                    InvkSMBCtrl.BeatGpioCtrl(0);
                    Thread.Sleep(iTime2);
                }
                Thread.Sleep(iTime3);
            }
        }

        /// <summary>
        /// Saves the mode and frame delay that Apply later passes to Start_DLED_Effect.
        /// </summary>
        private void SetDStripParam(LED_Strip _strip, LMode_8297 _LMode, int iSp)
        {
            switch (_strip)
            {
                case LED_Strip.Strip_0:
                    paramStrip0 = new ModeParam(_strip, _LMode, iSp);
                    break;
                case LED_Strip.Strip_1:
                    paramStrip1 = new ModeParam(_strip, _LMode, iSp);
                    break;
            }
        }

        /// <summary>
        /// Prepares a strip effect without starting it. It builds corrected foreground and
        /// background colours (or the three tri-colours), marks the strip for digital mode, enables
        /// its control bit, stops frame threads, precomputes frames with Init_DLED_Effect and
        /// stores the ModeParam. The threads start on the next Apply. If init fails, the strip's
        /// mode flag is cleared so Apply will not start it, but the control bit stays enabled.
        /// </summary>
        private UInt32 Set_Digital_LED_Strip(LED_Strip strip, LMode_8297 mode, Color fgColor, Color bgColor,
            int Brightness, int Speed, int Direction)
        {
            #region --- Declare Variable ---
            UInt32 ret_val = 0;
            myColorObj fg_colorObj = null, bg_colorObj = null;

            switch (strip)
            {
                #region --- LED_Strip.Strip_0 ---
                case LED_Strip.Strip_0:
                    if (mode == LMode_8297.TriColor)
                    {
                        lstTriColor.Clear();
                        for (int i = 0; i < 3; i++)
                        {
                            Color tColor = UIntToColor(tri_color_data[i]);
                            lstTriColor.Add(new myColorObj(tColor.R, tColor.G, tColor.B,
                                Brightness, Cal_For_DStrip0));
                        }
                    }
                    else
                    {
                        fg_colorObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, Brightness, Cal_For_DStrip0);
                        bg_colorObj = new myColorObj(bgColor.R, bgColor.G, bgColor.B, Brightness, Cal_For_DStrip0);
                    }
                    // The flag is set before init so Apply will start the strip; it is cleared
                    // again below if init fails.
                    bSetDigitalMode_0 = true;
                    Enable_DLedStripCtrl(0, true);
                    break;
                #endregion

                #region --- LED_Strip.Strip_1 ---
                case LED_Strip.Strip_1:
                    if (mode == LMode_8297.TriColor)
                    {
                        lstTriColor.Clear();
                        for (int i = 0; i < 3; i++)
                        {
                            Color tColor = UIntToColor(tri_color_data[i]);
                            lstTriColor.Add(new myColorObj(tColor.R, tColor.G, tColor.B,
                                Brightness, Cal_For_DStrip1));
                        }
                    }
                    else
                    {
                        fg_colorObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, Brightness, Cal_For_DStrip1);
                        bg_colorObj = new myColorObj(bgColor.R, bgColor.G, bgColor.B, Brightness, Cal_For_DStrip1);
                    }
                    bSetDigitalMode_1 = true;
                    Enable_DLedStripCtrl(1, true);
                    break;
                #endregion

                default: return (UInt32)ERROR_INVALID_OPERATION;
            }
            #endregion

            // Stops both strips, not only this one; the other strip comes back on the next Apply
            // if its flag is still set.
            StopFrameThread();

            CurrentMode_IT8297 = mode;
            // iDirection is shared by both strips and is read during Init_DLED_Effect.
            iDirection = Direction;

            switch (mode)
            {
                case LMode_8297.SWave:
                case LMode_8297.StarSlide:
                case LMode_8297.SMeteor:
                case LMode_8297.Shaking:
                case LMode_8297.DoubleMeteor:
                case LMode_8297.ColorStack_Mono:
                case LMode_8297.ColorRain_Mono:
                case LMode_8297.DWave1:
                case LMode_8297.TriColor:
                    ret_val = Init_DLED_Effect(strip, mode, Brightness, fg_colorObj, bg_colorObj);
                    if (ret_val != 0)
                    {
                        if (strip == LED_Strip.Strip_0) bSetDigitalMode_0 = false;
                        else bSetDigitalMode_1 = false;
                        return ret_val;
                    }
                    // Speed is the table value chosen in SetLedEffect, so ModeParam.speed holds a
                    // delay, not a level.
                    SetDStripParam(strip, mode, Speed);
                    break;

                // These modes use the rainbow list, so it is rebuilt at the current brightness
                // before the frames are built.
                case LMode_8297.Recover:
                case LMode_8297.ColorStack:
                case LMode_8297.ColorRain:
                    InitRainbowColorData(strip, Brightness);
                    ret_val = Init_DLED_Effect(strip, mode, Brightness, fg_colorObj, bg_colorObj);
                    if (ret_val != 0)
                    {
                        if (strip == LED_Strip.Strip_0) bSetDigitalMode_0 = false;
                        else bSetDigitalMode_1 = false;
                        return ret_val;
                    }
                    SetDStripParam(strip, mode, Speed);
                    break;

                default: return (UInt32)ERROR_INVALID_OPERATION;
            }

            return ret_val;
        }

        /// <summary>
        /// Bit 0 stops strip 0's show and update threads and bit 1 stops strip 1's; the default 3
        /// stops both.
        /// </summary>
        private void StopFrameThread(int iStopBit = 3)
        {
            if ((iStopBit & 0x1) != 0)
            {
                if ((DStrip0_ShowFrameThd != null) && DStrip0_ShowFrameThd.IsAlive)
                {
                    DStrip0_ShowFrameThd.Abort();
                    DStrip0_ShowFrameThd = null;
                }

                if ((DStrip0_UpdateFrameThd != null) && DStrip0_UpdateFrameThd.IsAlive)
                {
                    DStrip0_UpdateFrameThd.Abort();
                    DStrip0_UpdateFrameThd = null;
                }
            }

            if ((iStopBit & 0x2) != 0)
            {
                if ((DStrip1_ShowFrameThd != null) && DStrip1_ShowFrameThd.IsAlive)
                {
                    DStrip1_ShowFrameThd.Abort();
                    DStrip1_ShowFrameThd = null;
                }

                if ((DStrip1_UpdateFrameThd != null) && DStrip1_UpdateFrameThd.IsAlive)
                {
                    DStrip1_UpdateFrameThd.Abort();
                    DStrip1_UpdateFrameThd = null;
                }
            }
        }

        /// <summary>
        /// The only guarded access to strip 0's display buffer, shared by the update thread (rw 1,
        /// write) and the show thread (rw 0, read), so the show thread never sends a half-written
        /// frame. The array being read or written must hold at least STRIP0_MAX_DATA_BYTES; only
        /// the array for the chosen direction is touched.
        /// </summary>
        private void access_display_buffer0(int rw, byte[] InData, ref byte[] OutData)
        {
            lock (display_buff_token0)
            {
                if (rw == 0)
                {
                    Array.Copy(strip0_display_buff, OutData, STRIP0_MAX_DATA_BYTES);
                }
                else
                {
                    Array.Copy(InData, strip0_display_buff, STRIP0_MAX_DATA_BYTES);
                }
            }
        }

        /// <summary>
        /// Same as access_display_buffer0, for strip 1's buffer and lock.
        /// </summary>
        private void access_display_buffer1(int rw, byte[] InData, ref byte[] OutData)
        {
            lock (display_buff_token1)
            {
                if (rw == 0)
                {
                    Array.Copy(strip1_display_buff, OutData, STRIP1_MAX_DATA_BYTES);
                }
                else
                {
                    Array.Copy(InData, strip1_display_buff, STRIP1_MAX_DATA_BYTES);
                }
            }
        }

        /// <summary>
        /// Streams one frame to strip 0 with command 0x58. Each packet carries a 16-bit
        /// little-endian byte offset, a length, and up to 57 data bytes starting at byte 5 (5 + 57
        /// = 62, within 64). The times1 full packets go first, then one packet with the iLed1
        /// remaining bytes, which is sent even when that count is 0. Example for 96 bytes: offset 0
        /// with length 57, then offset 57 with length 39.
        /// </summary>
        private void DStrip0_Out_LED(byte[] lBuf)
        {
            int start_addr = 0;
            int send_times = 0;
            byte[] data_buf = new byte[64];
            byte report_id = 0x58;

            for (send_times = 0; send_times < times1; send_times++)
            {
                Array.Clear(data_buf, 0, data_buf.Length);

                data_buf[0] = m_reportId;
                data_buf[1] = report_id;
                // The offset is split into low and high bytes; for example, 57 gives 0x39, 0x00,
                // and 3021 gives 0xCD, 0x0B.
                data_buf[2] = (byte)(start_addr & 0xff);
                data_buf[3] = (byte)(start_addr >> 8 & 0xff);
                data_buf[4] = (byte)57;

                // lBuf must hold at least times1 × 57 + iLed1 bytes.
                Array.Copy(lBuf, start_addr, data_buf, 5, 57);

                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);

                start_addr += 57;
            }

            Array.Clear(data_buf, 0, data_buf.Length);

            data_buf[0] = m_reportId;
            data_buf[1] = report_id;
            data_buf[2] = (byte)(start_addr & 0xff);
            data_buf[3] = (byte)(start_addr >> 8 & 0xff);
            data_buf[4] = (byte)iLed1;

            Array.Copy(lBuf, start_addr, data_buf, 5, iLed1);
            InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);
        }

        /// <summary>
        /// Same packet layout for strip 1, using command 0x59 and times2/iLed2.
        /// </summary>
        private void DStrip1_Out_LED(byte[] lBuf)
        {
            int start_addr = 0;
            int send_times = 0;
            byte[] data_buf = new byte[64];
            byte report_id = 0x59;

            for (send_times = 0; send_times < times2; send_times++)
            {
                Array.Clear(data_buf, 0, data_buf.Length);

                data_buf[0] = m_reportId;
                data_buf[1] = report_id;
                data_buf[2] = (byte)(start_addr & 0xff);
                data_buf[3] = (byte)(start_addr >> 8 & 0xff);
                data_buf[4] = (byte)57;

                Array.Copy(lBuf, start_addr, data_buf, 5, 57);

                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);

                start_addr += 57;
            }

            Array.Clear(data_buf, 0, data_buf.Length);

            data_buf[0] = m_reportId;
            data_buf[1] = report_id;
            data_buf[2] = (byte)(start_addr & 0xff);
            data_buf[3] = (byte)(start_addr >> 8 & 0xff);
            data_buf[4] = (byte)iLed2;

            Array.Copy(lBuf, start_addr, data_buf, 5, iLed2);
            InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, data_buf, (byte)uFeatureLength);
        }

        /// <summary>
        /// Regenerates the wave frame for a strip. The wave object's pattern is tiled count / 12
        /// times, the first (count mod 12) LEDs of it fill the tail, and the result is stored in
        /// the display buffer under its lock. Example: 32 LEDs give two full copies plus 8 LEDs (24
        /// bytes).
        /// </summary>
        private void CopyWaveData(int sel_strip)
        {
            int out_times = 0, iSp3_re = 0, total_time = 0, dest_len = 0;
            byte[] rands_tmp = new byte[4 + 4];
            byte[] tmpBuf;

            if (sel_strip == 0)
            {
                out_times = (int)(STRIP0_MAX_LED_COUNT / 12);
                iSp3_re = (int)(STRIP0_MAX_LED_COUNT % 12);
                tmpBuf = DStrip0_WavObj.GetWaveData1();

                dest_len = tmpBuf.Length;
                for (int i = 0; i < out_times; i++, total_time += dest_len)
                {
                    Array.Copy(tmpBuf, 0, strip0_wave_buff, total_time, dest_len);
                }

                Array.Copy(tmpBuf, 0, strip0_wave_buff, total_time, (iSp3_re * 3));
                // rands_tmp fills the OutData parameter, which a write does not touch.
                access_display_buffer0(1, strip0_wave_buff, ref rands_tmp);
            }
            else
            {
                out_times = (int)(STRIP1_MAX_LED_COUNT / 12);
                iSp3_re = (int)(STRIP1_MAX_LED_COUNT % 12);

                // Strip 1 uses GetWaveData on AX chips and on BX with this LED id, and
                // GetWaveData1 otherwise.
                if (chip_ver == ChipVer.AX || (chip_ver == ChipVer.BX && m_LedId == 0x120007F))
                    tmpBuf = DStrip1_WavObj.GetWaveData();
                else
                    tmpBuf = DStrip1_WavObj.GetWaveData1();

                dest_len = tmpBuf.Length;
                for (int i = 0; i < out_times; i++, total_time += dest_len)
                {
                    Array.Copy(tmpBuf, 0, strip1_wave_buff, total_time, dest_len);
                }

                Array.Copy(tmpBuf, 0, strip1_wave_buff, total_time, (iSp3_re * 3));
                access_display_buffer1(1, strip1_wave_buff, ref rands_tmp);
            }
        }

        /// <summary>
        /// Runs until aborted: every 20 ms it copies the display buffer under its lock and streams
        /// it to strip 0. The frame size is fixed from STRIP0_MAX_LED_COUNT when the thread starts.
        /// </summary>
        private void show_frame_thread0(object _obj)
        {
            #region --- Declare Variable ---
            UInt32 iMax_Count = STRIP0_MAX_LED_COUNT;
            ModeParam param = (ModeParam)_obj;
            byte[] randamp = new byte[4 + 4];
            byte[] ary = new byte[iMax_Count * 3];
            #endregion

            LogFile.wrLog("[msg_111]: show_frame_thread0 is called.", false);
            while (true)
            {
                access_display_buffer0(0, randamp, ref ary);
                DStrip0_Out_LED(ary);

                // A fixed 20 ms between sends whatever the effect speed; the update thread sets
                // how often the content changes.
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Produces frames for strip 0 until aborted. For SWave the wave is regenerated on every
        /// tick; other modes step through lstDLedScene0 and wrap back to the first frame. The tick
        /// is ModeParam.speed in ms, divided by 30 / wStep for the wave modes; a wStep of 0 ends
        /// the thread at once.
        /// </summary>
        private void udpate_frame_thread0(object _obj)
        {
            #region --- Declare Variable ---
            ModeParam param = (ModeParam)_obj;
            int rand_times = 0, re = 0;
            byte[] randamp = new byte[4 + 4];
            #endregion

            LogFile.wrLog("[msg_119]: udpate_frame_thread0 is called. ", false);

            if (param.mode == LMode_8297.SWave || param.mode == LMode_8297.DWave1)
            {
                if (DStrip0_WavObj.wStep == 0) return;

                int setupDelay = 30 / DStrip0_WavObj.wStep;

                // Example: wStep 3 gives setupDelay 10, so WaveTiming[5] = 100 becomes a 10 ms
                // tick.
                re = param.speed / setupDelay;
            }
            else
                re = param.speed;

            while (true)
            {
                if (param.mode == LMode_8297.SWave)
                {
                    CopyWaveData(0);
                }
                else
                {
                    // Writes the current frame into the display buffer; the index wraps to 0 after
                    // the last frame.
                    byte[] ary = lstDLedScene0[rand_times];
                    access_display_buffer0(1, ary, ref randamp);

                    if (rand_times < lstDLedScene0.Count - 1)
                        rand_times += 1;
                    else
                        rand_times = 0;
                }

                Thread.Sleep(re);
            }
        }

        /// <summary>
        /// Blanks strip 0 for direct control. It enables strip 0's control bit, sets the 1024-LED
        /// code, allocates and fills a 3072-byte black frame with strip 0's correction, recomputes
        /// the packet split (53 chunks plus 51 bytes) and sends the frame once. Any other strip
        /// number returns immediately.
        /// </summary>
        private void clear_dstrip_for_dc(int selStrip)
        {
            if (selStrip != 1) return;

            Enable_DLedStripCtrl(0, true);
            SetDLedOutputCount1(4, -1);
            // Sized from the count set just above: 1024 LEDs, so 3072 bytes.
            strip0_display_buff = new byte[(int)STRIP0_MAX_LED_COUNT * 3];
            FillColor(0, Color.Black);

            times1 = strip0_display_buff.Length / 57;
            iLed1 = strip0_display_buff.Length % 57;

            DStrip0_Out_LED(strip0_display_buff);
        }

        /// <summary>
        /// Same as show_frame_thread0, but for strip 1 and without the start log.
        /// </summary>
        private void show_frame_thread1(object _obj)
        {
            #region --- Declare Variable ---
            UInt32 iMax_Count = STRIP1_MAX_LED_COUNT;
            ModeParam param = (ModeParam)_obj;
            byte[] randamp = new byte[4 + 4];
            byte[] ary = new byte[iMax_Count * 3];
            #endregion

            while (true)
            {
                access_display_buffer1(0, randamp, ref ary);
                DStrip1_Out_LED(ary);

                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Same as the strip 0 update thread, except that both SWave and DWave1 regenerate the wave
        /// on every tick.
        /// </summary>
        private void udpate_frame_thread1(object _obj)
        {
            #region --- Declare Variable ---
            ModeParam param = (ModeParam)_obj;
            int rand_times = 0, re;
            byte[] randamp = new byte[4 + 4];
            #endregion

            if (param.mode == LMode_8297.SWave || param.mode == LMode_8297.DWave1)
            {
                if (DStrip1_WavObj.wStep == 0) return;

                int setupDelay = 30 / DStrip1_WavObj.wStep;

                re = param.speed / setupDelay;
            }
            else
                re = param.speed;

            while (true)
            {
                if (param.mode == LMode_8297.SWave || param.mode == LMode_8297.DWave1)
                {
                    CopyWaveData(1);
                }
                else
                {
                    byte[] ary = lstDLedScene1[rand_times];
                    access_display_buffer1(1, ary, ref randamp);

                    if (rand_times < lstDLedScene1.Count - 1)
                        rand_times += 1;
                    else
                        rand_times = 0;
                }

                Thread.Sleep(re);
            }
        }

        /// <summary>
        /// Splits a 32-bit value as 0xAARRGGBB. Example: 0x00ff8000 gives alpha 0, red 255, green
        /// 128, blue 0; the strip code reads only R, G and B.
        /// </summary>
        private Color UIntToColor(UInt32 _uColor)
        {
            byte Cb3 = (byte)(_uColor >> 24 & 0xff);
            byte Cb2 = (byte)(_uColor >> 16 & 0xff);
            byte Cb1 = (byte)(_uColor >> 8 & 0xff);
            byte Cb0 = (byte)(_uColor & 0xff);

            return Color.FromArgb(Cb3, Cb2, Cb1, Cb0);
        }

        /// <summary>
        /// Drives groups 0..3 as static colours taken from the wave object: groups 4..7 are cleared
        /// once, then each loop writes four group settings, applies all groups and pauses
        /// Time_Delay ms. It edits the shared setting_data in place, so after StopEffectThread a
        /// SetBrightness would resend the last of these group settings to group 0. Colours are
        /// written as full ARGB values.
        /// </summary>
        private void swave_mode1_thread(object _obj)
        {
            int i = 0;
            int Time_Delay = (int)_obj, ActiveDivis = 4;
            Color[] CArray = new Color[ActiveDivis];

            // Mode 1 at brightness 100 with no timing, the same static setting Run_Random writes.
            setting_data.Mode_Sel = 1;
            setting_data.MaxBrightness = 100;
            setting_data.wTime_base0 = 0;

            // Groups 4..7 are zeroed once, so only groups 0..3 show the cycling colours.
            ClearIT8297Parameter(ActiveDivis);

            while (true)
            {
                // Fills CArray with this tick's four colours.
                DStrip1_WavObj.GetColorArray(ActiveDivis, ref CArray);
                for (i = 0; i < ActiveDivis; i++)
                {
                    // Zone bit per group: 1, 2, 4, 8.
                    setting_data.Zone_Sel0 = (UInt32)Math.Pow(2.0, i);
                    setting_data.dwColor0 = (UInt32)CArray[i].ToArgb();
                    write_to_mcu(i);
                }

                Apply(-1);
                // Pause between updates, computed in Start_SWaveMode1.
                SpinWait.SpinUntil(() => { return false; }, Time_Delay);
            }
        }

        /// <summary>
        /// Writes one corrected colour into every LED slot of strip 0's display buffer; other strip
        /// numbers do nothing. The buffer must hold at least three bytes per LED of
        /// STRIP0_MAX_LED_COUNT.
        /// </summary>
        private void FillColor(int strip, Color _c)
        {
            if (strip == 0)
            {
                // Returns when the buffer is not yet sized for even one LED.
                if (strip0_display_buff.Length < 3) return;
                myColorObj tmpColorObj = new myColorObj(_c, Cal_For_DStrip0);
                int i = 0, start_idx = 0;

                while (i < STRIP0_MAX_LED_COUNT)
                {
                    Array.Copy(tmpColorObj.GetArray(), 0, strip0_display_buff, start_idx, 3);
                    i += 1;
                    start_idx += 3;
                }
            }
        }
        #endregion

        #region --- define enum. struct or class ---
        /// <summary>
        /// AX or BX, set from the chip id at connect. BX enables strip 1 direct control and a
        /// separate strip 1 calibration.
        /// </summary>
        public enum ChipVer { AX, BX };

        #endregion

        #region --- variable declare part ---
        internal const UInt32 ERROR_SUCCESS = 0;
        /// <summary>
        /// 0x10DD (4317) is the value of the Windows error code with the same name; the public
        /// status results here are either 0 or this value.
        /// </summary>
        internal const UInt32 ERROR_INVALID_OPERATION = 0x10DD;
        /// <summary>
        /// Base command byte for group settings: group n uses 0x20 + n (0x20..0x27).
        /// </summary>
        internal const Int32 GROUP_LED_COUT = 32;
        internal const Int32 MAX_OUT_LED = 17;

        private const UInt32 COLOR_RED = 0xff0000;
        private const UInt32 COLOR_ORANGE = 0xff7f00;
        private const UInt32 COLOR_YELLOW = 0xffff00;
        private const UInt32 COLOR_GREEN = 0x00ff00;
        /// <summary>
        /// Used in SetLedEffect as the all-eight-zones mask 0xff rather than as a colour.
        /// </summary>
        private const UInt32 COLOR_BLUE = 0x0000ff;
        private const UInt32 COLOR_INDIGO = 0x4b0082;
        private const UInt32 COLOR_PURPLE = 0x9400d3;
        #endregion

        #region --- variable for flash ---
        /// <summary>
        /// Maps brightness levels 0..9 to the value written to MaxBrightness; modes with fixed
        /// brightness write 100 directly.
        /// </summary>
        public static byte[] LedBrightness = { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        /// <summary>
        /// Speed-level tables: the row is the level 0..9, and values fall as the level rises. They
        /// are static defaults that LoadSpeedValFromXml overwrites in place and that every instance
        /// shares. Pulse rows are the three wTime_base values.
        /// </summary>
        public static int[,] PluseTiming = new int[10, 3]
        {
            { 1600, 1600, 200 },
            { 1400, 1400, 200 },
            { 1200, 1200, 200 },
            { 1000, 1000, 200 },
            {  900,  900, 200 },
            {  800,  800, 200 },
            {  700,  700, 200 },
            {  600,  600, 200 },
            {  500,  500, 200 },
            {  400,  400, 200 }
        };

        /// <summary>
        /// Flash and DFlash rows: FlashThread uses the first two values as on and off times and the
        /// third as the whole cycle.
        /// </summary>
        public static int[,] FlashTiming = new int[10, 3]
        {
            { 100, 100, 2400 },
            { 100, 100, 2200 },
            { 100, 100, 2000 },
            { 100, 100, 1800 },
            { 100, 100, 1600 },
            { 100, 100, 1400 },
            { 100, 100, 1200 },
            { 100, 100, 1000 },
            { 100, 100,  800 },
            { 100, 100,  600 }
        };

        public static int[,] DFlashTiming = new int[10, 3]
        {
            { 100, 100, 2600 },
            { 100, 100, 2400 },
            { 100, 100, 2200 },
            { 100, 100, 2000 },
            { 100, 100, 1800 },
            { 100, 100, 1600 },
            { 100, 100, 1400 },
            { 100, 100, 1200 },
            { 100, 100, 1000 },
            { 100, 100,  800 }
        };

        /// <summary>
        /// Cycle rows are two values, written as wTime_base0 and wTime_base1.
        /// </summary>
        public static int[,] CycleTiming = new int[10, 2]
        {
            { 2400, 2200 },
            { 1100,  900 },
            { 1000,  800 },
            {  900,  700 },
            {  800,  600 },
            {  700,  500 },
            {  600,  400 },
            {  500,  300 },
            {  400,  200 },
            {  300,  100 }
        };

        /// <summary>
        /// Per-level frame delays in ms for the strip modes, used as the update thread's sleep; the
        /// wave modes divide it first.
        /// </summary>
        public static int[] WaveTiming = new int[] { 300, 250, 205, 165, 130, 100, 75, 55, 40, 30 };
        public static int[] StarSlideTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] MeteorTiming = new int[] { 150, 130, 110, 90, 70, 50, 35, 20, 15, 10 };
        public static int[] ShakingTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ExplodeTiming = new int[] { 1800, 1600, 1400, 1200, 1000, 800, 700, 600, 500, 400 };
        public static int[] RecoverTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] DoubleMeteorTiming = new int[] { 150, 130, 110, 90, 70, 50, 35, 20, 15, 10 };
        public static int[] ColorStackTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ColorRainTiming = new int[] { 140, 125, 110, 95, 80, 70, 60, 50, 40, 30 };
        #endregion

        /// <summary>
        /// Set after a complete sp.xml load and never reset.
        /// </summary>
        public static bool bSpXmlLoaded2 = false;

        /// <summary>
        /// Static sp.xml path, set by the first constructor that runs.
        /// </summary>
        private static string spXml2 = "";

        /// <summary>
        /// Colour correction for each strip, filled from the info reply and refreshed by
        /// UpdateCorrectionValue; every myColorObj built for that strip receives it.
        /// </summary>
        public RGBCalibration Cal_For_DStrip0;
        public RGBCalibration Cal_For_DStrip1;

        /// <summary>
        /// HID identifiers passed with every device call; m_pid becomes 0x5702 for IT5702 parts.
        /// </summary>
        private ushort m_vid = 0x048D;
        private ushort m_pid = 0x8297;
        private ushort devUp = 0xff89;
        /// <summary>
        /// First byte of every command buffer.
        /// </summary>
        private byte m_reportId = 0xcc;
        private byte[] info_array = new byte[64];
        /// <summary>
        /// Scratch buffer shared by write_to_mcu, Beat_Enable, Run_Random and CalibrateShowColor,
        /// each of which clears it before use.
        /// </summary>
        private byte[] setting_buf = new byte[64];
        /// <summary>
        /// Committed and working calibration tables: four slots of four bytes at offsets 0, 4, 8
        /// and 12, each stored as B, G, R, pad. Division 5 uses offset 0, 6 uses 4, 4 uses 8 and 1
        /// uses 12.
        /// </summary>
        private byte[] cal_strip_default = new byte[16];
        private byte[] cal_strip = new byte[16];

        private int devHandle = -1;
        /// <summary>
        /// Mirror of the last strip-control byte sent with command 0x32: bit 0 is strip 0, bit 1 is
        /// strip 1.
        /// </summary>
        private byte strip_ctrl_bit;
        /// <summary>
        /// The show threads read the display buffers and the update threads write them, under the
        /// display_buff tokens; the wave buffers hold the tiled wave before it is copied in.
        /// </summary>
        private byte[] strip0_display_buff;
        private byte[] strip1_display_buff;
        private byte[] strip0_wave_buff;
        private byte[] strip1_wave_buff;
        /// <summary>
        /// Bytes per frame, three per LED, set by Init_DLED_Effect.
        /// </summary>
        private int STRIP0_MAX_DATA_BYTES = 0;
        private int STRIP1_MAX_DATA_BYTES = 0;
        /// <summary>
        /// Scenario tiling: whole pattern copies and leftover LEDs per frame.
        /// </summary>
        private int out_times;
        private int led_remainder;
        /// <summary>
        /// Packet split per strip: the number of full 57-byte packets and the bytes left for the
        /// last one.
        /// </summary>
        private int times1;
        private int iLed1;
        private int times2;
        private int iLed2;
        private int group_led_count;
        /// <summary>
        /// Current speed level, 0..9, also used as the fallback for out-of-range requests.
        /// </summary>
        private int sp_level = 5;
        /// <summary>
        /// 0 writes scenario groups in order; any other value reverses them.
        /// </summary>
        private int iDirection;
        /// <summary>
        /// Division being calibrated, set by SetCalibrationDivis.
        /// </summary>
        private int calibr_divis;
        private int strip0_speed_lv;
        private int strip1_speed_lv;
        /// <summary>
        /// LED counts per strip as last set through the count codes (or 6 for strip 1 on two
        /// boards); 0 until the info reply is parsed.
        /// </summary>
        private UInt32 STRIP0_MAX_LED_COUNT;
        private UInt32 STRIP1_MAX_LED_COUNT;
        /// <summary>
        /// Makes the first Enable_DLedStripCtrl call write unconditionally, so the device matches
        /// strip_ctrl_bit.
        /// </summary>
        private bool bFirstRun = true;

        private string current_path = "";
        /// <summary>
        /// Raw TriColor colours as given by AdvancedSetMode or AdvSetMode2, read as 0xAARRGGBB.
        /// </summary>
        private uint[] tri_color_data = new uint[3];

        /// <summary>
        /// Serialises SetLedEffect and SetLedEffectEx.
        /// </summary>
        private object lockObj3 = new object();
        /// <summary>
        /// Lock for each strip's display buffer.
        /// </summary>
        private object display_buff_token0 = new object();
        private object display_buff_token1 = new object();

        /// <summary>
        /// Precomputed frames per strip, one per scenario line, cycled by the update threads.
        /// </summary>
        private List<byte[]> lstDLedScene0 = new List<byte[]>();
        private List<byte[]> lstDLedScene1 = new List<byte[]>();
        /// <summary>
        /// Seven rainbow colours per strip plus the three tri-colours, rebuilt by
        /// InitRainbowColorData and Set_Digital_LED_Strip.
        /// </summary>
        private List<myColorObj> lstRainbow0 = new List<myColorObj>(7);
        private List<myColorObj> lstRainbow1 = new List<myColorObj>(7);
        private List<myColorObj> lstTriColor = new List<myColorObj>(3);

        /// <summary>
        /// Wave generators per strip; DStrip1_WavObj also feeds swave_mode1_thread.
        /// </summary>
        private WaveObject DStrip0_WavObj = new WaveObject();
        private WaveObject DStrip1_WavObj = new WaveObject();
        /// <summary>
        /// Direct-control helpers driven by the init, start, end and update methods.
        /// </summary>
        private DC_DLED dcStrip0 = new DC_DLED(LED_Strip.Strip_0);
        private DC_DLED dcStrip1 = new DC_DLED(LED_Strip.Strip_1);

        #region --- 8297 P.Fwd ---
        public int McuIndex { get; private set; }                   // Get the MCU index.
        /// <summary>
        /// 0 when connected; ERROR_INVALID_OPERATION makes the guarded methods return at once.
        /// </summary>
        public UInt32 uConnected { get; private set; }              // Get the connection status of MCU.
        public UInt32 uFwVer { get; private set; }                  // Get the firmware version.
        public UInt32 m_LedId { get; private set; }                 // Get the LED ID.
        /// <summary>
        /// Set by callers; Apply always resets it to false.
        /// </summary>
        public bool bClearParam { get; set; }
        public string ModelName { get; set; }
        public string ProductString { get; private set; }           // Get the product string.
        public MBIdentify MbId2 { get; private set; }
        public ChipVer chip_ver { get; private set; }

        /// <summary>
        /// Set by Init_DLED_Effect for the _Mono modes.
        /// </summary>
        private bool bColorToMonoc = false;
        /// <summary>
        /// When true, Apply restarts that strip's frame threads from paramStrip0 or paramStrip1.
        /// </summary>
        private bool bSetDigitalMode_0 = false;
        private bool bSetDigitalMode_1 = false;
        /// <summary>
        /// Report length passed with every write.
        /// </summary>
        private UInt16 uFeatureLength = 0;
        /// <summary>
        /// Chooses the product id and the info-parsing path; only the second constructor changes
        /// it.
        /// </summary>
        private McuType mcuType = McuType.IT8297;
        private LMode_8297 CurrentMode_IT8297;
        private IT8297_Info it8297_info;
        /// <summary>
        /// The last effect written; SetBrightness and SetSpeed edit it in place.
        /// </summary>
        private DataFormat_8297 setting_data;
        /// <summary>
        /// Source of the embedded scenario XML; set only after a successful connect.
        /// </summary>
        private Assembly _assembly;
        /// <summary>
        /// Worker threads; each is aborted before a replacement is created.
        /// </summary>
        private Thread FlashThd;
        private Thread DStrip0_ShowFrameThd, DStrip0_UpdateFrameThd;
        private Thread DStrip1_ShowFrameThd, DStrip1_UpdateFrameThd;
        private Thread SWaveMode1Thd;
        /// <summary>
        /// Strip mode and delay saved so that Apply can restart the frame threads.
        /// </summary>
        private ModeParam paramStrip0;
        private ModeParam paramStrip1;
        #endregion
    }
}
