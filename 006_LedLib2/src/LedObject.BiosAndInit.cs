/*
 * Writes LED settings to the BIOS and to MCU flash, drives IT8295 LED array effects, and chooses
 * and builds the LED controller objects during initialization. The four BIOS writers share one
 * sequence. They detect the LPC BIOS decode usage, create a GPIO or CGPIO decoder for usage 1 or
 * 2, and take the named mutex H2RMutexName. They then open the decode window, make one
 * LED_V4.InvkSMBCtrl call, close the window, and release the mutex in finally. Initial_v4 picks a
 * controller path from siv_Pid and LedFuncType, and sets the support flags and the mcu8295,
 * mcu8297 or mncLedObj objects that the other methods rely on. SetLedArray stops running flash and
 * pattern-cycle tasks through shared running flags and cancellation sources before starting new
 * ones.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;

namespace LedLib2
{
    /// <summary>
    /// 呼叫 LedDLL  技巧
    /// 1) 先 利用 new LedObject() 全域宣告 一個 ledobject
    /// 2) 在 windows_load 時，使用   ledobject.Initial_LedProperty()  取得 目前系統支援 RGB 燈類型
    /// 3) 使用  ledobject.Set_xxx() 或是  ledobject.Get_xxx() 來設定與取得 RGB 狀態
    /// </summary>
    public partial class LedObject
    {
        /// <summary>
        /// [description]: 設定 RGB 模式到 BIOS.
        /// [containing]: 1. 相容不同 CPU(Actich, Alder), 2.相容不同 MB
        /// IT8295, IT8297 MCU per channel 色彩 timing point 的 Min., Max. 是不一樣的。
        /// ColorTiming is valid only for IT8297
        /// All your customized RGB Mode will be auto save to Flash, and also have a look from BIOS again.
        /// </summary>
        /// <return></return>
        public uint SetLedModeToBios(int iMode)
        {
            // Stays ERROR_INVALID_OPERATION when anything before the SMB call throws, because the
            // catch below does not change it.
            uint err = ERROR_INVALID_OPERATION;
            bool create_new = false;
            System.Threading.Mutex LPCMutex = null;   // Global\LPCBIOSDecode
            // Stays null when the decode usage is neither 1 nor 2. The mode is then still sent
            // over SMB, but the decode on and off steps are skipped.
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode lpcbioDecode =
                null;

            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages usage =
                (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                (0);

            try
            {
                // Find reports the board's LPC BIOS decode usage. The switch maps usage 1 to a
                // GPIO decoder and usage 2 to a CGPIO decoder, and it records the choice in the
                // shared DeviceSelection field.
                Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode.Find(
                out usage);

                switch (usage)
                {
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (1):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (2):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeCGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                }

                // Opening the named mutex with initiallyOwned true grants ownership only when this
                // call creates it. When it already exists, create_new is false and WaitOne blocks
                // until the holder releases it, so every path owns the mutex before the decode
                // window is touched.
                LPCMutex = new System.Threading.Mutex(true, H2RMutexName,
                out create_new);
                if (create_new == false)
                {
                    LPCMutex.WaitOne();
                }

                // The decode window is open only around the single SMB call and is closed right
                // after it, while the mutex is still held.
                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOn);
                }

                // The SMB layer's result is returned to the caller unchanged.
                err = LED_V4.InvkSMBCtrl.SetLedModeToBios(iMode);

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOff);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown; the caller sees only err.
                LogFile.wrLog("[ex482]: SetLedModeToBios() fail, " +
                                ex.Message, true);
            }
            finally
            {
                // LPCMutex is null only when an exception came before the mutex was created;
                // nothing is owned then, so nothing is released.
                if (LPCMutex != null)
                {
                    LPCMutex.ReleaseMutex();
                }
            }

            return err;
        }

        /// <summary>
        /// [description]: 紀錄 IT8295 的 Light on/off state
        /// [containing]: 1. 相容不同 CPU(Actich, Alder), 2.相容不同 MB
        /// IT8295, IT8297 MCU per channel 色彩 timing point 的 Min., Max. 是不一樣的。
        /// </summary>
        /// return value
        ///  0: OK
        /// -1: 不支援
        ///  Otherwise: failed
        public uint Set_IT8295_LedPwrStateToBios(int iOn)
        {
            uint err = ERROR_INVALID_OPERATION;
            bool create_new = false;
            System.Threading.Mutex LPCMutex = null;   // Global\LPCBIOSDecode
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode lpcbioDecode =
            null;
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages usage =
                (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                (0);


            // Set by Initial_v4 only when the BIOS reports a power-state setup block of a length
            // other than 0 or -1. Without it the method returns before taking the mutex or
            // creating a decoder.
            if (this.bSupLedPwrStateSave == false) return ERROR_INVALID_OPERATION;

            try
            {
                // Same decode, mutex and window sequence as SetLedModeToBios; only the SMB call in
                // the middle differs.
                Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode.Find(
                out usage);

                switch (usage)
                {
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (1):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (2):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeCGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                }

                // As in SetLedModeToBios, the creating call owns the mutex at once and any later
                // caller waits on WaitOne.
                LPCMutex = new System.Threading.Mutex(true, H2RMutexName,
                out create_new);
                if (create_new == false)
                {
                    LPCMutex.WaitOne();
                }

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOn);
                }

                // iOn is passed through unchanged; its meaning is set by the SMB layer.
                err = LED_V4.InvkSMBCtrl.SetLedPwrStateToBios(iOn);

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOff);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex486]: SetColorToBios() fail, " + ex.Message,
                true);
            }
            finally
            {
                if (LPCMutex != null)
                {
                    LPCMutex.ReleaseMutex();
                }
            }

            return err;
        }

        /// <summary>
        /// [description]: 紀錄 MCU+IT8295 的 Poweron Light On/Off
        /// [containing]: 1. 相容不同 CPU(Actich, Alder), 2.相容不同 MB
        /// IT8295, IT8297 MCU per channel 色彩 timing point 的 Min., Max. 是不一樣的。
        /// </summary>
        /// return value
        ///  0: OK
        /// -1: 不支援
        ///  Otherwise: failed
        public uint Set_LedPwrOnStateToBios(int iOn)
        {
            uint err = ERROR_INVALID_OPERATION;
            bool create_new = false;
            System.Threading.Mutex LPCMutex = null;   // Global\LPCBIOSDecode
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode lpcbioDecode =
            null;
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages usage =
                (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                (0);

            // Gated by bSupLedPwrOnStateSave, which Initial_v4 sets only when the power-on state
            // setup length is neither 0 nor -1.
            if (this.bSupLedPwrOnStateSave == false) return ERROR_INVALID_OPERATION;

            try
            {
                Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode.Find(
                out usage);

                switch (usage)
                {
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (1):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (2):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeCGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                }

                LPCMutex = new System.Threading.Mutex(true, H2RMutexName,
                out create_new);
                if (create_new == false)
                {
                    LPCMutex.WaitOne();
                }

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOn);
                }

                // Runs between DecodeOn and DecodeOff while the mutex is held.
                err = LED_V4.InvkSMBCtrl.SetLedPwrOnStateToBios(iOn);

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOff);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex184]: SetLedPwrOnStateToBios() fail, " +
                                ex.Message, true);
            }
            finally
            {
                if (LPCMutex != null)
                {
                    LPCMutex.ReleaseMutex();
                }
            }

            return err;
        }

        /// <summary>
        /// [description]: 儲存 RGB 設定到 BIOS.
        /// [containing]: 1. 相容不同 CPU(Actich, Alder), 2.相容不同 MB
        /// IT8295, IT8297 MCU per channel 色彩 timing point 的 Min., Max. 是不一樣的。
        /// ColorTiming is valid only for IT8297
        /// All your customized RGB Mode will be auto save to Flash, and also have a look from BIOS again.
        /// </summary>
        public uint SaveSettingToBios()
        {
            uint err = ERROR_INVALID_OPERATION;
            bool create_new = false;
            System.Threading.Mutex LPCMutex = null;   // Global\LPCBIOSDecode
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode lpcbioDecode =
            null;
            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages usage =
                (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                (0);

            try
            {
                Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode.Find(
                out usage);

                switch (usage)
                {
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (1):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                    case (Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecodeUsages)
                    (2):
                        DeviceSelection =
                            Norrano.EnvironmentControl.LowPinCount.
                            LPCBIOSDecodeDeviceTypes.DecodeCGPIO;
                        lpcbioDecode =
                            Norrano.EnvironmentControl.LowPinCount.LPCBIOSDecode
                                .CreateInstance(DeviceSelection);
                        break;
                }

                LPCMutex = new System.Threading.Mutex(true, H2RMutexName,
                out create_new);
                if (create_new == false)
                {
                    LPCMutex.WaitOne();
                }

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOn);
                }

                // Unlike the two power-state setters, no support flag is checked first, so any
                // board reaches this SMB save call.
                err = LED_V4.InvkSMBCtrl.SaveToBios();

                if (lpcbioDecode != null)
                {
                    lpcbioDecode.Active(
                    Norrano.EnvironmentControl.LowPinCount.
                        LPCBIOSDecodeAddressActionTypes.DecodeOff);
                }
            }
            catch (Exception ex)
            {
                // Reset here because err may already hold the SMB result when a later step, such
                // as DecodeOff, throws. Any caught exception therefore reports
                // ERROR_INVALID_OPERATION.
                err = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex483]: SaveSettingToBios() fail, " +
                                ex.Message, true);
            }
            finally
            {
                if (LPCMutex != null)
                {
                    LPCMutex.ReleaseMutex();
                }
            }

            return err;
        }

        /// <summary>
        /// Save setting to MCU flash.
        /// return value: 
        /// 0: OK.
        /// Not-0: Fail.
        /// </summary>
        public uint SaveSettingToMcu()
        {
            uint res = 0;

            // IT8295 takes precedence when several flags are set. IT8297 and IT5702 boards share
            // mcu8297, which Initial_v4 points at the first MCU in coll97, so only that MCU is
            // saved.
            if (bUseIT8295)
            {
                res = this.mcu8295.SaveCurrentSetting();
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                res = this.mcu8297.SaveSetting();
            }
            else
            {
                // None of the MCU flags is set, so there is nothing to save.
                res = ERROR_INVALID_OPERATION;
            }

            return res;
        }


        public VLED_TYPE GetVgaType()
        {
            // vgaObj is null when no graphics card LED object exists; callers get NotSupported
            // instead of an exception.
            if (vgaObj == null) return VLED_TYPE.NotSupported;

            return this.vgaObj.iVLedType;
        }

        public int GetVgaCount()
        {
            // Zero GPUs are reported when no graphics card LED object exists.
            if (this.vgaObj == null) return 0;

            return this.vgaObj.iGpuCount;
        }

        /// <summary>
        /// For LED Array IO, IT8295 control Project only.
        /// return 0: OK
        /// -1: IT8295 LED function disable.
        /// ex2: light color : 0xRRGGBB, suggest to assign COLOR_MONITOR_ALWAYS_ON to following parameter(ex1, ex2).
        /// Others: refer to Dr.Mos Config tool.
        /// </summary>
        /// <returns></returns>
        public uint SetLedArray(LedArrayMode LAryMode,
                                IT8295.ArrayPattern _patn, Color _fgColor,
                                Color _bgColor, int CycleTime)
        {
            uint err = ERROR_INVALID_OPERATION; ///< -1: IT8295 LED function disable
            int idx = 0;
            int on, off = 0;


            // Returns before any task is stopped, so effects that are already running keep going.
            if (this.bArrayCtrlSupport == false) return ERROR_INVALID_OPERATION;

            // UnknownMode, or a pattern beyond Pattern6, is also rejected before running effects
            // are touched.
            if (LAryMode == LedArrayMode.UnknownMode || _patn > 
            IT8295.ArrayPattern.Pattern6) return ERROR_INVALID_OPERATION;

            // Cancels the flash task and polls every 100 ms until bArrayFlashTaskRunning clears,
            // so the new mode never starts while the old task can still write to the array.
            if (bArrayFlashTaskRunning)
            {
                cts_AryFlash.Cancel();
                while (bArrayFlashTaskRunning)
                    System.Threading.Thread.Sleep(100);
            }

            // Same stop-and-wait for the pattern-cycle task; the ContinueWith continuations below
            // clear this flag once the task ends.
            if (bArrayPatnCycleTaskRunning)
            {
                cts_AryPatnCycle.Cancel();
                while (bArrayPatnCycleTaskRunning)
                    System.Threading.Thread.Sleep(100);
            }

            // Beat work is stopped for every mode, including Off, and is restarted only in the
            // Beat case.
            if (beatObj != null)
            {
                beatObj.StartBeatWork(false);
                System.Threading.Thread.Sleep(100);
            }

            // Both flags are cleared before the switch. BeatCtrl calls inside it are then
            // forwarded, and only PatternCycleFlash turns the combined flag back on.
            bArrayPatternCycleFlashSelected = false;
            bSkipBeatCtrl = false;
            switch (LAryMode)
            {
                // Off ignores _patn and sends ArrayPattern.Off with the given colors.
                case LedArrayMode.Off:
                    err = mcu8295.SetLedArray(IT8295.ArrayPattern.Off, _fgColor,
                    _bgColor);
                    break;

                // NoChange only sends the pattern and colors, with no BeatCtrl call and no task.
                case LedArrayMode.NoChange:
                    err = mcu8295.SetLedArray(_patn, _fgColor, _bgColor);
                    break;

                case LedArrayMode.Still:
                    err = mcu8295.SetLedArray(_patn, _fgColor, _bgColor);
                    BeatCtrl(1);
                    break;

                // Timing comes from the LEDTiming.FlashTiming row chosen by it8295_sp: column 0
                // becomes the on time, and column 2 minus column 0 becomes the off time. For
                // example, a row of {200, x, 1000} gives 200 on and 800 off.
                case LedArrayMode.Flash:
                    BeatCtrl(1);
                    idx = LEDTiming.FlashTiming[it8295_sp, 0];
                    on = LEDTiming.FlashTiming[it8295_sp, 1];
                    off = LEDTiming.FlashTiming[it8295_sp, 2];

                    this.iArrayFlashOnTime = idx;
                    this.iArrayFlashOffTime = off - idx;

                    err = mcu8295.SetLedArray(_patn, _fgColor, _bgColor);

                    // Short pause between the pattern write and the start of the flash task.
                    System.Threading.Thread.Sleep(100);
                    StartArrayFlashTask();
                    break;

                // Beat mode sets the pattern, then restarts beatObj's beat work, which was stopped
                // above.
                case LedArrayMode.Beat:
                    err = mcu8295.SetLedArray(_patn, _fgColor, _bgColor);
                    beatObj.StartBeatWork(true);
                    break;

                // The cycle time is clamped to at least 100, so 50 becomes 100 and 250 stays 250.
                // The array starts at Pattern1 whatever _patn is.
                case LedArrayMode.PatternCycle:
                    this.iArrayPatnCycleTime = ((CycleTime < 100) ? 100 :
                    CycleTime);
                    err = mcu8295.SetLedArray(IT8295.ArrayPattern.Pattern1,
                    _fgColor, _bgColor);
                    BeatCtrl(1);
                    System.Threading.Thread.Sleep(100);
                    // A new cancellation source is made for each run. The next SetLedArray call
                    // cancels it through cts_AryPatnCycle, and the continuation disposes it.
                    cts_AryPatnCycle = new
                    System.Threading.CancellationTokenSource();
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    this.ArrayPatternCycleTask(), cts_AryPatnCycle.Token)
                    .ContinueWith((task) =>
                    {
                        // With no continuation options, this runs whether the task was canceled,
                        // faulted or completed, so the running flag is cleared and the wait loop
                        // above can exit.
                        try
                        {
                            this.bArrayPatnCycleTaskRunning = false;
                            LogFile.wrLog(string.Format("<======= ArrayPaternCycle Task mission completed，State：IsCanceled={0}, IsCompleted={1}, IsFaulted={2} =======>",
                            task.IsCanceled, task.IsCompleted, task.IsFaulted),
                            64 != 0);
                        }
                        catch (AggregateException ex)
                        {
                            LogFile.wrLog("[ex507]: " + ex.Message, 64 != 0);
                        }
                        finally
                        {
                            cts_AryPatnCycle.Dispose();
                        }
                    });
                    break;
                // Combines array flash with the pattern cycle. The flash on and off times and the
                // cycle time are set as in Flash and PatternCycle, and
                // bArrayPatternCycleFlashSelected marks the combined mode.
                case LedArrayMode.PatternCycleFlash:
                    bArrayPatternCycleFlashSelected = true;
                    this.iArrayPatnCycleTime = ((CycleTime < 100) ? 100 :
                    CycleTime);
                    idx = LEDTiming.FlashTiming[it8295_sp, 0];
                    on = LEDTiming.FlashTiming[it8295_sp, 1];
                    off = LEDTiming.FlashTiming[it8295_sp, 2];
                    iArrayFlashOnTime = idx;
                    iArrayFlashOffTime = off - idx;

                    err = mcu8295.SetLedArray(IT8295.ArrayPattern.Pattern1,
                    _fgColor, _bgColor);
                    System.Threading.Thread.Sleep(100);
                    BeatCtrl(1);
                    // StartArrayFlashTask is wrapped in its own task here, unlike the direct call
                    // in Flash, so the pattern-cycle task below is started without waiting on it.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    this.StartArrayFlashTask());
                    cts_AryPatnCycle = new
                    System.Threading.CancellationTokenSource();
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    this.ArrayPatternCycleTask(), cts_AryPatnCycle.Token)
                    .ContinueWith((task) =>
                    {
                        try
                        {
                            this.bArrayPatnCycleTaskRunning = false;
                            LogFile.wrLog(string.Format("<======= ArrayPaternCycleFlash Task mission completed，State：IsCanceled={0}, IsCompleted={1}, IsFaulted={2} =======>",
                            task.IsCanceled, task.IsCompleted, task.IsFaulted),
                            64 != 0);
                        }
                        catch (AggregateException ex)
                        {
                            LogFile.wrLog("[ex508]: " + ex.Message, 64 != 0);
                        }
                        finally
                        {
                            cts_AryPatnCycle.Dispose();
                        }
                    });
                    break;
                // Returns before the mode and colors are recorded, so ledArryCurMode keeps the
                // previous mode.
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Recorded for every handled mode, whatever err the MCU returned.
            ledArryCurMode = LAryMode;
            AryFgColor = _fgColor;
            AryBgColor = _bgColor;

            return err;
        }

        public void BeatCtrl(int _iCtrl)
        {
            // Does nothing without a beat object. bSkipBeatCtrl suppresses forwarding; SetLedArray
            // clears it before calling here.
            if (beatObj != null)
            {
                if (!bSkipBeatCtrl)
                {
                    beatObj.BeatCtrl(_iCtrl);
                }
                else
                    LogFile.wrLog("[msg_842]: Skip BeatCtrl", false);
            }
        }

        /// <summary>
        /// read 256bytes data once.
        /// </summary>
        public void tReadSPD()
        {
            // Reads the 256 offsets one byte at a time into data, each read overwriting the last.
            // Only the total elapsed time is reported, on the console.
            byte data = 0;
            System.Diagnostics.Stopwatch sw = new
            System.Diagnostics.Stopwatch();
            int a2h = 0xA2;
            sw.Start();
            for (int i = 0; i < 256; i++)
            {
                LED_V4.InvkSMBCtrl.MCU_Rw(a2h, (byte)i, 0x00, ref data, 1,
                0x00);
            }
            sw.Stop();
            Console.WriteLine("");
            Console.WriteLine("##### ReadByte spent {0} ms #####",
            sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// 0: pass  (not trigger enroll slave.)
        /// !0: not being support (success trigger enroll slave.)
        /// </summary>
        /// <returns></returns>
        public uint ReadEzSetup()
        {
            // Initial_v4 treats a 0 from this same call as EZ setup being supported.
            return LED_V4.InvkSMBCtrl.ChkEzSetupSupport();
        }

        public uint SetFanbox(LedMode _LMode, int _color, int _sp_Lv,
        int _bri_Lv)
        {
            // Stays 0 for any mapped mode, because the SetLedEffect result is not stored. Only a
            // missing fanbox or an unmapped mode returns ERROR_INVALID_OPERATION.
            uint res = 0;
            if (fanboxObj != null)
            {
                switch (_LMode)
                {
                    // Off and DarkOff both map to the IT8297 Off effect; every mapped mode passes
                    // true as the last argument.
                    case LedMode.Off:
                    case LedMode.DarkOff:
                        fanboxObj.SetLedEffect(IT8297.LMode_8297.Off, _color,
                        _sp_Lv, _bri_Lv, true); break;
                    case LedMode.StillMode:
                        fanboxObj.SetLedEffect(IT8297.LMode_8297.Static,
                        _color, _sp_Lv, _bri_Lv, true); break;
                    case LedMode.BreathMode:
                        fanboxObj.SetLedEffect(IT8297.LMode_8297.Pulse,
                        _color, _sp_Lv, _bri_Lv, true); break;
                    case LedMode.FlashMode:
                        fanboxObj.SetLedEffect(IT8297.LMode_8297.Flash, _color,
                        _sp_Lv, _bri_Lv, true); break;
                    case LedMode.DFlashMode:
                        fanboxObj.SetLedEffect(IT8297.LMode_8297.DFlash,
                        _color, _sp_Lv, _bri_Lv, true); break;
                    case LedMode.AutoMode:
                        fanboxObj.SetLedEffect(IT8297.LMode_8297.ColorCycle,
                        _color, _sp_Lv, _bri_Lv, true); break;
                    default:
                        res = ERROR_INVALID_OPERATION; break;
                }
            }
            else
            {
                res = ERROR_INVALID_OPERATION;
            }

            return res;
        }

        public uint SaveToFanbox()
        {
            uint res = 0;
            // The fanbox save result is returned directly; without a fanbox object the method
            // returns ERROR_INVALID_OPERATION.
            if (fanboxObj != null)
            {
                res = fanboxObj.SaveSetting();
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }

            return res;
        }

        public string Get_Graphic_name()
        {
            try
            {
                // Falls back to the generic label when no peripheral object exists, and to an
                // empty string when reading the name throws.
                if (gb_led_periphs != null)
                {
                    return gb_led_periphs.GraphicsName;
                }
                else
                    return "Graphics Card";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public uint Call_GvATC800Monitor(int iOn, int iRange, int iLedCount)
        {
            uint res = ERROR_INVALID_OPERATION;

            if (gb_led_periphs != null)
            {
                // Any non-zero native result becomes ERROR_INVALID_OPERATION. Without a peripheral
                // object the call is skipped and that error is kept.
                res =
                (uint)(gb_led_periphs.call_gvatc800monitor(iOn, iRange,
                iLedCount) == 0 ? 0 : ERROR_INVALID_OPERATION);
            }

            return res;
        }

        // 以防有 VGA 顯示卡可以外插，後期都透過此函示將該 VGA card 加回去。
        public void RescanFenleRio()
        {
            // Rescans only after the peripheral object initialized successfully, then runs
            // AssignExtLedDev so the rescanned devices are assigned.
            if (gb_led_periphs != null && gb_led_periphs.bInitSucc)
            {
                gb_led_periphs.Rescan();
                AssignExtLedDev();
            }
        }


        /// <summary>
        /// Get LED_STROOE0, LED_STROBE1 calibration value for direct control.
        /// ex: For LEDBox DStrip写入数据, DStrip 的顺序是GRB，但是下位机写入是RGB，则需要转换.
        /// *** 注意 ***
        /// If error happened, cal_arry[0 ~ 5] will be assigned to -1.
        /// If get successful, cal_arry[0 ~ 5] will be >=0.
        /// cal_arry[0 ~ 2] is the value of STROBE0,  cal_arry[3 ~ 5] is the value for STROBE1
        /// return value
        /// true: Success
        /// false: Failed
        /// </summary>
        public bool GetDStripCalVal(ref int[] cal_arry)
        {
            bool b_res = true;

            // With no MCU the method returns false and leaves cal_arry untouched.
            if (coll97.McuCount > 0)
            {
                // The array must have exactly six slots, three per strobe channel; any other
                // length returns false with nothing written.
                if (cal_arry.Length != 6) return false;

                // Channel 0 always comes from the first MCU in coll97.
                cal_arry[0] = coll97.lstM97[0].Cal_For_DStrip0.R;
                cal_arry[1] = coll97.lstM97[0].Cal_For_DStrip0.G;
                cal_arry[2] = coll97.lstM97[0].Cal_For_DStrip0.B;

                // Only a BX chip supplies the second channel. Other chips get -1 in slots 3 to 5
                // while the call still returns true, for example [R0, G0, B0, -1, -1, -1].
                if (coll97.lstM97[0].chip_ver == IT8297.MCU_8297.ChipVer.BX)
                {
                    cal_arry[3] = coll97.lstM97[0].Cal_For_DStrip1.R;
                    cal_arry[4] = coll97.lstM97[0].Cal_For_DStrip1.G;
                    cal_arry[5] = coll97.lstM97[0].Cal_For_DStrip1.B;
                }
                else
                {
                    cal_arry[3] = cal_arry[4] = cal_arry[5] = -1;
                }
            }
            else
            {
                b_res = false;
            }

            return b_res;
        }

        public bool InitDStripDirectCtrl(int selectStrip, int max_led_count)
        {
            bool b_res = false;

            // selectStrip is a bit mask in which bit 0 selects strip 0 and bit 1 selects strip 1.
            // A value with neither bit set, such as 0 or 4, returns false.
            if (coll97.McuCount < 1) return false;

            if ((selectStrip & 1) != 0)
            {
                // The whole mask is passed, not just bit 0, so a mask of 3 on a BX chip calls
                // init_dstrip_direct_control twice with 3.
                coll97.lstM97[0].init_dstrip_direct_control(selectStrip,
                max_led_count);
                b_res = true;
            }

            if ((selectStrip & 2) != 0)
            {
                // not BX version
                if (coll97.lstM97[0].chip_ver != IT8297.MCU_8297.ChipVer.BX)
                {
                    // On a non-BX chip, bit 1 makes the call fail even after strip 0 was
                    // initialized above; mask 3 initializes strip 0 and then returns false.
                    return false;
                }
                else
                {
                    coll97.lstM97[0].init_dstrip_direct_control(selectStrip,
                    max_led_count);
                    b_res = true;
                }
            }

            return b_res;
        }

        /// <summary>
        /// V. I2C, V. BIOS /SMBUS
        /// 為了區分 is DrMOS, 2295 or 2266/2268?
        /// Step 2.
        /// 1. Initial_LedDeviceInfo(ref LedMB_Info) =
        ///    led_functionality_support()
        ///    Query led fuctionality supported type via BIOS. or CPP library
        /// 2. Initial_LedProperty() = Initial()
        ///    \Note
        ///    intel platform,
        ///        if cpu in item[0, 1, 2, 3, 5, 7, 8, 9, 0x0a, 0x0c, 0x10, 0x11] & SupType.ArrayOnly, call Initial()
        /// 3. Set_LedPowerStateToBiosEx()
        /// </summary>
        /// <returns></returns>
        private bool Initial_v4()
        {
            int str_len = 0;
            // Fixed 512-character buffers, the same size passed to the native getters. state_dat
            // is shared by the power-state and power-on-state reads.
            StringBuilder mode_dat = new StringBuilder(512);
            StringBuilder state_dat = new StringBuilder(512);

            // Nothing is set up when LedFuncSupported reports 0.
            if (this.LedFuncSupported() == 0) return false;

            // A 0 here means EZ setup is available. Each setup block below is read only when its
            // length query returns neither 0 nor -1.
            if (LED_V4.InvkSMBCtrl.ChkEzSetupSupport() == 0)
            {
                this.bEZSetupSupport = true;

                // query led mode setup length
                str_len = LED_V4.InvkSMBCtrl.GetLedSetupDataLength();
                if (str_len != -1 && str_len != 0)
                {
                    LED_V4.InvkSMBCtrl.GetLedModeSetupData(mode_dat, 512);
                    this.sLedModeSetupData = mode_dat.ToString();
                    LogFile.wrLog("[msg_464]: BIOS support mode: " +
                                    this.sLedModeSetupData, false);
                }

                // query led power state setup length
                str_len = LED_V4.InvkSMBCtrl.GetLedPwrSteSetupDataLength();
                if (str_len != -1 && str_len != 0)
                {
                    // This flag and bSupLedPwrOnStateSave below gate Set_IT8295_LedPwrStateToBios
                    // and Set_LedPwrOnStateToBios.
                    this.bSupLedPwrStateSave = true;
                    LED_V4.InvkSMBCtrl.GetLedPwrStateSetupData(state_dat, 512);
                    this.sLedPwrStaSetupData = state_dat.ToString();
                }

                // query led power on state setup length
                str_len = LED_V4.InvkSMBCtrl.GetLedPwrOnSteSetupDataLength();
                if (str_len != -1 && str_len != 0)
                {
                    this.bSupLedPwrOnStateSave = true;
                    LED_V4.InvkSMBCtrl.GetLedPwrOnStateSetupData(state_dat,
                    512);
                    this.sLedPwrOnStaSetupData = state_dat.ToString();
                }
            }
            else
            {
                // Without EZ setup the setup strings are cleared; the power-state flags are not
                // changed here.
                this.bEZSetupSupport = false;
                this.sLedModeSetupData = "";
                this.sLedPwrStaSetupData = "";
                this.sLedPwrOnStaSetupData = "";
            }

            // siv_Pid selects the controller path: 1 for DrMOS over SMBus or I2C, 2 for IT8295, 3
            // by UseIT8295, and 4 and above by GetLedCtrlBy. Any other value returns false at the
            // end.
            if (siv_Pid == 1) /// Dr.MOS, Version 3 to 3.3
            {
                // LedFuncType 5 to 8 uses direct SMBus MCUs, 4 is unsupported, and every other
                // value takes the I2C path.
                if (this.LedFuncType >= 5 && this.LedFuncType < 9)
                {
                    /// 利用 SMBUS 直接控制 DrMOS, LED_Box, Dragon_Duet
                    for (int x = 0; x < this.NumOfMcu; x++)
                    {
                        // One MCU object is made for each MCU_Addr entry up to NumOfMcu; each is
                        // queried for its running state before being added to lstMcu.
                        LED_V4.MCU m = new
                        LED_V4.MCU(this.MCU_Addr[x]);
                        m.GetRunningState();
                        lstMcu.Add(m);
                    }

                    // The firmware version is read in two parts from the first MCU only, with v1
                    // in the high 16 bits. For example, v1 = 3 and v2 = 2 give 0x00030002, which
                    // is 196610. Nothing is stored if either read leaves -1.
                    int v1 = -1, v2 = -1;
                    lstMcu[0].GetFWVersion(1, ref v1);
                    lstMcu[0].GetFWVersion(2, ref v2);

                    if (v1 != -1 && v2 != -1)
                    {
                        v1 <<= 16;
                        v1 += v2;
                        this.SetRegVal("MCUFwVer", v1);
                    }

                    // Still run the background task, while user additional Vga
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        LogFile.wrLog("Iniital Task Started.", false);
                        // The IsFirstRun registry value chooses between writing defaults and
                        // loading them; RGB calibration runs after either.
                        if (this.IsFirstRun())
                        {
                            this.SaveDefault();
                        }
                        else
                        {
                            this.LoadDefault();
                        }

                        this.RGB_Calibration_Task();
                    });
                    // Returns without waiting for the background task, so defaults may still be
                    // loading when the caller continues.
                    return true;
                }
                else if (this.LedFuncType == 4)
                {
                    return false;
                }
                else /// version 2.5, 2.6
                {
                    /// 利用 I2C bus 控制 DrMOS, LED_Box, Dragon_Duet
                    mncLedObj = new monocled.MncLedCtrl();
                    mncLedObj.iManufacter = (int)m_Platform;
                    mncLedObj.uPid = siv_Pid;
                    mncLedObj.GpioPinConfigType = ioPinConfigType;
                    // This I2C path copies the platform and product id into the controller, uses
                    // GPIO type 2, and loads the RGB strip defaults.
                    mncLedObj.iGpioType = 2;
                    LoadRgbStripPDef();
                    return true;
                }
            }
            else if (siv_Pid == 2) // IT8295
            {
                // Any positive LedFuncType selects IT8295 over SMBus, and iLedFunc = 1 records
                // that choice.
                if (this.LedFuncType > 0)
                {
                    /// IT8295 desingned for IT8266, IT8268.
                    /// 利用 SMBUS 來控制 ITE 8295
                    mcu8295 = new IT8295.MCU_8295(this.LedIdv4,
                    this.it8295_max_divs, MB_Id, this.CurrentPath);
                    this.iLedFunc = 1; /// 支援 8295 or 8266 or others
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (siv_Pid == 3) // V4.0
            {
                /// 0: Dr. MOS,     1: DrMOS ARGB,
                /// 2: ARGB IT8295, 3: ARGB IT8288/IT8297(2288),
                /// 4: RGB IT8291,  5: RGB IT5702
                this.iLedFunc = this.UseIT8295();
                // UseIT8295 picks the path. 1 builds the IT8295 MCU, 0 builds the DrMOS I2C
                // controller, and any other value is unsupported.
                if (this.iLedFunc == 1)
                {
                    // IT8295 --> ITE8288, LORDEVIA(2288)
                    mcu8295 = new IT8295.MCU_8295(this.LedIdv4,
                    this.it8295_max_divs, MB_Id, this.CurrentPath);
                    return true;
                }
                else if (this.iLedFunc == 0) /// DrMOS IT8291 graphics card.
                {
                    mncLedObj = new monocled.MncLedCtrl();
                    mncLedObj.iManufacter = (int)m_Platform;
                    mncLedObj.uPid = siv_Pid;
                    mncLedObj.uChipId = uChipId;
                    mncLedObj.GpioPinConfigType = ioPinConfigType;

                    // A_B450 boards use GPIO type 2; all other boards on this path use 1.
                    if (this.MB_Id == MBIdentify.A_B450)
                    {
                        mncLedObj.iGpioType = 2;
                    }
                    else
                    {
                        mncLedObj.iGpioType = 1;
                    }

                    LoadRgbStripPDef();
                    return true;
                }

                return false; /// 不支援
            }
            else if (siv_Pid >= 4) /// MCU kernel v5, on...
            {
                // An Unknown controller type stops initialization with false.
                LedCtrlBy = this.GetLedCtrlBy();
                if (LedCtrlBy == LED_CTRL_BY.Unknown)
                {
                    LogFile.wrLog("[*** fatal_err_080 ***]: Inital_v4(), can't identify MCU type.", true);
                    return false;
                }

                switch (LedCtrlBy)
                {
                    // This path only builds the I2C controller; unlike the other I2C paths it sets
                    // no GPIO type and does not call LoadRgbStripPDef.
                    case LED_CTRL_BY.IT8688:
                        /// IT8462(8288), IT8291(8296), IT8612(2269)
                        mncLedObj = new monocled.MncLedCtrl();
                        mncLedObj.iManufacter = (int)m_Platform;
                        mncLedObj.uPid = siv_Pid;
                        mncLedObj.uChipId = uChipId;
                        mncLedObj.GpioPinConfigType = ioPinConfigType;
                        break;
                    case LED_CTRL_BY.IT8297:
                    case LED_CTRL_BY.IT5702:
                        /// 於 Aurora 切換成 主板控制(IT8297)
                        if (LedCtrlBy == LED_CTRL_BY.IT8297)
                        {
                            // bUseIT8297 or bUseIT5702 must be set before ConnectMCU, which picks
                            // the MCU_8297 constructor from bUseIT8297.
                            bUseIT8297 = true;
                            LogFile.wrLog("[msg_525]: Inital_v4(), IT8297 is found.", false);
                        }
                        else
                        {
                            bUseIT5702 = true;
                            LogFile.wrLog("[msg_526]: Inital_v4(), IT5702 is found.", 0 == 0);
                        }

                        // Fills coll97 with the motherboard MCUs it finds, trying up to three
                        // times.
                        ConnectMCU();
                        
                        

                        if (coll97.McuCount < 1)
                        {
                            LogFile.wrLog("[*** fatal_err_081 ***]: Inital_v4(), can't found MCU on motherboard.", 0 == 0);
                            return false;
                        }
                        else
                        {
                            // With several MCUs the collection is reordered and its XML parsed; a
                            // single MCU skips both steps.
                            if (coll97.McuCount > 1)
                            {
                                this.coll97.Reorganize();
                                this.coll97.ParseXml();
                            }

                            // The first MCU is the one the single-MCU calls (mcu8297) drive.
                            this.mcu8297 = this.coll97.lstM97[0];

                            // A firmware version of 0 is neither kept in McuFwVer nor written with
                            // SetRegVal.
                            if (this.coll97.lstM97[0].uFwVer != 0)
                            {
                                this.McuFwVer = this.coll97.lstM97[0].uFwVer;
                                this.SetRegVal("MCUFwVer", (int)McuFwVer);
                            }

                            this.GetSpecialCaseInfo();
                        }
                        break;
                }

                // LED_CTRL_BY values other than the three handled cases pass through the switch
                // and still return true.
                return true;
            }

            return false;
        }

        private void ConnectMCU()
        {
            // Up to three attempts. An attempt counts only when it adds at least one motherboard
            // MCU; devices on anything other than the motherboard are logged and skipped.
            for (int j = 0; j < 3; j++)
            {
                if (LedCtrlBy == LED_CTRL_BY.IT8297)
                {
                    // Only the product id differs between the IT8297 and other controllers; the
                    // other three arguments are the same.
                    DevsCount = connect_to_mcu(0x48D, 0x8297, 0xFF89, 0xCC);
                }
                else /// IT8201(20-PCIe 5702) or others..
                {
                    DevsCount = connect_to_mcu(0x48D, 0x5702, 0xFF89, 0xCC);
                }

                if (DevsCount >= 1)
                {
                    coll97.mCurrentPath = CurrentPath;
                    
                    foreach (IT8297.Connected_Devices cdev in cdevlist)
                    {
                        LogFile.wrLog("[msg_521]: cdev.device = " + cdev.device, false);
                        if (cdev.device == IT8297.McuOnDevice.Motherboard)
                        {
                            IT8297.MCU_8297 M97;
                            if (bUseIT8297)
                            {
                                // MyReportLength is indexed by device number, so each MCU gets its
                                // own feature report length. The IT5702 variant passes
                                // McuType.IT5702 explicitly.
                                M97 = new IT8297.MCU_8297(cdev.devNum, MyReportLength[cdev.devNum].FeatureLength, LedIdv4, MB_Id, CurrentPath, modelName);
                            }
                            else
                            {
                                M97 = new IT8297.MCU_8297(cdev.devNum, MyReportLength[cdev.devNum].FeatureLength, LedIdv4, MB_Id, CurrentPath, modelName, IT8297.McuType.IT5702);
                            }
                            this.coll97.Add(M97);
                        }

                    }
                    // Stopping after the first attempt that adds MCUs keeps later attempts from
                    // adding them again.
                    if (coll97.McuCount > 0) break;
                }
            }
        }

        /// <summary>
        /// is this the first run? true:yes, false:no.
        /// </summary>
        /// <returns></returns>
        private bool IsFirstRun()
        {
            bool res = false;
            // Returns true only when the registry read succeeds and the value is 1; a missing
            // value or any other number counts as not the first run.
            object val = new object();
            // GetRegVal() return 0: OK, 0xdd : Error
            if (this.GetRegVal("IsFirstRun", ref val) == 0)
            {
                if ((int)val == 1)
                {
                    return true;
                }
            }

            return res;
        }

        private uint GetPlatform()
        {
            // Returns 0 on success. m_Platform changes only when the processor name contains intel
            // or amd, ignoring case, so a name with neither leaves it as it was and still returns
            // 0.
            uint res = 0;

            Microsoft.Win32.RegistryKey myKey = 
            Microsoft.Win32.Registry.LocalMachine;
            string subkey = "HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0";

            try
            {
                // myKey is reassigned to the subkey, so the finally block closes the subkey when
                // it was opened.
                myKey = myKey.OpenSubKey(subkey);
                if (myKey != null)
                {
                    string val = (string)myKey.GetValue("ProcessorNameString",
                    "");
                    if (!string.IsNullOrEmpty(val))
                    {
                        if (val.ToLower().Contains("intel"))
                        {
                            this.m_Platform = PLATFORM.Intel;
                        }
                        else if (val.ToLower().Contains("amd"))
                        {
                            this.m_Platform = PLATFORM.AMD;
                        }
                    }
                    else
                    {
                        res = ERROR_INVALID_OPERATION;
                    }
                }
                else
                {
                    res = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                res = ERROR_INVALID_OPERATION;
                // Errors are logged and reported as ERROR_INVALID_OPERATION, and m_Platform keeps
                // its previous value.
                LogFile.wrLog("[ex391]: GetPlatform(), " + ex.Message, 0 == 0);
            }
            finally
            {
                if (myKey != null) myKey.Close();
            }

            return res;
        }

        /// <summary>
        /// MCU address for IT8297_D, 1, 2 ...
        /// </summary>
        /// <param name="devType"></param>
        /// <returns></returns>
        private int Get97Handle(IT8297.McuOnDevice devType)
        {
            int res = -1;
            // Returns the devNum of the first connected device of the requested type, or -1 when
            // the list is null or has no match.
            if (cdevlist == null) return -1;

            foreach (IT8297.Connected_Devices cdev in cdevlist)
            {
                if (cdev.device == devType)
                {
                    res = cdev.devNum;
                    break;
                }
            }
            return res;
        }

    }
}
