/*
 * Drives memory-module LEDs over SMBus by writing byte sequences to small MCUs at fixed addresses.
 * The constructor accepts the modules only when every one reports the expected manufacturer
 * string. It then probes four addresses, and lstAvaAddr collects those whose firmware byte is an
 * accepted value. SetColor, SetPattern and TurnOff send writes to each collected address through
 * InvkSMBCtrl.MCU_Rw. Each of them goes through MicronApply, which sends the mode and records it
 * in CurrentLedMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;


using LedLib2.LED_V4;

namespace LedLib2.RAMLed
{
    /// <summary>
    /// Micron LED RAM object (type).
    /// </summary>
    public class MicronRamLedObject
    {
        #region ===== Public: Properties =====

        /// <summary>
        /// A member variable to indicate whether if it can do LED control or not.
        /// </summary>
        public bool bCanControl { get; private set; }

        /// <summary>
        /// These return codes share their values with the Win32 codes of the same names.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 4317;

        public const uint ERROR_SUCCESS = 0;

        public MicronLedMode CurrentLedMode { get; private set; }

        #endregion


        #region ===== Private : Member variable =====

        /// <summary>
        /// Dummy data byte passed by reference to MCU_Rw for writes that carry no separate data.
        /// </summary>
        private byte pNull = 0x00;

        /// <summary>
        /// Set to false when fewer than 8 modules are listed (with bIsSkx) or fewer than 4 (without
        /// it).
        /// </summary>
        private bool bPlugFullDimm = true;

        private bool bSkxCpu1;

        /// <summary>
        /// SMBus addresses that answered the probe with an accepted firmware byte. Every LED write
        /// loops over this list.
        /// </summary>
        List<byte> lstAvaAddr = new List<byte>();

        #endregion

        #region ===== Public: Ctor =====

        /// <summary>
        /// Constructor.
        /// </summary>
        public MicronRamLedObject(List<RamModuleInfo> lstRamInfos, bool bIsSkx = false)
        {
            bCanControl = false;

            bSkxCpu1 = bIsSkx;

            CurrentLedMode = MicronLedMode.Static;

            if(bIsSkx)
            {
                if (lstRamInfos.Count < 8)
                {
                    bPlugFullDimm = false;
                }
            }
            else
            {
                if (lstRamInfos.Count < 4)
                {
                    bPlugFullDimm = false;
                }
            }

            lstAvaAddr.Clear();
            
            // Probing adds addresses to lstAvaAddr. Even if it returns true, the list may still be
            // empty when no address answered.
            this.bCanControl = IsMicronLedRamModule(lstRamInfos);
        }


        #endregion


        #region ==== Public: Functions =====

        public uint TurnOff()
        {
            uint ret = 0;

            if (false == bCanControl)
            {
                LogFile.wrLog("[warr_415]: MicronRamLedObject.TurnOff() - bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }
            // SetPattern(1) runs before the colour is zeroed. SetColor then resends
            // CurrentLedMode, which is the mode SetPattern just stored. The result is always 0
            // once control is allowed.
            SetPattern(1);
            SetColor(0, 0, 0);

            return ret;
        }


        public uint SetColor(int R, int G, int B)
        {
            uint ret = 0;
            if (false == bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            // Each channel is a three-write group: 0x4F, then the channel register (0x60 for R,
            // 0x61 for G, 0x62 for B), then the value cast to a byte. ret keeps only the last
            // write's result.
            foreach (byte bAddr in lstAvaAddr)
            {
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x4F, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x60, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, (byte)R, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x4F, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x61, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, (byte)G, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x4F, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x62, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, (byte)B, 0x00, ref pNull, 1, 0);
            }
            // The colour is followed by a re-send of the current mode. Unknown is replaced by
            // Breah, so the new colour is written out under a concrete mode.
            if (CurrentLedMode == MicronLedMode.Unknown)
            {
                MicronApply(MicronLedMode.Breah);
            }
            else
            {
                MicronApply(CurrentLedMode);
            }
            return ret;
        }


        public uint SetPattern(int iPattn)
        {
            int iRealPattn = -1;
            if (false == bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            // Converts the caller's RAM_LedMode value to the matching MicronLedMode. Any value not
            // listed here falls to the default branch.
            switch ((RAM_LedMode)iPattn)
            {
                case RAM_LedMode.Still:
                    iRealPattn = (int)MicronLedMode.Static;
                    LogFile.wrLog("Set Micron module to Still mode");
                    break;

                case RAM_LedMode.Breath:
                    iRealPattn = (int)MicronLedMode.Breah;
                    LogFile.wrLog("Set Micron module to Breath mode");
                    break;

                case RAM_LedMode.Cycle:
                    iRealPattn = (int)MicronLedMode.Cycle;
                    LogFile.wrLog("Set Micron module to Cycle mode");
                    break;

                default:
                    iRealPattn = (int)MicronLedMode.Breah;
                    LogFile.wrLog("Set Micron module to Still mode");
                    break;
            }

            // The value returned to the caller is MicronApply's value, which is
            // ERROR_INVALID_OPERATION when no address was collected.
            return MicronApply((MicronLedMode)iRealPattn);
        }


        private uint MicronApply(MicronLedMode m)
        {
            uint ret = 0;
            // With no collected address there is nowhere to write, so CurrentLedMode is not
            // updated in this case.
            if (lstAvaAddr.Count < 1)
            {
                return ERROR_INVALID_OPERATION;
            }
            byte pMode = (byte)m;
            foreach (byte bAddr in lstAvaAddr)
            {
                // The mode is sent with the same three-write layout as a colour channel, using
                // register 0x63 and the MicronLedMode value as the data byte.
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x4F, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, 0x63, 0x00, ref pNull, 1, 0);
                ret = InvkSMBCtrl.MCU_Rw(bAddr, pMode, 0x00, ref pNull, 1, 0);
            }
            CurrentLedMode = m;
            return ret;
        }


        /// <summary>
        /// Returns false as soon as any module has the wrong manufacturer, or any probed address
        /// answers with a firmware byte other than 0x10 or 0x20. Addresses whose read fails are
        /// skipped, not rejected.
        /// </summary>
        private bool IsMicronLedRamModule(List<RamModuleInfo> lstRam)
        {
            bool isOk = true;
            List<byte> lstAddrs = new List<byte>() { 0x40, 0x42, 0x44, 0x46 };

            if (lstRam.Count < 1)
            {
                return false;
            }

            try
            {
                foreach (RamModuleInfo r in lstRam)
                {
                    // Trim and lower-case are applied first, so case and surrounding spaces in the
                    // reported name do not matter.
                    if (r.mManufacture.ToLower().Trim() != "crucial technology")
                    {
                        return false;
                    }
                }
                if (bSkxCpu1)
                {
                    foreach (byte bAddr in lstAddrs)
                    {
                        byte bMcuFwMajVer = 0xFF;
                        // On SKX systems the probe reads register 0x00 through Skx_SMB_ByteRW with
                        // a first argument of 1 instead of MCU_Rw. The acceptance rules are the
                        // same.
                        if (0 == InvkSMBCtrl.Skx_SMB_ByteRW(1, bAddr, 0x00, 0x00, ref bMcuFwMajVer, 1))
                        {
                            //0x20, 0x10
                            if ((bMcuFwMajVer == 0x10) || (bMcuFwMajVer == 0x20))
                            {
                                lstAvaAddr.Add(bAddr);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    foreach (byte bAddr in lstAddrs)
                    {
                        byte bMcuFwMajVer = 0xFF;
                        // A return of 0 counts as a successful read. The byte starts at 0xFF so it
                        // can be checked only after a successful read.
                        if (0 == InvkSMBCtrl.MCU_Rw(bAddr, 0x00, 0x00, ref bMcuFwMajVer, 1, 0))
                        {
                            //0x20, 0x10
                            if ((bMcuFwMajVer == 0x10) || (bMcuFwMajVer == 0x20))
                            {
                                lstAvaAddr.Add(bAddr);
                                continue;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        // Reached only when the read failed. The address is left out and probing
                        // goes on to the next one.
                        LogFile.wrLog("[msg_161]: InvkSMBCtrl.MCU_Rw() return FALSE.");
                    }
                }
            }
            catch (Exception ex1)
            {
                // Exceptions are swallowed and give false. Addresses already added stay in
                // lstAvaAddr, but bCanControl becomes false.
                isOk = false;
            }

            return isOk;
        }
        #endregion


    }
}
