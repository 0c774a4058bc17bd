using System.Collections.Generic;
using System.Drawing;

namespace LedLib2.IT8297
{
    /// <summary>
    /// The IT8297/IT5702 MCUs found on the motherboard. Each call goes to every MCU; a result is
    /// 0 when all of them succeeded, else the last error.
    /// </summary>
    public class Collection_8297
    {
        public List<MCU_8297> lstM97 = new List<MCU_8297>();
        public string mCurrentPath = "";

        public int McuCount { get { return lstM97.Count; } }

        public void Add(MCU_8297 mcu)
        {
            lstM97.Add(mcu);
        }

        /// <summary>
        /// Keeps the MCUs in the order of their index, so the first one is MCU 0.
        /// </summary>
        public void Reorganize()
        {
            lstM97.Sort((a, b) => a.McuIndex.CompareTo(b.McuIndex));
        }

        /// <summary>
        /// Loads the speed timings from sp.xml.
        /// </summary>
        public uint ParseXml()
        {
            return MCU_8297.LoadSpeedValFromXml();
        }

        private delegate uint McuCall(MCU_8297 mcu);

        private uint ForAll(McuCall call)
        {
            uint ret = 0;
            foreach (MCU_8297 mcu in lstM97)
            {
                uint r = call(mcu);
                if (r != 0) ret = r;
            }
            return ret;
        }

        public uint SetLedEffect(LMode_8297 mode, int iColor, int speed_Lv, int Brightness_Lv, int Divisions = -1, bool bApplyNow = false)
        {
            return ForAll(m => m.SetLedEffect(mode, iColor, speed_Lv, Brightness_Lv, Divisions, bApplyNow));
        }

        public uint SetLedEffectEx(LMode_8297 mode, int iColor, int speed_Lv, int Brightness_Lv, int action_zone, bool bApplyNow = false)
        {
            return ForAll(m => m.SetLedEffectEx(mode, iColor, speed_Lv, Brightness_Lv, (uint)action_zone, bApplyNow));
        }

        public uint AdvancedSetMode2(int iDivision, LMode_8297 mode, uint uColor, bool _bApply)
        {
            return ForAll(m => m.AdvSetMode2(iDivision, mode, uColor, _bApply));
        }

        public uint TurnOffLed(int iDivis = -1)
        {
            return ForAll(m => m.TurnOffLed(iDivis));
        }

        public uint SaveSetting()
        {
            return ForAll(m => m.SaveSetting());
        }

        /// <summary>
        /// Clears the stored parameters of MCU iMcu (-1 every MCU) from block "from" on.
        /// </summary>
        public void ClearParameter(int from = 0, int iMcu = -1)
        {
            for (int i = 0; i < lstM97.Count; i++)
            {
                if (iMcu == -1 || iMcu == i) lstM97[i].ClearIT8297Parameter(from);
            }
        }

        public uint Run_Random(int iDivs, Color _c, int SpecialNum = 0)
        {
            return ForAll(m => m.Run_Random(iDivs, _c, SpecialNum));
        }

        public uint SetStripPinDefine(int iFunc)
        {
            return ForAll(m => m.SetStripPinDefine(iFunc));
        }

        public void Start_SWaveMode1(int Direction, int Speed_Lv, int Brightness_Lv)
        {
            foreach (MCU_8297 mcu in lstM97) mcu.Start_SWaveMode1(Direction, Speed_Lv, Brightness_Lv);
        }

        public void StopDigitalLedEffect()
        {
            foreach (MCU_8297 mcu in lstM97) mcu.StopEffectThread();
        }

        /// <summary>
        /// Ends the direct control of the strips in the mask (bit 0 strip 0, bit 1 strip 1).
        /// </summary>
        public void disable_DLED_direct_control(int strips)
        {
            foreach (MCU_8297 mcu in lstM97)
            {
                if ((strips & 1) != 0) mcu.dstrip_direct_control_end(0);
                if ((strips & 2) != 0) mcu.dstrip_direct_control_end(1);
            }
        }

        public uint CalibrateShowColor(Color _c)
        {
            return ForAll(m => m.CalibrateShowColor(_c));
        }

        public void SetCalibrationDivis(int _divis)
        {
            foreach (MCU_8297 mcu in lstM97) mcu.SetCalibrationDivis(_divis);
        }

        public uint GetCalibrationValue(int iStep, int color_see)
        {
            return ForAll(m => m.GetCalibrationValue(iStep, color_see));
        }

        public void Calibrate_Done()
        {
            foreach (MCU_8297 mcu in lstM97) mcu.UpdateCorrectionValue();
        }
    }
}
