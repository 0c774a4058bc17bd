/*
 * Drives every attached RGB peripheral held by LedObject (GB peripherals, RAM, MD2, PCIe SSD, fan
 * box, monitor, USB dongle, disk and motherboard controllers, plus the Gsk, CoolerMaster and
 * Creative syncs) from one chosen lighting mode. SetPeripheralLedEffect holds lockObj1, stops any
 * running animation thread, then either writes a static or off state straight to the devices or
 * starts a background thread that animates them. The animation threads BreathThd, FlashThd and
 * CCycleThd are shared fields, and StopEffectThread aborts them before a new one starts.
 * breath_thread1 steps HSL lightness down and up in a loop and pushes each step to all devices,
 * publishing the current color in CurrentColor. Some device writes go to pool tasks so slow
 * peripherals do not hold up the caller, while the rest run in order on the calling thread.
 */
using System;
using System.Drawing;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

using LedLib2.JalmeVik;
using Norrano.ULightingEffects.Devices;
using System.IO.Ports;
using Microsoft.Win32;
using Norrano.ULightingEffects;

using monocled;
using LedUsbDongle;
using LedLib2.LedDevsUseIT8232;
using LedLib2.IT8297;

namespace LedLib2
{
  public partial class LedObject
  {
    #region Local_Function
    #region Effect_Setting
    /// <summary>
    /// Returns mRes, which only a ram_led_obj.SetLEDEffect2 call sets, so it stays 0 when there is
    /// no RAM object or its branch is skipped; unknown modes return ERROR_INVALID_OPERATION. The
    /// whole stop-then-start sequence runs under lockObj1 so two callers cannot interleave thread
    /// shutdown and startup.
    /// </summary>
    private uint SetPeripheralLedEffect(LedMode _LMode, int _LedColor, int _iSpeed_Lv, int _iBrightness)
    {
      uint mRes = 0;
      lock (lockObj1)
      {
        // Stopping first means the old animation thread cannot keep overwriting the colors written
        // below; the random task is not stopped here.
        StopEffectThread();

        switch (_LMode)
        {
          case LedMode.Off:
            // Every handled mode except BeatMode clears bBeat; BeatMode leaves both flags as they
            // were.
            bBeat = false;            
            // These writes run on a pool task that is not awaited, so they may still be in
            // progress after this method returns and the lock is released; the three sync calls
            // are sent StillMode with color 0 rather than an off mode.
            Task.Factory.StartNew(() =>
            {
                if (gb_led_periphs != null)
                    gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);
                SyncGskLDev(LedMode.StillMode, 0, false);
                SyncCoolerMasterLDev(LedMode.StillMode, 0);
                SyncCreativeLDev(LedMode.StillMode, 0, false);
            });

            // The RAM, MD2, SSD, fan box, monitor and dongle writes below run synchronously on the
            // caller's thread while the lock is held.
            if (ram_led_obj != null)
              ram_led_obj.TurnOffRamLed();

            if (aor_md2_obj.DevicesCount > 0)
                aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0x000000, 0, 9, -1, true);

            if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
            {
                // The SSD write must sit between the two NCT5945 writes, so the register is back
                // at NCT5945_DEFAULT_VAL once the SSD has been updated.
                Write_NCT5945(2, bI2cReady);

                aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0x000000, 0, 9, true);

                //Prevent 5945 Driver save to NCT5945 default value.
                Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
            }

           // The fan box is turned off only while uConnected reads 0; any other value leaves it as
           // it was.
           if ((fanboxObj != null) && 
                (fanboxObj.uConnected == 0))
                fanboxObj.TurnOffAll();

            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
                monitor_led_obj.SetLedEffect(LMode_8297.Static, 0x000000, 0, 0, -1, true);
            
            if (gb_usb_dongle != null)
            gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, 0, 0, 9, -1, true);


            break;
          // Still mode writes the caller's color everywhere, except that CoolerMaster gets
          // EasyState.DivColor and the Gsk and Creative syncs get color 0.
          case LedMode.StillMode:
            bBeat = false;
            Task.Factory.StartNew(() =>
            {
                if (gb_led_periphs != null)
                    gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)_LedColor, _iSpeed_Lv, _iBrightness, false, 1);
                if (fanboxObj != null)
                    fanboxObj.SetLedEffect(LMode_8297.Static, _LedColor, -1, _iBrightness, true);
                if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
                    monitor_led_obj.SetLedEffect(LMode_8297.Static, _LedColor, -1, _iBrightness, -1, true);
                if (gb_usb_dongle != null)
                    gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, _LedColor, -1, _iBrightness, -1, true);
                SyncGskLDev(_LMode, 0, false);
                SyncCoolerMasterLDev(_LMode, (uint)EasyState.DivColor.ToArgb());
                SyncCreativeLDev(_LMode, 0, false);
            });

            // Effect code 1 pairs with Still mode here; the following cases pass 2 to 5 for
            // Breath, Flash, DFlash and Auto. In this mode the RAM call does not depend on
            // bCtrl_By_IT8295.
            if (ram_led_obj != null)
              mRes = ram_led_obj.SetLEDEffect2(1, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
            if (aor_md2_obj.DevicesCount > 0)
            {
              aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, _LedColor, _iSpeed_Lv, _iBrightness, -1, true);
            }
            if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
            {
                Write_NCT5945(2, bI2cReady);
                aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, _LedColor, _iSpeed_Lv, _iBrightness, true);
                //Prevent 5945 Driver save to NCT5945 default value.
                Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
            };
          
            
            break;
          // The RAM module runs its own breathing only when it is neither IT8295-controlled nor in
          // real-time control; in those two cases breath_thread1 drives it step by step through
          // Software_Control instead.
          case LedMode.BreathMode:
            bBeat = false;
            if ((ram_led_obj != null) && !(ram_led_obj.bCtrl_By_IT8295) && (!ram_led_obj.IsRealTimeControl))
              mRes = ram_led_obj.SetLEDEffect2(2, _LedColor, _iSpeed_Lv, _iBrightness, false, true);
            // The last constructor argument is false for every mode started here.
            LED_SETTING _LedSettings_0 = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, false);
            // breath_thread1 loops forever, so a background thread is used so that it does not
            // keep the process alive; it ends only through StopEffectThread.
            BreathThd = new Thread(new ParameterizedThreadStart(breath_thread1));
            BreathThd.IsBackground = true;
            BreathThd.Start(_LedSettings_0);
            break;
          // Flash and DFlash share flash_thread and the FlashThd field; the two modes differ only
          // by the mode carried in LED_SETTING.
          case LedMode.FlashMode:
            bBeat = false;
            if ((ram_led_obj != null) && !(ram_led_obj.bCtrl_By_IT8295) && (!ram_led_obj.IsRealTimeControl))           
                mRes = ram_led_obj.SetLEDEffect2(3, _LedColor, _iSpeed_Lv, _iBrightness, false, true);
            LED_SETTING _LedSettings_1 = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, false);
            FlashThd = new Thread(new ParameterizedThreadStart(flash_thread));
            FlashThd.IsBackground = true;
            FlashThd.Start(_LedSettings_1);
            break;
          case LedMode.DFlashMode:
            bBeat = false;
            if ((ram_led_obj != null) && !(ram_led_obj.bCtrl_By_IT8295) && (!ram_led_obj.IsRealTimeControl))
                mRes = ram_led_obj.SetLEDEffect2(4, _LedColor, _iSpeed_Lv, _iBrightness, false, true);
            LED_SETTING _LedSettings_2 = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, false);
            FlashThd = new Thread(new ParameterizedThreadStart(flash_thread));
            FlashThd.IsBackground = true;
            FlashThd.Start(_LedSettings_2);
            break;
          // Auto mode runs color_cycle_thread, and the RAM call gets true in the fifth argument as
          // Still mode does, where the other animated modes pass false.
          case LedMode.AutoMode:
            bBeat = false;            
            if ((ram_led_obj != null) && !(ram_led_obj.bCtrl_By_IT8295) && (!ram_led_obj.IsRealTimeControl))   
                mRes = ram_led_obj.SetLEDEffect2(5, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
            LED_SETTING _LedSettings_3 = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, false);
            CCycleThd = new Thread(new ParameterizedThreadStart(color_cycle_thread));
            CCycleThd.IsBackground = true;
            CCycleThd.Start(_LedSettings_3);
            break;
          // Random mode only raises bRandom; no thread is started here, and the previous effect
          // thread has already been stopped.
          case LedMode.RandomMode:
            bBeat = false;
            bRandom = true;
            break;
          // The IT8297 runs this effect itself, so software random is switched off.
          case LedMode.RandomByIT8297:
            bBeat = false;
            bRandom = false; //From IT8297 self effect.            
            break;
          // Beat mode changes no flags and starts nothing, but the earlier StopEffectThread call
          // has still ended any animation.
          case LedMode.BeatMode:
            break;
          // The lock statement releases lockObj1 on this early return.
          default:
            return ERROR_INVALID_OPERATION;
        }
      }

      return mRes;
    }

    /// <summary>
    /// Sets a fixed wave or cycle look with no caller parameters: the monitor gets Monitor_Mode1,
    /// MD2 gets ColorCycle, the SSD gets Wave and RAM gets effect code 6, while the three syncs get
    /// StillMode with color 0. It neither calls StopEffectThread nor takes lockObj1.
    /// </summary>
    private void SetPeripheralsToWave()
    {
        Task.Factory.StartNew(() => {
            if (gb_led_periphs != null)
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.WAVE, 0, -1, 9, false, 1);

            // The fan box is skipped while bSmartFanInUse is set.
            if ((fanboxObj != null) && (!bSmartFanInUse))
                fanboxObj.SetLedEffect(LMode_8297.Wave, 0, -1, 9, true);
            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
                monitor_led_obj.SetLedEffect(LMode_8297.Monitor_Mode1, 0, -1, 9, -1, true);

            if (gb_usb_dongle != null)
            {                
                // Each dongle index from 0 to iDongle-1 gets its own call, so no dongle is written
                // when iDongle is 0.
                for (int i = 0; i < iDongle; i++)
                    gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Wave, 0, -1, 9, -1, true, i);
            }

            SyncGskLDev(LedMode.StillMode, 0, false);
            SyncCoolerMasterLDev(LedMode.StillMode, 0);
            SyncCreativeLDev(LedMode.StillMode, 0, false);
        });
      
        if (ram_led_obj != null)
        {
            ram_led_obj.SetLEDEffect2(6, 0, 5, 9, true, true);
        }
        if (aor_md2_obj.DevicesCount > 0)
            aor_md2_obj.SetLedEffect(IT8232_LedMode.ColorCycle, 0, 5, 9, -1, true);

        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
        {
            Write_NCT5945(2, bI2cReady);
            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Wave, 0, 5, 9, true);
            //Prevent 5945 Driver save to NCT5945 default value.
            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
        }


        // pdmDisk and pdmLedDevs are written only when IsSupported is true; within this file they
        // are reached from the wave, white and breath paths, not from SetPeripheralLedEffect.
        if ((pdmDisk != null) && (pdmDisk.IsSupported))        
            pdmDisk.SetLEDEffect2(5, 0, 5, 9, true, true);

        if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported))
            pdmLedDevs.SetLEDEffect2(5, 0, 5, 9, true, true);
    }

    /// <summary>
    /// Forces every device to static 0xFFFFFF. It follows the same split as the wave method, except
    /// that Creative goes through PollingCreativeLDev and the Gsk sync gets true as its third
    /// argument.
    /// </summary>
    private void SetPeripheralsToWhite()
    {
        Task.Factory.StartNew(() => {
            if (gb_led_periphs != null)
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, 0xFFFFFF, -1, 9, false, 1);

            if ((fanboxObj != null) && (!bSmartFanInUse))
                fanboxObj.SetLedEffect(LMode_8297.Static, 0xFFFFFF, -1, 9, true);
            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
                monitor_led_obj.SetLedEffect(LMode_8297.Static, 0xFFFFFF, -1, 9, -1, true);

            if (gb_usb_dongle != null)
                gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, 0xFFFFFF, -1, 9, -1, true);

            SyncGskLDev(LedMode.StillMode, 0xFFFFFF, true);
            SyncCoolerMasterLDev(LedMode.StillMode, 0xFFFFFF);
            PollingCreativeLDev(0xFFFFFF);
        });
      
        if (ram_led_obj != null)        
            ram_led_obj.SetLEDEffect2(1, 0xFFFFFF, 0, 9, true, true);

        if (aor_md2_obj.DevicesCount > 0)
            aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0xFFFFFF, 0, 9, -1, true);

        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
        {
            Write_NCT5945(2, bI2cReady);
            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0xFFFFFF, 0, 9, true);
            //Prevent 5945 Driver save to NCT5945 default value.
            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
        }


        if ((pdmDisk != null) && (pdmDisk.IsSupported))
          pdmDisk.SetLEDEffect2(1, 0xFFFFFF, 0, 9, true, true);

        if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported))        
          pdmLedDevs.SetLEDEffect2(1, 0xFFFFFF, 0, 9, true, true);
    }

    /// <summary>
    /// Only indexes 0 and 1 do anything; any other value returns without a change. Each case first
    /// sets the GB peripherals to static black, then sends a GVLED_VCFG_N20 configuration to
    /// GvVGAN20LedSet for gb_led_periphs.GraphicsType, all on a pool task that is not awaited.
    /// </summary>
    private void CustomLightEffect(int effect_idx)
    {
      switch (effect_idx)
      {
        case 0:
          Task.Factory.StartNew(() =>
          {
            GVLED_VCFG_N20 gvled_vcfg_obj = new GVLED_VCFG_N20(7, 2, 100, 0, 1, 0, 0, 0, 0);
            if (gb_led_periphs != null)
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, 0x000000, -1, 9, false, 1);
            JalmeVik.InvkGvLedApi.GvVGAN20LedSet((int)gb_led_periphs.GraphicsType, gvled_vcfg_obj);
          });
          break;
        case 1:
          Task.Factory.StartNew(() =>
          {
            GVLED_VCFG_N20 gvled_vcfg_obj = new GVLED_VCFG_N20(5, 2, 100, 0, 1, 0xFFFF42FF, 0, 0, 0);
            if (gb_led_periphs != null)
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, 0x000000, -1, 9, false, 1);
            JalmeVik.InvkGvLedApi.GvVGAN20LedSet((int)gb_led_periphs.GraphicsType, gvled_vcfg_obj);
          });
          break;
      }
    }

    /// <summary>
    /// A thread is aborted and its field cleared only while it is alive, so a thread that has
    /// already finished keeps its field non-null until the next start replaces it; Abort is not
    /// followed by a join.
    /// </summary>
    private void StopEffectThread()
    {
      if ((BreathThd != null) && (BreathThd.IsAlive))
      {
        BreathThd.Abort();
        BreathThd = null;
      }
      if ((FlashThd != null) && (FlashThd.IsAlive))
      {
        FlashThd.Abort();
        FlashThd = null;
      }
      if ((CCycleThd != null) && (CCycleThd.IsAlive))
      {
        CCycleThd.Abort();
        CCycleThd = null;
      }
    }

    /// <summary>
    /// Cancels cts_Random, then blocks the caller, polling every 500 ms until the random task
    /// clears bRandomTaskRunning; it returns at once if that flag is already false.
    /// </summary>
    private void StopRandomTask()
    {
        if (bRandomTaskRunning)
        {
            cts_Random.Cancel();
            while (bRandomTaskRunning)
            {
                Thread.Sleep(500);
            }
        }
    }
    #endregion
    #region Threads
    /// <summary>
    /// Thread entry point whose argument must be a boxed int color; any other type makes the cast
    /// throw.
    /// </summary>
    private void set_pphs_thread(object _obj)
    {
      int _LedColor = (int)_obj;
      if (gb_led_periphs != null)
        gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)_LedColor, -1, 9, true, 0);
    }

    /// <summary>
    /// Breathing loop with 50 steps per ramp. It keeps the input color's hue and saturation but
    /// always starts from lightness 0.5, so the input color's own lightness is dropped.
    /// </summary>
    private void breath_thread(object _obj)
    {
      int loop_times = 50;
      LED_SETTING _LedSettings = (LED_SETTING)_obj;
      Color cInit = Color.FromArgb(_LedSettings.lColor);
      //Convert Color space RGB to HSL        
      double hue = 0.0, saturation = 0.0, lColor = 0.0;
      double brightness = 0.5;
      int bFlag = 1;
      int loop_index, S_Delay = 0;
      int iSPTime = 0, ColorRGB = 0;
      // With brightness 0.5 and 50 steps, dScale is 0.01, so one ramp runs the lightness from 0.5
      // down to about 0.0 and the next runs it back up.
      double dScale = brightness / loop_times;

      ColorUtil.RGB2HSL(cInit, out hue, out saturation, out lColor);

      // Column 0 of the speed row is split into 50 equal step sleeps, and column 2 is the pause
      // held at each end of a ramp.
      iSPTime = MCU_8297.PluseTiming[_LedSettings.Speed_Lv, 0] / loop_times;
      S_Delay = MCU_8297.PluseTiming[_LedSettings.Speed_Lv, 2];

      //Set init color
      if ((ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295))
      {
        ram_led_obj.Software_Control(1, _LedSettings.lColor, 0, 9, true);
      }
      if (gb_led_periphs != null)
        gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)_LedSettings.lColor, -1, 9, true, 0);
      if (mcu8297 != null)
      {
        mcu8297.SetLedEffect(LMode_8297.Static, _LedSettings.lColor, 0, 9, -1, true);
      }

      if (S_Delay > 0)
      {
        Thread.Sleep(S_Delay);
      }

      // The loop has no exit; only Thread.Abort ends it.
      while (true)
      {
        if (bFlag == 1)
        {
          for (loop_index = (loop_times - 1); loop_index > -1; loop_index--)
          {
            // The decrement happens inside the argument, so the first color sent is at lightness
            // 0.49, not 0.5.
            cInit = ColorUtil.HSL2RGB(hue, saturation, brightness -= dScale);
            ColorRGB = cInit.ToArgb();

            if ((ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295))
            {
              ram_led_obj.Software_Control(1, ColorRGB, 0, 9, true);
            }
            if (gb_led_periphs != null)
              gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)ColorRGB, -1, 9, true, 0);
            if (mcu8297 != null)
            {
              mcu8297.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 9, -1, true);
            }

            Thread.Sleep(iSPTime);

          }
          bFlag = 0;
          if (S_Delay > 0)
          {
            Thread.Sleep(S_Delay);
          }
        }
        else
        {
          for (loop_index = 1; loop_index < loop_times + 1; loop_index++)
          {
            cInit = ColorUtil.HSL2RGB(hue, saturation, brightness += dScale);
            ColorRGB = cInit.ToArgb();
            if ((ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295))
            {
              ram_led_obj.Software_Control(1, ColorRGB, 0, 9, true);
            }
            if (gb_led_periphs != null)
              gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)ColorRGB, -1, 9, true, 0);
            if (mcu8297 != null)
              mcu8297.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 9, -1, true);
            Thread.Sleep(iSPTime);
          }
          bFlag = 1;
          if (S_Delay > 0)
          {
            Thread.Sleep(S_Delay);
          }
        }
      }
    }

    /// <summary>
    /// Accepts speed levels 0 to 5 only; any other level returns before any device is touched.
    /// Levels 0 and 1 use 50 steps per ramp and levels 2 to 5 use 25. For example, at level 2
    /// dScale is 0.5/25 = 0.02 and each step sleeps PluseTiming[2,0]/25 ms.
    /// </summary>
    private void breath_thread1(object _obj)
    {
      LED_SETTING _LedSettings = (LED_SETTING)_obj;
      int loop_times;
      Color cInit = Color.FromArgb(_LedSettings.lColor);
      //Convert Color space RGB to HSL        
      double saturation = 0.0, lColor = 0.0, dThickness = 0.0;
      double dBrightness = 0.5;
      double dScale;
      int bFlag = 1;
      int loop_index;
      int hue = 0, S_Delay = 0;
      int iSPTime = 0, ColorRGB = 0;

      CancellationTokenSource cts = new CancellationTokenSource();
      CancellationToken ct = cts.Token;

      switch (_LedSettings.Speed_Lv)
      {
        case 0:
        case 1:
          loop_times = 50;
          break;
        case 2:
          loop_times = 25;
          break;
        case 3:
        case 4:
        case 5:
          loop_times = 25; //Make smoothly
          break;
        default:
          return;
      }

      dScale = dBrightness / loop_times;
      // CurrentColor is set before the first write and again at every step, so other code can read
      // the color currently shown.
      CurrentColor = _LedSettings.lColor;

      // dThickness receives the first output of RGB2HSL, the slot breath_thread names hue; the int
      // hue below holds an ARGB value, not a hue.
      ColorUtil.RGB2HSL(cInit, out dThickness, out saturation, out lColor);

      iSPTime = MCU_8297.PluseTiming[_LedSettings.Speed_Lv, 0] / loop_times;
      S_Delay = MCU_8297.PluseTiming[_LedSettings.Speed_Lv, 2];

      //Set init color   
      Task ret = Task.Factory.StartNew(() =>
      {
        if ((gb_led_periphs != null) && (gb_led_periphs.bInitSucc))
        {
          gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)_LedSettings.lColor, -1, 9, false, 0);
        }
        // The Gsk and Creative devices are sent color 0 once here and are not written again inside
        // the loops, while CoolerMaster gets every step.
        SyncGskLDev(LedMode.StillMode, 0, true);
        PollingCreativeLDev(0);
      }, ct);

      // The initial color goes synchronously to the remaining devices, in the same order the loop
      // uses for each step.
      if ((fanboxObj != null) && (!bSmartFanInUse))
        fanboxObj.SetLedEffect(LMode_8297.Static, _LedSettings.lColor, 0, 9, true);
      
    
      if (ram_led_obj != null)
      {
        if ((ram_led_obj.bCtrl_By_IT8295) || (ram_led_obj.IsRealTimeControl))
          ram_led_obj.Software_Control(1, _LedSettings.lColor, 0, 9, true);
      }

      if (aor_md2_obj.DevicesCount > 0)
        aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, _LedSettings.lColor, 0, 9, -1, true);

      if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
      {
        Write_NCT5945(2, bI2cReady);
        aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, _LedSettings.lColor, 0, 9, true);
        //Prevent 5945 Driver save to NCT5945 default value.
        Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
      }
      

      if ((pdmDisk != null) && (pdmDisk.IsSupported))
        pdmDisk.SetLEDEffect2(1, _LedSettings.lColor, 0, 9, true, true);

      if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported))           
        pdmLedDevs.SetLEDEffect2(1, _LedSettings.lColor, 0, 9, true, true);

      if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
        monitor_led_obj.SetLedEffect(LMode_8297.Static, _LedSettings.lColor, 0, 9, -1, true);

      if (gb_usb_dongle != null)
          gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, _LedSettings.lColor, 0, 9, -1, true);


      SyncCoolerMasterLDev(LedMode.StillMode, (uint)_LedSettings.lColor);

      // coll97 is written only when bSyncMB is set; a nonzero iSpecial switches to SetLedEffectEx
      // and passes iSpecial through.
      if (_LedSettings.bSyncMB)
      {
          if (iSpecial == 0)
              coll97.SetLedEffect(LMode_8297.Static, _LedSettings.lColor, 0, 8, -1, true);
          else
              coll97.SetLedEffectEx(LMode_8297.Static, _LedSettings.lColor, 0, 8, iSpecial, true);
      }
      // Waits at most 1 ms for the initial GB task and then cancels its token; this only stops the
      // task if it has not started yet, while a write already running continues in the background.
      if (ret.Wait(1, ct) != true)
        cts.Cancel();

      if (S_Delay > 0)
      {
        // The condition is never true, so SpinUntil spins and yields for the full S_Delay
        // milliseconds and works as the end-of-ramp pause.
        SpinWait.SpinUntil(() => false, S_Delay);
      }

      while (true)
      {
        if (bFlag == 1)
        {
          for (loop_index = (loop_times - 1); loop_index > -1; loop_index--)
          {
            // Each step gets its own token source, so cancelling a step's late GB task does not
            // affect later steps.
            CancellationTokenSource cts1 = new CancellationTokenSource();
            CancellationToken ct1 = cts1.Token;
            // Lightness drops before use; at level 2 the first step is 0.48 and the 25th is about
            // 0.0.
            dBrightness -= dScale;
            cInit = ColorUtil.HSL2RGB(dThickness, saturation, dBrightness);
            CurrentColor = hue = cInit.ToArgb();
            ColorRGB = hue;


            // Only the GB peripheral write goes to a pool task; every other device below is
            // written in order on this thread, so a slow device lengthens the step beyond iSPTime.
            Task ret1 = Task.Factory.StartNew(() =>
            {
              if ((gb_led_periphs != null) && (gb_led_periphs.bInitSucc))
              {
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)ColorRGB, -1, 9, false, 0);
              }
            }, ct1);




            if ((fanboxObj != null) && (!bSmartFanInUse))
              fanboxObj.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 9, true);
            if ((ram_led_obj != null))
            {
              if ((ram_led_obj.bCtrl_By_IT8295) || (ram_led_obj.IsRealTimeControl))
                ram_led_obj.Software_Control(1, ColorRGB, 0, 9, true);
            }

            if (aor_md2_obj.DevicesCount > 0)
              aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, ColorRGB, 0, 9, -1, true);

            if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
            {
              Write_NCT5945(2, bI2cReady);
              aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, ColorRGB, 0, 9, true);
              //Prevent 5945 Driver save to NCT5945 default value.
              Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
            }
            

            if ((pdmDisk != null) && (pdmDisk.IsSupported))
              pdmDisk.SetLEDEffect2(1, ColorRGB, 0, 9, true, true);

            if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported))
                    pdmLedDevs.SetLEDEffect2(1, ColorRGB, 0, 9, true, true);

            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
              monitor_led_obj.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 9, -1, true);

            if (gb_usb_dongle != null)
                gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, ColorRGB, 0, 9, -1, true);


            SyncCoolerMasterLDev(LedMode.StillMode, (uint)ColorRGB);

            if (_LedSettings.bSyncMB)
            {
                if (iSpecial == 0)
                    coll97.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 8, -1, true);
                else
                    coll97.SetLedEffectEx(LMode_8297.Static, ColorRGB, 0, 8, iSpecial, true);
            }

            // Same 1 ms wait and cancel as the initial write, so the loop does not wait on GB
            // peripherals.
            if (ret1.Wait(1, ct1) != true)
              cts1.Cancel();

            // Per-step delay; with the synchronous writes above, a full ramp lasts at least
            // PluseTiming[level,0] ms.
            SpinWait.SpinUntil(() => false, iSPTime);
          }
          // Flipping bFlag makes the next pass of the outer loop run the rising ramp.
          bFlag = 0;

          if (S_Delay > 0)
          {            
            SpinWait.SpinUntil(() => false, S_Delay);
          }
        }
        else
        {
          // The rising ramp uses the same step count and dScale, so lightness returns to about
          // 0.5, apart from floating-point rounding, before the next falling ramp.
          for (loop_index = 1; loop_index < loop_times + 1; loop_index++)
          {
            CancellationTokenSource cts2 = new CancellationTokenSource();
            CancellationToken ct2 = cts2.Token;
            dBrightness += dScale;
            cInit = ColorUtil.HSL2RGB(dThickness, saturation, dBrightness);
            // The ARGB value is stored in both CurrentColor and ColorRGB, and the GB task reads
            // ColorRGB.
            CurrentColor = hue = cInit.ToArgb();
            ColorRGB = hue;

            Task ret2 = Task.Factory.StartNew(() =>
            {
              if ((gb_led_periphs != null) && (gb_led_periphs.bInitSucc))
              {
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)ColorRGB, -1, 9, false, 0);
              }
            }, ct2);




            if ((fanboxObj != null) && (!bSmartFanInUse))
              fanboxObj.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 9, true);
            if ((ram_led_obj != null))
            {
              if ((ram_led_obj.bCtrl_By_IT8295) || (ram_led_obj.IsRealTimeControl))
                ram_led_obj.Software_Control(1, ColorRGB, 0, 9, true);
            }

            if (aor_md2_obj.DevicesCount > 0)
              aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, ColorRGB, 0, 9, -1, true);

            if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist))
            {
              Write_NCT5945(2, bI2cReady);
              aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, ColorRGB, 0, 9, true);
              //Prevent 5945 Driver save to NCT5945 default value.
              Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
            }
            
            if ((pdmDisk != null) && (pdmDisk.IsSupported))
              pdmDisk.SetLEDEffect2(1, ColorRGB, 0, 9, true, true);

            if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported))
                    pdmLedDevs.SetLEDEffect2(1, ColorRGB, 0, 9, true, true);

            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0))
              monitor_led_obj.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 9, -1, true);

            if (gb_usb_dongle != null)
                gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, ColorRGB, 0, 9, -1, true);


            // CoolerMaster is sent each step's color as a StillMode update, as in the falling
            // ramp.
            SyncCoolerMasterLDev(LedMode.StillMode, (uint)ColorRGB);

            if (_LedSettings.bSyncMB)
            {
                if (iSpecial == 0)
                    coll97.SetLedEffect(LMode_8297.Static, ColorRGB, 0, 8, -1, true);
                else
                    coll97.SetLedEffectEx(LMode_8297.Static, ColorRGB, 0, 8, iSpecial, true);
            }
            // As in the falling ramp, the GB write gets at most 1 ms before its token is
            // cancelled.
            if (ret2.Wait(1, ct2) != true)
              cts2.Cancel();

            SpinWait.SpinUntil(() => false, iSPTime);
          }
          // Switches back to the falling ramp once the pause below ends.
          bFlag = 1;
          if (S_Delay > 0)
          {            
            SpinWait.SpinUntil(() => false, S_Delay);
          }
        }
      }
    }
    #endregion
    #endregion
  }
}
