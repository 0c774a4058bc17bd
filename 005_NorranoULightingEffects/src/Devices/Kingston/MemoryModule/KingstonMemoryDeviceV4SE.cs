/*
 * Drives the LED lighting on memory modules through SMBus register writes. The constructor starts
 * the bus library, accepts the modules only if every SPD entry passes a manufacturer check and a
 * byte check, and then runs InitGbtMode under the SMBus mutex. Every register write goes through
 * SMbusCommand, which sends it to each controller address that answered detection. SetLedEffect
 * puts each change between a start command and a done command. The per-setting helpers keep cached
 * mode, color, brightness and speed values so that unchanged settings cause no bus traffic.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    public class KingstonMemoryDeviceV4SE : IUleDevice
    {
        /// <summary>
        /// Passed by ref to every bus call as the read target. This class never reads its value
        /// afterwards.
        /// </summary>
        byte pNull = 0;
        /// <summary>
        /// Pause in milliseconds that separates consecutive bus transactions.
        /// </summary>
        private const int TimeGap = 10;
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }
        /// <summary>
        /// Chooses the transfer style: a two-step Skx_SMB_ByteRW write and readback when true, or a
        /// single MCU_Rw call when false.
        /// </summary>
        private bool bIsSkxCpu { get; set; }
        private uint MbMcuFwVer { get; set; }
        private UInt16 ksSpeed { get; set; }
        /// <summary>
        /// Starts as Unknown, so the first set_mode call for any lit mode always writes the mode
        /// register. set_bright refuses to write while it is still Unknown.
        /// </summary>
        private KingstonLedModeV5 curMode { get; set; }
        /// <summary>
        /// Cached channel values only: they are set in the constructor and never read back from the
        /// hardware, so set_color skips a write only once bIsFirstTime has been cleared.
        /// </summary>
        private Byte bCurrColorR { get; set; }
        private Byte bCurrColorG { get; set; }
        private Byte bCurrColorB { get; set; }
        /// <summary>
        /// Holds the argument last passed to set_bright, not the register value, which is ten times
        /// larger.
        /// </summary>
        private Byte bCurrBright { get; set; }
        /// <summary>
        /// Kept in the range 0 to 6 by set_speed. Because it starts at 6, a first request for speed
        /// 6 writes nothing.
        /// </summary>
        private int bCurrSpeed { get; set; }
        private Byte bCurrNumOfColors { get; set; }
        /// <summary>
        /// When true, set_color writes all three channels whatever the cache holds. It is set at
        /// construction and after every successful mode change.
        /// </summary>
        private bool bIsFirstTime { get; set; }
        /// <summary>
        /// Slave addresses that acknowledged detection, filled only by DetectSMbusDevice. Its Count
        /// sets the LED-number and slot-enable values in InitGbtMode.
        /// </summary>
        private List<KingstonMcuSAddrInfos> mArrayMcuSAddressInfos { get; set; }
        #region Public Method
        /// <summary>
        /// If LibInitial fails the constructor returns at once: IsSupported stays false, the
        /// address list stays null, and Vendor, Type and Manufacturer keep their defaults.
        /// </summary>
        public KingstonMemoryDeviceV4SE(MemorySPDDumpFile spdDumpInfos, UleMcuTypes mom, UInt32 uMcuOnMBFwVer, Boolean _bIsSkx)
        {
            var vRtn = (UInt32)0;
            bIsSkxCpu = false;
            bCurrSpeed = 6;
            bCurrColorR = 128;
            bCurrColorG = 128;
            bCurrColorB = 128;
            pNull = 0;
            curMode = KingstonLedModeV5.Unknown;
            bCurrBright = 7;
            bCurrNumOfColors = 0;
            IsSupported = false;
            bIsSkxCpu = _bIsSkx;
            bIsFirstTime = true;

            vRtn = InvkSMBCtrlHelper.Instance.LibInitial();
            if (vRtn != (UInt32)(UInt32)ErrorExceptionCode.OK)
                return;

            mArrayMcuSAddressInfos = new List<KingstonMcuSAddrInfos>();
            IsSupported = IsKingsLedRamModule(spdDumpInfos);
            // InitGbtMode runs only when the SPD check passed. It then writes to whatever
            // controllers DetectSMbusDevice finds.
            if (IsSupported)
                vRtn = InitGbtMode();

            // Both the SPD check and the whole InitGbtMode sequence must succeed. Otherwise
            // IsSupported is forced back to false, and SetLedEffect then refuses every request.
            if (IsSupported == true && vRtn== (UInt32)ErrorExceptionCode.OK)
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
              
        /// <summary>
        /// Sends the detect register/value pair to four fixed addresses and adds each address that
        /// acknowledges. The result is OK if at least one address answered. If none answered it is
        /// the status of the last attempt. For example, if only 0xB2 answers on the MCU_Rw path,
        /// the list holds one entry and OK is returned.
        /// </summary>
        private UInt32 DetectSMbusDevice(List<KingstonMcuSAddrInfos> kingstonMcuSAddrInfos)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            var bRegOffset = (byte)KS_BasicCmd.DetectDevive_1;
            var bVal = (byte)KS_BasicCmd.DetectDevive_2;
            List<byte> _LstMcuSAddrs = new List<byte>() { 0xB0, 0xB2,0xB4,0xB6 };
            if (bIsSkxCpu ==true)
            {
                 foreach (var SAddr in _LstMcuSAddrs)
                {
                    // On this CPU path every transfer is two steps: a CPU-to-MCU write, then an
                    // MCU-to-CPU readback, with a TimeGap pause after each. An address that fails
                    // either step is skipped and probing continues with the next one.
                    vRtn = InvkSMBCtrl.Skx_SMB_ByteRW((byte)Skx_SMBWorkingMode.CPU2MCU, SAddr, bRegOffset, bVal, ref pNull, 0);
                    if (vRtn != (UInt32)ErrorExceptionCode.OK)
                    {
                        Thread.Sleep(TimeGap);
                        continue;
                    }
                    Thread.Sleep(TimeGap);
                    vRtn = InvkSMBCtrl.Skx_SMB_ByteRW((byte)Skx_SMBWorkingMode.MCU2CPU, SAddr, bRegOffset, bVal, ref pNull, 0);
                    if (vRtn != (UInt32)ErrorExceptionCode.OK)
                    {
                        Thread.Sleep(TimeGap);
                        continue;
                    }
                    Thread.Sleep(TimeGap);
                    // Reaching this point means both the write and the readback returned OK for
                    // this address.
                    if (vRtn == (UInt32)ErrorExceptionCode.OK) // ACK
                    {
                        var _tmpSaddrInfos = new KingstonMcuSAddrInfos((Byte)SAddr, true);
                        kingstonMcuSAddrInfos.Add(_tmpSaddrInfos);
                    }
                }
            }
            else
            {
                foreach (var SAddr in _LstMcuSAddrs)
                {
                    vRtn = InvkSMBCtrl.MCU_Rw(SAddr, bRegOffset, bVal, ref pNull, 0, 0);
                    if (vRtn == (UInt32)ErrorExceptionCode.OK) // ACK
                    {
                        var _tmpSaddrInfos = new KingstonMcuSAddrInfos((Byte)SAddr, true);
                        kingstonMcuSAddrInfos.Add( _tmpSaddrInfos);
                    }
                    // On this path the pause follows every address, whether or not it
                    // acknowledged.
                    Thread.Sleep(TimeGap);
                }
            }

            if (kingstonMcuSAddrInfos.Count > 0)
                vRtn = (UInt32)ErrorExceptionCode.OK;
            return vRtn;
        }
        /// <summary>
        /// Sends one register/value pair to every detected controller and stops at the first
        /// failure, so later controllers are not written. The detect pair is special: while the
        /// list is empty it runs detection instead of a write, and once the list has entries it is
        /// sent like any other command. A non-detect command on an empty list loops zero times and
        /// returns OK.
        /// </summary>
        private UInt32 SMbusCommand(Byte bRegOffset, Byte bVal)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            if (bRegOffset == (Byte)KS_BasicCmd.DetectDevive_1 && bVal == (Byte)KS_BasicCmd.DetectDevive_2)
            {
                if (mArrayMcuSAddressInfos.Count == 0 || mArrayMcuSAddressInfos == null)
                {
                    vRtn = DetectSMbusDevice(mArrayMcuSAddressInfos);
                    return vRtn;
                }
            }
            if (bIsSkxCpu == true)
            {
                foreach (var mcuInfo in mArrayMcuSAddressInfos)
                {
                    vRtn = InvkSMBCtrl.Skx_SMB_ByteRW((byte)Skx_SMBWorkingMode.CPU2MCU, mcuInfo.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0);
                    if (vRtn != (UInt32)ErrorExceptionCode.OK)
                        return vRtn;
                    Thread.Sleep(TimeGap);
                    vRtn = InvkSMBCtrl.Skx_SMB_ByteRW((byte)Skx_SMBWorkingMode.MCU2CPU, mcuInfo.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0);
                    if (vRtn != (UInt32)ErrorExceptionCode.OK)
                        return vRtn;
                    Thread.Sleep(TimeGap);
                }
            }
            else
            {
                foreach (var mcuInfo in mArrayMcuSAddressInfos)
                {
                    vRtn = InvkSMBCtrl.MCU_Rw(mcuInfo.bMcuSlaveAddress, bRegOffset, bVal, ref pNull, 0, 0);
                    if (vRtn != (UInt32)ErrorExceptionCode.OK)
                        return vRtn;
                    Thread.Sleep(TimeGap);
                    // On the MCU_Rw path each controller gets a value one lower than the previous
                    // one. For example, with three controllers InitGbtMode passes 2, and the
                    // controllers receive 2, 1 and 0. The Skx path sends the same value to all of
                    // them.
                    if (bRegOffset == (byte)KS_BasicCmd.SetNoOfLeds)
                        bVal--;
                }
            }
            return vRtn;
        }
        /// <summary>
        /// Opens a command sequence. On the first call, while no addresses are known, this is what
        /// triggers DetectSMbusDevice.
        /// </summary>
        private UInt32 StartSetCmd()
        {
            var bRegOffset = (Byte)KS_BasicCmd.DetectDevive_1;
            var bVal = (Byte)KS_BasicCmd.DetectDevive_2;
            return SMbusCommand(bRegOffset, bVal);
        }
        /// <summary>
        /// Closes a sequence by writing the done value to the same register that StartSetCmd uses.
        /// </summary>
        private UInt32 SetCmdDone()
        {
            var bRegOffset = (Byte)KS_BasicCmd.DetectDevive_1;
            var bVal = (Byte)KS_BasicCmd.DetectDoneCmd;
            return SMbusCommand(bRegOffset, bVal);
        }
        /// <summary>
        /// Splits a 16-bit value into bytes: 0x1234 gives 0x12 here and 0x34 from GetLSB.
        /// </summary>
        private byte GetMSB(UInt16 uVal)
        {
            return (byte)((uVal) >> 8);
        }
        private byte GetLSB(UInt16 uVal)
        {
            return (byte)(uVal);
        }

        /// <summary>
        /// Pushes the start-up configuration in a fixed order: start, which also detects the
        /// controllers; LED number; the 21 color-cycle registers; hot plug; slot enable; done. The
        /// first failing write returns without sending done. The status of start and done
        /// themselves is ignored.
        /// </summary>
        private UInt32 InitGbtMode()
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            Byte bRegOffset = (Byte)KS_BasicCmd.DetectDevive_1;
            Byte bVal = 0;
            if (mArrayMcuSAddressInfos == null)
                return vRtn;
            try
            {
                //ULE mutex
                UleMutexAssistant.Open();
                // If the mutex cannot be taken, bus-busy is returned before any write. The finally
                // block still runs on this path, as on every other exit.
                if (UleMutexAssistant.WaitSmBus(-1) == false)
                {
                    vRtn = (UInt32)ErrorExceptionCode.ERR_DRV_BUS_BUSY;
                    return vRtn;
                }

                #region Start set Command
                StartSetCmd();
                #endregion

                #region set led number
                // Count minus one. For example, two controllers give 1, which SMbusCommand then
                // lowers per controller on the MCU_Rw path.
                bVal = (byte)(mArrayMcuSAddressInfos.Count- 1);
                //SetNoOfLeds
                bRegOffset = (byte)KS_BasicCmd.SetNoOfLeds;
                vRtn = SMbusCommand(bRegOffset, bVal);
                if (vRtn != (UInt32)ErrorExceptionCode.OK)
                    return vRtn;
                #endregion

                #region set cycle color for DDrColorCycle

                // Writes KsD5CycleColor entries 0 to 20 to 21 consecutive registers starting at
                // SetColorCycleModeTimeR1.
                for (Byte t = 0; t < 21; t++)
                {
                    bVal = LEDTiming.KsD5CycleColor[t];
                    bRegOffset = (byte)(KS_BasicCmd.SetColorCycleModeTimeR1+ t);
                    vRtn = SMbusCommand(bRegOffset, bVal);
                    if (vRtn != (UInt32)ErrorExceptionCode.OK)
                        return vRtn;
                }
                #endregion
                #region set hotplug and start
                bVal = 0;
                bRegOffset = (byte)KS_BasicCmd.SetHotPlugFn;
                vRtn = SMbusCommand(bRegOffset, bVal);
                if (vRtn != (UInt32)ErrorExceptionCode.OK)
                    return vRtn;
                #endregion
                #region slot enable setting
                bVal =(byte)mArrayMcuSAddressInfos.Count;
                bRegOffset =(byte)KS_BasicCmd.SetSlotEnableFn;
                vRtn = SMbusCommand(bRegOffset, bVal);
                if (vRtn != (UInt32)ErrorExceptionCode.OK)
                    return vRtn;

                #endregion
                SetCmdDone();               
            }
            catch (System.Exception x)
            {
                // Any exception from the bus calls is logged and reported as bus-busy.
                vRtn = (UInt32)ErrorExceptionCode.ERR_DRV_BUS_BUSY; ;
                LogFile.wrLog("[SmbProtocol]: SwitchTo(), " + x.Message, false);
            }
            finally
            {
                UleMutexAssistant.ReleaseSmBus();
            }

            return vRtn;
        }
        /// <summary>
        /// The cache is updated only after the write succeeds, so a failed write leaves the
        /// previous count in place.
        /// </summary>
        private UInt32 set_number_of_colors(Byte number)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            var _RegOffset = (Byte)KS_BasicCmd.SetNumOfColors;
            vRtn = SMbusCommand(_RegOffset, number);
            if (vRtn != (UInt32)ErrorExceptionCode.OK)
                return vRtn;
            bCurrNumOfColors = number;
            return vRtn;
        }
        /// <summary>
        /// Writes the mode register only when the mode changes. Flash sends the literal 3, and the
        /// other lit modes send their enum value. Off only updates the cache and writes nothing.
        /// Any mode with no case here, such as Unknown or Rhythm, returns OK and changes nothing.
        /// </summary>
        private  UInt32 set_mode(KingstonLedModeV5 mode)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            Byte _RegOffset = (Byte)KS_BasicCmd.SetMode;
            switch (mode)
            {
                case KingstonLedModeV5.Static:
                case KingstonLedModeV5.Rainbow:
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Dynamic:
                case KingstonLedModeV5.Flash:
                case KingstonLedModeV5.DFlash:
                    #region check reset mode
                    if (curMode != mode)
                    {
                        if (mode == KingstonLedModeV5.Flash)
                        {
                            vRtn = SMbusCommand(_RegOffset, (Byte)3);
                        }
                        else
                        {
                            vRtn = SMbusCommand(_RegOffset, (Byte)mode);
                        }
                    }

                    #endregion

                    // On a failed write curMode keeps its old value, so the next call retries the
                    // write.
                    if (curMode != mode && vRtn == (UInt32)ErrorExceptionCode.OK)
                    {
                        curMode = mode;
                        bIsFirstTime = true;//Reset bIsFirstTime to make sure all color variables are synced with hardware.
                    }
                    break;

                case KingstonLedModeV5.Off:
                    curMode = mode;
                    break;
            }

            return vRtn;
        }
        /// <summary>
        /// Acts only in Static, Breath and Flash; every other mode returns OK without writing.
        /// After the first full write, only the channels that changed are sent. For example, with
        /// the cache at (128,128,128), a request for (128,0,255) writes G and B only. Each channel
        /// is cached right after its own write, so a failure part-way leaves the earlier channels
        /// updated.
        /// </summary>
        private uint set_color(byte newValR, byte newValG, byte newValB)
        {
            uint vRtn = (uint)ErrorExceptionCode.OK;
            var _RegOffsetR = (byte)KS_BasicCmd.SetRedColor;
            var _RegOffsetG = (byte)KS_BasicCmd.SetGreenColor;
            var _RegOffsetB = (byte)KS_BasicCmd.SetBlueColor;
            switch (curMode)
            {
                case KingstonLedModeV5.Static:
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Flash:
                    if (bIsFirstTime)
                    {
                        vRtn = SMbusCommand(_RegOffsetR, newValR);
                        if (vRtn != (Byte)ErrorExceptionCode.OK)
                            return vRtn;
                        bCurrColorR = newValR;
                        vRtn = SMbusCommand(_RegOffsetG, newValG);
                        if (vRtn != (Byte)ErrorExceptionCode.OK)
                            return vRtn;
                        bCurrColorG = newValG;
                        vRtn = SMbusCommand(_RegOffsetB, newValB);
                        if (vRtn != (Byte)ErrorExceptionCode.OK)
                            return vRtn;
                        bCurrColorB = newValB;
                        bIsFirstTime = false;
                    }
                    else
                    {
                        if (bCurrColorR != newValR)
                        {
                            vRtn = SMbusCommand(_RegOffsetR, newValR);
                            if (vRtn != (Byte)ErrorExceptionCode.OK)
                                return vRtn;
                            bCurrColorR = newValR;
                        }
                        if (bCurrColorG != newValG)
                        {
                            vRtn = SMbusCommand(_RegOffsetG, newValG);
                            if (vRtn != (Byte)ErrorExceptionCode.OK)
                                return vRtn;
                            bCurrColorG = newValG;
                        }
                        if (bCurrColorB != newValB)
                        {
                            vRtn = SMbusCommand(_RegOffsetB, newValB);
                            if (vRtn != (Byte)ErrorExceptionCode.OK)
                                return vRtn;
                            bCurrColorB = newValB;
                        }
                    }
                    break;
                default:
                    break;
            }
            return vRtn;
        }
        /// <summary>
        /// Negative input becomes 0, and an unchanged value returns before the mode is even
        /// checked. The register gets ten times the value, cast to a byte, so 3 writes 30 and 26
        /// wraps to 4.
        /// </summary>
        private uint set_bright(int newBright)
        {
            uint vRtn = (UInt32)ErrorExceptionCode.OK;
            if (newBright < 0)
                newBright = 0;

            if (bCurrBright == newBright)
                return vRtn; // same bright, do nothing and return here.
            var _RegOffset = (Byte)KS_BasicCmd.SetBrightness;
            var _newBright = (Byte)(newBright * 10);
            switch (curMode)
            {
                case KingstonLedModeV5.Off:
                case KingstonLedModeV5.Static:
                    vRtn = SMbusCommand(_RegOffset, _newBright);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                    break;
                case KingstonLedModeV5.Breath:
                case KingstonLedModeV5.Flash:
                case KingstonLedModeV5.Rainbow:
                case KingstonLedModeV5.Dynamic:
                    vRtn = SMbusCommand(_RegOffset, _newBright);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                    break;
                // For Unknown and DFlash modes nothing is written and the bus-busy code is
                // returned. The cached brightness is left unchanged.
                default:
                    vRtn = (uint)ErrorExceptionCode.ERR_DRV_BUS_BUSY; ;
                    return vRtn;
            }
            bCurrBright = (byte)newBright;
            return vRtn;
        }
        /// <summary>
        /// Clamps speed to 0 to 6 and skips the call if that equals the cache. Breath and Flash
        /// always send 0, while Rainbow and Dynamic send SpeedTimingKsD5 at the clamped index. For
        /// example, Rainbow with a cache of 6 and a request of 9 clamps to 6 and writes nothing. In
        /// any other mode the speed is only cached.
        /// </summary>
        private uint set_speed(int newSpeed)
        {
            uint vRtn = (uint)ErrorExceptionCode.OK;
            var _RegOffset = (byte)KS_BasicCmd.SetSpeed;
            var _newTm = (byte)0;

            if (newSpeed <= 0)
                newSpeed = 0;
            else if (newSpeed > 6)
                newSpeed = 6;

            if (newSpeed == bCurrSpeed)
                return vRtn; // same speed, do nothing and return here.

            if (curMode == KingstonLedModeV5.Breath || curMode == KingstonLedModeV5.Flash)
                _newTm = (Byte)0;
            else if (curMode == KingstonLedModeV5.Dynamic || curMode == KingstonLedModeV5.Rainbow)
                _newTm = LEDTiming.SpeedTimingKsD5[newSpeed];

            switch (curMode)
            {
                case KingstonLedModeV5.Rainbow://MODE_RAINBOW
                case KingstonLedModeV5.Breath://MODE_BREATH
                case KingstonLedModeV5.Dynamic://MODE_COLOR_CYCLE:
                case KingstonLedModeV5.Flash://MODE_FLASH                    
                    vRtn = SMbusCommand(_RegOffset, _newTm);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                    break;
                case KingstonLedModeV5.DFlash:
                default:
                    bCurrSpeed = newSpeed;
                    return vRtn;
            }
            bCurrSpeed = newSpeed;
            return vRtn;
        }
        /// <summary>
        /// A value of -1 for color, brightness or speed means "leave it unchanged", and the color
        /// is read as a packed ARGB int. The value returned is the status of the closing done
        /// command. The results of the earlier steps are overwritten by it.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor,  int newBrightness, int newSpeed)
        {
            var rv = (uint)ErrorExceptionCode.OK;
            KingstonLedModeV5 _tmpMode = KingstonLedModeV5.Unknown;
            // The -1 sentinel still decodes to a color here, but every step that uses ledColor
            // checks newColor first.
            Color ledColor = Color.FromArgb(newColor);            

            if (!IsSupported)
            {
                LogFile.wrLog("KingstonRamLedObject.SetPattern() - bCanControl is false.", true);
                rv = (uint)ErrorExceptionCode.ERR_DRV_BUS_BUSY;
                return rv;
            }
            _tmpMode = ConvertToKingston_LedMode(effectMode);
            // If the start command fails, nothing is set and no done command is sent.
            rv = StartSetCmd();
            if (rv != (uint)ErrorExceptionCode.OK)
                return rv;
            
            Thread.Sleep(TimeGap);
            switch (_tmpMode)
            {
                case KingstonLedModeV5.Off:
                    // set_mode only caches Off, so the only bus write is brightness 0, and even
                    // that is skipped when the cached brightness is already 0.
                    set_mode(KingstonLedModeV5.Off);
                    rv =  set_bright(0);
                    break;
                case KingstonLedModeV5.Static:
                    //Sequence: Color -> NO -> Bright
                    if (newColor != -1) 
                        rv =  set_mode(_tmpMode);
                    // Sent even when color and brightness are both -1. In Static and Rainbow the
                    // caller's brightness is raised by one, so 4 becomes set_bright(5) and a
                    // register value of 50.
                    set_number_of_colors(1);
                    if (newColor != -1)
                        rv =  set_color(ledColor.R, ledColor.G, ledColor.B);
                    if (newBrightness != -1)
                        rv =  set_bright(++newBrightness);
                    break;
                case KingstonLedModeV5.Rainbow:
                    //Sequence: mode -> speed -> bright
                    if (newColor != -1)
                        rv =  set_mode(_tmpMode);
                    if (newSpeed != -1)
                        rv =  set_speed(newSpeed);
                    if (newBrightness != -1)
                        rv =  set_bright(++newBrightness);
                    break;
                case KingstonLedModeV5.Breath:
                    if (newColor != -1)
                        rv =  set_mode(_tmpMode);
                    if (newColor != -1)
                        rv =  set_color(ledColor.R, ledColor.G, ledColor.B);

                    // The timing and brightness tables are written only when both speed and
                    // brightness are given. The fixed speed 0 and brightness 8 that follow keep
                    // the plain speed and brightness registers at constant values in this mode.
                    if (newSpeed != -1 && newBrightness != -1)
                        rv =  SetBreathModeCmds(_tmpMode, newSpeed, newBrightness);
                    rv = set_speed(0);
                    if (newBrightness != -1)
                        rv = set_bright(8);
                    break;
                case KingstonLedModeV5.Dynamic:
                    // Unlike the other modes, the mode is set here even when newColor is -1.
                    rv =  set_mode(_tmpMode);
                    if (newSpeed != -1 && newBrightness != -1)
                        rv =  SetColorCycleModeCmds(_tmpMode, newSpeed);
                    if (newBrightness != -1)
                        rv =  set_bright(8);
                    break;
                case KingstonLedModeV5.Flash:
                    if (newColor != -1)
                        rv =  set_mode(_tmpMode);
                    // Speed is fixed at 0 before the color is written. Later Flash calls skip this
                    // write once the cached speed is already 0.
                    rv =  set_speed(0);
                    if (newColor != -1)
                        rv =  set_color(ledColor.R, ledColor.G, ledColor.B);
                    if (newSpeed != -1 && newBrightness != -1)
                        rv =  SetFlashModeCmds(_tmpMode, newSpeed, newBrightness);
                    if (newBrightness != -1)
                        rv = set_bright(8);
                    break;
                case KingstonLedModeV5.Rhythm:
                    break;
            }
            Thread.Sleep(TimeGap);
            rv = SetCmdDone();
            return rv;
        }
        /// <summary>
        /// newSpeed and newBrightness select rows of two-dimensional tables. An index outside a
        /// table's bounds throws IndexOutOfRangeException, and SetLedEffect does not catch it. The
        /// method writes five timing registers from SetBreathOnTimeR1 and three brightness
        /// registers from SetBreathBrightness0. The color-count result is ignored, and any mode
        /// other than Breath returns OK with no writes.
        /// </summary>
        private UInt32 SetBreathModeCmds(KingstonLedModeV5 mode, int newSpeed, int newBrightness)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            Byte RegOffset = 0xFF;
            Byte regVal = 0;
            if (mode == KingstonLedModeV5.Breath)
            {
                regVal = 1;//This mode  is for 1 color only.
                set_number_of_colors(regVal);
                for (Byte t=0; t < 5;t++)
                {
                    regVal = LEDTiming.KsD5BreathTiming[newSpeed, t];
                    RegOffset = (Byte)(KS_BasicCmd.SetBreathOnTimeR1 + t);
                    vRtn = SMbusCommand(RegOffset, regVal);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                }
                for (Byte t= 0; t < 3; t++)
                {
                    RegOffset = (Byte)(KS_BasicCmd.SetBreathBrightness0 + t);
                    regVal = LEDTiming.KsD5BreathBrightness[newBrightness, t];
                    vRtn = SMbusCommand(RegOffset, regVal);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                }
            }
            return vRtn;
        }
        /// <summary>
        /// Writes the flash type, then three brightness registers, then five timing values from
        /// KsD5FlashTiming into the same on-time registers that Breath uses, and sets the color
        /// count last. The table indexes follow the same bounds rule as in SetBreathModeCmds.
        /// </summary>
        private UInt32 SetFlashModeCmds(KingstonLedModeV5 mode, int newSpeed,int newBrightness)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            Byte RegOffset = 0xFF;
            Byte regVal = 0;

            if (mode == KingstonLedModeV5.Flash)
            {
                regVal = 1;
                RegOffset = (Byte)KS_BasicCmd.SetFlashTypeFn;
                vRtn =SMbusCommand(RegOffset, regVal);
                if (vRtn != (uint)ErrorExceptionCode.OK)
                    return vRtn;
                for (Byte t = 0; t < 3; t++)
                {
                    RegOffset = (Byte)(KS_BasicCmd.SetBreathBrightness0 + t);
                    regVal = LEDTiming.KsD5BreathBrightness[newBrightness, t];
                    vRtn = SMbusCommand(RegOffset, regVal);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                }
                for (Byte t = 0; t < 5; t++)
                {
                    RegOffset = (Byte)(KS_BasicCmd.SetBreathOnTimeR1 + t);
                    regVal = LEDTiming.KsD5FlashTiming[newSpeed, t];
                    vRtn =SMbusCommand(RegOffset, regVal);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                }
                regVal = 1;//This mode  is for 1 color only.
                set_number_of_colors(regVal);

            }
            return vRtn;
        }
        /// <summary>
        /// Writes four timing registers from SetColorCycleModeTimeG0 and only the first three
        /// KsD5CycleColor entries, then sets the color count to 7. InitGbtMode has already written
        /// all 21 color entries.
        /// </summary>
        private UInt32 SetColorCycleModeCmds(KingstonLedModeV5 mode, int newSpeed)
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            Byte RegOffset = 0xFF;
            Byte regVal = 0;

            if (mode == KingstonLedModeV5.Dynamic)
            {
                for (Byte t = 0; t < 4; t++)
                {
                    regVal =LEDTiming.KsD5CycleTiming[newSpeed, t];
                    RegOffset = (Byte)(KS_BasicCmd.SetColorCycleModeTimeG0 + t);
                    vRtn =SMbusCommand(RegOffset, regVal);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                }
                for (Byte t = 0; t < 3; t++)
                {
                    regVal =LEDTiming.KsD5CycleColor[t];
                    RegOffset = (Byte)(KS_BasicCmd.SetColorCycleModeTimeR1 + t);
                    vRtn =SMbusCommand(RegOffset, regVal);
                    if (vRtn != (uint)ErrorExceptionCode.OK)
                        return vRtn;
                }
                regVal = 7;//This mode  is for 7 color.
                set_number_of_colors(regVal);
            }
            return vRtn;
        }
        /// <summary>
        /// DFlash and every value without its own case map to Static, so DFlash never reaches
        /// set_mode through SetLedEffect.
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
                default:
                    return KingstonLedModeV5.Static;
            }
        }
        /// <summary>
        /// The body is empty, so calling Reset changes no cached state and sends nothing.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// When unsupported this logs and returns OK, whereas SetLedEffect returns bus-busy in the
        /// same situation. The color and brightness passed here are ignored by the Off branch.
        /// </summary>
        public UInt32 DarkOff()
        {
            UInt32 vRtn = (UInt32)ErrorExceptionCode.OK;
            if (!IsSupported)
            {
                LogFile.wrLog("Kingston.TurnOff() - bCanControl is false.", true);
                return vRtn;
            }

            vRtn = SetLedEffect(UleLightingEffectModes.Off, 0, 0, -1);
            return vRtn;
        }

        /// <summary>
        /// Every SPD entry's manufacturer, trimmed and upper-cased, must match the expected name,
        /// and the first mismatch returns false before the byte check runs. An exception, such as a
        /// null manufacturer string, is logged and gives false. With an empty module list this loop
        /// passes, but ChkSpdCondition then returns false.
        /// </summary>
        private bool IsKingsLedRamModule(MemorySPDDumpFile spdDumpInfos)
        {
            Boolean bRtn = true;
            if (spdDumpInfos == null)
                return false;

            try
            {
                //Get every module
                foreach (var SPDInfo in spdDumpInfos.SPDInfos)
                {
                    //Check Module Manufacturer.
                    if (SPDInfo.Manufacture.ToUpper().Trim() != "KINGSTON")
                        return false;
                }
                #region check SPD condition
                bRtn = ChkSpdCondition(spdDumpInfos);
                #endregion
            }
            catch (Exception x)
            {
                bRtn = false;
                LogFile.wrLog("Kingston.IsKingsLedRamModule get exception:" + x.Message, true);
            }

            return bRtn;
        }
        /// <summary>
        /// Every module's X168 byte must be one of three accepted values, and the first other value
        /// ends the loop with false. An empty module list also gives false, because the result
        /// starts as false and nothing sets it.
        /// </summary>
        private bool ChkSpdCondition(MemorySPDDumpFile spdDumpInfos)
        { 
            bool bRtn = false;
            if (spdDumpInfos == null)
                return bRtn;

            try
            {
                //Get every module
                foreach (var SPDInfo in spdDumpInfos.SPDInfos)
                {

                    if (SPDInfo.X168 == 0x20 || SPDInfo.X168 == 0x22 || SPDInfo.X168 == 0x23)
                        bRtn = true;
                    else
                    {
                        bRtn = false;
                        break;
                    }
                }
            }
            catch (Exception x)
            {
                bRtn = false;
                LogFile.wrLog("Kingston.ChkSpdCondition get exception:" + x.Message, true);
            }

            return bRtn;
        }
          
       
        #endregion
    }
}
