/*
 * Sets one LedMode across the board's lighting hardware, through one of two paths.
 * SetLedMode_IT7236 drives the controllers held in lstMcu, either every MCU or a single division
 * of one MCU. SetLedMode_IT8295 drives mcu8295 or, on listed mono platforms, mncLedObj and the RGB
 * strip. Both paths first stop a running beat worker and, for RGB configurations, cancel random
 * mode and stop the periodic timers so their handlers no longer run alongside the new mode. When
 * bSetAll is true, a path also records the mode in EasyState and mirrors it to gb_led_periphs, the
 * RAM object and the gsk, cm and cr device objects, some on background tasks that are never
 * awaited.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading.Tasks;
using System.ServiceProcess;
using System.Timers;
using LedLib2.JalmeVik;
using LedLib2.LED_V4;
using LedLib2.IT8295;
using LedLib2.GSKillLedDevice;
using LedLib2.CoolerMasterLedDevice;
using LedLib2.CreativeLedDevice;
using LedLib2.LedDevsUseIT8295;
using monocled;
using Norrano.ULightingEffects.Devices;
using Norrano.EnvironmentControl.LowPinCount;
using Color = System.Drawing.Color;

namespace LedLib2
{
    public partial class LedObject
    {

        //  Set LED Mode Functions
        private bool SetLedMode_IT7236(bool bSetAll, int iMcu, int iDivision, LedMode LMode)
        {
            // Applies LMode to the MCUs in lstMcu. With bSetAll it changes every MCU plus the
            // synced peripherals; otherwise it changes only division iDivision of lstMcu[iMcu], so
            // iMcu must be a valid index or the indexer throws. Returns false only when LedVer is
            // not 4; a mode with no case falls out of the switch and still returns true.
            int i = 0;
            uint uRes = 0;

            // Guard: any LedVer other than 4 returns false before any state changes, so the beat
            // worker and timers are left running in that case.
            if (LedVer != 4) return false;

            // The beat worker is stopped before any mode is applied; in this method only the mono
            // BeatMode branch starts it again.
            if (beatObj != null && beatObj.bBeatWorking) beatObj.StartBeatWork(false);

            // For RGB function types 5 to 8, the chosen MCU and division are stored in
            // selected_Mcu and selected_Divs. Random mode is cancelled and the CPU usage, hardware
            // monitor, LAN speed, day time and sync timers are stopped, so none of their handlers
            // fires after the new mode is set. Other function types skip all of this.
            if ((LedFuncType >= 5) && (LedFuncType < 9))
            {
                selected_Mcu = iMcu;
                selected_Divs = iDivision;
                if (bRandom)
                {
                    bRandom = false;                    
                    StopRandomTask();                    
                }
                if (cpuusageTimer.Enabled) { cpuusageTimer.Stop(); }
                if (hwmTimer.Enabled) { hwmTimer.Stop(); }
                if (lanSpeedTimer.Enabled) { lanSpeedTimer.Stop(); }
                if (DayTimeTimer.Enabled) { DayTimeTimer.Stop(); }
                if (SyncTimer.Enabled) { SyncTimer.Stop(); }
            }              

            // Each case logs the request, then branches on LedFuncType: 5 to 8 drive the RGB MCUs,
            // any other value except 4 goes to mncLedObj, and 4 does nothing for Off, Still,
            // Breath and Beat. Auto, Flash, DFlash, Random and Wave have no such check and always
            // act on lstMcu.
            switch (LMode)
            {
                case LedMode.Off:
                    LogFile.wrLog(" ##### Set LedMode.Off ##### ");
                    if (LedFuncType >= 5 && LedFuncType < 9) // RGB LED
                    {
                        bBeat = false;                        
                        // Off for all runs in this order: peripherals are darkened, the gsk, cm
                        // and cr devices are turned off on a background task, the RAM LEDs are
                        // turned off, and TurnOffAll runs last for the MCUs. Because the task is
                        // not awaited, the method can return before those device calls finish.
                        if (bSetAll)
                        {
                            if (gb_led_periphs != null)
                                gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);

                            Task.Factory.StartNew(() =>
                            {
                                if (bSyncGskLedDevs) gsk_ldev_obj.TurnOff();
                                if (cm_ldev_obj != null && bSyncCMLedDevs) cm_ldev_obj.TurnOff();
                                if (cr_ldev_obj != null && bSyncCRLedDevs) cr_ldev_obj.TurnOffAll();
                            });
                            if (bSyncRAM && ram_led_obj != null) ram_led_obj.TurnOffRamLed();

                            TurnOffAll();
                        }
                        else
                        {
                            // Single-division off darkens only iDivision, then calls Start(false)
                            // and ReloadSetting on that MCU.
                            MCU m = lstMcu[iMcu];
                            m.Division_DarkOff(iDivision);
                            m.Start(false);
                            m.ReloadSetting();
                        }
                    }
                    else if (LedFuncType != 4) // Mono Led
                    {
                        bBeat = false;
                        // Mono LEDs receive LMode as its integer enum value. Only the Off case
                        // also calls GPIO_Ctrl with all zeros; no other mono case touches
                        // GPIO_Ctrl.
                        mncLedObj.SetMonoLedMode((int)LMode);
                        mncLedObj.GPIO_Ctrl(0, 0, 0);
                    }
                    break;
                case LedMode.StillMode:
                    LogFile.wrLog(" ##### Set LedMode.Still ##### ");
                    if (LedFuncType >= 5 && LedFuncType < 9) // RGB LED,          
                    {
                        bBeat = false;
                        if (bSetAll)
                        {
                            // Still for all first runs TurnOffAll, then records Normal activity
                            // with StillMode in EasyState and sets the peripherals and synced
                            // devices to static. Every MCU is set to still mode in one loop and
                            // reloaded in a second loop, so no MCU reloads until all of them have
                            // been configured.
                            TurnOffAll();
                            EasyState.ActMode = McuActMode.Normal;
                            EasyState.DivMode = LedMode.StillMode;

                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC);
                            }
                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LMode, 0);
                                // Only the cm device gets a colour here: EasyState.DivColor packed
                                // by ToArgb and cast to uint. For example, opaque red gives ToArgb
                                // -65536, which casts to 4294901760 (0xFFFF0000). The gsk and cr
                                // syncs receive 0.
                                SyncCoolerMasterLDev(LMode, (uint)EasyState.DivColor.ToArgb());
                                SyncCreativeLDev(LMode, 0);
                            });
                            if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.StillMode);
                            foreach (MCU t in lstMcu)
                            {
                                t.Set_Mcu_StillMode();
                            }
                            foreach (MCU m in lstMcu)
                                m.ReloadSetting();
                        }
                        else
                        {
                            // Single-division still changes only iDivision. Writing m back into
                            // lstMcu[iMcu] has an effect only if MCU is a value type; if MCU is a
                            // class, the line stores the same reference again.
                            MCU m = lstMcu[iMcu];
                            m.Set_Div_StillMode(iDivision);
                            m.ReloadSetting();
                            lstMcu[iMcu] = m;
                        }
                    }
                    else if (LedFuncType != 4) // Mono Led
                    {
                        bBeat = false;
                        mncLedObj.SetMonoLedMode((int)LMode);
                    }
                    break;
                case LedMode.BreathMode:
                    LogFile.wrLog(" ##### Set LedMode.Breath ##### ");
                    if (LedFuncType >= 5 && LedFuncType < 9) // RGB LED,                            
                    {
                        bBeat = false;
                        if (bSetAll)
                        {
                            // Breath for all follows the Still pattern, with three differences:
                            // the peripherals pulse, the cm device is not synced, and each MCU
                            // gets Set_Mcu_BreathMode before the shared reload pass.
                            TurnOffAll();
                            EasyState.ActMode = McuActMode.Normal;
                            EasyState.DivMode = LedMode.BreathMode;

                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.PULSING);
                            }
                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LMode, 0);
                                SyncCreativeLDev(LMode, 0);
                            });
                            if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.BreathMode);
                            foreach (MCU m in lstMcu)
                            {
                                m.Set_Mcu_BreathMode();
                            }
                            foreach (MCU m in lstMcu)
                                m.ReloadSetting();
                        }
                        else
                        {
                            MCU m = lstMcu[iMcu];
                            m.Set_Div_BreathMode(iDivision, false);
                            m.ReloadSetting();
                        }
                    }
                    else if (LedFuncType != 4) // Mono Led
                    {
                        bBeat = false;
                        mncLedObj.SetMonoLedMode((int)LMode);
                    }
                    break;
                case LedMode.BeatMode:
                    LogFile.wrLog(" ##### Set LedMode.Beat ##### ");
                    if (LedFuncType >= 5 && LedFuncType < 9) // RGB LED
                    {
                        // bBeat is set true only in BeatMode; every other case in this method
                        // clears it.
                        bBeat = true;
                        if (bSetAll)
                        {
                            // Beat for all runs in three stages. Each MCU is first put in still
                            // mode and reloaded, ApplyAll_v4 then runs, and only after that is
                            // each MCU switched to beat mode and reloaded again. EasyState records
                            // Beat activity here. The RGB path does not restart the beat worker.
                            EasyState.ActMode = McuActMode.Beat;
                            EasyState.DivMode = LedMode.BeatMode;

                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC);
                            }
                            foreach (MCU m in lstMcu)
                            {
                                m.Set_Mcu_StillMode();
                            }
                            foreach (MCU m in lstMcu)
                                m.ReloadSetting();
                            ApplyAll_v4();

                            for (i = 0; i < lstMcu.Count; i++)
                            {
                                MCU m = lstMcu[i];
                                m.Set_Mcu_BeatMode();
                                m.ReloadSetting();
                                lstMcu[i] = m;
                            }
                        }
                        else
                        {
                            MCU m = lstMcu[iMcu];
                            m.Set_Div_BeatMode(iDivision);
                            m.ReloadSetting();
                        }                        
                    }
                    else if (LedFuncType != 4) // Mono Led
                    {
                        // Mono beat sets the mode and then restarts the beat worker that was
                        // stopped at the top of the method.
                        bBeat = true;
                        mncLedObj.SetMonoLedMode((int)LMode);
                        beatObj.StartBeatWork(true);
                    }
                    break;
                case LedMode.AutoMode:
                    LogFile.wrLog(" ##### Set LedMode.Auto ##### ");
                    // Auto has no LedFuncType check, so it also runs for mono function types and
                    // indexes lstMcu directly.
                    bBeat = false;
                    if (bSetAll)
                    {
                        EasyState.ActMode = McuActMode.Normal;
                        EasyState.DivMode = LedMode.AutoMode;

                        if (gb_led_periphs != null)
                        {
                            gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.COLOR_CYCLE);
                        }
                        // Only the gsk and cm devices are synced in the background for Auto; the
                        // cr devices and the RAM-independent peripherals beyond gb_led_periphs are
                        // left as they are.
                        Task.Factory.StartNew(() => { SyncGskLDev(LMode, 0); SyncCoolerMasterLDev(LMode, 0); });

                        if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.AutoMode);
                        // Auto for all runs as a sequence. Each MCU is stopped, given a red colour
                        // table, set to still and reloaded. lstMcu[0].AllStart then starts them,
                        // ChkWLedState runs, every MCU is stopped again, and finally each MCU is
                        // switched to auto mode and reloaded. An empty lstMcu throws at lstMcu[0].
                        for (i = 0; i < lstMcu.Count; i++)
                        {
                            MCU m = lstMcu[i];
                            m.Start(false);
                            m.FillMCUColorTable(Color.Red, 0, true);
                            m.Set_Mcu_StillMode();
                            m.ReloadSetting();
                        }
                        lstMcu[0].AllStart();
                        ChkWLedState();
                        foreach (MCU m in lstMcu)
                            m.Start(false);
                        for (i = 0; i < lstMcu.Count; i++)
                        {
                            MCU m = lstMcu[i];
                            m.Set_Mcu_AutoMode();
                            m.ReloadSetting();
                            lstMcu[i] = m;
                        }
                    }
                    else
                    {
                        // Single-division auto stops the chosen MCU before changing only iDivision
                        // and reloading it.
                        MCU m = lstMcu[iMcu];
                        m.Start(false);
                        m.Set_Div_AutoMode(iDivision,false);
                        m.ReloadSetting();
                    }                    
                    break;
                case LedMode.FlashMode:
                    LogFile.wrLog(" ##### Set LedMode.Flash ##### ");
                    bBeat = false;
                    if (bSetAll)
                    {
                        // Flash for all sets the peripherals before TurnOffAll, while Still,
                        // Breath and DFlash turn off first. EasyState, the RAM sync and the
                        // two-pass MCU update follow.
                        if (gb_led_periphs != null)
                        {
                            gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.FLASH);
                        }
                        TurnOffAll();
                        EasyState.ActMode = McuActMode.Normal;
                        EasyState.DivMode = LedMode.FlashMode;
                        if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.FlashMode);
                        foreach (MCU m in lstMcu)
                        {
                            m.Set_Mcu_FlashMode();
                        }
                        foreach (MCU m in lstMcu)
                            m.ReloadSetting();
                    }
                    else
                    {                        
                        MCU m = lstMcu[iMcu];
                        // Flash and DFlash share Set_Div_FlashMode: the third argument is false
                        // here and true in the DFlashMode case.
                        m.Set_Div_FlashMode(iDivision,false,false);
                        m.ReloadSetting();

                    }
                    break;
                case LedMode.DFlashMode:
                    LogFile.wrLog(" ##### Set LedMode.DFlash ##### ");
                    bBeat = false;
                    if (bSetAll)
                    {
                        TurnOffAll();
                        EasyState.ActMode = McuActMode.Normal;
                        EasyState.DivMode = LedMode.DFlashMode;
                        if (gb_led_periphs != null)
                            gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.DFLASH);

                        if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.DFlashMode);
                        foreach (MCU m in lstMcu)
                        {
                            m.Set_Mcu_DFlashMode();
                        }
                        foreach (MCU m in lstMcu)
                            m.ReloadSetting();
                    }
                    else
                    {                        
                        MCU m = lstMcu[iMcu];
                        m.Set_Div_FlashMode(iDivision, false, true);
                        m.ReloadSetting();
                    }
                    break;
                case LedMode.RandomMode:
                    LogFile.wrLog(" ##### Set LedMode.Random ##### ");
                    // Random ignores bSetAll, iMcu and iDivision and applies to every MCU. It sets
                    // bRandom, which the RGB prelude reads on the next call to cancel the random
                    // task.
                    bRandom = true;
                    bBeat = false;
                    EasyState.ActMode = McuActMode.Normal;
                    EasyState.DivMode = LedMode.RandomMode;
                    foreach (MCU m in lstMcu)
                    {
                        m.Set_Mcu_RandomMode();
                    }
                    foreach (MCU m in lstMcu)
                        m.ReloadSetting();
                    break;
                case LedMode.WaveMode:
                    LogFile.wrLog(" ##### Set LedMode.Wave ##### ");
                    bBeat = false;
                    EasyState.ActMode = McuActMode.Normal;
                    EasyState.DivMode = LedMode.WaveMode;

                    // Wave turns the vgaObj LEDs off on a background task when bSyncVGA is set,
                    // then handles MCUs by index. MCU 2 gets wave argument 2, MCU 3 gets 4, and
                    // every other MCU is switched off with MCU_Off(true). With two or fewer MCUs,
                    // all of them are turned off.
                    if (bSyncVGA) Task.Factory.StartNew(() => { uRes = vgaObj.SetVLedMode(-1, VLED_STYLE.Off); vgaObj.ApplySetting(); });
                    for (i = 0; i < lstMcu.Count; i++)
                    {
                        MCU m = lstMcu[i];
                        if (i == 2)
                        {
                            m.Start(false);
                            m.Set_Mcu_WaveMode(2);
                            m.ReloadSetting();
                        }
                        else if (i == 3)
                        {
                            m.Start(false);
                            m.Set_Mcu_WaveMode(4);
                            m.ReloadSetting();
                        }
                        else
                        {
                            m.MCU_Off(true);
                        }
                    }
                    break;
            }

            // Reached for every mode, including modes with no case, so true means only that LedVer
            // was 4.
            return true;
        }

        /// <summary>
        /// Applies LMode either to the RGB controller mcu8295 or, on the listed mono platforms, to
        /// mncLedObj and the RGB strip. Returns false if LedVer is not 4, siv_Pid is below 2, no
        /// branch matches the platform, or the chosen branch has no case for the mode. Passing
        /// bStartBeatWork false lets a caller select beat mode on mcu8295 without restarting the
        /// beat worker.
        /// </summary>
        private bool SetLedMode_IT8295(bool bSetAll, int iMcu, int iDivision, LedMode LMode, bool bStartBeatWork = true)
        {
            bool ret = true;
            uint uRes = 0;

            // Example: LedVer 4 with siv_Pid 1 returns false before any scene task, beat worker or
            // timer is touched.
            if (LedVer != 4 || siv_Pid < 2) return false;            

            // The mcu8295 scene task and the beat worker are stopped before branching. This
            // happens even when no branch matches and the method returns false.
            if (mcu8295 != null) mcu8295.StopSceneTask();            
            if (beatObj != null && beatObj.bBeatWorking) beatObj.StartBeatWork(false);
            // Example: siv_Pid 3 with LedFuncType 5 fails the first test, so the RGB branch is
            // taken only if iLedFunc is 1. siv_Pid 2 with LedFuncType 0 and iLedFunc 0 falls
            // through to the mono platform check.
            if ((siv_Pid == 2 && LedFuncType >= 1) || iLedFunc == 1)
            {
                // Cancelling random mode here also stops StartRandomTaskTimer, which the other
                // path does not do; selected_Mcu and selected_Divs are not updated on this path.
                if (bRandom)
                {
                    bRandom = false;                    
                    StopRandomTask();
                    if (StartRandomTaskTimer.Enabled) StartRandomTaskTimer.Stop();
                }
                if (cpuusageTimer.Enabled) { cpuusageTimer.Stop(); }
                if (hwmTimer.Enabled) { hwmTimer.Stop(); }
                if (lanSpeedTimer.Enabled) { lanSpeedTimer.Stop(); }
                if (DayTimeTimer.Enabled) { DayTimeTimer.Stop(); }
                if (SyncTimer.Enabled) { SyncTimer.Stop(); }
                switch (LMode)
                {
                    case LedMode.Off:
                        LogFile.wrLog(" ##### Set LedMode.Off ##### ");
                        bBeat = false;
                        // Off for all runs in this order: mcu8295.TurnOffLed(-1), then the
                        // peripherals, then the GLed and gsk, cm and cr devices on a background
                        // task, then RAM. The pcie_md2_card_ldev_obj device is turned off only
                        // when it reports bCanControl. With bSetAll false nothing is turned off,
                        // but bBeat is still cleared.
                        if (bSetAll)
                        {
                            mcu8295.TurnOffLed(-1);
                            if (gb_led_periphs != null)
                                gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);

                            Task.Factory.StartNew(() =>
                            {                                
                                TurnOfAllGLedDev();
                                if (gsk_ldev_obj != null && bSyncGskLedDevs) gsk_ldev_obj.TurnOff();
                                if (cm_ldev_obj != null && bSyncCMLedDevs) cm_ldev_obj.TurnOff();
                                if (cr_ldev_obj != null && bSyncCRLedDevs) cr_ldev_obj.TurnOffAll();
                            });
                            if (bSyncRAM && ram_led_obj != null) ram_led_obj.TurnOffRamLed();
                            if (pcie_md2_card_ldev_obj != null)
                            {
                                if (pcie_md2_card_ldev_obj.bCanControl)
                                    uRes = pcie_md2_card_ldev_obj.TurnOff();
                            }
                        }
                        break;
                    case LedMode.StillMode:
                        LogFile.wrLog(" ##### Set LedMode.Still ##### ");
                        bBeat = false;
                        if (bSetAll)
                        {
                            EasyState.ActMode = McuActMode.Normal;
                            EasyState.DivMode = LedMode.StillMode;

                            // Still for all selects LMode_8295.Static and the matching static
                            // modes on the peripherals, synced devices and the pcie card. Unlike
                            // the lstMcu path, the cm device receives 0 here rather than
                            // EasyState.DivColor.
                            mcu8295.SetLedMode(LMode_8295.Static, 0);
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC);
                            }
                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LMode, 0);
                                SyncCoolerMasterLDev(LMode, 0);
                                SyncCreativeLDev(LMode, 0);
                            });
                            if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.StillMode);
                            if (pcie_md2_card_ldev_obj != null)
                            {
                                if (pcie_md2_card_ldev_obj.bCanControl)
                                    uRes = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Static, -1, -1, -1, -1, -1, true);
                            }
                        }
                        break;
                    case LedMode.BreathMode:
                        LogFile.wrLog(" ##### Set LedMode.Breath ##### ");
                        bBeat = false;
                        if (bSetAll)
                        {
                            EasyState.ActMode = McuActMode.Normal;
                            EasyState.DivMode = LedMode.BreathMode;

                            // Breath follows the Still pattern with pulse modes; the cm device is
                            // not synced for this mode.
                            mcu8295.SetLedMode(LMode_8295.Pulse, 0);
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.PULSING);
                            }
                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LMode, 0);
                                SyncCreativeLDev(LMode, 0);
                            });
                            if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.BreathMode);
                            if (pcie_md2_card_ldev_obj != null)
                            {
                                if (pcie_md2_card_ldev_obj.bCanControl)
                                    uRes = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Pulse, -1, -1, -1, -1, -1, true);
                            }
                        }
                        break;
                    case LedMode.BeatMode:
                        LogFile.wrLog(" ##### Set LedMode.Beat ##### ");
                        // Beat for all selects Music on mcu8295 and restarts the beat worker
                        // unless bStartBeatWork is false. Peripherals, RAM and the pcie card are
                        // not changed in this mode.
                        bBeat = true;
                        if (bSetAll)
                        {
                            EasyState.ActMode = McuActMode.Beat;
                            EasyState.DivMode = LedMode.BeatMode;
                            mcu8295.SetLedMode(LMode_8295.Music, 0);

                            if (bStartBeatWork) beatObj.StartBeatWork(true);
                        }
                        break;
                    case LedMode.AutoMode:
                        LogFile.wrLog(" ##### Set LedMode.Auto ##### ");
                        bBeat = false;
                        if (bSetAll)
                        {
                            EasyState.ActMode = McuActMode.Normal;
                            EasyState.DivMode = LedMode.AutoMode;

                            // Auto maps to LMode_8295.Cycle and to the colour-cycle modes of the
                            // peripherals and the pcie card; gsk and cm are synced in the
                            // background.
                            mcu8295.SetLedMode(LMode_8295.Cycle, 0);
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.COLOR_CYCLE);
                            }
                            Task.Factory.StartNew(() => { SyncGskLDev(LMode, 0); SyncCoolerMasterLDev(LMode, 0); });
                            if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.AutoMode);
                            if (pcie_md2_card_ldev_obj != null)
                            {
                                if (pcie_md2_card_ldev_obj.bCanControl)
                                    uRes = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.ColorCycle, -1, -1, -1, -1, -1, true);
                            }
                        }
                        break;
                    case LedMode.FlashMode:
                        LogFile.wrLog(" ##### Set LedMode.Flash ##### ");
                        bBeat = false;
                        if (bSetAll)
                        {
                            EasyState.ActMode = McuActMode.Normal;
                            EasyState.DivMode = LedMode.FlashMode;

                            mcu8295.SetLedMode(LMode_8295.Flash, 0);
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.FLASH);
                            }
                            if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.FlashMode);
                            if (pcie_md2_card_ldev_obj != null)
                            {
                                if (pcie_md2_card_ldev_obj.bCanControl)
                                    uRes = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Flash, -1, -1, -1, -1, -1, true);
                            }
                        }
                        break;
                    case LedMode.DFlashMode:
                        LogFile.wrLog(" ##### Set LedMode.DFlash ##### ");
                        bBeat = false;
                        // DFlash has no bSetAll check, so the controller and every synced device
                        // change even when a single division was requested.
                        EasyState.ActMode = McuActMode.Normal;
                        EasyState.DivMode = LedMode.DFlashMode;

                        mcu8295.SetLedMode(LMode_8295.DFlash, 0);
                        if (gb_led_periphs != null)
                            gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.DFLASH);
                        if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.DFlashMode);
                        if (pcie_md2_card_ldev_obj != null)
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl)
                                uRes = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Static, -1, -1, -1, -1, -1, true);
                        }
                        break;
                    case LedMode.RandomMode:
                        LogFile.wrLog(" ##### Set LedMode.Random ##### ");
                        // Random only records state here: bRandom and EasyState change, but no
                        // device is programmed and no random task is started in this method.
                        bRandom = true;
                        bBeat = false;
                        EasyState.ActMode = McuActMode.Normal;
                        EasyState.DivMode = LedMode.RandomMode;
                        break;
                    case LedMode.WaveMode:
                        LogFile.wrLog(" ##### Set LedMode.Wave ##### ");
                        bBeat = false;
                        EasyState.ActMode = McuActMode.Normal;
                        EasyState.DivMode = LedMode.WaveMode;

                        // Wave turns the vgaObj LEDs off on a background task when bSyncVGA is
                        // set, then selects LMode_8295.Wave on the controller.
                        if (bSyncVGA) Task.Factory.StartNew(() => { uRes = vgaObj.SetVLedMode(-1, VLED_STYLE.Off); vgaObj.ApplySetting(); });
                        mcu8295.SetLedMode(LMode_8295.Wave, 0);                        
                        break;
                    default:
                        // Any other mode leaves the hardware unchanged but still reports failure.
                        // By this point the timers and random task have already been stopped.
                        ret = false;
                        break;
                }  
            }
            else if (monoPaltform == MonocPlatform.I_Z690_Mono || monoPaltform == MonocPlatform.I_Z590_Mono || monoPaltform == MonocPlatform.I_Z490_Mono
                    || monoPaltform == MonocPlatform.I_Z390_Mono || monoPaltform == MonocPlatform.I_Z370_Mono || monoPaltform == MonocPlatform.I_Z270_Mono
                    || monoPaltform == MonocPlatform.I_B365_Mono)
            {
                // Mono platforms: the strip colour-cycle timer is disabled first, and
                // EasyState.DivMode is set before the switch. As a result, DivMode changes even
                // for a mode that reaches default and returns false.
                if (RgbStripColorCycleTimer.Enabled) RgbStripColorCycleTimer.Enabled = false;
                EasyState.DivMode = LMode;
                switch (LMode)
                {
                    // AutoMode is accepted but only stops the strip timer and records the mode;
                    // ret stays true.
                    case LedMode.AutoMode:
                        break;
                    case LedMode.Off:
                        // Off here has no bSetAll check. It darkens the peripherals, runs the GLed
                        // and gsk turn-off on a background task, turns off RAM, sets the mono mode
                        // and zeroes the RGB strip.
                        if (gb_led_periphs != null)
                            gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);

                        Task.Factory.StartNew(() => 
                        {
                            TurnOfAllGLedDev();
                            if (gsk_ldev_obj != null && bSyncGskLedDevs) gsk_ldev_obj.TurnOff();                            
                        });
                        if (bSyncRAM && ram_led_obj != null) ram_led_obj.TurnOffRamLed();
                        mncLedObj.SetMonoLedMode((int)LMode);
                        SetRGBStrip(0, 0, 0);
                        break;
                    case LedMode.StillMode:
                        if (gb_led_periphs != null)
                        {
                            gb_led_periphs.SetPeriphsMode(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC);
                        }
                        Task.Factory.StartNew(() => 
                        {
                            SyncGskLDev(LMode, 0);
                        });
                        if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.StillMode);
                        mncLedObj.SetMonoLedMode((int)LMode);                        
                        break;
                    case LedMode.BreathMode:                        
                        // The vgaObj breath speed is it8295_sp + 1; for example, it8295_sp 2 sends
                        // 3.
                        if (bSyncVGA) Task.Factory.StartNew(() => { uRes = vgaObj.SetVLedMode(-1, VLED_STYLE.Breath, it8295_sp + 1); vgaObj.ApplySetting(); });
                        Task.Factory.StartNew(() => 
                        {
                            SyncGskLDev(LMode, 0);
                        });
                        if (bSyncRAM && ram_led_obj != null) uRes = ram_led_obj.SetLEDEffect(-1, -1, -1, -1, (int)LedMode.BreathMode);
                        // SyncGBLDev(2, ...) passes 2 as the breath setting for the GB LED devices; it
                        // runs on this thread, after the worker tasks have been started.
                        SyncGBLDev(2, -1, -1, 0);
                        mncLedObj.SetMonoLedMode((int)LMode);
                        break;
                    case LedMode.BeatMode:
                        // Beat on mono platforms restarts the beat worker unconditionally;
                        // bStartBeatWork is not read in this branch.
                        if (bSyncVGA) Task.Factory.StartNew(() => { uRes = vgaObj.SetVLedMode(-1, VLED_STYLE.Beat); vgaObj.ApplySetting(); });
                        mncLedObj.SetMonoLedMode((int)LMode);
                        beatObj.StartBeatWork(true);
                        break;
                    default:
                        ret = false;
                        break;
                }
            }
            else
                ret = false;
            // true unless a guard, an unmatched platform or a default case set it to false.
            return ret;
        }
    }
}
