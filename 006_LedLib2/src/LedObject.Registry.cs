/*
 * Part of LedObject that turns area pattern settings into per-controller LED modes, applies a
 * global LED speed across controllers and attached peripherals, and keeps settings in one registry
 * key under HKEY_LOCAL_MACHINE. GetRegVal, SetRegVal and SetRegStrValue are the shared accessors
 * for that key. SetLedSpeed, Set_IT8295_LedSpeed and the pin-header methods store their values
 * through these accessors. Pin-header calibration strings are read by ReadCalData, routed by
 * GetCalData, and parsed by FillPHData into PinHeader objects. Default pin headers are packed into
 * integers by GetDefPinHeader and unpacked again by LoadDefPinHeader. The device-change handlers
 * log the new connection state and then call AssignExtLedDev to rebuild the external device
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Media.Animation;
using System.Timers;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using System.Xml;
using LedLib2.CreativeLedDevice;
using Norrano.ULightingEffects.Devices;
using LedLib2.IT8295;
using LedLib2.TalmeLin;
using LedLib2.JalmeVik;
using LedLib2.GSKillLedDevice;
using LedLib2.CoolerMasterLedDevice;
using LedLib2.IT8297;
using LedLib2.LED_V4;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Security;

using GskLDevConntNotifydEventArgs = LedLib2.ZalleRaLedDevice.FenrotorLDevConntNotifydEventArgs;

namespace LedLib2
{
    public partial class LedObject
    {

        /// <summary>
        /// Each Area_class names one half of a controller: Area_index / 2 selects the MCU in
        /// lstMcu, and Area_index % 2 selects division 0 (wsD0, m_Scene_D0) or division 1 (wsD1,
        /// m_Scene_D1). For example, Area_index 5 gives MCU 2, division 1. Plain patterns clear the
        /// scene flag. Scenes set the flag and take the mode from the first scene argument.
        /// </summary>
        private void GetWillSetMode(List<Area_class> lstAreaClass)
        {
            foreach (Area_class ac in lstAreaClass)
            {
                int mcu_idx = ac.Area_index / 2;
                int ph_idx = ac.Area_index % 2;

                // Areas whose controller index is past the end of lstMcu are skipped, so callers
                // can pass more areas than there are connected controllers.
                if (mcu_idx >= this.lstMcu.Count)
                    continue;
                MCU mcu = lstMcu[mcu_idx];
                switch ((PatternType)ac.Pattern_info.Type)
                {
                    case PatternType.Off:
                        {
                            if (ph_idx == 0)
                            {
                                mcu.wsD0 = LedMode.DarkOff;
                                mcu.m_Scene_D0 = false;
                            }
                            else
                            {
                                mcu.wsD1 = LedMode.DarkOff;
                                mcu.m_Scene_D1 = false;
                            }

                        }
                        break;
                    case PatternType.Still:
                        {
                            if (ph_idx == 0)
                            {
                                mcu.wsD0 = LedMode.StillMode;
                                mcu.m_Scene_D0 = false;
                            }
                            else
                            {
                                mcu.wsD1 = LedMode.StillMode;
                                mcu.m_Scene_D1 = false;

                            }
                        }
                        break;
                    case PatternType.Breath:
                        {
                            if (ph_idx == 0)
                            {
                                mcu.wsD0 = LedMode.BreathMode;
                                mcu.m_Scene_D0 = false;
                            }
                            else
                            {
                                mcu.wsD1 = LedMode.BreathMode;
                                mcu.m_Scene_D1 = false;
                            }

                        }
                        break;
                    case PatternType.Flash:
                        {
                            if (ph_idx == 0)
                            {
                                mcu.wsD0 = LedMode.FlashMode;
                                mcu.m_Scene_D0 = false;
                            }
                            else
                            {
                                mcu.wsD1 = LedMode.FlashMode;
                                mcu.m_Scene_D1 = false;
                            }
                        }
                        break;
                    case PatternType.MixColor:
                        {
                            if (ph_idx == 0)
                            {
                                mcu.wsD0 = LedMode.AutoMode;
                                mcu.m_Scene_D0 = false;
                            }
                            else
                            {
                                mcu.wsD1 = LedMode.AutoMode;
                                mcu.m_Scene_D1 = false;
                            }
                        }
                        break;
                    case PatternType.Scenes:
                        {
                            // A Scenes pattern with no arguments is skipped before any field
                            // changes, so the area keeps its previous mode.
                            if (ac.Pattern_info.But_Args.Count < 1)
                                continue;
                            if (ph_idx == 0)
                            {
                                mcu.m_Scene_D0 = true;
                            }
                            else
                            {
                                mcu.m_Scene_D1 = true;
                            }
                            // Only the first scene argument decides the mode. Any argument after
                            // index 0 has no effect here.
                            switch((SceneType) ac.Pattern_info.But_Args[0].Scenes_type)
                            {
                                case SceneType.Off:
                                    if (ph_idx == 0)
                                    {
                                        mcu.wsD0 = LedMode.DarkOff;
                                    }
                                    else
                                    {
                                        mcu.wsD1 = LedMode.DarkOff;
                                    }
                                    break;
                                case SceneType.Still:
                                    if (ph_idx == 0)
                                    {
                                        mcu.wsD0 = LedMode.StillMode;
                                    }
                                    else
                                    {
                                        mcu.wsD1 = LedMode.StillMode;
                                    }
                                    break;
                                case SceneType.Breath:
                                    if (ph_idx == 0)
                                    {
                                        mcu.wsD0 = LedMode.BreathMode;
                                    }
                                    else
                                    {
                                        mcu.wsD1 = LedMode.BreathMode;
                                    }
                                    break;
                                case SceneType.Flash:
                                    if (ph_idx == 0)
                                    {
                                        mcu.wsD0 = LedMode.FlashMode;
                                    }
                                    else
                                    {
                                        mcu.wsD1 = LedMode.FlashMode;
                                    }
                                    break;
                                default:
                                    // Inside the switch, continue moves on to the next area, so
                                    // unlisted scene types skip the write-back below. The scene
                                    // flag has already been set to true at that point.
                                    continue;

                            }

                        }
                        break;
                    default:
                        continue;
                }
                // The changed entry is stored back into its list slot. Every continue above skips
                // this store for its area.
                this.lstMcu[mcu_idx] = mcu;
            }
        }
        /// <summary>
        /// Encodes a signed value as a tag plus a magnitude: 0 becomes (0, 0), a positive value
        /// gets tag 1, and a negative value gets tag 2. For example, -30 becomes (2, 30) and 45
        /// becomes (1, 45). Math.Abs throws OverflowException for int.MinValue.
        /// </summary>
        private ColorData GetColorData(int _dc)
        {
            if (_dc == 0)
                return new ColorData(0, 0);

            if (_dc > 0)
                return new ColorData(1, (uint)System.Math.Abs(_dc));
            else
                return new ColorData(2, (uint)System.Math.Abs(_dc));
        }
        /// <summary>
        /// The state restore runs only when there are exactly five controllers, and then only on
        /// the fifth one (index 4).
        /// </summary>
        private void ChkWLedState()
        {
            if(this.NumOfMcu == 5)
            {
                this.lstMcu[4].RestoreWLedState();
            }
        }

        /// <summary>
        /// Changes the global LED speed. Preconditions are bUseIT7236 true, LedFuncType of 5 or
        /// more, and a known speed; otherwise the method returns ERROR_INVALID_OPERATION without
        /// touching hardware. Fast, Normal and Slow select index 0, 1 and 2 of the shared
        /// MCU.BreathSpeed and MCU.FlashSpeed tables. They also store 0, 1 or 2 as the LSpeed
        /// registry value. The method returns 0 on success.
        /// </summary>
        private uint SetLedSpeed(LED_SPEED sp)
        {
            uint Status = 0;
            int i = 0;

            if (bUseIT7236 == false)
            {
                Status = ERROR_INVALID_OPERATION;
                return Status;
            }

            if (LedFuncType < 5)
                return ERROR_INVALID_OPERATION;
            if (sp == LED_SPEED.Unknown)
                return ERROR_INVALID_OPERATION;

            // The sync timer is stopped and the LEDs turned off before new timings are written.
            // Nothing in this method starts the timer again.
            if (this.SyncTimer.Enabled)
                this.SyncTimer.Stop();
            this.TurnOffAll();
            // Waits one second after turning everything off and before the controller registers
            // are reprogrammed.
            System.Threading.Thread.Sleep(1000);
            switch(sp)
            {
                case LED_SPEED.Fast:
                    {

                        SetRegVal("LSpeed", 0);
                        MCU.m_LedSpeed = LED_SPEED.Fast;
                        for (i = 0; i<lstMcu.Count; i++)
                        {

                            // DTR slot 0 takes the breath timing and slot 1 takes the flash
                            // timing. A table entry of zero means no value, so that slot keeps
                            // whatever the controller already holds.
                            if (MCU.BreathSpeed[0] != 0)
                            {
                                lstMcu[i].SetMcuDTRValue(0, MCU.BreathSpeed[0]);
                            }
                            if (MCU.FlashSpeed[0] != 0)
                            {
                                lstMcu[i].SetMcuDTRValue(1, MCU.FlashSpeed[0]);
                            }
                        }
                        if(gb_led_periphs != null)
                        {
                            // Peripherals get speed 9 for Fast, 5 for Normal and 1 for Slow, on
                            // their own scale, which is separate from the MCU timing tables.
                            gb_led_periphs.SetPeriphsSpeed(GB_LED_PERIPHERALS.DEVICE_ALL, 9);
                        }
                        if(bSyncRAM == true && ram_led_obj != null)
                        {
                            // The -1 arguments leave the other effect fields alone and change only
                            // the speed argument. Slow sends 0 here rather than the 1 that
                            // peripherals get.
                            ram_led_obj.SetLEDEffect(-1, -1, -1, 9, -1, false);
                        }
                    }
                    break;
                case LED_SPEED.Normal:
                    {

                        SetRegVal("LSpeed", 1);
                        MCU.m_LedSpeed = LED_SPEED.Normal;
                        for (i = 0; i < lstMcu.Count; i++)
                        {
                            if (MCU.BreathSpeed[1] != 0)
                            {
                                lstMcu[i].SetMcuDTRValue(0, MCU.BreathSpeed[1]);
                            }
                            if(MCU.FlashSpeed[1] != 0)
                            {
                                lstMcu[i].SetMcuDTRValue(1, MCU.FlashSpeed[1]);
                            }
                        }
                        if (gb_led_periphs != null)
                        {
                            gb_led_periphs.SetPeriphsSpeed(GB_LED_PERIPHERALS.DEVICE_ALL, 5);
                        }
                        if (bSyncRAM == true && ram_led_obj != null)
                        {
                            ram_led_obj.SetLEDEffect(-1, -1, -1, 5, -1, false);
                        }
                    }
                    break;
                case LED_SPEED.Slow:
                    {

                        SetRegVal("LSpeed", 2);
                        MCU.m_LedSpeed = LED_SPEED.Slow;
                        for (i = 0; i < lstMcu.Count; i++)
                        {
                            if(MCU.BreathSpeed[2] != 0)
                            {
                                lstMcu[i].SetMcuDTRValue(0, MCU.BreathSpeed[2]);
                            }
                            if (MCU.FlashSpeed[2] != 0)
                            {
                                lstMcu[i].SetMcuDTRValue(1, MCU.FlashSpeed[2]);
                            }
                        }
                        if (gb_led_periphs != null)
                        {
                            gb_led_periphs.SetPeriphsSpeed(GB_LED_PERIPHERALS.DEVICE_ALL, 1);
                        }
                        if (bSyncRAM == true && ram_led_obj != null)
                        {
                            ram_led_obj.SetLEDEffect(-1, -1, -1, 0, -1, false);
                        }
                    }
                    break;
            }
            // Each controller gets its pattern-change step first, and only after that are the
            // settings reloaded on every controller. The two loops are kept separate so that all
            // pattern changes finish before any reload starts.
            for (i = 0; i < lstMcu.Count; i++)
            {
                lstMcu[i].Set_Mcu_PatternChange();
            }
            for (i = 0; i < lstMcu.Count; i++)
            {
                lstMcu[i].ReloadSetting();
            }
            
            System.Threading.Thread.Sleep(200);
            // Playback starts through lstMcu[0] after a 200 ms pause, so this method needs at
            // least one controller in the list.
            lstMcu[0].AllStart();
            ChkWLedState();
            return Status;
        }
        /// <summary>
        /// Applies the it8295_sp field, which must be between 0 and 9, to the RAM effect, the
        /// peripherals and mcu8295. It needs bUseIT8295 true and LedFuncType of 1 or more, and
        /// returns ERROR_INVALID_OPERATION otherwise.
        /// </summary>
        private uint Set_IT8295_LedSpeed()
        {
            uint Status = 0;

            if(bUseIT8295 == false)
            {

                Status = ERROR_INVALID_OPERATION;
                return Status;
            }

            LogFile.wrLog("[msg_7418]: Set_IT8295_LedSpeed() is called.");

            if (LedFuncType < 1)
                return ERROR_INVALID_OPERATION;
            if (it8295_sp < 0 || it8295_sp > 9)
                return ERROR_INVALID_OPERATION;
            if(bSyncRAM == true && ram_led_obj != null)
            {
                ram_led_obj.SetLEDEffect(-1, -1, -1, it8295_sp, -1, false);
            }
            // Test Speed
            object tmp_val = new object();
            // GetRegVal yields 0 when the TestSpeed value or the key is missing. A value that
            // cannot be converted is logged and also leaves iTestSp at 0.
            GetRegVal("TestSpeed", ref tmp_val);
            int iTestSp = 0;
            try
            {
                iTestSp = Convert.ToInt32(tmp_val);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex698]: Set_IT8295_LedSpeed(), " + ex.Message, true);
            }
            
            if(iTestSp != 0)
            {
                // A nonzero TestSpeed makes LEDTiming reload the "IT8295" speed values from XML
                // before the peripherals are updated.
                LEDTiming.LoadSpeedValFromXml("IT8295", true);
            }

            if(gb_led_periphs != null)
            {
                gb_led_periphs.SetPeriphsSpeed(GB_LED_PERIPHERALS.DEVICE_ALL, it8295_sp);
            }
            mcu8295.LSpeed = it8295_sp;

            return Status;
        }

        /// <summary>
        /// Does nothing unless the device object exists and syncing of those LED devices is
        /// enabled.
        /// </summary>
        private void TurnOfAllGLedDev()
        {
            if (gb_ldev_obj == null)
                return;
            if (this.bSyncGBLedDevs == false)
                return;
            gb_ldev_obj.DarkOffAll();
        }
        /// <summary>
        /// The connection state is logged as eight hex digits, so state 5 is written as 0x00000005.
        /// The handler then rebuilds the external device assignment.
        /// </summary>
        private void GbLDevChanged(object sender, GbLDevConntNotifydEventArgs e)
        {
            int upCount = (int)e.conntState;
            LogFile.wrLog("GbLDevChanged() is called(), devState = 0x" + upCount.ToString("X8"), true);

            this.AssignExtLedDev();
        }
        /// <summary>
        /// After the assignment is rebuilt, a scan notification is raised with bScanDone set to
        /// true, so subscribers learn that the peripheral scan is complete.
        /// </summary>
        private void GbLPphsChanged(object sender, GbLPeriphsConntNotifydEventArgs e)
        {
            int devId = e.iDevId;

            this.AssignExtLedDev();
            LogFile.wrLog("[msg_447]: GbLPphsChanged(), GB Peripherals device changed.");
            // For Unified SDK notification.
            ScanPeripheralEventArgs args = new ScanPeripheralEventArgs();
            args.bScanDone = true;
            OnScanPeripheralNotify(args);
        }
        /// <summary>
        /// Logs GConntState in the same eight-digit hex form as the other handlers, then calls
        /// AssignExtLedDev.
        /// </summary>
        private void GskLDevChanged(object sender, GskLDevConntNotifydEventArgs e)
        {
            int upCount = (int)e.GConntState;
            LogFile.wrLog("GskLDevChanged() is called(), GConntState = 0x" + upCount.ToString("X8"), true);

            this.AssignExtLedDev();
        }
        /// <summary>
        /// Same pattern as GbLDevChanged, but for the CmLDevConntNotifydEventArgs connection event.
        /// </summary>
        private void CmLDevChanged(object sender, CmLDevConntNotifydEventArgs e)
        {
            int upCount = (int)e.conntState;
            LogFile.wrLog("CmLDevChanged() is called(), devState = 0x" + upCount.ToString("X8"), true);

            this.AssignExtLedDev();
        }
        /// <summary>
        /// Same pattern as GbLDevChanged, but for the CrLDevConntNotifydEventArgs connection event.
        /// </summary>
        private void CrLDevChanged(object sender, CrLDevConntNotifydEventArgs e)
        {
            int upCount = (int)e.conntState;
            LogFile.wrLog("CrLDevChanged() is called(), devState = 0x" + upCount.ToString("X8"), true);

            this.AssignExtLedDev();
        }

        /// <summary>
        /// Always returns 0 and leaves lstAc unchanged.
        /// </summary>
        private uint LoadAdvData(ref List<Area_class> lstAc)
        {
            int iRet = 0;

            XmlDocument doc = new XmlDocument();
            return (uint)iRet;
        }
        /// <summary>
        /// Maps an ExtLedDev value to the matching GB_LED_Device. Any value not listed returns
        /// Unknown_Device, so callers must check for it.
        /// </summary>
        private GB_LED_Device TransfToGbLDev(ExtLedDev lDev)
        {
            GB_LED_Device resDev = GB_LED_Device.Unknown_Device;
            switch(lDev)
            {
                case ExtLedDev.CpuCooler_XTC700:
                    resDev = GB_LED_Device.XTC700_CpuCooler;
                    break;
                case ExtLedDev.CpuCooler_ATC700:
                    resDev = GB_LED_Device.ATC700_CpuCooler;
                    break;
                case ExtLedDev.Case_AC300W:
                    resDev = GB_LED_Device.AC300W_Case;
                    break;
                case ExtLedDev.Case_XC300W:
                    resDev = GB_LED_Device.XC300W_Case;
                    break;
                case ExtLedDev.Case_XC700W:
                    resDev = GB_LED_Device.XC700W_Case;
                    break;
                case ExtLedDev.Keyboard_XK700:
                    resDev = GB_LED_Device.XK700_Keyboard;
                    break;
                case ExtLedDev.Keyboard_SELTEVIA_K7:
                    resDev = GB_LED_Device.SELTEVIA_K7_Keyboard;
                    break;
                case ExtLedDev.Keyboard_SELTEVIA_K9:
                    resDev = GB_LED_Device.SELTEVIA_K9_Keyboard;
                    break;
                case ExtLedDev.Mouse_XM300:
                    resDev = GB_LED_Device.XM300_Mouse;
                    break;
                case ExtLedDev.Headphone_XH300:
                    resDev = GB_LED_Device.XH300_Headphone;
                    break;
                case ExtLedDev.Headphone_SELTEVIA_H5:
                    resDev = GB_LED_Device.SELTEVIA_H5_Headphone;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M2:
                    resDev = GB_LED_Device.SELTEVIA_M2_Mouse;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M3:
                    resDev = GB_LED_Device.SELTEVIA_M3_Mouse;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M5:
                    resDev = GB_LED_Device.SELTEVIA_M5_Mouse;
                    break;
                case ExtLedDev.LedPad_P7:
                    resDev = GB_LED_Device.LED_PAD_P7;
                    break;

            }
            return resDev;
        }

        /// <summary>
        /// Maps an ExtLedDev value to its GB_LED_PERIPHERALS entry. Any value not listed returns
        /// DEVICE_UNKNOWN.
        /// </summary>
        private GB_LED_PERIPHERALS TransfToGbPphDev(ExtLedDev lDev)
        {
            GB_LED_PERIPHERALS resDev = GB_LED_PERIPHERALS.DEVICE_UNKNOWN;

            switch(lDev)
            {
                case ExtLedDev.GB_P1200W:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_P1200W;
                    break;
                case ExtLedDev.GB_VGACard:
                case ExtLedDev.GB_VGACard2Fan:
                case ExtLedDev.GB_VGACard_WO:
                    // The graphics card cases do not use a fixed value. They return the type that
                    // gb_led_periphs currently reports, so gb_led_periphs must be non-null before
                    // these values are passed in.
                    resDev = gb_led_periphs.GraphicsType;
                    break;
                case ExtLedDev.GB_VGACard_2:
                case ExtLedDev.GB_VGACard2Fan_2:
                    resDev = gb_led_periphs.Graphics2Type;
                    break;
                case ExtLedDev.CpuCooler_XTC700:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_XTC700;
                    break;
                case ExtLedDev.CpuCooler_ATC700:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_ATC700;
                    break;
                case ExtLedDev.Case_AC300W:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_AC300W;
                    break;
                case ExtLedDev.Case_XC300W:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_XC300W;
                    break;
                case ExtLedDev.Case_XC700W:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_XC700W;
                    break;
                case ExtLedDev.Keyboard_XK700:
                     resDev = GB_LED_PERIPHERALS.DEVICE_K_XK700_104K;
                     break;
                case ExtLedDev.Keyboard_SELTEVIA_K7:
                    resDev = GB_LED_PERIPHERALS.DEVICE_K_K7_104K;
                    break;
                case ExtLedDev.Keyboard_SELTEVIA_K9:
                     resDev = GB_LED_PERIPHERALS.DEVICE_K_K9_104K;
                     break;
                case ExtLedDev.Mouse_XM300:
                    resDev = GB_LED_PERIPHERALS.DEVICE_M_XM300;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M2:
                    resDev = GB_LED_PERIPHERALS.DEVICE_M_M2;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M3:
                    resDev = GB_LED_PERIPHERALS.DEVICE_M_M3;
                    break;
                case ExtLedDev.Headphone_XH300:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_XH300;
                    break;
                case ExtLedDev.Headphone_SELTEVIA_H5:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_H5;
                    break;
                case ExtLedDev.GB_1070IXEB:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_1070IXEB;
                    break;
                case ExtLedDev.GB_1080IXEB:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_1080IXEB;
                    break;
                case ExtLedDev.GB_GamingBox:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX;
                    break;
                case ExtLedDev.LedPad_P7:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_P7;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M5:
                    resDev = GB_LED_PERIPHERALS.DEVICE_M_M5;
                    break;
                case ExtLedDev.Mouse_SELTEVIA_M4:
                    resDev = GB_LED_PERIPHERALS.DEVICE_M_M4;
                    break;
                case ExtLedDev.Case_AC300LITE:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE;
                    break;
                case ExtLedDev.CpuCooler_ATC800:
                    resDev = GB_LED_PERIPHERALS.DEVICE_X_ATC800;
                    break;
                case ExtLedDev.VGA_NVLINK:
                    resDev = GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK;
                    break;
                case ExtLedDev.VGA_SLI_BRIDGE:
                    resDev = GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE;
                    break;
            }
            return resDev;
        }

#region RegistryFunctions
        /// <summary>
        /// Returns the folder part of the Path value in the service's registry key, with the
        /// trailing backslash kept. For example, C:\A\B\svc.exe becomes C:\A\B\. It returns an
        /// empty string when the key is missing, when Path is empty or has no backslash, or when
        /// opening the key throws.
        /// </summary>
        private string GetETServiceInatallPath()
        {
            RegistryKey RegStatus = Registry.LocalMachine;
            string folder = "";
            string keyPath = "SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\EasyTuneEngineService";
            object val = new object();
            try
            {
                // The key is opened writable, which needs write access to HKEY_LOCAL_MACHINE.
                // Without that access the call throws, and the catch below logs it and leaves
                // folder empty.
                RegStatus = RegStatus.OpenSubKey(keyPath, true);
                if (RegStatus == null)
                {
                    LogFile.wrLog("[msg_334]: EasyTuneEngineService is not install");
                }
                else
                {
                    // A missing Path value defaults to the empty string, and LastIndexOf then
                    // returns -1.
                    string allPath = RegStatus.GetValue("Path", "").ToString();
                    int index = allPath.LastIndexOf('\\');
                    if(index != -1)
                    {
                        // Uses index + 1 so the result ends with a backslash, ready for a file
                        // name to be appended.
                        folder = allPath.Substring(0, index+1);
                    }

                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex336]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                if (RegStatus != null)
                    RegStatus.Close();
            }
            return folder;

        }
        /// <summary>
        /// Reloads bSmartFanInUse from the settings key: a value of 1 means true, and anything
        /// else, including a missing value, means false. The fan box object, if present, is told
        /// the new flag. If the key is missing or the stored value is not an integer, the flag
        /// keeps its old value.
        /// </summary>
        private void UpdateSmartFanInUseFlag()
        {
            RegistryKey RegStatus = Registry.LocalMachine;
            string StartUpPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                RegStatus = RegStatus.OpenSubKey(StartUpPath);
                if (RegStatus != null)
                {
                    if ((int)RegStatus.GetValue("SmartFanInUseFlag", 0) == 1)
                    {
                        bSmartFanInUse = true;
                    }
                    else
                    {
                        bSmartFanInUse = false;
                    }

                    if (this.fanboxObj != null)
                    {
                        this.fanboxObj.NotifySmartFanInUse(this.bSmartFanInUse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex347]: UpdateSmartFanInUseFlag(), " + ex.Message, true);
            }
            finally
            {
                if (RegStatus != null)
                {
                    RegStatus.Close();
                }
            }
        }
        /// <summary>
        /// Uses a WMI registry watch so that changes to SmartFanInUseFlag call
        /// UpdateSmartFanInUseFlag. A failure to build or start the watcher is logged and nothing
        /// is watched.
        /// </summary>
        private void mntSmartFanInUseChange()
        {
            try
            {
                ManagementEventWatcher binaryWatcher = new ManagementEventWatcher(
                                new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent " +
                                "WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                                "AND KeyPath = 'SOFTWARE\\\\NORRANO\\\\AppCenter\\\\ApInfo\\\\RGBFusion' " +
                                "AND ValueName='SmartFanInUseFlag'"));
                binaryWatcher.EventArrived += new EventArrivedEventHandler(
                                                        SFInUseChangedHandleEvent);
                binaryWatcher.Start();
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex174]: mntSmartFanInUseChange()," + ex.Message, true);
            }
        }
        private void SFInUseChangedHandleEvent(object sender, EventArrivedEventArgs e)
        {
            UpdateSmartFanInUseFlag();
        }
        /// <summary>
        /// Unpacks a 32-bit ARGB value with the alpha byte highest. For example, 0x80FF4000 gives
        /// A=0x80, R=0xFF, G=0x40, B=0x00.
        /// </summary>
        private System.Drawing.Color UIntToColor(uint _uColor)
        {
            byte a = (byte)(_uColor >> 24);
            byte r = (byte)(_uColor >> 16);
            byte g = (byte)(_uColor >> 8);
            byte b = (byte)(_uColor);
            return System.Drawing.Color.FromArgb(a, r , g, b);
        }
        /// <summary>
        /// Returns 0 if GetMcuRegValue does not fill the byte. mcu_idx must be a valid index into
        /// lstMcu.
        /// </summary>
        private byte ReadPinDefineReg(int mcu_idx, byte regOffs)
        {
            byte ret_val = 0;
            this.lstMcu[mcu_idx].GetMcuRegValue(regOffs, ref ret_val);

            return ret_val;
        }
        /// <summary>
        /// Sets the default pin-header colour mapping for one or two pin headers and saves each
        /// mapping as r*256 + g*16 + b, one hex digit per colour. For example, 1,7,5 gives 373
        /// (0x175) and 4,2,3 gives 1059 (0x423). Each digit must be 0 to 15 so it stays inside its
        /// nibble. Any NumOfPH other than 1 or 2 is rejected.
        /// </summary>
        private uint GetDefPinHeader()
        {
            uint Status = 0;
            byte ph_r = 0, ph_g = 0, ph_b = 0;
            switch(NumOfPH)
            {
                case 1:
                    ph_r = 1;
                    ph_g = 7;
                    ph_b = 5;
                    this.iDefPH1 = (ph_r * 256) + (ph_g * 16) + ph_b;
                    // With one pin header the value goes under defPH2, because LoadDefPinHeader
                    // rebuilds the single-header defPH_50_D1 from defPH2.
                    Status = SetRegVal("defPH2", this.iDefPH1);
                    this.defPH_50_D1 = new PinHeader(0x50, 1, ph_r, ph_g, ph_b, 0);
                    
                    break;
                case 2:
                    ph_r = 4;
                    ph_g = 2;
                    ph_b = 3;
                    this.iDefPH1 = (ph_r * 256) + (ph_g * 16) + ph_b;
                    Status = SetRegVal("defPH1", this.iDefPH1);
                    defPH_58_D0 = new PinHeader(0x58, 0, ph_r, ph_g, ph_b, 0);

                    ph_r = 1;
                    ph_g = 7;
                    ph_b = 5;
                    this.iDefPH2 = (ph_r * 256) + (ph_g * 16) + ph_b;
                    // Status holds only the result of this second write, so a failed defPH1 write
                    // is not reported.
                    Status = SetRegVal("defPH2", this.iDefPH2);
                    defPH_58_D1 = new PinHeader(0x58, 1, ph_r, ph_g, ph_b, 0);
                    break;
                default:
                    return ERROR_INVALID_OPERATION;

            }


            return Status;
        }
        /// <summary>
        /// Rebuilds the default PinHeader objects from the packed values that GetDefPinHeader
        /// saved, taking the colours from the high, middle and low nibbles. For example, 0x423
        /// unpacks to r=4, g=2, b=3. The returned status reflects only the defPH2 read.
        /// </summary>
        private uint LoadDefPinHeader()
        {
            object val0 = new object();
            uint Status = GetRegVal("defPH1", ref val0);
            if (Status == 0)
            {
                // GetRegVal yields 0 when a value is absent, so a missing defPH1 with an existing
                // key unpacks to channels 0,0,0.
                this.iDefPH1 = (int)val0;
                int ph_r = (this.iDefPH1 >> 8) & 0x0F;
                int ph_g = (this.iDefPH1 >> 4) & 0x0F;
                int ph_b = this.iDefPH1 & 0x0F;

                this.defPH_58_D0 = new PinHeader(0x58, 0, ph_r, ph_g, ph_b, 0); // for 2 PH.
            }
            Status = GetRegVal("defPH2", ref val0);
            if (Status == 0)
            {
                // One defPH2 value feeds both the single-header (0x50) and two-header (0x58)
                // division 1 defaults.
                this.iDefPH2 = (int)val0;
                int ph_r = (this.iDefPH2 >> 8) & 0x0F;
                int ph_g = (this.iDefPH2 >> 4) & 0x0F;
                int ph_b = this.iDefPH2 & 0x0F;

                this.defPH_50_D1 = new PinHeader(0x50, 1, ph_r, ph_g, ph_b, 0); // for 1 PH.
                this.defPH_58_D1 = new PinHeader(0x58, 1, ph_r, ph_g, ph_b, 0); // for 2 PH.
            }
            return Status;
        }
        /// <summary>
        /// Parses calibration text of the form addr_division_R_G_B_W, with the address in hex and
        /// the rest in decimal. For example, "58_1_4_2_3_0" gives address 0x58, division 1, R4 G2
        /// B3 W0. Fields are written as they are parsed, so on failure _ph can be left partly
        /// filled.
        /// </summary>
        private uint FillPHData(string _strdata, ref PinHeader _ph)
        {
            uint Status = 0;
            int posS = 0;
            int posE = -1;
            string sub_str = "";
            try
            {
                posE = _strdata.IndexOf('_', posS);
                if (posE == -1)
                    return ERROR_INVALID_OPERATION;
                
                    
                sub_str = _strdata.Substring(posS, posE - posS);
                _ph.phMcuAddr = Convert.ToInt32(sub_str, 16); // Hex
                    
                posS = posE + 1;
                posE = _strdata.IndexOf('_', posS);
                if (posE == -1)
                    return ERROR_INVALID_OPERATION;
                sub_str = _strdata.Substring(posS, posE - posS);
                _ph.phDivision = Convert.ToInt32(sub_str, 10); //Decimal

                posS = posE + 1;
                posE = _strdata.IndexOf('_', posS);
                if (posE == -1)
                    return ERROR_INVALID_OPERATION;
                sub_str = _strdata.Substring(posS, posE - posS);
                _ph.ph_R = Convert.ToInt32(sub_str, 10); //Decimal
                   
                posS = posE + 1;
                posE = _strdata.IndexOf('_', posS);
                if (posE == -1)
                    return ERROR_INVALID_OPERATION;
                sub_str = _strdata.Substring(posS, posE - posS);
                _ph.ph_G = Convert.ToInt32(sub_str, 10); // Decimal

                posS = posE + 1;
                posE = _strdata.IndexOf('_', posS);
                // If there is no fifth underscore, posE is -1 and Substring gets a negative length
                // and throws. The catch then returns ERROR_INVALID_OPERATION.
                sub_str = _strdata.Substring(posS, posE - posS);
                _ph.ph_B = Convert.ToInt32(sub_str, 10); // Decimal
                
                posS = posE + 1;
                // The W field is the rest of the string after the last underscore, with no
                // delimiter of its own.
                sub_str = _strdata.Substring(posS);
                _ph.ph_W = Convert.ToInt32(sub_str, 10); // Decimal
            }
            catch (Exception ex)
            {
                Status = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex254]: FillPHData() , " + ex.Message, true);
            }

            return Status;

        }
        /// <summary>
        /// Routes one calibration string to a pin-header slot chosen by LedFuncType: 8 uses the
        /// two-header 0x58 slots, and 5 to 7 use the single 0x50 division 1 slot. A parsed header
        /// whose address and division match no slot for the current type is dropped, and the method
        /// still returns 0.
        /// </summary>
        private uint GetCalData(string _cdata)
        {
            uint Status = 0;
            PinHeader ph = new PinHeader();
            if ((_cdata == "None") || (_cdata == ""))
                return ERROR_INVALID_OPERATION;
            if (this.LedFuncType == 8) // 2 PH spec.
            {
                FillPHData(_cdata, ref ph);
                if ((ph.phMcuAddr == 0x58) && (ph.phDivision == 0))
                    pinHeader_58_D0.CopyFrom(ph);
                if ((ph.phMcuAddr == 0x58) && (ph.phDivision == 1))
                    pinHeader_58_D1.CopyFrom(ph);
            }
            else if (this.LedFuncType >= 5 && this.LedFuncType < 8) // 1 PH spec.
            {
                FillPHData(_cdata, ref ph);
                if ((ph.phMcuAddr == 0x50) && (ph.phDivision == 1))
                    pinHeader_50_D1.CopyFrom(ph);
            }
            else
            {
                Status = ERROR_INVALID_OPERATION;
            }

            return Status;
        }
        /// <summary>
        /// Reads one value from the settings key. A missing value is returned as boxed 0, and a
        /// missing key also gives 0 along with ERROR_INVALID_OPERATION. The key is opened writable
        /// because reading IsFirstRun has a side effect.
        /// </summary>
        private uint GetRegVal(string ValName, ref object obj)
        {
            uint Status = 0;
            RegistryKey RegStatus = Registry.LocalMachine;
            string StartUpPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                RegStatus = RegStatus.OpenSubKey(StartUpPath, true);
                if (RegStatus != null)
                {
                    obj = RegStatus.GetValue(ValName, 0);
                    if (ValName == "IsFirstRun")
                    {
                        // IsFirstRun is reset to 0 once it has been read as 1, so only the first
                        // reader sees 1, while obj still carries that 1 back. A non-integer
                        // IsFirstRun value makes the cast throw, and the caller gets 0 and an
                        // error.
                        if ((int)obj == 1)
                        {
                            RegStatus.SetValue("IsFirstRun", 0);
                        }
                    }
                }
                else
                {
                    obj = 0;
                    Status = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                obj = 0;
                Status = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex337]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                if (RegStatus != null)
                    RegStatus.Close();
            }
            return Status;
        }
        /// <summary>
        /// Writes an int, which the registry stores as a DWORD. The key is not created here, so a
        /// missing key returns ERROR_INVALID_OPERATION.
        /// </summary>
        private uint SetRegVal(string ValName, int regVal)
        {
            uint Status = 0;

            RegistryKey RegStatus = Registry.LocalMachine;
            string StartUpPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                RegStatus = RegStatus.OpenSubKey(StartUpPath, true);
                if (RegStatus != null)
                {
                    RegStatus.SetValue(ValName, regVal);
                }
                else
                {
                    Status = ERROR_INVALID_OPERATION;

                }
            }
            catch (Exception ex)
            {
                Status = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex438]: SetRegVal(), " + ex.Message, true);
            }
            finally
            {
                if (RegStatus != null)
                    RegStatus.Close();
            }
            return Status;

        }
        /// <summary>
        /// Same as SetRegVal, but forces a string (REG_SZ) value, for example for calibration text.
        /// </summary>
        private uint SetRegStrValue(string ValName, string strVal)
        {
            uint Status = 0;
            RegistryKey RegStatus = Registry.LocalMachine;
            string StartUpPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                RegStatus = RegStatus.OpenSubKey(StartUpPath, true);
                if (RegStatus != null)
                {
                    RegStatus.SetValue(ValName, strVal, RegistryValueKind.String);
                }
                else
                {
                    Status = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                Status = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex234]: SetRegStrValue(), " + ex.Message, true);
            }
            finally
            {
                if (RegStatus != null)
                    RegStatus.Close();
            }
            return Status;

        }
        /// <summary>
        /// Loads pin-header calibration strings PH_1 and PH_2 from the settings key and passes each
        /// present, non-empty one to GetCalData. A second string for the same slot overwrites the
        /// first. The returned status comes from the last GetCalData call that ran.
        /// </summary>
        private uint ReadCalData()
        {
            RegistryKey RegStatus = Registry.LocalMachine;
            string StartUpPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            uint Status = 0;

            try
            {
                RegStatus = RegStatus.OpenSubKey(StartUpPath);
                if (RegStatus != null)
                {
                    // A PH value stored as a non-string makes this cast throw. The catch returns
                    // ERROR_INVALID_OPERATION, and any slot already filled from PH_1 keeps its
                    // data.
                    string str_val = (string)RegStatus.GetValue("PH_1", "None");
                    if ((str_val != "None") && (str_val != ""))
                    {
                        Status = GetCalData(str_val);
                    }
                    str_val = (string)RegStatus.GetValue("PH_2", "None");
                    if ((str_val != "None") && (str_val != ""))
                    {
                        Status = GetCalData(str_val);
                    }
                }
                else
                {
                    Status = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                Status = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex185]: GetCalData(), " + ex.Message, true);
            }
            finally
            {
                if (RegStatus != null)
                    RegStatus.Close();
            }
            return Status;

        }
#endregion


    }
}
