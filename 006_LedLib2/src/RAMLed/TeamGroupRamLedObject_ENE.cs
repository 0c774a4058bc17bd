/*
 * Controls memory-module LEDs through a native DLL that enumerates DIMM handles and sets per-LED
 * colour arrays. The constructor accepts the modules only if each reports the expected
 * manufacturer and a part number with the expected prefix. The DLL must then report at least one
 * DIMM and at least one LED. Probing stores the handles, the LED count and a colour buffer in
 * fields. It also puts every DIMM into mode 1, and SetColor later reuses those fields to fill the
 * buffer and send it to each handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace LedLib2.RAMLed
{
    /// <summary>
    /// This is a ENE's RAM controller.
    /// </summary>
    public class TeamGroupRamLedObject_ENE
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

        #endregion


        #region ===== Private : Member variable =====
        
        private byte pNull = 0x00;


        /// <summary>
        /// Set to false when fewer than 8 modules are listed (with bIsSkx) or fewer than 4 (without
        /// it).
        /// </summary>
        private bool bPlugFullDimm = true;

        private bool bSkxCpu1;

        /// <summary>
        /// These fields are filled during probing. They hold the DIMM count, one handle per DIMM,
        /// the LED count read from the first handle, and a buffer of three bytes per LED.
        /// </summary>
        uint DimmCount;
        uint[] DimmLightControl;
        uint LedCount;
        byte[] color;

        #endregion


        #region ===== Public: Ctor =====

        /// <summary>
        /// Constructor.
        /// </summary>
        public TeamGroupRamLedObject_ENE(List<RamModuleInfo> lstRamInfos, bool bIsSkx = false)
        {
            bCanControl = false;

            bSkxCpu1 = bIsSkx;

            if (bIsSkx)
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

            // The result is logged in both cases, so the log shows whether these modules were
            // accepted.
            this.bCanControl = IsTeamGroupLedRamModule(lstRamInfos);


            if (bCanControl)
            {
                LogFile.wrLog("[dbg_826]: TeamGroupRamLedObject_ENE.bCanControl is true.");
            }
            else
            {
                LogFile.wrLog("[dbg_826]: TeamGroupRamLedObject_ENE.bCanControl is false.");
            }
        }
        #endregion


        #region ==== Public: Functions =====

        public uint TurnOff()
        {
            uint ret = 0;

            if (false == bCanControl)
            {
                LogFile.wrLog("[warr_415]: TeamGroupRamLedObjectV2.TurnOff() - bCanControl is false.", true);
                return ERROR_INVALID_OPERATION;
            }
            // Black is sent with the mode left unchanged. The result is 0 whenever control is
            // allowed, because SetColor's result is not checked.
            SetColor(0, 0, 0);
            return ret;
        }

        #region [DLL]

        private const string ModuleName = "DramTest_tmgrp.dll";

        [DllImport("DramTest_tmgrp.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint EnumerateDram(uint[] handles, uint size);

        [DllImport("DramTest_tmgrp.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint SetDramMode(uint handle, uint mode);

        [DllImport("DramTest_tmgrp.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint SetDramColor(uint handle, byte[] color, uint size);

        [DllImport("DramTest_tmgrp.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GetDramColor(uint handle, byte[] color, uint size);

        [DllImport("DramTest_tmgrp.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GetDramLedCount(uint handle);
        #endregion

        #endregion

        /// <summary>
        /// Fills every LED slot with one colour and sends the whole buffer to each DIMM handle.
        /// Convert.ToByte throws OverflowException for values outside 0 to 255. The DLL's return
        /// codes are ignored, and the method returns 0.
        /// </summary>
        public uint SetColor(int R, int G, int B)
        {
            uint ret = 0;
            if (false == bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            // Bytes are written in the order R, B, G for each LED. With LedCount 8 the loop fills
            // indices 0 to 23.
            for (int i = 0; i < LedCount * 3; i += 3)
            {
                color[i] = Convert.ToByte(R);
                color[i + 1] = Convert.ToByte(B);
                color[i + 2] = Convert.ToByte(G);
            }
            for (int i = 0; i < DimmCount; i++)
            {
                // The same buffer and size are sent to every DIMM, so DIMMs are assumed to have
                // the LED count read from the first handle.
                SetDramColor(DimmLightControl[i], color, (uint)LedCount * 3);
            }
            return ret;
        }


        /// <summary>
        /// Patterns are not sent to the DLL; the call always reports success.
        /// </summary>
        public uint SetPattern(int iPattn)
        {
            return 0;
        }


        private bool IsTeamGroupLedRamModule(List<RamModuleInfo> lstRam)
        {
            bool isOk = true;
            List<byte> lstAddrs = new List<byte>();
            lstAddrs.Add(0x40);
            lstAddrs.Add(0x42);
            lstAddrs.Add(0x44);
            lstAddrs.Add(0x46);

            if (lstRam.Count < 1)
            {
                return false;
            }

            try
            {
                foreach (RamModuleInfo r in lstRam)
                {
                    if (r.mManufacture.ToLower().Trim() != "team group inc")
                    {
                        return false;
                    }
                    // A null or empty part number rejects the set before Substring is reached.
                    if (String.IsNullOrEmpty(r.mPartNumber))
                    {
                        return false;
                    }
                    // A part number shorter than three characters makes Substring throw. The catch
                    // block then turns this into false.
                    if (r.mPartNumber.ToLower().Trim().Substring(0, 3) != "tea")
                    {
                        return false;
                    }
                }
                // With a null array and size 0 the return value is taken as the number of DIMMs. A
                // second call then fills the handle array.
                DimmCount = EnumerateDram(null, 0);
                LogFile.wrLog(string.Format("[dbg_482]: TeamGroupRamLedObject_ENE, DimmCount = {0}", DimmCount));
                if (DimmCount <= 0)
                {
                    return false;
                }
                DimmLightControl = new uint[DimmCount];
                EnumerateDram(DimmLightControl, DimmCount);
                // The LED count comes from the first handle only, and the colour buffer is sized
                // from it (for example, 8 LEDs give 24 bytes).
                LedCount = GetDramLedCount(DimmLightControl[0]);
                LogFile.wrLog(string.Format("[dbg_483]: TeamGroupRamLedObject_ENE, LedCount = {0}", LedCount));
                if (LedCount <= 0)
                {
                    return false;
                }
                color = new byte[LedCount * 3];
                for (int i = 0; i < DimmCount; i++)
                {
                    // Every DIMM is switched to mode 1 during probing. SetColor then only writes
                    // colours.
                    SetDramMode(DimmLightControl[i], 1);
                }

            }
            catch (Exception ex1)
            {
                // Any exception, including those from the native calls or Substring, is swallowed
                // and makes bCanControl false.
                isOk = false;
            }

            return isOk;
        }
    }
}
