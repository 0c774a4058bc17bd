/*
 * Drives the LEDs of Kingston DDR5 memory modules over SMBus by writing single-byte registers to
 * each module's MCU. The constructor requires every SPD entry to carry the Kingston manufacturer
 * string and an accepted X243/X244 pair. InitIxtelioMode then detects the MCU addresses and writes
 * the initial register set under the shared SMBus mutex. SetLedEffect maps a generic effect to a
 * Kingston mode and brackets its writes between StartSetCmd and SetCmdDone. Apart from detection,
 * every register write goes through SMbusCommand, which sends it to all detected addresses; most
 * set_* helpers skip a write when the cached value already matches.
 */
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    public class KingstonMemoryDeviceV5: IUleDevice
    {
        /// <summary>
        /// Dummy byte passed by ref to the native read/write calls; this class never reads its
        /// content.
        /// </summary>
        byte pNull = 0;
        /// <summary>
        /// Delays in milliseconds for Thread.Sleep: TimeGap after each MCU write, SpecTimeGap
        /// before a mode change.
        /// </summary>
        const int TimeGap = 10, 
        SpecTimeGap = 30;
      
        public KingstonMemoryDeviceV5(MemorySPDDumpFile spdDumpInfos, UleMcuTypes mom, uint uMcuOnMBFwVer, bool _bIsSkx)
        {
            uint uRet = 0;
            bIsSkxCpu = false;
            // The set_* helpers compare against these cache defaults. For example, a first
            // SetLedEffect with brightness 6 becomes set_bright(7), which equals bCurrBright and
            // writes nothing.
            bCurrSpeed = 6;
            bCurrColorR = 128;
            bCurrColorG = 128;
            bCurrColorB = 128;
            ksCurrLedMode = KingstonLedModeV5.Unknown;
            bCurrBright = 7;
            bCurrNumOfColors = 1;
            IsSupported = false;
            bIsSkxCpu = _bIsSkx;
            bIsFirstTime = true;
            mBRacingNewEffectFlag = false;
            // The SMBus helper must be initialised before InitIxtelioMode issues its first bus
            // transaction.
            InvkSMBCtrlHelper.Instance.LibInitial();
            // Starts empty, so the first start command in InitIxtelioMode runs address detection
            // and fills it.
            mArrayMcuSAddressInfos = new List<KingstonMcuSAddrInfos>();

            IsSupported = IsKingsLedRamModule(spdDumpInfos);
            // Runs only when the SPD check passed; only the two results together mark the device
            // supported.
            if (IsSupported)
                uRet = InitIxtelioMode();
            // Vendor, type and manufacturer are filled only when both checks passed; any failure
            // leaves the device unsupported with vendor Unknown.
            if (IsSupported && uRet == 0)
            {
                Vendor = UleMemDeviceVendor.Kingston_D5;
                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = "Kingston_D5 DDR";
            }
            else
            {
                Vendor = UleMemDeviceVendor.Unknown;
                IsSupported = false;
            }
        }

        #region IUleDevice Member

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        /// <summary>
        /// A value of -1 for color, brightness or speed leaves that setting untouched; newColor is
        /// an ARGB int whose R, G and B bytes are written. Returns 4317 when unsupported. A failed
        /// StartSetCmd, or a failed Static mode or brightness write, returns at once without
        /// sending SetCmdDone. Otherwise the result is SetCmdDone's, because most step results are
        /// overwritten.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint nRet = 0;
            KingstonLedModeV5 kgMode = KingstonLedModeV5.Unknown;

            Color desiredColor = Color.FromArgb(newColor);

            if (!this.IsSupported)
            {
                LogFile.wrLog("KingstonRamLedObject.SetPattern() - bCanControl is false.", true);
                return 4317;
            }

            kgMode = ConvertToKingston_LedMode(effectMode);

            nRet = this.StartSetCmd();
            if (nRet != 0)
            {
                LogFile.wrLog("KingstonRamLedObject.StartSetCmd is false.", true);
                return nRet;
            }

            switch (kgMode)
            {
                case KingstonLedModeV5.Off:
                    this.set_mode(KingstonLedModeV5.Off);
                    // Brightness 0 is written unless the cached value is already 0.
                    nRet = this.set_bright(0); 
                    break;

                case KingstonLedModeV5.Static:

                    LogFile.wrLog("KingstonRamLedObject.Static is Entry.", true);

                    // For Static, newColor of -1 skips both the mode switch and the color write,
                    // but the color count is still set to 1.
                    if (newColor != -1)
                    {
                        nRet = this.set_mode(kgMode);
                        if(nRet != 0)
                        {
                            LogFile.wrLog("KingstonRamLedObject.Static set_mode is false.", true);
                            return nRet;
                        }
                    }
                    this.set_number_of_colors_byMode(kgMode);

                    if (newColor != -1)
                    {
                        nRet = this.set_color(desiredColor.R, desiredColor.G, desiredColor.B);
                        if (nRet != 0)
                        {
                            LogFile.wrLog("KingstonRamLedObject.Static set_color set_mode is false.", true);
                        }
                    }

                    if (newBrightness != -1)
                    {
                        // Brightness is shifted up by one before scaling: newBrightness 4 becomes
                        // set_bright(5), which writes 50 to register 0x20.
                        nRet = this.set_bright(newBrightness = newBrightness + 1);
                        if (nRet != 0)
                        {
                            LogFile.wrLog("KingstonRamLedObject.Static set_bright set_mode is false.", true);
                            return nRet;
                        }
                    }
                    break;

                // The mode is written only when newColor is not -1; speed and brightness are then
                // applied according to whichever mode is cached.
                case KingstonLedModeV5.Rainbow:
                case KingstonLedModeV5.RacingCar:
                    if (newColor != -1)
                    {
                        nRet = this.set_mode(kgMode);
                    }
                    if (newSpeed != -1)
                    {
                        nRet = this.set_speed(newSpeed);
                    }

                    if (newBrightness != -1)
                    {
                        nRet = this.set_bright(newBrightness = newBrightness + 1);
                    }
                    break;

                // newSpeed and newBrightness reach the modules here only as table row indices.
                // After the tables, set_speed(0) writes 0 to register 0x0E unless the cached speed
                // is already 0, and set_bright(8) writes 80 unless the cache holds 8.
                case KingstonLedModeV5.Breath:
                    if (newColor != -1)
                    {
                        nRet = this.set_mode(kgMode);
                    }
                    if (newColor != -1)
                    {
                        nRet = this.set_color(desiredColor.R, desiredColor.G, desiredColor.B);
                    }

                    if (newSpeed != -1 && newBrightness != -1)
                    {
                        nRet = this.SetBreathModeCmds(kgMode, newSpeed, newBrightness);
                    }

                    nRet = this.set_speed(0);
                    if (newBrightness != -1)
                    {
                        nRet = this.set_bright(8);
                    }
                    break;
                // Dynamic switches mode even when newColor is -1, and loads cycle timing only when
                // speed and brightness are both given.
                case KingstonLedModeV5.Dynamic:
                    nRet = this.set_mode(kgMode);
                    if (newSpeed != -1 && newBrightness != -1)
                    {
                        nRet = this.SetColorCycleModeCmds(kgMode, newSpeed);
                    }
                    if (newBrightness != -1)
                    {
                        nRet = this.set_bright(8);
                    }
                    break;
                // Flash writes speed 0 before the color and flash tables. The tables need both
                // speed and brightness, and the brightness step then uses level 8.
                case KingstonLedModeV5.Flash:
                    if (newColor != -1)
                    {
                        nRet = this.set_mode(kgMode);
                    }
                    nRet = this.set_speed(0);
                    if (newColor != -1)
                    {
                        nRet = this.set_color(desiredColor.R, desiredColor.G, desiredColor.B);
                    }
                    if (newSpeed != -1 && newBrightness != -1)
                    {
                        nRet = this.SetFlashModeCmds(kgMode, newSpeed, newBrightness);
                    }

                    if (newBrightness != -1)
                    {
                        nRet = this.set_bright(8);
                    }
                    break;
                case KingstonLedModeV5.Rhythm:
                    break;
                case KingstonLedModeV5.DFlash:	//Darklight flash:brightness off
                    break;
            }

            nRet = this.SetCmdDone();
            if(nRet != 0)
            {
                LogFile.wrLog("KingstonRamLedObject.SetCmdDone is false.", true);
                return nRet;
            }

            return nRet;

        }
        
        public void Reset()
        {
            
        }

        /// <summary>
        /// Returns 0 when unsupported, where SetLedEffect returns 4317. Otherwise it runs the Off
        /// path with speed -1, so only the mode cache and brightness 0 are affected.
        /// </summary>
        public uint DarkOff()
        {
            uint nRet = 0;
            if (!this.IsSupported)
            {
                LogFile.wrLog("Kingston.TurnOff() - bCanControl is false.", true);
                return nRet;
            }

            nRet = this.SetLedEffect((UleLightingEffectModes)UleLightingEffectModes.Off, 0, 0, -1);
            return nRet;
        }
        #endregion
        #region PROP

        bool bIsSkxCpu
        {
            get;
            set;
        }
        UInt32 MbMcuFwVer
        {
            get;
            set;
        }
        UInt16 ksSpeed
        {
            get;
            set;
        }
        /// <summary>
        /// Last mode the modules accepted; set_color, set_bright and set_speed use it to choose
        /// what to write or to reject the call.
        /// </summary>
        KingstonLedModeV5 ksCurrLedMode
        {
            get;
            set;
        }
        byte bCurrColorR
        {
            get;
            set;
        }
        byte bCurrColorG
        {
            get;
            set;
        }
        byte bCurrColorB
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the unscaled level; the register holds ten times this value.
        /// </summary>
        byte bCurrBright
        {
            get;
            set;
        }
        /// <summary>
        /// Clamped 0..6 speed index, updated even in modes where no speed register is written.
        /// </summary>
        int bCurrSpeed
        {
            get;
            set;
        }
        /// <summary>
        /// Last value written to register 0x30: 1 for single-color modes, 7 for Dynamic.
        /// </summary>
        byte bCurrNumOfColors
        {
            get;
            set;
        }
        /// <summary>
        /// When true, set_color writes all three channels regardless of the cached color. It is set
        /// by every successful mode change and cleared after a full color write.
        /// </summary>
        bool bIsFirstTime
        {
            get;
            set;
        }

        /// <summary>
        /// Slave addresses of the detected MCUs in probe order. The count is written to 0x27 and
        /// seeds the per-module index written to 0x0B.
        /// </summary>
        List<KingstonMcuSAddrInfos> mArrayMcuSAddressInfos
        {
            get;
            set;
        }
        /// <summary>
        /// True when the last SPD entry matched by ChkSpdCondition had X243 0 and X244 20; in that
        /// case Rainbow writes 0x0D to the mode register.
        /// </summary>
        bool mBRacingNewEffectFlag
        {
            get;
            set;
        }
        #endregion
        #region Private Method
        /// <summary>
        /// Every SPD entry must report KINGSTON after trimming and upper-casing; a single other
        /// value returns false before the X243/X244 check. An exception, such as one from a null
        /// Manufacture, is logged and gives false.
        /// </summary>
        bool IsKingsLedRamModule(MemorySPDDumpFile spdDumpInfos)
        {
            bool bRet = true;

            if (spdDumpInfos == null)
            {
                return false;
            }

            try
            {
                foreach (MemorySPDInfo i in spdDumpInfos.SPDInfos)
                {
                    if (i.Manufacture.ToUpper().Trim() != "KINGSTON")
                    {
                        return false;
                    }
                }
                bRet = ChkSpdCondition(spdDumpInfos);
            }
            catch (Exception e)
            {
                bRet = false;
                LogFile.wrLog("Kingston.IsKingsLedRamModule get exception:" + e.Message, true);
            }

            return bRet;
        }

        /// <summary>
        /// Each entry's (X243, X244) pair must be (0,17), (1,16), (2,18), (3,18), (4,18) or (0,20);
        /// the first other pair makes the result false and stops the loop. An empty list also gives
        /// false, since bRet starts false. Each matching entry rewrites the racing flag, so entries
        /// (0,20) then (1,16) leave it cleared.
        /// </summary>
        bool ChkSpdCondition(MemorySPDDumpFile spdDumpInfos)
        {
            bool bRet = false;

            if (spdDumpInfos == null)
            {
                return bRet;
            }

            try
            {
                foreach (MemorySPDInfo i in spdDumpInfos.SPDInfos)
                {
                    if ((i.X243 == 0 && i.X244 == 17) || (i.X243 == 1 && i.X244 == 16)
                        || (i.X243 == 2 && i.X244 == 18) || (i.X243 == 3 && i.X244 == 18)
                        || (i.X243 == 4 && i.X244 == 18) || (i.X243 == 0 && i.X244 == 20))
                    {
                        bRet = true;
                        if (i.X243 == 0 && i.X244 == 20)
                        {
                            mBRacingNewEffectFlag = true;
                        }
                        else
                        {
                            mBRacingNewEffectFlag = false;
                        }
                    }
                    else
                    {
                        bRet = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                bRet = false;
                LogFile.wrLog("Kingston.ChkSpdCondition get exception:" + e.Message, true);
            }

            return bRet;
        }

        /// <summary>
        /// DFlash and any unlisted effect map to Static.
        /// </summary>
        private KingstonLedModeV5 ConvertToKingston_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return KingstonLedModeV5.Off;
                case UleLightingEffectModes.Still:
                    return KingstonLedModeV5.Static;
                case UleLightingEffectModes.Breath:
                    return KingstonLedModeV5.Breath;
                case UleLightingEffectModes.Cycle:
                    return KingstonLedModeV5.Dynamic;
                case UleLightingEffectModes.Rainbow:
                    return KingstonLedModeV5.Rainbow;
                case UleLightingEffectModes.Flash:
                    return KingstonLedModeV5.Flash;
                case UleLightingEffectModes.DFlash:
                    return KingstonLedModeV5.Static;
            }
            return KingstonLedModeV5.Static;
        }

        /// <summary>
        /// High byte of a 16-bit value: 0x1234 gives 0x12, and GetLSB keeps the low byte, 0x34.
        /// </summary>
        private byte GetMSB(UInt16 uVal)
        {
            return (byte)(uVal >> 8);
        }

        private byte GetLSB(UInt16 uVal)
        {
            return (byte)(uVal);
        }

      

        /// <summary>
        /// Once inside try, the SMBus mutex is released in finally on every exit. Register order:
        /// start, per-module index at 0x0B, 21 KsD5CycleColor bytes at 0x31 to 0x45, 0x0D cleared,
        /// module count at 0x27, color count at 0x30, then stop. A failed write returns its code at
        /// once, an exception gives 4317, and the result of SetCmdDone is not checked.
        /// </summary>
        uint InitIxtelioMode()
        {
            uint uRet = 0;
            byte bRegOffset = 8, bNewVal = 0;
            if (mArrayMcuSAddressInfos == null) return uRet;
            try
            {
                UleMutexAssistant.Open();
                if (UleMutexAssistant.WaitSmBus(-1) == false)
                {
                    uRet = 4317;
                    return uRet;
                }
                // With an empty list this start command performs detection, and detection itself
                // writes the start value to each responding MCU.
                uRet = StartSetCmd();
                if (uRet != 0) { return uRet; }

                // With four modules this sends 3, and SMbusCommand decrements it after each
                // address on the non-Skx path, so the modules receive 3, 2, 1 and 0.
                bNewVal = (byte)(mArrayMcuSAddressInfos.Count - 1);
                bRegOffset = 0x0B;
                uRet = SMbusCommand(bRegOffset, bNewVal);
                if (uRet != 0) { return uRet; }

                // Loop the color values
                for (byte bIdx = 0; bIdx < 21; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5CycleColor[bIdx];
                    bRegOffset = (byte)(0x31 + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) { return uRet; }
                }

                bNewVal = 0;	//init ready = 0
                bRegOffset = 0x0D;
                uRet = SMbusCommand(bRegOffset, bNewVal);
                if (uRet != 0) { return uRet; }

                bNewVal = (byte)mArrayMcuSAddressInfos.Count;
                bRegOffset = 0x27;
                uRet = SMbusCommand(bRegOffset, bNewVal);
                if (uRet != 0) { return uRet; }

                bNewVal = bCurrNumOfColors;
                bRegOffset = 0x30;
                uRet = SMbusCommand(bRegOffset, bNewVal);
                if (uRet != 0) { return uRet; }
                SetCmdDone();
            }
            catch (Exception ex)
            {
                uRet = 4317;
                LogFile.wrLog("[SmbProtocol]: SwitchTo(), " + ex.Message, false);
            }
            finally { UleMutexAssistant.ReleaseSmBus(); }
            return uRet;
        }

        /// <summary>
        /// Probes the four fixed MCU addresses with the start command; an address that fails is
        /// skipped and the remaining addresses are still tried.
        /// </summary>
        uint DetectSMbusDevice(List<KingstonMcuSAddrInfos> kingstonMcuSAddrInfos)
        {
            uint uRet = 0;
            byte bRegOffset = 0x08, bNewVal = 0x53;
            List<byte> bMcuAddrs = new List<byte>() { 0xC0, 0xC2, 0xC4, 0xC6 };

            // On Skx CPUs each address is written twice, with first argument 0 and then 1, and is
            // recorded only if both writes succeed.
            if (bIsSkxCpu)
            {
                foreach (byte bAddr in bMcuAddrs)
                {
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(0, bAddr, bRegOffset, bNewVal, ref pNull, 0);
                    if (uRet != 0) { System.Threading.Thread.Sleep(TimeGap); continue; }
                    System.Threading.Thread.Sleep(TimeGap);
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(1, bAddr, bRegOffset, bNewVal, ref pNull, 0);
                    if (uRet != 0) { System.Threading.Thread.Sleep(TimeGap); continue; }
                    System.Threading.Thread.Sleep(TimeGap);
                    if (uRet == 0)
                    {
                        KingstonMcuSAddrInfos kMcuAddr = new KingstonMcuSAddrInfos(bAddr, true);
                        kingstonMcuSAddrInfos.Add(kMcuAddr);
                    }
                }
            }
            else
            {
                foreach (byte bAddr in bMcuAddrs)
                {
                    uRet = InvkSMBCtrl.MCU_Rw(bAddr, bRegOffset, bNewVal, ref pNull, 0, 0);  //when payload is 0 dont need pass data in, default is false
                    if (uRet == 0)  //0 is no error 
                    {
                        KingstonMcuSAddrInfos kMcuAddr = new KingstonMcuSAddrInfos(bAddr, true);
                        kingstonMcuSAddrInfos.Add(kMcuAddr);
                    }
                    System.Threading.Thread.Sleep(TimeGap);
                }
            }

            // Any found address gives 0. With none found, the code of the last failed probe is
            // returned.
            if (kingstonMcuSAddrInfos.Count > 0)
            {
                uRet = 0;
            }

            return uRet;
        }

        /// <summary>
        /// Writes one register value to every detected MCU in list order and returns at the first
        /// address that still fails, leaving earlier modules already changed. The start command
        /// (0x08 = 0x53) with an empty list runs detection instead and returns its code, or 0x32 if
        /// detection reported success but found nothing.
        /// </summary>
        uint SMbusCommand(byte bRegOffset, byte bVal)
        {
            uint uRet = 0;
            // On the non-Skx path, color registers 0x31 to 0x33 wait 1 ms per address instead of
            // TimeGap, cutting the sleep for four modules from 40 ms to 4 ms.
            bool speedUpEffect = (bRegOffset == 0x31 || bRegOffset == 0x32 || bRegOffset == 0x33) ? true : false;

            if (bRegOffset == 0x08 && bVal == 0x53)
            {
                if (mArrayMcuSAddressInfos.Count == 0 || mArrayMcuSAddressInfos == null)
                {
                    uRet = DetectSMbusDevice(mArrayMcuSAddressInfos);
                    if (uRet != 0)
                    {
                        return uRet;
                    }
                    else if (mArrayMcuSAddressInfos.Count == 0)
                    {
                        uRet = 0x32;
                        return uRet;
                    }
                    return uRet;
                }
            }

            if (bIsSkxCpu)
            {
                // No retry on Skx: both writes for each address must succeed on the first attempt.
                foreach (KingstonMcuSAddrInfos kMcuAddr in mArrayMcuSAddressInfos)
                {
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(0, kMcuAddr.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0);
                    if (uRet != 0) { return uRet; }
                    System.Threading.Thread.Sleep(TimeGap);
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(1, kMcuAddr.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0);
                    if (uRet != 0) { return uRet; }
                    System.Threading.Thread.Sleep(TimeGap);
                }
            }
            else
            {
                foreach (KingstonMcuSAddrInfos kMcuAddr in mArrayMcuSAddressInfos)
                {
                    uRet = InvkSMBCtrl.MCU_Rw(kMcuAddr.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0, 0);  //when payload is 0 dont need pass data in, default is false
                    // Up to three attempts per address before returning the error.
                    if (uRet != 0)  //0 is no error
                    {
                        uRet = InvkSMBCtrl.MCU_Rw(kMcuAddr.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0, 0);
                        if (uRet != 0)
                        {
                            uRet = InvkSMBCtrl.MCU_Rw(kMcuAddr.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0, 0);
                        }
                        if (uRet != 0)
                        {
                            return uRet;
                        }
                    }

                    if (speedUpEffect)
                    {
                        System.Threading.Thread.Sleep(1);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(TimeGap);
                    }
                    // This info for color debug
                    LogFile.wrLog(String.Format("Address={0:x},RegOffset={1:x},newVal={2:x}", kMcuAddr.bMcuSlaveAddress, bRegOffset, bVal), true);

                    //Because of the HW behav, decrease the init value to meet the expected cycle size.
                    if (bRegOffset == 0x0B)
                    {
                        bVal--;
                    }
                }
            }
            return uRet;
        }

        uint StartSetCmd()
        {
            byte bRegOffset = 0x08;			// set MCU SMBus	0x88:0x08=0x53
            byte bNewVal = 0x53;			// It is for SMBus start run
            return SMbusCommand(bRegOffset, bNewVal);
        }

        uint SetCmdDone()
        {
            byte bRegOffset = 0x08;				// set MCU SMBus	0x88:0x08=0x44
            byte bNewVal = 0x44;				// It is for SMBus stop run
            return SMbusCommand(bRegOffset, bNewVal);
        }

        /// <summary>
        /// Unlike set_number_of_colors_byMode, this always writes and updates the cache only on
        /// success.
        /// </summary>
        uint set_number_of_colors(byte number)
        {
            uint uRet = 0;
            byte bRegOffset = 0x30, bVal = number;

            uRet = SMbusCommand(bRegOffset, bVal);
            if (uRet != 0) { return uRet; }
            bCurrNumOfColors = number;

            return uRet;
        }

        /// <summary>
        /// Picks 7 colors for Dynamic and 1 for every other mode, and writes register 0x30 only
        /// when that differs from the cache. The cache is updated when the write succeeds or is
        /// skipped.
        /// </summary>
        uint set_number_of_colors_byMode(KingstonLedModeV5 mode)
        {
            uint uRet = 0;
            byte bRegOffset = 0x30, bNewVal = 1;
            if (mode == KingstonLedModeV5.Dynamic)
            {
                bNewVal = 7;	//Dynamic speader up
            }
            if (bNewVal != bCurrNumOfColors)
            {
                uRet = SMbusCommand(bRegOffset, bNewVal);
                if (uRet != 0) { return uRet; }
            }

            bCurrNumOfColors = bNewVal;
            return uRet;
        }

        /// <summary>
        /// Writes register 0x09 only when the mode differs from the cache, after a SpecTimeGap
        /// pause. Flash is sent as 3 and Rainbow with the racing flag as 0x0D; other modes send
        /// their enum value. A failed write keeps the old cached mode, so the next call writes
        /// again. Off is only cached, and SetLedEffect follows it with brightness 0.
        /// </summary>
        uint set_mode(KingstonLedModeV5 mode)
        {
            uint uRet = 0;
            byte bRegOffset = 0x09;		// It is for Aura switch mode

            switch (mode)
            {
                case KingstonLedModeV5.Static:
                case KingstonLedModeV5.Rainbow:
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Dynamic:
                case KingstonLedModeV5.Flash:
                case KingstonLedModeV5.DFlash:
                case KingstonLedModeV5.RacingCar:
                    if (ksCurrLedMode != mode)
                    {
                        System.Threading.Thread.Sleep(SpecTimeGap);
                        if (mode == KingstonLedModeV5.Flash)
                        {
                            uRet = SMbusCommand(bRegOffset, (byte)3);
                        }
                        else if (mBRacingNewEffectFlag == true && mode == KingstonLedModeV5.Rainbow)
                        {
                            uRet = SMbusCommand(bRegOffset, (byte)0x0D);
                        }
                        else
                        {
                            uRet = SMbusCommand(bRegOffset, (byte)mode);
                        }

                    }

                    if (ksCurrLedMode != mode && uRet == 0)
                    {
                        ksCurrLedMode = mode;
                        bIsFirstTime = true;        // To make the color also works under disable mode
                    }
                    break;

                case KingstonLedModeV5.Off:
                    // To make the color also works under disable mode
                    ksCurrLedMode = mode;
                    break;
            }
            return uRet;
        }

        /// <summary>
        /// Acts only while the cached mode is Static, Breath or Flash; in any other mode it returns
        /// 0 without writing, so set_mode must come first. After a mode change all three channels
        /// are written; afterwards only the changed ones are. bIsFirstTime is cleared only after
        /// blue succeeds, so a failed first write is resent in full on the next call.
        /// </summary>
        uint set_color(byte newValR, byte newValG, byte newValB)
        {
            uint uRet = 0;
            byte bRegOffsetR = 0x31, bRegOffsetG = 0x32, bRegOffsetB = 0x33;

            switch (ksCurrLedMode)
            {
                case KingstonLedModeV5.Static:  //static and breath will check color at first time to get current color rgb value
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Flash:
                    if (bIsFirstTime == true)	// At the 1st time, we should set it directly 
                    {
                        uRet = SMbusCommand(bRegOffsetR, newValR);
                        if (uRet != 0) { return uRet; }
                        bCurrColorR = newValR;

                        uRet = SMbusCommand(bRegOffsetG, newValG);
                        if (uRet != 0) { return uRet; }
                        bCurrColorG = newValG;

                        uRet = SMbusCommand(bRegOffsetB, newValB);
                        if (uRet != 0) { return uRet; }
                        bCurrColorB = newValB;
                        bIsFirstTime = false;
                    }
                    else // It is only to change color 
                    {
                        if (bCurrColorR != newValR)
                        {
                            uRet = SMbusCommand(bRegOffsetR, newValR);
                            if (uRet != 0) { return uRet; }
                            bCurrColorR = newValR;
                        }

                        if (bCurrColorG != newValG)
                        {
                            uRet = SMbusCommand(bRegOffsetG, newValG);
                            if (uRet != 0) { return uRet; }
                            bCurrColorG = newValG;
                        }

                        if (bCurrColorB != newValB)
                        {
                            uRet = SMbusCommand(bRegOffsetB, newValB);
                            if (uRet != 0) { return uRet; }
                            bCurrColorB = newValB;
                        }

                    }
                    break;
            }
            return uRet;
        }

        /// <summary>
        /// Negative input is clamped to 0, and a value equal to the cache returns 0 without
        /// writing. The register gets ten times the level as a byte: 8 is written as 80, while 26
        /// gives 260, stored as 4. Modes outside the listed cases return 4317 and leave the cache
        /// unchanged.
        /// </summary>
        uint set_bright(int newBright)
        {
            uint uRet = 0;
            byte bRegOffset = 0x20;

            if (newBright < 0)
            {
                newBright = 0;
            }

            if (bCurrBright == newBright)
            {
                return uRet;
            }

            byte bVal = (byte)(newBright * 10);

            switch (ksCurrLedMode)
            {
                case KingstonLedModeV5.Static:
                case KingstonLedModeV5.Rainbow:
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Flash:
                case KingstonLedModeV5.DFlash:
                case KingstonLedModeV5.Off:
                    uRet = SMbusCommand(bRegOffset, bVal);
                    if (uRet != 0) { return uRet; }
                    break;
                default:
                    uRet = 4317;
                    return uRet;
            }

            bCurrBright = (byte)newBright;
            return uRet;
        }

        /// <summary>
        /// Clamps to 0..6 and returns early when equal to the cached speed. Breath and Flash write
        /// 0 to register 0x0E, and Dynamic and Rainbow write the SpeedTimingKsD5 entry for the
        /// index. Any other mode only caches the index, so a later switch to Rainbow with the same
        /// speed writes nothing.
        /// </summary>
        uint set_speed(int newSpeed)
        {
            uint uRet = 0;
            byte bRegOffset = 0x0E;
            byte speedVal = 0;

            if (newSpeed <= 0)
            {
                newSpeed = 0;
            }
            else if (newSpeed > 6) ///zero is 4000ms, 1 = 3000ms..... 6 = 250ms
            {
                newSpeed = 6;
            }

            if (newSpeed == bCurrSpeed) return uRet;
            if (ksCurrLedMode == KingstonLedModeV5.Breath || ksCurrLedMode == KingstonLedModeV5.Flash)
            {
                speedVal = 0;
            }
            else if (ksCurrLedMode == KingstonLedModeV5.Dynamic || ksCurrLedMode == KingstonLedModeV5.Rainbow)
            {
                speedVal = LEDTiming.SpeedTimingKsD5[newSpeed];
            }

            switch (ksCurrLedMode)
            {
                case KingstonLedModeV5.Rainbow:
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Dynamic:
                case KingstonLedModeV5.Flash:
                    uRet = SMbusCommand(bRegOffset, speedVal);
                    if (uRet != 0) { return uRet; }
                    bCurrSpeed = newSpeed;
                    break;
                case KingstonLedModeV5.DFlash:	//auto off may have speed issue
                default:
                    bCurrSpeed = newSpeed;
                    break;
            }
            return uRet;
        }

        /// <summary>
        /// Only for Breath: sets one color, then writes row newSpeed of KsD5BreathTiming to 0x16 to
        /// 0x1A and row newBrightness of KsD5BreathBrightness to 0x1B to 0x1D. Both arguments index
        /// the tables unclamped, so they must be valid rows; SetLedEffect passes them without the
        /// +1 used for brightness elsewhere.
        /// </summary>
        uint SetBreathModeCmds(KingstonLedModeV5 mode, int newSpeed, int newBrightness)
        {
            uint uRet = 0;
            byte bRegOffset = 0xFF, bNewVal = 0;

            if (mode == KingstonLedModeV5.Breath)
            {
                set_number_of_colors_byMode(mode);

                for (byte bIdx = 0; bIdx < 5; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5BreathTiming[newSpeed, bIdx];
                    bRegOffset = (byte)(0x16 + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) { return uRet; }
                }

                for (byte bIdx = 0; bIdx < 3; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5BreathBrightness[newBrightness, bIdx]; //Specta: different with the others
                    bRegOffset = (byte)(0x1B + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) { return uRet; }
                }
            }
            return uRet;
        }

        /// <summary>
        /// Writes 1 to 0x0C first. It then writes the brightness row and the KsD5FlashTiming row to
        /// the same 0x1B and 0x16 ranges as Breath, in the opposite order, and sets one color last
        /// without returning that result.
        /// </summary>
        uint SetFlashModeCmds(KingstonLedModeV5 mode, int newSpeed, int newBrightness)
        {
            uint uRet = 0;
            byte bRegOffset = 0xFF, bNewVal = 0;

            if (mode == KingstonLedModeV5.Flash)
            {
                bNewVal = 1;
                bRegOffset = 0x0C;
                uRet = SMbusCommand(bRegOffset, bNewVal);
                if (uRet != 0) { return uRet; }

                for (byte bIdx = 0; bIdx < 3; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5BreathBrightness[newBrightness, bIdx];  //Specta: different with the others
                    bRegOffset = (byte)(0x1B + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) return uRet;
                }

                for (byte bIdx = 0; bIdx < 5; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5FlashTiming[newSpeed, bIdx];
                    bRegOffset = (byte)(0x16 + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) return uRet;
                }
                set_number_of_colors_byMode(mode);	//choose single color
            }
            return uRet;
        }

        /// <summary>
        /// Writes row newSpeed of KsD5CycleTiming to 0x12 to 0x15, the first three KsD5CycleColor
        /// bytes to 0x31 to 0x33, and switches to seven colors. The cached RGB is not updated, but
        /// the next mode change sets bIsFirstTime, so set_color then rewrites all three channels.
        /// </summary>
        uint SetColorCycleModeCmds(KingstonLedModeV5 mode, int newSpeed)
        {
            uint uRet = 0;
            byte bRegOffset = 0xFF, bNewVal = 0;

            if (mode == KingstonLedModeV5.Dynamic)
            {
                for (byte bIdx = 0; bIdx < 4; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5CycleTiming[newSpeed, bIdx];
                    bRegOffset = (byte)(0x12 + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) return uRet;
                }

                for (byte bIdx = 0; bIdx < 3; bIdx++)
                {
                    bNewVal = LEDTiming.KsD5CycleColor[bIdx];
                    bRegOffset = (byte)(0x31 + bIdx);
                    uRet = SMbusCommand(bRegOffset, bNewVal);
                    if (uRet != 0) return uRet;
                }

                set_number_of_colors_byMode(mode);	//choose more colors
            }
            return uRet;
        }

        #endregion
    }
}
