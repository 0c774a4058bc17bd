/*
 * Turns lighting requests for graphics cards, keyboards and other peripherals into calls on the
 * native InvkGvLedApi layer, and reads device details back through it. Most methods first check
 * bInitSucc and return GV_LED_API_FAIL, or 1 for the uint wrappers, without touching the device.
 * Several methods fill a config field shared across the partial class, such as kcfg, ac700g_cfg or
 * curSetting, and a matching Apply method sends that same field later, so the Set call has to come
 * before its Apply. Native result codes are cast straight to GVLED_RESULT, and a few methods log
 * exceptions and report failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using LedLib2.LED_V4;
using System.Text;
using System.Threading;

namespace LedLib2.JalmeVik
{
    public partial class FenleRio
    {
        public GVLED_RESULT AdvancedM5Apply(int iDev)
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            // A freshly constructed config is sent as it is; nothing in this method fills it.
            GVLED_M5CFG m5Cfg = new GVLED_M5CFG();
            GB_LED_PERIPHERALS device;
            // Maps the caller's index to a device: 0 gives DEVICE_M_M4 and 1 gives DEVICE_M_M5.
            // Any other value fails before the native layer is called.
            switch (iDev)
            {
                case 0:
                    device = GB_LED_PERIPHERALS.DEVICE_M_M4;
                    break;
                case 1:
                    device = GB_LED_PERIPHERALS.DEVICE_M_M5;
                    break;
                default:
                    return GVLED_RESULT.GV_LED_API_FAIL;
            }
            return (GVLED_RESULT)InvkGvLedApi.GvM5LedApply((int)device, m5Cfg);
        }

        public GVLED_RESULT AdvancedATC800Apply()
        {
            if (!bInitSucc)
                return GVLED_RESULT.GV_LED_API_FAIL;
            // The AOR config goes out first, and fan types 7 and 9 skip it. The first call's code
            // is overwritten, so only the fan config call decides the returned result.
            int _result = 0;
            // ATC 800 AOR 如果偵測到，就算失敗也不 return, 要繼續執行下面的動作
            if (atc800_fan_config.nType != 7 && atc800_fan_config.nType != 9)
            {
                _result = InvkGvLedApi.GvATC800LedSet((int)GB_LED_PERIPHERALS.DEVICE_X_ATC800, atc800_aor_config);
            }

            _result = InvkGvLedApi.GvATC800LedSet((int)GB_LED_PERIPHERALS.DEVICE_X_ATC800, atc800_fan_config);
            return (GVLED_RESULT)_result;
        }
        public GVLED_RESULT AdvancedAIOApply()
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            // Sends the shared aio_config, which is filled elsewhere in the class, to the XTC700LC
            // device id.
            return (GVLED_RESULT)InvkGvLedApi.GvAIOLedSet((int)GB_LED_PERIPHERALS.DEVICE_X_XTC700LC, aio_config);
        }
        public GVLED_RESULT AdvancedAIOV2Apply()
        {
            // Starts at OK, so if none of the three capability flags is set, the method returns
            // success without sending anything.
            GVLED_RESULT _result = GVLED_RESULT.GV_LED_API_OK;
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            // The flags are checked in a fixed order and only the first one that is true is used,
            // so a standard 640AIO wins over the H and EX variants.
            if (bAIOV2_CanCtrl)
            {
                _result = (GVLED_RESULT)InvkGvLedApi.GvAIOV2LedSet((int)GB_LED_PERIPHERALS.DEVICE_X_640AIO, aio_config);
            }
            else if (bAIOV2H_CanCtrl)
            {
                _result = (GVLED_RESULT)InvkGvLedApi.GvAIOV2LedSet((int)GB_LED_PERIPHERALS.DEVICE_X_640AIO_H, aio_config);
                // The H variant gets the main config and then the AOR config. The code from the
                // first call is replaced, so only the AOR call's result is returned.
                _result = (GVLED_RESULT)InvkGvLedApi.GvAIOV2LedSet((int)GB_LED_PERIPHERALS.DEVICE_X_640AIO_H, aio_aor_config);
            }
            else if (bAIOV2EX_CanCtrl)
            {
                _result = (GVLED_RESULT)InvkGvLedApi.GvAIOV2LedSet((int)GB_LED_PERIPHERALS.DEVICE_X_360AIO_EX, aio_config);
            }
            return _result;
        }
        public GVLED_RESULT AdvancedP1200WApply()
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            // Only the device id is passed to the common apply call; no config structure goes with
            // it.
            return (GVLED_RESULT)InvkGvLedApi.GvCommLedApply((int)GB_LED_PERIPHERALS.DEVICE_X_P1200W);
        }
        public GVLED_RESULT Advanced208TIXEBApply()
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            // The set call's return code is ignored; only the apply call's code is returned.
            InvkGvLedApi.Gv208TIXEBLedSet((int)GB_LED_PERIPHERALS.DEVICE_X_208TIXEB, _208tixeb_config);
            // SpinUntil with a predicate that never turns true blocks the calling thread for the
            // whole 100 ms timeout before the apply call runs.
            SpinWait.SpinUntil(() => false, 100);
            int _result = InvkGvLedApi.Gv208TIXEBLedApply((int)GB_LED_PERIPHERALS.DEVICE_X_208TIXEB, _208tixeb_config);
            return (GVLED_RESULT)_result;
        }
        /// <summary>
        /// Fills the shared kcfg for the current KeyboardType and sends it with GvKKBLedSet;
        /// AdvancedKBApply must be called afterwards to apply it. lstCSData must hold at least one
        /// entry, because element 0 is always read after the switch; an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public GVLED_RESULT AdvancedSetKBMode(int iDivision, KB_K7_K9_Pattern mode, List<Color_Sceenes_class> lstCSData)
        {
            int _result = 0;
            int _index = 0;
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            // kcfg keeps values from earlier calls, so any field a case does not write, such as
            // nStartWay in the default case, carries over from the last mode that set it.
            kcfg.nType = (int)mode;

            switch (mode)
            {
                // Pulsing reads two entries, so the list needs at least two here. clrArray[0] is
                // written again further down with the masked first colour.
                case KB_K7_K9_Pattern.TYPE_PULSING:
                    kcfg.nCount = lstCSData[0].Color_Idx;
                    kcfg.clrArray[0] = (uint)lstCSData[0].Color;
                    kcfg.clrArray[1] = (uint)lstCSData[1].Color;
                    break;

                case KB_K7_K9_Pattern.TYPE_RIPPLE:
                    kcfg.nStartWay = (int)lstCSData[0].Scenes_type;
                    kcfg.nTimes = (int)lstCSData[0].Showtime;
                    kcfg.nWidht = (int)lstCSData[0].Color_Idx;
                    // The count comes from the list length, so clrArray must hold at least that
                    // many slots. Masking with 0xFFFFFF keeps only the low 24 bits, so 0xFF00FF00
                    // becomes 0x0000FF00.
                    kcfg.nCount = lstCSData.Count;
                    for (_index = 0; _index < kcfg.nCount; _index++)
                    {
                        kcfg.clrArray[_index] = (uint)lstCSData[_index].Color & 0xFFFFFF;
                    }
                    break;
                case KB_K7_K9_Pattern.TYPE_WAVE:
                    kcfg.nStartWay = (int)lstCSData[0].Scenes_type;
                    kcfg.nTimes = (int)lstCSData[0].Showtime;
                    // Wave always uses width 1, and the angle is taken from the first entry's
                    // Color_Idx rather than from a separate field.
                    kcfg.nWidht = 1;
                    kcfg.nAngle = (int)lstCSData[0].Color_Idx;
                    kcfg.nCount = lstCSData.Count;
                    for (_index = 0; _index < kcfg.nCount; _index++)
                    {
                        kcfg.clrArray[_index] = (uint)lstCSData[_index].Color & 0xFFFFFF;
                    }
                    break;
                default:
                    // Other modes use a single colour with no timing, width or angle.
                    kcfg.nCount = 1;
                    kcfg.nTimes = 0;
                    kcfg.nWidht = 0;
                    kcfg.nAngle = 0;
                    break;
            }

            // Brightness and speed are shifted up by one, so a Bri of 0 becomes 1 and a Bri of 4
            // becomes 5.
            kcfg.nBright = (int)lstCSData[0].Bri + 1;
            kcfg.nSpeed = (int)lstCSData[0].Speed + 1;
            kcfg.clrArray[0] = (uint)lstCSData[0].Color & 0xFFFFFF;

            // An iDivision of -1 selects one global colour for every key; any other value selects
            // a single key or zone.
            kcfg.nGlobalClr = (iDivision == -1 ? 1 : 0);
            if (kcfg.nGlobalClr == 0)
            {
                // A new 132-element array holds a single 1 at iDivision. Any index outside 0..131
                // (other than -1) throws here, and this method does not catch it. Array.Copy then
                // copies all 132 elements, so kcfg.iEachKeyArr must be at least that long. In
                // global mode the array is left as the previous call wrote it.
                int[] _iEachKeyArr = new int[132];
                _iEachKeyArr[iDivision] = 1;
                Array.Copy(_iEachKeyArr, kcfg.iEachKeyArr, _iEachKeyArr.Length);
            }

            _result = InvkGvLedApi.GvKKBLedSet((int)KeyboardType, kcfg);
            return (GVLED_RESULT)_result;
        }

        public GVLED_RESULT AdvancedKBApply()
        {
            // Sends kcfg exactly as the last AdvancedSetKBMode call left it.
            int _result = InvkGvLedApi.GvKKBLedApply((int)KeyboardType, kcfg);
            return (GVLED_RESULT)_result;
        }

        /// <summary>
        /// Fills the shared ac700g_cfg from the first list entry and sends it with GvAC700GLedSet;
        /// AdvancedAC700GApply applies it afterwards.
        /// </summary>
        public GVLED_RESULT AdvancedSetAC700GMode(AC700G_Pattern mode, List<Color_Sceenes_class> lstCSData)
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            ac700g_cfg.nType = (int)mode;
            ac700g_cfg.nSpeed = (int)lstCSData[0].Speed;
            // Brightness is scaled to steps of ten: a Bri of 0 gives 10 and a Bri of 9 gives 100.
            ac700g_cfg.nBright = ((int)lstCSData[0].Bri + 1) * 10;
            // Reset to 0 so that only colour shift reports a colour count; the other modes do not
            // use the array.
            ac700g_cfg.nClrIndex = 0;

            switch (mode)
            {
                case AC700G_Pattern.TYPE_AC700G_CONSISTENT:
                case AC700G_Pattern.TYPE_AC700G_PULSING:
                case AC700G_Pattern.TYPE_AC700G_FLASH:
                case AC700G_Pattern.TYPE_AC700G_DUAL_FLASH:
                case AC700G_Pattern.TYPE_AC700G_GRADIENT:
                    ac700g_cfg.lGlobalClr = (uint)lstCSData[0].Color;
                    break;
                case AC700G_Pattern.TYPE_AC700G_COLOR_SHIFT:
                    // Color_Idx here is the number of colours. With a value of 3, entries 0 to 2
                    // are copied into lClrArr, so the list must have at least that many items.
                    ac700g_cfg.nClrIndex = (int)lstCSData[0].Color_Idx;
                    for (int i = 0; i < ac700g_cfg.nClrIndex; i++)
                    {
                        ac700g_cfg.lClrArr[i] = (uint)lstCSData[i].Color;
                    }
                    break;
                case AC700G_Pattern.TYPE_AC700G_CYCLINGS:
                case AC700G_Pattern.TYPE_AC700G_3_WAVE:
                case AC700G_Pattern.TYPE_AC700G_7_WAVE:
                    // These modes write no colour fields, so lGlobalClr and lClrArr keep whatever
                    // an earlier call stored.
                    break;
                default:
                    // An unknown mode fails without calling the device, but nType, nSpeed and
                    // nBright have already been changed in the shared config.
                    return GVLED_RESULT.GV_LED_API_FAIL;
            }
            int _result = InvkGvLedApi.GvAC700GLedSet((int)GB_LED_PERIPHERALS.DEVICE_X_AC700G, ac700g_cfg);

            return (GVLED_RESULT)_result;
        }

        public GVLED_RESULT AdvancedAC700GApply()
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            int _result = InvkGvLedApi.GvAC700GLedApply((int)GB_LED_PERIPHERALS.DEVICE_X_AC700G, ac700g_cfg);
            return (GVLED_RESULT)_result;
        }

        public GVLED_RESULT DarkOff(GB_LED_PERIPHERALS pph)
        {
            GVLED_RESULT _result = GVLED_RESULT.GV_LED_API_OK;
            GVLED_VCFG_N20 csetVga = new GVLED_VCFG_N20();
            // Replaces the shared curSetting before the init check runs, so a later PphsApply
            // sends this dark setting.
            curSetting = new GVLED_CFG_V1(1, 0, 0, 0, 10, 0);

            //check user ctrl
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            if (bIsN20Vga)
            {
                // The N20 config is type 1 at full brightness with a global colour of 0, which is
                // black. When bIsN20Vga is false it is sent with its default field values.
                csetVga.nType = 1;
                csetVga.nBright = 100;
                csetVga.nGlobalClr = 1;
                csetVga.lGlobalClr = 0x0;
            }
            try
            {
                if (pph != GB_LED_PERIPHERALS.DEVICE_ALL)
                {
                    // The three N20 graphics card ids take the dedicated N20 call; every other
                    // single device gets the shared setting saved with sync turned off.
                    if (pph == GB_LED_PERIPHERALS.DEVICE_VGA_N20_BK || pph == GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_BK || pph == GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK)
                    {
                        _result = (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)pph, csetVga);
                    }
                    else
                    {
                        curSetting.nSync = 0;
                        _result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
                    }

                }
                else
                {
                    // Only DEVICE_ALL reaches this call, which uses GvLedSet rather than
                    // GvLedSave.
                    _result = (GVLED_RESULT)InvkGvLedApi.GvLedSet((int)pph, curSetting, 0);
                }
            }
            catch (Exception e)
            {
                LogFile.wrLog("[ex354]: DarkOff(), " + e.Message, true);
                _result = GVLED_RESULT.GV_LED_API_FAIL;
            }
            return _result;
        }
        /// <summary>
        /// Builds a local config, so the shared curSetting is not touched. The colour is cut to 24
        /// bits, so 0xFF123456 is stored as 0x123456.
        /// </summary>
        public GVLED_RESULT SetLDevState(GB_LED_PERIPHERALS pph, PERIPHERAL_LED_MODE mode, uint color, int sp, int bright)
        {
            GVLED_RESULT _result = GVLED_RESULT.GV_LED_API_OK;
            GVLED_CFG_V1 cur_setting = new GVLED_CFG_V1();

            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            try
            {
                cur_setting.nType = (int)mode;
                cur_setting.dwColor = color & 0xFFFFFF;
                cur_setting.nSpeed = sp;
                cur_setting.nMaxBright = bright;

                // Only the devices listed below are saved, with sync off; any other peripheral
                // fails without a native call.
                switch (pph)
                {
                    case GB_LED_PERIPHERALS.DEVICE_VGA:
                    case GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK:
                    case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN:
                    case GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE:
                    case GB_LED_PERIPHERALS.DEVICE_VGA_WO:
                    case GB_LED_PERIPHERALS.DEVICE_VGA_2:
                    case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_2:
                    case GB_LED_PERIPHERALS.DEVICE_K_XK700_104K:
                    case GB_LED_PERIPHERALS.DEVICE_K_K7_104K:
                    case GB_LED_PERIPHERALS.DEVICE_K_K9_104K:
                    case GB_LED_PERIPHERALS.DEVICE_M_XM300:
                    case GB_LED_PERIPHERALS.DEVICE_M_M3:
                    case GB_LED_PERIPHERALS.DEVICE_M_M5:
                    case GB_LED_PERIPHERALS.DEVICE_M_M2:
                    case GB_LED_PERIPHERALS.DEVICE_X_1070IXEB:
                    case GB_LED_PERIPHERALS.DEVICE_X_1080IXEB:
                    case GB_LED_PERIPHERALS.DEVICE_X_XTC700:
                    case GB_LED_PERIPHERALS.DEVICE_X_XC300W:
                    case GB_LED_PERIPHERALS.DEVICE_X_XC700W:
                    case GB_LED_PERIPHERALS.DEVICE_X_XH300:
                    case GB_LED_PERIPHERALS.DEVICE_X_H5:
                    case GB_LED_PERIPHERALS.DEVICE_X_AC300W:
                    case GB_LED_PERIPHERALS.DEVICE_X_ATC700:
                    case GB_LED_PERIPHERALS.DEVICE_X_P7:
                    case GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE:
                    case GB_LED_PERIPHERALS.DEVICE_X_ATC800:
                    case GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX:
                        cur_setting.nSync = 0;
                        _result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, cur_setting);
                        break;
                    default:
                        return GVLED_RESULT.GV_LED_API_FAIL;
                }

            }
            catch (Exception e)
            {
                LogFile.wrLog("[ex434]: SetLDevMode() Exception, " + e.Message, true);
                _result = GVLED_RESULT.GV_LED_API_FAIL;
            }
            return _result;
        }

        public GVLED_RESULT PphsApply()
        {
            //check user ctrl
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            // Sends the shared curSetting with a device id of -1, so it applies whatever DarkOff
            // or other code in the class last stored there.
            return (GVLED_RESULT)InvkGvLedApi.GvLedSet(-1, curSetting, 0);
        }

        public GVLED_RESULT call_gvatc800monitor(int _iOn, int _iRange, int _iLedCount)
        {
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            // The on flag, range and LED count are passed through to the ATC800 device unchanged.
            return (GVLED_RESULT)InvkGvLedApi.GvATC800Monitor((int)GB_LED_PERIPHERALS.DEVICE_X_ATC800, _iOn, _iRange, _iLedCount);
        }

        public uint call_GvLedGetVgaInfo(ref int _GpuTemp, ref int _GpuUsage, ref int _FanSpeed)
        {
            if (!bInitSucc)
            {
                // The uint wrappers below all report 1 when the library is not initialized and
                // leave their ref arguments unchanged; otherwise they return the native code.
                return 1;
            }
            return InvkGvLedApi.GvLedGetVgaInfo(ref _GpuTemp, ref _GpuUsage, ref _FanSpeed);
        }

        public uint call_GvLedGetVgaInfo2(int iInfoType, ref int iInfo)
        {
            if (!bInitSucc)
            {
                return 1;
            }
            return InvkGvLedApi.GvLedGetVgaInfo2(iInfoType, ref iInfo);
        }

        public uint call_GvLedGetVgaInfoCard2(ref int _GpuTemp, ref int _GpuUsage, ref int _FanSpeed)
        {
            if (!bInitSucc)
            {
                return 1;
            }
            return InvkGvLedApi.GvLedGetVgaInfoCard2(ref _GpuTemp, ref _GpuUsage, ref _FanSpeed);
        }

        public uint call_GvLedGetVgaInfo2Card2(int iInfoType, ref int iInfo)
        {
            if (!bInitSucc)
            {
                return 1;
            }
            return InvkGvLedApi.GvLedGetVgaInfo2Card2(iInfoType, ref iInfo);
        }

        public uint call_GvAIOPanelSet(int index, int mode, int sp, int bri, uint color1, uint color2)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAIOPanelSet(index, mode, sp, bri, color1, color2);
        }

        public uint call_GvAIOV2PanelSet(int index, int mode, uint color1, uint color2)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAIOV2PanelSet(index, mode, color1, color2);
        }

        public uint call_GvAIOV2LedFanCountGet(int index1, ref int iFanCount1)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAIOV2LedFanCountGet(index1, ref iFanCount1);
        }

        public uint call_GvAIOV2LedFanCountSet(int index1, int iFanCount1)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAIOV2LedFanCountSet(index1, iFanCount1);
        }

        public uint call_GvLedGetAIOModelName(byte[] modelName)
        {
            if (!bInitSucc) return 1;
            // The device id is fixed to XTC700LC here, while the V2 variant takes the peripheral
            // from the caller. The caller supplies the buffer that is filled.
            return InvkGvLedApi.GvLedGetAIOModelName((int)GB_LED_PERIPHERALS.DEVICE_X_XTC700LC, modelName);
        }

        public uint call_GvLedGetAIOV2ModelName(GB_LED_PERIPHERALS pphs, byte[] modelName)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvLedGetAIOV2ModelName((int)pphs, modelName);
        }

        public uint call_GvVGAN30GetPanelMode(int index, ref int cur_mode, ref int disp_item)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvVGAN30GetPanelMode(index, ref cur_mode, ref disp_item);
        }

        public uint call_GvAIOV2GetPanelMode(int index, ref int cur_mode, ref int disp_item)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAIOV2GetPanelMode(index, ref cur_mode, ref disp_item);
        }

        public uint call_GvAC700GCheckMBLed(ref int _iConnected)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAC700GCheckMBLed((int)GB_LED_PERIPHERALS.DEVICE_X_AC700G, ref _iConnected);
        }
        public uint call_GvAC700GSetLedSource(int _iSource)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAC700GSetLedSource((int)GB_LED_PERIPHERALS.DEVICE_X_AC700G, _iSource);
        }

        public uint call_GvAC700GGetLedSource(ref int _iSource)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvAC700GGetLedSource((int)GB_LED_PERIPHERALS.DEVICE_X_AC700G, ref _iSource);
        }

        public uint call_GvP1200WGetPanelMode(int index, ref int cur_mode)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvP1200WGetPanelMode(index, ref cur_mode);
        }
        public uint call_GvP1200WPanelSet(int index, int mode)
        {
            if (!bInitSucc) return 1;
            return InvkGvLedApi.GvP1200WPanelSet(index, mode);
        }

        /// <summary>
        /// Refreshes iDevCount and devList from the native layer, then updates the connection state
        /// from them. A failure is only logged, so callers get no signal that it failed.
        /// </summary>
        public void Rescan()
        {
            if (!bInitSucc)
            {
                return;
            }
            try
            {
                InvkGvLedApi.GvLedGetDevicies(ref iDevCount, devList);
                UpdateConnectionState();
            }
            catch (Exception e)
            {
                LogFile.wrLog("[ex685]: RescanPeripherals(), " + e.Message, true);
            }
        }

        public void inner_Test_N30_APIs()
        {
            // Sends a default-constructed N30 config to the inner graphics card id and applies it.
            // There is no init check, and both return codes are ignored.
            InvkGvLedApi.GvVGAN30LedSet((int)GB_LED_PERIPHERALS.DEVICE_INNER_VGA, new VCFG_N30_LED_CFG());

            InvkGvLedApi.GvVGAN30LedApply((int)GB_LED_PERIPHERALS.DEVICE_INNER_VGA);
        }

        /// <summary>
        /// Reads the model name of graphics card 1 to 4 into graphics_name, graphics_name2,
        /// graphics_name3 or graphics_name4; any other card number fails.
        /// </summary>
        private GVLED_RESULT GetGraphicsName(int select_card)
        {
            GVLED_RESULT _result = GVLED_RESULT.GV_LED_API_OK;
            // 128 bytes decoded as UTF-16 give at most 64 characters, and the trailing NUL padding
            // is trimmed afterwards.
            byte[] _modelName = new byte[128];

            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            try
            {

                switch (select_card)
                {
                    case 1:
                        _result = (GVLED_RESULT)InvkGvLedApi.GvLedGetVgaModelName(_modelName);
                        // A non-zero native code returns early, so the stored name keeps its
                        // previous value.
                        if ((int)_result != 0)
                        {
                            return _result;
                        }
                        graphics_name = Encoding.Unicode.GetString(_modelName);
                        graphics_name = graphics_name.TrimEnd('\0');
                        break;
                    case 2:
                        _result = (GVLED_RESULT)InvkGvLedApi.GvLedGetVgaModelNameCard2(_modelName);
                        if ((int)_result != 0)
                        {
                            return _result;
                        }
                        graphics_name2 = Encoding.Unicode.GetString(_modelName);
                        graphics_name2 = graphics_name2.TrimEnd('\0');
                        break;
                    case 3:
                        _result = (GVLED_RESULT)InvkGvLedApi.GvLedGetVgaModelNameCard3(_modelName);
                        if ((int)_result != 0)
                        {
                            return _result;
                        }
                        graphics_name3 = Encoding.Unicode.GetString(_modelName);
                        graphics_name3 = graphics_name3.TrimEnd('\0');
                        break;
                    case 4:
                        _result = (GVLED_RESULT)InvkGvLedApi.GvLedGetVgaModelNameCard4(_modelName);
                        if ((int)_result != 0)
                        {
                            return _result;
                        }
                        graphics_name4 = Encoding.Unicode.GetString(_modelName);
                        graphics_name4 = graphics_name4.TrimEnd('\0');
                        break;

                    default:
                        return GVLED_RESULT.GV_LED_API_FAIL;
                }
            }
            catch (Exception e)
            {
                // Unlike the other handlers, this log call passes false as its second argument.
                LogFile.wrLog("[ex0145]: GetGraphicsName(), " + e.Message, false);
                _result = GVLED_RESULT.GV_LED_API_FAIL;
            }
            return _result;

        }
    }
}
