/*
 * Drives the RGB lighting on a set of RAM modules by writing single-byte registers over SMBus,
 * either through InvkSMBCtrl.MCU_Rw or, on an SKX system, through InvkSMBCtrl.Skx_SMB_ByteRW on
 * two buses numbered 0 and 1. The constructor checks that every module is a qualifying Corsair
 * part and fills the slave-address lists, either by probing or by taking a fixed table. The public
 * setters write color, brightness or pattern registers to every listed address and then call
 * csaApply. csaApply writes the mode registers and records CurrentLedMode. For Breath and Cycle it
 * starts a repeating timer whose handler rewrites register 0xA6 with the current mode every 22
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Drawing;

using LedLib2.LED_V4;

namespace LedLib2.RAMLed
{
    /// <summary>
    /// 
    /// [V1.0 - 2019/5/22]
    /// 
    /// </summary>
    public class CorsairRamLedObject
    {
        /// <summary>
        /// Status codes returned by every public setter. ERROR_INVALID_OPERATION is returned when
        /// control is unavailable or the mode is Unknown. Otherwise the result is whatever the last
        /// bus write returned.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 0x000010DDU;
        public const uint ERROR_SUCCESS           = 0x00000000U;

        /// <summary>
        /// Chooses the bus path for every operation. When true, writes go through Skx_SMB_ByteRW to
        /// the two per-bus address lists. When false, writes go through MCU_Rw to lstAvaAddr.
        /// </summary>
        private bool bSkxCpu;
        /// <summary>
        /// Receives the ref output of each write call. Its value is never read, so all writes can
        /// share it.
        /// </summary>
        private byte pNull;
        /// <summary>
        /// Used only by SetBrightness, where it decides the clamp range and which write path is
        /// taken.
        /// </summary>
        private McuOnMB csMcuOnMb;
        private MBIdentify csMbId;
        /// <summary>
        /// Stays true when the module count reaches the board's slot count, as set in the
        /// constructor. In that case IsCorsairLedRamModule takes all eight table addresses without
        /// probing; when false, it probes each one.
        /// </summary>
        private bool bPlugFullDimm = true;
        /// <summary>
        /// Seven RGB rows. csaApply's Cycle branch writes these same values, row by row in this
        /// order, to registers 0xB0 through 0xC4.
        /// </summary>
        private byte[,] defColor = new byte[,] { { 255, 0, 0 },    // Red
                                                 { 255, 127, 0 },  // Orange
                                                 { 255, 255, 0 },  // Yellow
                                                 { 127, 255, 0 },  // Green
                                                 { 0, 255, 255 },  // Cyan
                                                 { 0, 0, 255 },    // Blue
                                                 { 75, 0, 130 } }; // Violet 

        /// <summary>
        /// Slave addresses for the non-SKX path. They are filled once by IsCorsairLedRamModule. An
        /// empty list makes every write loop a no-op.
        /// </summary>
        private List<byte> lstAvaAddr = new List<byte>();

        // SKX + Corsair DDR4 Controller.
        private List<byte> lstSkxSlvAddr_C0 = new List<byte>();
        /// <summary>
        /// The SKX address lists for bus 0 (C0) and bus 1 (C1). The bus index is the first argument
        /// of every Skx_SMB_ByteRW call. Both lists hold the full table when all DIMMs are plugged;
        /// otherwise each holds only the addresses that answered a probe on its bus.
        /// </summary>
        private List<byte> lstSkxSlvAddr_C1 = new List<byte>();

        /// <summary>
        /// Periodic resync timer. It is started by csaApply for Breath and Cycle and stopped by
        /// SetPattern and SetLedEffect before they apply a new mode.
        /// </summary>
        private System.Timers.Timer csaRamLedSyncTimer = new System.Timers.Timer();

        /// <summary>
        /// Records the board and CPU kind, derives bPlugFullDimm from the module count, and then
        /// runs IsCorsairLedRamModule. That call both sets bCanControl and fills the address lists.
        /// The timer is wired and given its interval here but is not started.
        /// </summary>
        public CorsairRamLedObject(List<RamModuleInfo> lstRamInfos, McuOnMB mom
                                        , MBIdentify mb_id, bool bIsSkx = false)
        {
            bCanControl = false;
            bSkxCpu = bIsSkx;

            this.csMcuOnMb = mom;
            this.csMbId = mb_id;

            this.CurrentLedMode = CorsairLedMode.Unknown;

            // Slot thresholds: SKX and the A_X399 board need 8 modules, and any other board needs
            // 4. For example, 6 modules on A_X399 give bPlugFullDimm = false, so the addresses
            // will be probed.
            if (bIsSkx)
            {
                if (lstRamInfos.Count < 8)
                {                    
                    bPlugFullDimm = false;
                }
            }
            else
            {
                if (this.csMbId == MBIdentify.A_X399)
                {
                    if (lstRamInfos.Count < 8)
                        bPlugFullDimm = false;
                }
                else
                {                            
                    if (lstRamInfos.Count < 4)
                        bPlugFullDimm = false;
                }
            }                                

            // This must run after bPlugFullDimm is set, because that flag decides whether
            // addresses are probed or taken wholesale.
            bCanControl = IsCorsairLedRamModule(lstRamInfos);

            // Elapsed is raised on a thread-pool thread. The timer's AutoReset defaults to true,
            // so once started the handler repeats until Stop is called.
            csaRamLedSyncTimer.Elapsed += new
                                ElapsedEventHandler(csaRamLedSyncTimer_Tick);

            // 22 seconds, in milliseconds.
            csaRamLedSyncTimer.Interval = 1000 * 22.0;
        }

        #region public ref

        /// <summary>
        /// Set once in the constructor from IsCorsairLedRamModule. TurnOff, SetColor, SetPattern
        /// and SetLedEffect refuse to act when it is false.
        /// </summary>
        public bool bCanControl { get; private set; }

        /// <summary>
        /// Updated only inside csaApply's per-address loops. If the address lists are empty it
        /// keeps its previous value, starting from Unknown.
        /// </summary>
        public CorsairLedMode CurrentLedMode { get; private set; }

        /// <summary>
        /// Blanks the LEDs by writing color 0,0,0 and then applying pattern value 0. It reports
        /// ERROR_SUCCESS whatever those two calls return, unless control is unavailable.
        /// </summary>
        public uint TurnOff()
        {
            uint ret = ERROR_SUCCESS;

            if (bCanControl == false)
            {
                LogFile.wrLog("[warr_415]: CorsairRamLedObject.TurnOff() "
                                        + "- bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }

            // SetColor runs first and re-applies the current or Breath mode with black.
            // SetPattern(0) then stops the timer and applies the mode mapped from RAM_LedMode
            // value 0.
            SetColor(0, 0, 0);
            SetPattern(0);

            return ret;
        }

        /// <summary>
        /// Writes the same RGB triple to both color groups on every address, then re-applies a mode
        /// so the new color shows. Arguments are cast to byte, so only the low 8 bits are kept: 300
        /// becomes 44 and -1 becomes 255.
        /// </summary>
        public uint SetColor(int R, int G, int B)
        {
            uint ret = ERROR_SUCCESS;

            if (bCanControl == false)
            {               
                return ERROR_INVALID_OPERATION;
            }

            LogFile.wrLog("[msg_636]: CorsairRamLedObject.SetColor() is call.", false);

            // Same register sequence on both paths. The SKX path repeats it once per bus list.
            if (bSkxCpu)
            {
                #region Skx CPU.

                // For each address: the first RGB triple goes to 0xB0–0xB2, the second to
                // 0xB3–0xB5, and then 0x01 goes to 0xA7.
                foreach (var SlvAddr in lstSkxSlvAddr_C0)
                {
                    // PORT0_USER_DARK_C1.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB0, (byte)R, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB1, (byte)G, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB2, (byte)B, ref pNull, 0);


                    // PORT1_USER_DARK_C2.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB3, (byte)R, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB4, (byte)G, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB5, (byte)B, ref pNull, 0);


                    // WR_PMCTRL_0.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, (byte)0xA7, 0x01, ref pNull, 0);
                }

                foreach (var SlvAddr in lstSkxSlvAddr_C1)
                {
                    // PORT0_USER_DARK_C1.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB0, (byte)R, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB1, (byte)G, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB2, (byte)B, ref pNull, 0);


                    // PORT1_USER_DARK_C2.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB3, (byte)R, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB4, (byte)G, ref pNull, 0);

                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB5, (byte)B, ref pNull, 0);


                    // WR_PMCTRL_0.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, (byte)0xA7, 0x01, ref pNull, 0);
                }
                #endregion
            }
            else
            {                
                #region General CPU.
                // Non-SKX path, which uses the single lstAvaAddr list through MCU_Rw.
                foreach (var SlvAddr in lstAvaAddr)
                {
                    // PORT0_USER_DARK_C1.
                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB0, (byte)R, ref pNull, 0);

                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB1, (byte)G, ref pNull, 0);

                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB2, (byte)B, ref pNull, 0);


                    // PORT1_USER_DARK_C2.
                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB3, (byte)R, ref pNull, 0);

                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB4, (byte)G, ref pNull, 0);

                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB5, (byte)B, ref pNull, 0);


                    // WR_PMCTRL_0.
                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, (byte)0xA7, 0x01, ref pNull, 0);
                }
                #endregion
            }

            // Cycle is swapped for Breath because csaApply's Cycle branch overwrites 0xB0–0xB5
            // with fixed colors and would erase the color just written. Unknown is swapped as well
            // because csaApply rejects it.
            if (CurrentLedMode == CorsairLedMode.Cycle
                || CurrentLedMode == CorsairLedMode.Unknown)
            {
                csaApply(CorsairLedMode.Breath);
            }
            else
            {
                csaApply(CurrentLedMode);
            }


            LogFile.wrLog("[msg_436]: CorsairRamLedObject.SetColor() done.", false);

            // ret holds only the result of the last register write. csaApply's return value is
            // discarded. With empty address lists it stays ERROR_SUCCESS.
            return ret;
        }

        /// <summary>
        /// Maps a RAM_LedMode value to a numeric CorsairLedMode and applies it. Color and
        /// brightness registers are left unchanged.
        /// </summary>
        public uint SetPattern(int iPattn)
        {
            int _patt = -1;

            if (bCanControl == false)
            {                
                return ERROR_INVALID_OPERATION;
            }

            LogFile.wrLog("[msg_124]: CorsairRamLedObject.SetPattern() is call.", false);

            // The timer is stopped first, so a mode without resync (Static) leaves it stopped.
            // csaApply restarts it for Breath and Cycle.
            if (csaRamLedSyncTimer.Enabled)
            {
                csaRamLedSyncTimer.Stop();
            }

            // Still maps to 0, Cycle to 1, and Breath to 2. Any other value also maps to 2, so an
            // out-of-range pattern such as 7 is applied as whatever CorsairLedMode 2 is.
            switch ((RAM_LedMode)iPattn)
            {
                case RAM_LedMode.Still:
                    _patt = 0;
                    break;
                case RAM_LedMode.Breath:
                    _patt = 2;
                    break;
                case RAM_LedMode.Cycle:
                    _patt = 1;
                    break;
                default:
                    _patt = 2;
                    break;
            }

            // The int is cast straight to CorsairLedMode, so the result depends on that enum's
            // numeric values.
            uint ret = csaApply((CorsairLedMode)_patt);

            LogFile.wrLog("[msg_437]: CorsairRamLedObject.SetPattern() done.", false);

            return ret;
        }

        /// <summary>
        /// Writes brightness and the register commented WR_SPD to every address, and then
        /// re-applies CurrentLedMode. It goes by csMcuOnMb rather than bCanControl. An MCU other
        /// than the two handled returns ERROR_INVALID_OPERATION before any write.
        /// </summary>
        public uint SetBrightness(int briLevel)
        {
            uint ret = ERROR_SUCCESS;

            switch (csMcuOnMb)
            {
                case McuOnMB.Mcu_IT7236:
                    #region IT7236

                    // bri level valid range: 0,1,2,3            
                    if (briLevel < 0)
                        briLevel = 0;
                    if (briLevel > 3)
                        briLevel = 3;

                    // The clamped level plus one is written. For example, 5 clamps to 3 and 4 is
                    // written, while -2 clamps to 0 and 1 is written. The IT7236 branch uses only
                    // lstAvaAddr, even when bSkxCpu is true.
                    foreach (var SlvAddr in lstAvaAddr)
                    {
                        // WR_BRI.
                        ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA9,
                                    (byte)(briLevel + 1), ref pNull, 0);

                        // WR_SPD.
                        ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xAA,
                                    (byte)4, ref pNull, 0);
                    }
                    #endregion
                    break;

                case McuOnMB.Mcu_IT8295:
                    #region IT8295

                    if (briLevel < 0)
                        briLevel = 0;
                    // Range 0–9, and the level plus one is written: 12 becomes 9 and then 10 is
                    // written. This branch, unlike IT7236, follows bSkxCpu to pick the bus path.
                    if (briLevel > 9)
                        briLevel = 9;

                    if (bSkxCpu)
                    {
                        // DDR4 SPD Hub + Corsair Lighting controller.
                        foreach (byte SlvAddr in lstSkxSlvAddr_C0)
                        {
                            // WR_BRI.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr,
                                                    0xA9, (byte)(briLevel + 1), ref pNull, 0);

                            // WR_SPD.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr,
                                                    0xAA, 0x0A, ref pNull, 0);
                        }

                        foreach (byte SlvAddr in lstSkxSlvAddr_C1)
                        {
                            // WR_BRI.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr,
                                                    0xA9, (byte)(briLevel + 1), ref pNull, 0);

                            // WR_SPD.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr,
                                                    0xAA, 0x0A, ref pNull, 0);
                        }
                    }
                    else
                    {
                        // General CPU
                        foreach (var SlvAddr in lstAvaAddr)
                        {
                            // WR_BRI.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA9,
                                        (byte)(briLevel + 1), ref pNull, 0);

                            // WR_SPD.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xAA,
                                        10, ref pNull, 0);
                        }
                    }                    

                    #endregion
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }


            // When CurrentLedMode is still Unknown, csaApply returns early and writes nothing
            // more. Its result is not folded into ret.
            csaApply(this.CurrentLedMode);

            return ret;
        }


        /// <summary>
        /// Sets color, brightness and pattern in one pass: it writes color registers, then
        /// brightness and WR_SPD, and finally applies the mode. Unlike SetPattern, an unknown
        /// pattern value falls back to 0 instead of 2.
        /// </summary>
        public uint SetLedEffect(int _pattern, int _color, int brightness)
        {
            // Color.FromArgb(int) unpacks a packed ARGB value. For example, 0x00FF8000 yields
            // R=255, G=128, B=0, and the alpha byte is ignored here.
            var color = System.Drawing.Color.FromArgb(_color);

            RAM_LedMode patt = (RAM_LedMode)_pattern;

            int _patt = 0;

            // Check to check controller can use...
            if (bCanControl == false)
            {
                // If module can't support, it just return to GUI, and don't do anything.
                return ERROR_INVALID_OPERATION;
            }

            // Same mapping as SetPattern except for the default: 0 here, where SetPattern uses 2.
            switch (patt)
            {
                case RAM_LedMode.Still:
                    _patt = 0;
                    break;
                case RAM_LedMode.Breath:
                    _patt = 2;
                    break;
                case RAM_LedMode.Cycle:
                    _patt = 1;
                    break;
                default:
                    _patt = 0;
                    break;
            }

            // The timer is stopped before any writes, so only csaApply decides whether it runs
            // afterwards.
            if (csaRamLedSyncTimer.Enabled)
            {
                csaRamLedSyncTimer.Stop();
            }

            // Results of the individual writes on both paths are not kept. The method returns only
            // csaApply's result.
            if (bSkxCpu)
            {
                #region SKX CPU.

                #region Set Color
                foreach (var SlvAddr in lstSkxSlvAddr_C0)
                {
                    // PORT0_USER_DARK_C1.
                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB0, color.R, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB1, color.G, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB2, color.B, ref pNull, 0);

                    // PORT1_USER_DARK_C2.
                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB3, color.R, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB4, color.G, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB5, color.B, ref pNull, 0);

                    // WR_PMCTRL_0.
                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, (byte)0xA7, 0x01, ref pNull, 0);
                }

                foreach (var SlvAddr in lstSkxSlvAddr_C1)
                {
                    // PORT0_USER_DARK_C1.
                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB0, color.R, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB1, color.G, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB2, color.B, ref pNull, 0);

                    // PORT1_USER_DARK_C2.
                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB3, color.R, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB4, color.G, ref pNull, 0);

                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB5, color.B, ref pNull, 0);

                    // WR_PMCTRL_0.
                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, (byte)0xA7, 0x01, ref pNull, 0);
                }
#endregion

                #region Set Brightness.

                // Clamped to 0–9 and written plus one, as in SetBrightness's IT8295 branch. The
                // value 10 is always written to WR_SPD.
                if (brightness < 0)
                    brightness = 0;
                if (brightness > 9)
                    brightness = 9;

                foreach (var SlvAddr in lstSkxSlvAddr_C0)
                {
                    // WR_BRI.
                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA9, (byte)(brightness + 1), ref pNull, 0);

                    // WR_SPD.
                    InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xAA, 10, ref pNull, 0);
                }

                foreach (var SlvAddr in lstSkxSlvAddr_C1)
                {
                    // WR_BRI.
                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA9, (byte)(brightness + 1), ref pNull, 0);

                    // WR_SPD.
                    InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xAA, 10, ref pNull, 0);
                }
                #endregion

                #endregion
            }
            else
            {
                #region General CPU

                // Set Color.
                foreach (var SlvAddr in lstAvaAddr)
                {
                    // PORT0_USER_DARK_C1.
                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB0, color.R, ref pNull, 0);

                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB1, color.G, ref pNull, 0);

                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB2, color.B, ref pNull, 0);


                    // PORT1_USER_DARK_C2.
                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB3, color.R, ref pNull, 0);

                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB4, color.G, ref pNull, 0);

                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB5, color.B, ref pNull, 0);


                    // WR_PMCTRL_0.
                    InvkSMBCtrl.MCU_Rw(SlvAddr, (byte)0xA7, 0x01, ref pNull, 0);
                }

                // Set Brightness.
                if (brightness < 0)
                    brightness = 0;
                if (brightness > 9)
                    brightness = 9;

                foreach (var SlvAddr in lstAvaAddr)
                {
                    // WR_BRI.
                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA9, (byte)(brightness + 1), ref pNull, 0);

                    // WR_SPD.
                    InvkSMBCtrl.MCU_Rw(SlvAddr, 0xAA, 10, ref pNull, 0);
                }

                #endregion
            }

            // Applied last, after color and brightness are in place. An Unknown mapping cannot
            // occur here, since _patt is always 0, 1 or 2.
            return csaApply((CorsairLedMode)_patt);
        }

        #endregion public ref

        #region private ref

        /// <summary>
        /// Returns true only when the list is non-empty and every module reports manufacturer
        /// "corsair" and a part number starting "cmr", both compared case-insensitively after
        /// trimming. As a side effect it fills the address lists that every other method writes to.
        /// It appends to those lists, so it relies on being called once, as the constructor does.
        /// </summary>
        private bool IsCorsairLedRamModule(List<RamModuleInfo> lstRam)
        {
            bool bRet = true;

            // CMN64GX4M4.
            var lstLedRGBTable = new List<byte>(){0xB0, 0xB2, 0xB4, 0xB6,
                                                  0xB8, 0xBA, 0xBC, 0xBE};

            // An empty module list means nothing to control, so the lists stay empty.
            if (lstRam.Count < 1)
                return false;

            try
            {
                // Any one non-matching module rejects the whole set.
                foreach (RamModuleInfo ri in lstRam)
                {
                    if (ri.mManufacture.ToLower().Trim() != "corsair")
                        return false;

                    if (string.IsNullOrEmpty(ri.mPartNumber))
                        return false;

                    // A part number shorter than three characters makes Substring throw
                    // ArgumentOutOfRangeException. A null manufacturer throws
                    // NullReferenceException. Both land in the catch and give false.
                    if (ri.mPartNumber.ToLower().Trim().Substring(0, 3)
                                        .Equals("cmr") == false)
                    {
                        // VengeanceLPX Prefix = "CML".
                        // Vengeance Prefix = "CMD".
                        return false;
                    }
                }

                // With some slots empty, only addresses that answer are kept. Writes then never go
                // to absent modules.
                if (bPlugFullDimm == false)
                {
                    #region Handle RAM controller validation.

                    if (bSkxCpu)
                    {
                        // Each table address is probed by a call to register 0xA1 with its last
                        // argument set to 1. A return of 0 counts as present. Every address is
                        // probed on each bus, with no early stop.
                        foreach (var Addr in lstLedRGBTable)
                        {
                            byte Reg_AMSupportSts = 0xFF;

                            // Probe C0 address.
                            if (InvkSMBCtrl.Skx_SMB_ByteRW(0, Addr, 0xA1,
                                    0, ref Reg_AMSupportSts, 1) == 0)
                            {
                                lstSkxSlvAddr_C0.Add(Addr);
                            }
                        }


                        foreach (var Addr in lstLedRGBTable)
                        {
                            byte Reg_AMSupportSts = 0xFF;

                            // Probe C1 address.
                            if (InvkSMBCtrl.Skx_SMB_ByteRW(1, Addr, 0xA1,
                                    0, ref Reg_AMSupportSts, 1) == 0)
                            {
                                lstSkxSlvAddr_C1.Add(Addr);
                            }
                        }
                    }
                    else
                    {
                        _ = this.csMbId;

                        byte Reg_AMSupportSts = 0xFF;
                        // Probing stops once as many addresses have answered as there are modules.
                        // For example, with 2 modules where 0xB0 and 0xB2 answer, the loop ends
                        // after two probes. Reg_AMSupportSts is shared across iterations and its
                        // value is not examined.
                        for (int i = 0; i < lstLedRGBTable.Count; i++)
                        {
                            // If slave address found, controlling mode should be supported.
                            var Addr = (byte)lstLedRGBTable[i];

                            if (InvkSMBCtrl.MCU_Rw(Addr, 0xA1, 0,
                                                    ref Reg_AMSupportSts, 1) == 0)
                            {
                                lstAvaAddr.Add(Addr);
                            }

                            if (lstAvaAddr.Count >= lstRam.Count)
                                break;
                        }
                    }
                    #endregion
                }
                else
                {
                    // Bypass.
                    if (bSkxCpu)
                    {
                        // Full population: every table address is used without probing. ToList
                        // gives each list its own copy, so the per-bus lists can differ later.
                        lstSkxSlvAddr_C0 = lstLedRGBTable.ToList();
                        lstSkxSlvAddr_C1 = lstLedRGBTable.ToList();
                    }
                    else
                    {
                        lstAvaAddr = lstLedRGBTable.ToList();
                    }
                }
            }
            catch (Exception)
            {
                // bRet becomes false only through an exception. Probing that finds no address
                // still leaves bRet true, but with empty lists.
                bRet = false;
            }

            return bRet;
        }
        
        /// <summary>
        /// Writes mode-specific registers to every address, records CurrentLedMode, and finally
        /// writes the numeric mode to register 0xA6 on every address. Static sets only WR_LPMODE.
        /// Breath also sets WR_PBTLE. Cycle loads seven fixed colors and then writes 0xA4, 0xA5 and
        /// 0xA7. A value outside those three, other than Unknown, skips the switch but still writes
        /// 0xA6.
        /// </summary>
        private uint csaApply(CorsairLedMode m)
        {
            uint ret = ERROR_SUCCESS;
            var bNotifyBreath = false;

            // Unknown is rejected before any write, so CurrentLedMode and the timer stay as they
            // were.
            if (m == CorsairLedMode.Unknown)
                return ERROR_INVALID_OPERATION;

            // The enum's numeric value is what gets written to register 0xA6.
            byte _mode = (byte)m;

            if (bSkxCpu)
            {
                #region Skx CPU.

                // CurrentLedMode and bNotifyBreath are set inside the loop body, so they change
                // only if at least one address exists.
                foreach (var SlvAddr in lstSkxSlvAddr_C0)
                {
                    switch (m)
                    {
                        case CorsairLedMode.Static:
                            // WR_LPMODE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA4,
                                                        (byte)0, ref pNull, 0);
                            CurrentLedMode = CorsairLedMode.Static;
                            break;

                        case CorsairLedMode.Breath:
                            // WR_LPMODE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA4,
                                                        (byte)0x3, ref pNull, 0);

                            // WR_PBTLE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA5,
                                                        (byte)0x07, ref pNull, 0);

                            CurrentLedMode = CorsairLedMode.Breath;

                            bNotifyBreath = true;
                            break;

                        // These 21 writes are the rows of defColor in order, three bytes per row
                        // starting at 0xB0. For example, the last row 75,0,130 goes to 0xC2–0xC4.
                        // This is why SetColor avoids Cycle.
                        case CorsairLedMode.Cycle:
                            // USER_RED_C1.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB0, 255, ref pNull, 0);

                            // USER_GREEN_C1.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB1, 0, ref pNull, 0);

                            // USER_BLUE_C1.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB2, 0, ref pNull, 0);

                            // USER_RED_C2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB3, 255, ref pNull, 0);

                            // USER_GREEN_C2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB4, 127, ref pNull, 0);

                            // USER_BLUE_C2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB5, 0, ref pNull, 0);


                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB6, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB7, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB8, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xB9, 127, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xBA, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xBB, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xBC, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xBD, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xBE, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xBF, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xC0, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xC1, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xC2, 75, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xC3, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xC4, 130, ref pNull, 0);

                            // ACT_NXTSTATE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA4,
                                                        (byte)0x04, ref pNull, 0);

                            // WR_SLDIRREV.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA5,
                                                        (byte)0x04, ref pNull, 0);

                            // WR_PMCTRL2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, (byte)0xA7,
                                                                        0x07, ref pNull, 0);

                            // Cycle also needs periodic resync, so it sets the same flag as
                            // Breath.
                            CurrentLedMode = CorsairLedMode.Cycle;
                            bNotifyBreath = true;
                            break;
                    }
                    
                }

                foreach (var SlvAddr in lstSkxSlvAddr_C1)
                {
                    switch (m)
                    {
                        case CorsairLedMode.Static:
                            // WR_LPMODE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA4,
                                                        (byte)0, ref pNull, 0);
                            CurrentLedMode = CorsairLedMode.Static;
                            break;

                        case CorsairLedMode.Breath:
                            // WR_LPMODE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA4,
                                                        (byte)0x3, ref pNull, 0);

                            // WR_PBTLE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA5,
                                                        (byte)0x07, ref pNull, 0);

                            CurrentLedMode = CorsairLedMode.Breath;
                            bNotifyBreath = true;
                            break;

                        case CorsairLedMode.Cycle:
                            // USER_RED_C1.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB0, 255, ref pNull, 0);

                            // USER_GREEN_C1.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB1, 0, ref pNull, 0);

                            // USER_BLUE_C1.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB2, 0, ref pNull, 0);

                            // USER_RED_C2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB3, 255, ref pNull, 0);

                            // USER_GREEN_C2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB4, 127, ref pNull, 0);

                            // USER_BLUE_C2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB5, 0, ref pNull, 0);


                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB6, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB7, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB8, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xB9, 127, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xBA, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xBB, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xBC, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xBD, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xBE, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xBF, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xC0, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xC1, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xC2, 75, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xC3, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xC4, 130, ref pNull, 0);

                            // ACT_NXTSTATE.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA4,
                                                        (byte)0x04, ref pNull, 0);

                            // WR_SLDIRREV.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA5,
                                                        (byte)0x04, ref pNull, 0);

                            // WR_PMCTRL2.
                            ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, (byte)0xA7,
                                                                        0x07, ref pNull, 0);

                            CurrentLedMode = CorsairLedMode.Cycle;
                            bNotifyBreath = true;
                            break;
                    }
                }

                // Writes the mode byte on every address on both buses after the per-mode setup has
                // been done on each of them.
                foreach (var SlvAddr in lstSkxSlvAddr_C0)
                {
                    // PCAT_MDLRD.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA6, _mode, ref pNull, 0);
                }

                foreach (var SlvAddr in lstSkxSlvAddr_C1)
                {
                    // PCAT_MDLRD.
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA6, _mode, ref pNull, 0);
                }

                // On SKX the timer starts only after both buses are fully written. The Enabled
                // check keeps an already running timer untouched.
                if (bNotifyBreath && csaRamLedSyncTimer.Enabled == false)
                {                    
                    csaRamLedSyncTimer.Start();
                }
                #endregion
            }
            else
            {
                #region general CPU.

                foreach (var SlvAddr in lstAvaAddr)
                {
                    switch (m)
                    {
                        case CorsairLedMode.Static:
                            // WR_LPMODE.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA4,
                                                        (byte)0, ref pNull, 0);
                            CurrentLedMode = CorsairLedMode.Static;
                            break;

                        case CorsairLedMode.Breath:
                            // WR_LPMODE.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA4,
                                                        (byte)0x3, ref pNull, 0);

                            // WR_PBTLE.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA5,
                                                        (byte)0x07, ref pNull, 0);

                            CurrentLedMode = CorsairLedMode.Breath;

                            // On the non-SKX path the timer starts inside the loop, at the first
                            // address, before the 0xA6 writes. The Enabled check keeps later
                            // iterations from restarting it.
                            if (csaRamLedSyncTimer.Enabled == false)
                            {
                                csaRamLedSyncTimer.Start();
                            }
                            break;

                        case CorsairLedMode.Cycle:
                            // USER_RED_C1.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB0, 255, ref pNull, 0);

                            // USER_GREEN_C1.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB1, 0, ref pNull, 0);

                            // USER_BLUE_C1.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB2, 0, ref pNull, 0);

                            // USER_RED_C2.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB3, 255, ref pNull, 0);

                            // USER_GREEN_C2.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB4, 127, ref pNull, 0);

                            // USER_BLUE_C2.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB5, 0, ref pNull, 0);


                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB6, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB7, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB8, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xB9, 127, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xBA, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xBB, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xBC, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xBD, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xBE, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xBF, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xC0, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xC1, 255, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xC2, 75, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xC3, 0, ref pNull, 0);

                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xC4, 130, ref pNull, 0);

                            // ACT_NXTSTATE.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA4,
                                                        (byte)0x04, ref pNull, 0);

                            // WR_SLDIRREV.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA5,
                                                        (byte)0x04, ref pNull, 0);

                            // WR_PMCTRL2.
                            ret = InvkSMBCtrl.MCU_Rw(SlvAddr, (byte)0xA7,
                                                                        0x07, ref pNull, 0);

                            CurrentLedMode = CorsairLedMode.Cycle;

                            if (csaRamLedSyncTimer.Enabled == false)
                            {
                                csaRamLedSyncTimer.Start();
                            }
                            break;
                    }
                }


                // Written last, after every address has its mode-specific registers. On this path
                // it is the only write for a mode outside Static, Breath and Cycle.
                foreach (var SlvAddr in lstAvaAddr)
                {
                    // PCAT_MDLRD.
                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA6, _mode, ref pNull, 0);
                }
                #endregion
            }
            
            return ret;
        }

        /// <summary>
        /// Rewrites only register 0xA6 with the numeric mode on every address, without touching
        /// color or mode-setup registers. Unknown returns ERROR_INVALID_OPERATION with no writes.
        /// </summary>
        private uint Reset(CorsairLedMode m)
        {
            uint ret = ERROR_SUCCESS;

            if (m == CorsairLedMode.Unknown)
                return ERROR_INVALID_OPERATION;

            byte _mode = (byte)m;

            if (bSkxCpu)
            {
                #region SKX CPU.

                foreach (var SlvAddr in lstSkxSlvAddr_C0)
                {
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(0, SlvAddr, 0xA6, _mode, ref pNull, 0);
                }

                foreach (var SlvAddr in lstSkxSlvAddr_C1)
                {
                    ret = InvkSMBCtrl.Skx_SMB_ByteRW(1, SlvAddr, 0xA6, _mode, ref pNull, 0);
                }
                #endregion
            }
            else
            {
                #region General CPU.

                foreach (var SlvAddr in lstAvaAddr)
                {
                    ret = InvkSMBCtrl.MCU_Rw(SlvAddr, 0xA6, _mode, ref pNull, 0);
                }
                #endregion
            }
            
            return ret;
        }

        /// <summary>
        /// Fires every 22 seconds while the timer runs and resends the recorded mode through Reset.
        /// Its result is ignored.
        /// </summary>
        private void csaRamLedSyncTimer_Tick(object sender, EventArgs e)
        {
            Reset(CurrentLedMode);
        }
        #endregion private ref
    }
}
