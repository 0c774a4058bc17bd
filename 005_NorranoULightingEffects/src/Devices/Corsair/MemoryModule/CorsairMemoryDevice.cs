/*
 * Controls the LEDs on Corsair memory modules over SMBus. The constructor checks that every SPD
 * entry is a Corsair "cmr" part and finds the slave addresses to drive. These go in one list on
 * non-Skx boards and in two per-channel lists on Skx. Public setters write colour (0xB0–0xB5,
 * 0xA7) and brightness (0xA9, 0xAA), then csaApply writes the mode registers and mode byte 0xA6
 * and records CurrentLedMode. For Breath and Cycle, a 22-second timer calls Reset(CurrentLedMode)
 * to rewrite 0xA6 until SetLedEffect or SetPattern stops it. All bus calls share the pNull scratch
 * byte.
 */
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Timers;

namespace Norrano.ULightingEffects.Devices.Corsair.MemoryModule
{
    /// <summary>
    /// Implements IUleDevice. Every public setter returns 0 without touching the bus when
    /// IsSupported is false, which happens when any SPD entry fails the Corsair check in the
    /// constructor.
    /// </summary>
    public class CorsairMemoryDevice : IUleDevice
    {
        /// <summary>
        /// Scratch byte passed by ref to every SMBus call in the class; no method reads its value
        /// back.
        /// </summary>
        private byte pNull;
        /// <summary>
        /// Slave addresses driven on the non-Skx path through InvkSMBCtrl.MCU_Rw. It stays empty on
        /// the Skx path, so loops over it do nothing there.
        /// </summary>
        private List<byte> lstAvaAddr = new List<byte>();
        /// <summary>
        /// Skx slave addresses on bus channel 0, the first argument to Skx_SMB_ByteRW.
        /// </summary>
        private List<byte> lstSkxSlvAddr_C0 = new List<byte>();
        /// <summary>
        /// Skx slave addresses on bus channel 1; every Skx loop over channel 0 is paired with one
        /// over this list.
        /// </summary>
        private List<byte> lstSkxSlvAddr_C1 = new List<byte>();

        #region Constructor
        /// <summary>
        /// Detects support and fills the address lists. It writes the bus-speed register only when
        /// detection succeeds, and it wires the timer but does not start it.
        /// </summary>
        public CorsairMemoryDevice(MemorySPDDumpFile spdDumpInfos, UleMcuTypes mom, UleMBIdentifyNumber mb_id, bool bIsSkx = false)
        {
            csMcuOnMb = UleMcuTypes.Mcu_Unknown;
            csMbId    = UleMBIdentifyNumber.UnknownMB;
            bPlugFullDimm = true;
            pNull = 0x0;
            IsSupported = false;

            // bSkxCpu and csMbId must be set before IsCorsairLedRamModule runs, because it reads
            // both to choose the population threshold and the probing path.
            bSkxCpu = bIsSkx;
            csMcuOnMb = mom;
            csMbId = mb_id;
            // Stays Unknown until csaApply runs a mode case for at least one address; csaApply and
            // Reset refuse Unknown with 4317.
            CurrentLedMode = CorsairLedMode.Unknown;
            // Besides returning the verdict, this call fills lstAvaAddr or the two Skx lists and
            // may clear bPlugFullDimm, so it must run before SetMemoryMcuSmbusHz, which loops over
            // lstAvaAddr.
            IsSupported = IsCorsairLedRamModule(spdDumpInfos);
            if (IsSupported)
            {
                Vendor = UleMemDeviceVendor.Corsair;
                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = "Corsair DDR";
                // These ten board identifiers take the 0x4B value; any other board, UnknownMB
                // included, takes 0x02.
                if (mb_id == UleMBIdentifyNumber.A_AM4 || mb_id == UleMBIdentifyNumber.A_AX370 || mb_id == UleMBIdentifyNumber.A_AX470 || mb_id == UleMBIdentifyNumber.A_B450 || mb_id == UleMBIdentifyNumber.A_X399 || mb_id == UleMBIdentifyNumber.A_X570 || mb_id == UleMBIdentifyNumber.A_X599 ||
                    mb_id == UleMBIdentifyNumber.A_B550 || mb_id == UleMBIdentifyNumber.A_A520 || mb_id == UleMBIdentifyNumber.A_X570S)
                {
                    SetMemoryMcuSmbusHz(true);
                }
                else
                {
                    SetMemoryMcuSmbusHz(false);
                }
            }
            // The handler is attached even when the module is unsupported; the timer only starts
            // from csaApply.
            csaRamLedSyncTimer.Elapsed += new ElapsedEventHandler(csaRamLedSyncTimer_Tick);
            // 22000 ms, so while Breath or Cycle is active, the mode byte is rewritten every 22
            // seconds.
            csaRamLedSyncTimer.Interval = 22000;
        }
        #endregion

        #region Property
        /// <summary>
        /// Starts true and is cleared by IsCorsairLedRamModule when fewer modules than the board's
        /// full count are found. True means all eight addresses are used without probing.
        /// </summary>
        private bool    bPlugFullDimm { get; set; }
        private bool    bSkxCpu { get; set; }
        /// <summary>
        /// MCU type given by the caller. Only SetBrightness reads it, to pick the brightness range
        /// and register values.
        /// </summary>
        private UleMcuTypes csMcuOnMb { get; set; }
        /// <summary>
        /// Board identifier. Detection uses it for the X399 eight-module threshold; the constructor
        /// uses the parameter directly to choose the bus-speed value.
        /// </summary>
        private UleMBIdentifyNumber csMbId { get; set; }
        #endregion


        #region Method
        /// <summary>
        /// This function is used to change the SMBus clock from 100kHz to 400kHz.
        /// </summary>
        private bool SetMemoryMcuSmbusHz(bool isAmdFlag)
        {
            // Writes register 0x24 on each address in lstAvaAddr and logs the outcome; the return
            // value does not reflect the bus status.
            bool retval = false;
            UInt32 st = 0;
            Byte hzType = 0;

            // The flag only selects which of two values is written; the values are passed through
            // unchanged.
            if (isAmdFlag)      hzType = 0x4B;
            else                hzType = 0x02;

            // Stops at the first address whose write returns a nonzero status, so later addresses
            // are not written. With an empty list, as on the Skx path, st stays 0 and the success
            // line is logged.
            foreach(byte tAddr in lstAvaAddr)
            {
                st = InvkSMBCtrl.MCU_Rw(tAddr, 0x24, hzType, ref this.pNull, 0, 0);
                if(st != 0x0)
                {
                    break;
                }
            }

            // st holds the status of the last attempted write, which is the failing one if the
            // loop broke early.
            if (st == 0x0)
            {
                // Success!
                LogFile.wrLog(string.Format("AMD SMBus set 0x24 to {0} - Success!", hzType), false);
            }
            else
            {
                // Fail!
                LogFile.wrLog(string.Format("AMD SMBus set 0x24 to {0} - FAIL!", hzType), false);
            }

            return retval;
        }

        /// <summary>
        /// Returns true only if every SPD entry has manufacturer "corsair" and a part number
        /// starting with "cmr" after lower-casing and trimming. Along the way it fills the address
        /// lists used by all the write methods.
        /// </summary>
        private bool IsCorsairLedRamModule(MemorySPDDumpFile spdDumpInfos)
        {
            List<UleRamModuleInformation> OnBoardRamModuleLst = new List<UleRamModuleInformation>();
            bool retval = true;

            // The eight candidate slave addresses, 0xB0 to 0xBE in steps of two. The
            // full-population path takes all of them; the partial path probes them in this order.
            List<byte> lstCorsairSlv = new List<byte>() { 0xB0, 0xB2, 0xB4, 0xB6, 0xB8, 0xBA, 0xBC, 0xBE };

            // A null dump returns false before any list is touched, so all address lists stay
            // empty.
            if (spdDumpInfos == null)  { return false; }
            try
            {
                foreach (MemorySPDInfo eachModuleInfo in spdDumpInfos.SPDInfos)
                {
                    // A null Manufacture throws here; the catch below turns that into false.
                    string strCurModuleManufacture      = eachModuleInfo.Manufacture.ToLower().Trim();
                    // One non-Corsair module rejects the whole set, so mixed kits are not driven
                    // at all.
                    if (strCurModuleManufacture != "corsair")   { return false; }
                    if (String.IsNullOrEmpty(eachModuleInfo.PartNumber))    { return false; }
                    string strCurModulePartNumber       = eachModuleInfo.PartNumber.ToLower().Trim();
                    // A part number shorter than three characters makes Substring throw, which the
                    // catch also maps to false.
                    if (strCurModulePartNumber.Substring(0, 3) != "cmr")    { return false; }

                    UleRamModuleInformation pRam_Module = new UleRamModuleInformation(strCurModuleManufacture, strCurModulePartNumber);
                    OnBoardRamModuleLst.Add(pRam_Module);
                }

                // Plug all of ram on board
                if (bSkxCpu)
                {
                    // Full-population threshold: 8 modules on Skx and on X399, 4 on other boards.
                    // For example, 2 SPD entries on a B550 board gives 2 < 4, so bPlugFullDimm
                    // becomes false and the addresses are probed instead of assumed.
                    if (OnBoardRamModuleLst.Count < 8) { this.bPlugFullDimm = false; }
                }
                else
                {
                    if (this.csMbId == UleMBIdentifyNumber.A_X399)
                    {
                        if (OnBoardRamModuleLst.Count < 8) { this.bPlugFullDimm = false; }
                    }
                    else
                    {
                        if (OnBoardRamModuleLst.Count < 4) { this.bPlugFullDimm = false; }
                    }
                }

                // Ram not full plug
                if(this.bPlugFullDimm == false)
                {
                    // On Skx all eight addresses are probed on both channels with no early stop,
                    // because the module count is not split per channel.
                    if(bSkxCpu == true)
                    {
                        //############################################################################
                        //
                        // Somehow, the 'discover object' slave address, SMBus control interface,
                        //   I2C Device Index and Select CH are all different from each.
                        //
                        //############################################################################
                        foreach (byte slvAddr in lstCorsairSlv)
                        {
                            byte rt = 0xFF;
                            // A status of 0 for the register 0xA1 transfer is taken as the address
                            // answering; rt is not examined afterwards.
                            UInt32 st = InvkSMBCtrl.Skx_SMB_ByteRW(0, slvAddr, 0xA1, 0x0, ref rt, 1);
                            if(st == 0x0)   { lstSkxSlvAddr_C0.Add(slvAddr); }
                        }

                        foreach (byte slvAddr in lstCorsairSlv)
                        {
                            byte rt = 0xFF;
                            UInt32 st = InvkSMBCtrl.Skx_SMB_ByteRW(1, slvAddr, 0xA1, 0x0, ref rt, 1);
                            if(st == 0x0)   { lstSkxSlvAddr_C1.Add(slvAddr); }
                        }
                    }
                    else
                    {
                        // Only the default case exists, so every non-Skx board uses the same
                        // probe.
                        switch (this.csMbId)    // In AMD platform.
                        {
                            default:
                                // Probing stops once as many addresses answered as there are
                                // modules. With 2 modules, where 0xB0 and 0xB4 answer, the loop
                                // ends after checking 0xB4 and 0xB6 onward is never touched.
                                for (int i = 0; i < lstCorsairSlv.Count && this.lstAvaAddr.Count < OnBoardRamModuleLst.Count; i++)
                                {
                                    Byte addr_Item = lstCorsairSlv[i];
                                    byte rt0 = 0xFF;
                                    UInt32 st0 = 0;
                                    st0 = InvkSMBCtrl.MCU_Rw(addr_Item, 0xA1, 0x00, ref rt0, 1);

                                    if (st0 == 0x0 )    { this.lstAvaAddr.Add(lstCorsairSlv[i]); }
                                }
                                break;
                        }
                    }
                }

                // Ram full plug
                else
                {
                    if (this.bSkxCpu)
                    {
                        // A full board assumes all eight addresses without probing. ToList gives
                        // each list its own copy, so later changes to one do not affect the other
                        // or the local list.
                        this.lstSkxSlvAddr_C0 = lstCorsairSlv.ToList();
                        this.lstSkxSlvAddr_C1 = lstCorsairSlv.ToList();
                    }
                    else
                    {
                        this.lstAvaAddr = lstCorsairSlv.ToList();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the checks or the probes gives false, even if some addresses
                // were already added to the lists.
                retval = false;
            }

            // An empty SPDInfos passes the loop, counts as not fully populated, and probes nothing
            // because the count limit is 0. It therefore returns true with empty address lists.
            return retval;
        }

       /// <summary>
       /// Vendor Corsair Apply action devioce object
       /// </summary>
        private UInt32 csaApply(CorsairLedMode m)
        {
            // Writes the register sequence for mode m to every known address, then the mode byte
            // 0xA6, and records CurrentLedMode. It returns the status of the last bus write only.
            UInt32 retval = 0;
            bool bEnableTmr = false;
            // Unknown returns error code 4317 with no writes, leaving CurrentLedMode and the timer
            // as they are.
            if (m == CorsairLedMode.Unknown) { return 4317; }
            // The enum's numeric value is what gets written to register 0xA6 further down.
            byte mb = ((byte)m);
            if (bSkxCpu)
            {
                // The switch has no default, so any mode other than Static, Breath or Cycle writes
                // nothing here but still reaches the 0xA6 writes.
                foreach(byte addr in this.lstSkxSlvAddr_C0)
                {
                    switch (m)
                    {
                        // Static only sets 0xA4 to 0 and leaves the timer as it is; SetLedEffect
                        // and SetPattern stop it beforehand.
                        case CorsairLedMode.Static:
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA4, 0x0, ref pNull);
                            CurrentLedMode = CorsairLedMode.Static;
                            break;

                        // Breath sets 0xA4 and 0xA5 and arms the timer, which is started after
                        // both channel loops.
                        case CorsairLedMode.Breath:
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA4, 0x03, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA5, 0x07, ref pNull);
                            CurrentLedMode = CorsairLedMode.Breath;
                            bEnableTmr = true;
                            break;

                        // Cycle overwrites 0xB0–0xC4 with a fixed table, which replaces the colour
                        // that SetColor and SetLedEffect put in 0xB0–0xB5.
                        case CorsairLedMode.Cycle:
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB0, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB1, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB2, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB3, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB4, 0x7F, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB5, 0x0, ref pNull);

                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB6, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB7, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB8, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB9, 0x7F, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xBA, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xBB, 0x0, ref pNull);

                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xBC, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xBD, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xBE, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xBF, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xC0, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xC1, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xC2, 0x4B, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xC3, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xC4, 0x82, ref pNull);           // cmd = 82

                            // speed byte
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA4, 0x04, ref pNull);
                            // 0xA5 and 0xA7 follow 0xA4 within the same cycle setup for this
                            // address.
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA5, 0x04, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA7, 0x07, ref pNull);
                            CurrentLedMode = CorsairLedMode.Cycle;
                            bEnableTmr = true;
                            break;
                    }
                }

                // Same per-mode writes as for channel 0, on channel 1; CurrentLedMode ends up set
                // by whichever list had addresses.
                foreach (byte addr in this.lstSkxSlvAddr_C1)
                {
                    switch (m)
                    {
                        case CorsairLedMode.Static:
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA4, 0x0, ref pNull);
                            CurrentLedMode = CorsairLedMode.Static;
                            break;

                        case CorsairLedMode.Breath:
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA4, 0x03, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA5, 0x07, ref pNull);
                            CurrentLedMode = CorsairLedMode.Breath;
                            bEnableTmr = true;
                            break;

                        case CorsairLedMode.Cycle:
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB0, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB1, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB2, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB3, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB4, 0x7F, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB5, 0x0, ref pNull);

                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB6, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB7, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB8, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB9, 0x7F, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xBA, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xBB, 0x0, ref pNull);

                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xBC, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xBD, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xBE, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xBF, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xC0, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xC1, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xC2, 0x4B, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xC3, 0x0, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xC4, 0x82, ref pNull);           // cmd = 82

                            // speed byte
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA4, 0x04, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA5, 0x04, ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA7, 0x07, ref pNull);
                            CurrentLedMode = CorsairLedMode.Cycle;
                            bEnableTmr = true;
                            break;
                    }
                }

                // The mode byte goes out only after every address on both channels has its mode
                // registers, so 0xA6 always follows the setup it selects.
                foreach(byte addr in this.lstSkxSlvAddr_C0)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA6, mb, ref pNull);
                }

                foreach(byte addr in this.lstSkxSlvAddr_C1)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA6, mb, ref pNull);
                }

                // On Skx the timer starts once after both channels, and only if at least one
                // Breath or Cycle case actually ran.
                if (bEnableTmr == true && csaRamLedSyncTimer.Enabled == false)
                {
                    csaRamLedSyncTimer.Start();
                }
            }
            else
            {
                // Non-Skx path: the same register sequence through MCU_Rw. Here the timer is
                // started inside the loop, guarded by Enabled so repeated addresses do not restart
                // it.
                foreach (byte tAddr in lstAvaAddr)
                {
                    switch (m)
                    {
                        case CorsairLedMode.Static:
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA4, 0x0, ref pNull);
                            CurrentLedMode = CorsairLedMode.Static;
                            break;

                        case CorsairLedMode.Breath:
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA4, 0x03, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA5, 0x07, ref pNull);
                            CurrentLedMode = CorsairLedMode.Breath;
                            if (csaRamLedSyncTimer.Enabled == false)
                            {
                                csaRamLedSyncTimer.Start();
                            }
                            break;

                        case CorsairLedMode.Cycle:
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB0, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB1, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB2, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB3, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB4, 0x7F, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB5, 0x0, ref pNull);

                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB6, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB7, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB8, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB9, 0x7F, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xBA, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xBB, 0x0, ref pNull);

                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xBC, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xBD, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xBE, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xBF, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xC0, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xC1, 0xFF, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xC2, 0x4B, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xC3, 0x0, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xC4, 0x82, ref pNull);           // cmd = 82

                            // speed byte
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA4, 0x04, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA5, 0x04, ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA7, 0x07, ref pNull);
                            CurrentLedMode = CorsairLedMode.Cycle;
                            if (csaRamLedSyncTimer.Enabled == false)
                            {
                                csaRamLedSyncTimer.Start();
                            }
                            break;
                    }
                }

                // As on Skx, 0xA6 is written in a separate pass after all addresses have their
                // mode registers.
                foreach (byte tAddr in lstAvaAddr)
                {
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA6, mb, ref pNull);
                }
            }
            return retval;
        }

        /// <summary>
        /// Rewrites only the mode byte 0xA6 on every known address without touching colour or mode
        /// registers. The sync timer calls it with CurrentLedMode.
        /// </summary>
        private UInt32 Reset(CorsairLedMode m)
        {
            UInt32 retval = 0;
            
            // Same 4317 guard as csaApply, so a tick before any mode was applied writes nothing.
            if (m == CorsairLedMode.Unknown) { return 4317; }
            byte mb = ((byte)m);
            if (bSkxCpu)
            {
                foreach(byte addr in this.lstSkxSlvAddr_C0)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA6, mb, ref pNull);
                }
                foreach(byte addr in this.lstSkxSlvAddr_C1)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA6, mb, ref pNull);
                }
            }
            else
            {
                foreach (byte tAddr in lstAvaAddr)
                {
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA6, mb, ref pNull);
                }
            }
            return retval;
        }
        #endregion

        #region IULUleDevice Members
        /// <summary>
        /// Set once by the constructor from detection; every public setter checks it first.
        /// </summary>
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        //
        // Function Set
        //
        public UInt32 SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            // Maps the effect to a Corsair mode, writes colour and clamped brightness to all
            // addresses, then applies the mode through csaApply. newSpeed is not read.
            UInt32 retval = 0;
            CorsairLedMode tMode = CorsairLedMode.Static;
            // The alpha byte is dropped: 0x00FF8000 gives R=255, G=128, B=0.
            Color tColor = Color.FromArgb(newColor);
            // Checked after the colour conversion, so an unsupported device does no bus work and
            // returns 0.
            if (!IsSupported) { return retval; }

            // Any effect other than Still, Breath or Cycle falls back to Static here, unlike
            // SetPattern, which falls back to Breath.
            switch (effectMode)
            {
                case UleLightingEffectModes.Still:  tMode = CorsairLedMode.Static; break;
                case UleLightingEffectModes.Breath: tMode = CorsairLedMode.Breath; break;
                case UleLightingEffectModes.Cycle:  tMode = CorsairLedMode.Cycle; break;
                default:                            tMode = CorsairLedMode.Static; break;
            }

            // The periodic 0xA6 rewrite is paused while new values go out; csaApply starts it
            // again for Breath and Cycle.
            if (csaRamLedSyncTimer.Enabled == true)
            {
                csaRamLedSyncTimer.Stop();
            }

            if (bSkxCpu)
            {
                foreach(byte cAddr in this.lstSkxSlvAddr_C0)
                {
                    // The same colour is written to both triplets, 0xB0–0xB2 and 0xB3–0xB5, then
                    // 0xA7 is set to 1.
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xB0, tColor.R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xB1, tColor.G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xB2, tColor.B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xB3, tColor.R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xB4, tColor.G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xB5, tColor.B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xA7, 0x01, ref pNull);
                }

                foreach(byte cAddr in this.lstSkxSlvAddr_C1)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xB0, tColor.R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xB1, tColor.G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xB2, tColor.B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xB3, tColor.R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xB4, tColor.G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xB5, tColor.B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xA7, 0x01, ref pNull);
                }

                // Brightness is clamped to 0..9 and sent as level + 1. For example, 12 is clamped
                // to 9 and written as 10, and -3 is clamped to 0 and written as 1.
                if (newBrightness < 0) { newBrightness = 0; }
                if (newBrightness > 9) { newBrightness = 9; }

                foreach(byte cAddr in this.lstSkxSlvAddr_C0)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xA9, (byte)(newBrightness + 1), ref pNull);
                    // 0xAA gets 0xA (10), the top of the 1..10 range written to 0xA9. Unlike
                    // SetBrightness, this ignores the MCU type.
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, cAddr, 0xAA, 0xA, ref pNull);
                }

                foreach(byte cAddr in this.lstSkxSlvAddr_C1)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xA9, (byte)(newBrightness + 1), ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, cAddr, 0xAA, 0xA, ref pNull);
                }
            }
            else
            {
                // Non-Skx path: the same colour, 0xA7 and brightness writes through MCU_Rw on
                // lstAvaAddr.
                foreach (byte cAddr in this.lstAvaAddr)
                {
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xB0, tColor.R, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xB1, tColor.G, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xB2, tColor.B, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xB3, tColor.R, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xB4, tColor.G, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xB5, tColor.B, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xA7, 0x01, ref pNull);
                }

                if (newBrightness < 0) { newBrightness = 0; }
                if (newBrightness > 9) { newBrightness = 9; }
                foreach (byte cAddr in this.lstAvaAddr)
                {
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xA9, (byte)(newBrightness + 1), ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(cAddr, 0xAA, 0xA, ref pNull);
                }
            }

            // The result of csaApply replaces the status of the colour and brightness writes.
            retval = this.csaApply(tMode);
            return retval;
        }

        public void Reset()
        {
        }
            
        //
        // Function Set
        //
        public UInt32  DarkOff()
        {
            // Turns the LEDs off by writing black, then applying the mode chosen by SetPattern(1);
            // it returns 0 regardless of bus status.
            UInt32 retval = 0;
            // Unsupported devices are logged as a warning instead of silently returning as the
            // other setters do.
            if (!IsSupported) { LogFile.wrLog("[warr_415]: Corsair.DarkOff() - bCanControl is false.", true); return retval; }

            // SetColor already re-applies a mode, so the LEDs get two mode applications in a row
            // here.
            SetColor(0x00, 0x00, 0x00);
            // SetPattern stops the timer before applying, so the timer state after DarkOff follows
            // the mode that 1 maps to.
            SetPattern(1);

            return retval;
        }
        public UInt32 SetColor(int R, int G, int B)
        {
            // Writes the colour to both triplets on every address, then re-applies a mode so it
            // takes effect. It returns the status of the last colour write, not of the apply.
            UInt32 retval = 0;
            if (!IsSupported) { return retval; }
            //----
            LogFile.wrLog("CorsairRamLedObject.SetColor() is call.");
            if (bSkxCpu)
            {
                foreach(byte addr in this.lstSkxSlvAddr_C0)
                {
                    // Components are cast to byte, so values outside 0..255 wrap: 300 becomes 44
                    // and -1 becomes 255.
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB0, (byte)R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB1, (byte)G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB2, (byte)B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB3, (byte)R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB4, (byte)G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xB5, (byte)B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA7, 0x01, ref pNull);
                }

                foreach(byte addr in this.lstSkxSlvAddr_C1)
                {
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB0, (byte)R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB1, (byte)G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB2, (byte)B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB3, (byte)R, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB4, (byte)G, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xB5, (byte)B, ref pNull);
                    retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA7, 0x01, ref pNull);
                }
            }
            else
            {
                foreach (byte tAddr in lstAvaAddr)
                {
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB0, (byte)R, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB1, (byte)G, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB2, (byte)B, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB3, (byte)R, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB4, (byte)G, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xB5, (byte)B, ref pNull);
                    retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA7, 0x01, ref pNull);
                }
            }

            // Cycle would overwrite 0xB0–0xC4 and discard this colour, and Unknown would make
            // csaApply return 4317 with no writes, so both switch to Breath.
            if (this.CurrentLedMode == CorsairLedMode.Cycle || this.CurrentLedMode == CorsairLedMode.Unknown)
            {
                csaApply(CorsairLedMode.Breath);
            }
            else
            {
                csaApply(this.CurrentLedMode);
            }

            //----
            LogFile.wrLog("CorsairRamLedObject.SetColor() done.");
            return retval;
        }
        public UInt32 SetPattern(int newPattnern)
        {
            // Maps a raw effect number to a Corsair mode and applies it. Colour and brightness
            // registers are not touched.
            UInt32 retval = 0;
            CorsairLedMode mode = CorsairLedMode.Unknown;
            if (!IsSupported) { return retval; }
            LogFile.wrLog("CorsairRamLedObject.SetPattern() is call.");
            // The timer is stopped first so Static ends up without the periodic rewrite; csaApply
            // starts it again for Breath and Cycle.
            if (csaRamLedSyncTimer.Enabled == true)
            {
                csaRamLedSyncTimer.Stop();
            }
            //----
            switch ((UleLightingEffectModes)newPattnern)
                {
                    case UleLightingEffectModes.Still:      mode = CorsairLedMode.Static; break;
                    case UleLightingEffectModes.Breath:     mode = CorsairLedMode.Breath; break;
                    case UleLightingEffectModes.Cycle:      mode = CorsairLedMode.Cycle; break;
                    // Numbers that are not Still, Breath or Cycle select Breath.
                    default:                                mode = CorsairLedMode.Breath; break;
                }
            retval =  csaApply(mode);
            //----
            LogFile.wrLog("CorsairRamLedObject.SetPattern() done.");

            return retval;
        }
        public UInt32 SetBrightness(int briLevel)
        {
            // Brightness range and registers depend on the MCU type passed to the constructor.
            // Other MCU types return 0 without writing or re-applying.
            UInt32 retval = 0;
            if (!IsSupported) { return retval; }
            //---
            UleMcuTypes mcut = this.csMcuOnMb;
            switch (mcut)
            {
                // IT7236: level clamped to 0..3 and written as 1..4, with 0xAA set to 4; for
                // example, 5 is written as 4.
                case UleMcuTypes.Mcu_IT7236:
                    if (briLevel < 0) { briLevel = 0; }
                    if (briLevel > 3) { briLevel = 3; }
                    // This branch uses lstAvaAddr only, so on an Skx board it writes nothing.
                    foreach (byte tAddr in lstAvaAddr)
                    {
                        retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA9, (byte)(briLevel + 1), ref pNull);
                        retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xAA, 0x4, ref pNull);
                    }
                    break;

                // IT8295: level clamped to 0..9 and written as 1..10, with 0xAA set to 0xA,
                // covering both the Skx channels and the non-Skx list.
                case UleMcuTypes.Mcu_IT8295:
                    if (briLevel < 0) { briLevel = 0; }
                    if (briLevel > 9) { briLevel = 9; }
                    if (bSkxCpu)
                    {
                        foreach(byte addr in this.lstSkxSlvAddr_C0)
                        {
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xA9, (byte)(briLevel + 1), ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(0, addr, 0xAA, 0xA, ref pNull);
                        }

                        foreach(byte addr in this.lstSkxSlvAddr_C1)
                        {
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xA9, (byte)(briLevel + 1), ref pNull);
                            retval = InvkSMBCtrl.Skx_SMB_ByteRW(1, addr, 0xAA, 0xA, ref pNull);
                        }
                    }
                    else
                    {
                        foreach (byte tAddr in lstAvaAddr)
                        {
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xA9, (byte)(briLevel + 1), ref pNull);
                            retval = InvkSMBCtrl.MCU_Rw(tAddr, 0xAA, 0xA, ref pNull);
                        }
                    }
                    break;

                // Any other MCU type leaves the registers untouched and skips the re-apply below.
                default:
                    return retval;
            }

            // Re-applies the current mode so the new brightness takes effect; its status is
            // discarded, and with Unknown it does nothing.
            csaApply(CurrentLedMode);

            //---
            return retval;
        }
        #endregion

        /// <summary>
        /// Last mode csaApply wrote. SetColor reads it to pick the re-apply mode, and the timer
        /// tick resends it.
        /// </summary>
        private CorsairLedMode CurrentLedMode { get; set; }

        #region Timer
        /// <summary>
        /// Dram data Sync timer
        /// </summary>
        private Timer csaRamLedSyncTimer = new Timer();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats every interval
        /// until Stop is called.
        /// </summary>
        private void csaRamLedSyncTimer_Tick(object sender, EventArgs e)
        {
            // Resends only the mode byte. If CurrentLedMode is Unknown, Reset returns 4317 without
            // writing.
            Reset(CurrentLedMode);
        }
        #endregion
    }
}
