/*
 * Controls RGB lighting on ENE-based memory modules through native AACDDR calls. The constructor
 * writes a COM threading model to the registry, waits 500 ms and probes the native layer with the
 * ENE DDR type, which decides IsSupported and Vendor. SetLedEffect first stops any running effect
 * thread. Off and Still are single native calls, while Breath, Flash, DoubleFlash, Cycle and
 * Rainbow each start one background thread that loops forever sending colors until
 * StopLedEffectThread aborts it. The threads read shared state that is set before they start:
 * sp_level for breath and flash timing, IsDoubleFlash for the pulse count, and gCurDDRType for the
 * channel order in the auto loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Norrano.ULightingEffects.Drawing;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;
using Microsoft.Win32;

namespace Norrano.ULightingEffects.Devices.ENE.MemoryModule
{
    public class EneMemoryDeviceV5 : IUleDevice
    {
        /// <summary>
        /// The DDR type the auto loop uses to choose the channel order. iCurDDRType exposes the
        /// same value as an int, and the two are written together.
        /// </summary>
        private EneDDRType gCurDDRType { get; set; }
        public int iCurDDRType { get; private set; }
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }
        public EneMemoryDeviceV5(MemorySPDDumpFile spdDumpInfos)
        {
            gCurDDRType = EneDDRType.UNKNOWN_DDR;
            IsDoubleFlash = false;
            sp_level = 6;
            // SetCOMRegister runs outside the try, so a registry exception escapes the constructor
            // instead of being logged.
            SetCOMRegister();
            EneDDRType initialDDR = EneDDRType.ENE_DDR;
            gCurDDRType = initialDDR;
            iCurDDRType = (int)gCurDDRType;
            try
            {
                // Every construction waits 500 ms before the first native probe.
                Thread.Sleep(500);
                int chkRet = EneNativeMethods.AACDDR_Fun((int)initialDDR);
                // A result of -1 means no module answered; any other value marks the device
                // supported.
                if (chkRet != -1)
                {
                    IsSupported = true;
                    // initialDDR is ENE_DDR here, so Vendor becomes ENE and the UNKNOWN_DDR check
                    // below leaves gCurDDRType at ENE_DDR.
                    if (initialDDR == EneDDRType.NORRANO_DDR)
                    {
                        Vendor = UleMemDeviceVendor.Seltevia_ENE;
                    }
                    else
                    {
                        Vendor = UleMemDeviceVendor.ENE;
                    }

                    Type = UleDeviceTypes.MemoryModule;
                    Manufacturer = "ENE DDR";
                    if (initialDDR == EneDDRType.UNKNOWN_DDR)
                    {
                        gCurDDRType = EneDDRType.GSKILL_DDR;
                        iCurDDRType = (int)gCurDDRType;
                    }
                }
                else
                {
                    LogFile.wrLog("ENE is not support", true);
                    IsSupported = false;
                }
                // Runs for both outcomes; when the module is unsupported, Vendor still holds its
                // default value.
                LogFile.wrLog("ENE Vendor = " + Vendor.ToString(), true);
            }
            catch (Exception exception)
            {
                LogFile.wrLog("ENE Caught exception :" + exception.Message, true);
            }

            gColorArray = new List<Color>();
            gSingleDimmIdx = -1;
        }

        /// <summary>
        /// Fills dimmCount and ledCount from the native layer and always returns 0, whatever the
        /// native call reports.
        /// </summary>
        public uint GetLedCapability(ref int dimmCount, ref int ledCount)
        {
            int ret = 0;
            EneNativeMethods.AACDDR_GetLedCapability(ref dimmCount, ref ledCount);
            return (uint)ret;
        }

        /// <summary>
        /// Set by SetLedEffect before a flash thread starts, and read once by that thread to choose
        /// the double-flash table and two pulses per cycle.
        /// </summary>
        private bool IsDoubleFlash { get; set; }

        /// <summary>
        /// Returns 4317 when unsupported and 0 otherwise. Native results are not checked, and the
        /// effect threads report nothing back.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint ret = 0;
            Color ledBaseColor = Color.FromArgb(newColor);
            EneLedMode eLedMode = EneLedMode.Unspecified;
            UleLedEffectConfig effectCfg = new UleLedEffectConfig(0, ledBaseColor, 0);

            if (!IsSupported)
            {
                ret = 4317;
                return ret;
            }

            // A speed of -1 keeps the previous sp_level, which starts at 6. Any other value is
            // stored unclamped and limited later by the breath and flash loops.
            if (newSpeed != -1)
            {
                sp_level = newSpeed;
            }

            // Must run before gModeLedEffThd is replaced; otherwise the old loop would keep
            // writing colors alongside the new one, and its only reference would be lost.
            StopLedEffectThread();
            eLedMode = ConvertToEne_LedMode(effectMode);
            if (eLedMode == EneLedMode.DoubleFlash)
            {
                IsDoubleFlash = true;
            }
            else
            {
                IsDoubleFlash = false;
            }

            // effectCfg carries the color to the effect threads, which read LedColor rather than
            // ledBaseColor.
            if (ledBaseColor.R >= 0 && ledBaseColor.G >= 0 && ledBaseColor.B >= 0)
            {
                effectCfg.LedColor.Red = ledBaseColor.R;
                effectCfg.LedColor.Green = ledBaseColor.G;
                effectCfg.LedColor.Blue = ledBaseColor.B;
            }

            effectCfg.Brightness = newBrightness;
            switch (eLedMode)
            {
                case EneLedMode.OFF:
                    EneNativeMethods.AACDDR_SetMode(0, 0, 0, 0, 0, newBrightness);
                    break;

                case EneLedMode.Still:
                    // Still passes newSpeed through as given, including -1.
                    EneNativeMethods.AACDDR_SetMode((int)eLedMode, effectCfg.LedColor.Red, effectCfg.LedColor.Green, effectCfg.LedColor.Blue, newSpeed, newBrightness);
                    break;

                case EneLedMode.Breath:
                    // Negative speeds become 0 before UleBreathTiming.To turns the index into the
                    // Speed value that the breath loop halves into millisecond waits.
                    newSpeed = (newSpeed < 0) ? 0 : newSpeed;
                    effectCfg.Speed = UleBreathTiming.To(newSpeed);
                    gModeLedEffThd = new Thread(o =>
                    {
                        EneModeLedEffBreathThd(effectCfg);
                    });
                    // Background threads do not keep the process alive at exit.
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;

                case EneLedMode.Flash:
                case EneLedMode.DoubleFlash:
                    // Speed is clamped to 0..9, but the flash loop takes its timing row from
                    // sp_level, not from effectCfg.Speed.
                    newSpeed = (newSpeed >= 0) ? newSpeed : 0;
                    effectCfg.Speed = (newSpeed <= 9) ? newSpeed : 9;
                    gModeLedEffThd = new Thread(o =>
                    {
                        EneModeLedEffFlashThd(effectCfg);
                    });
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;

                case EneLedMode.Auto:
                    effectCfg.Brightness = newBrightness;
                    // Speed is passed unclamped. The auto loop raises negatives to 0 and uses the
                    // value both to pick a step size and as a row of Mem_CycleTiming.
                    effectCfg.Speed = newSpeed;
                    gModeLedEffThd = new Thread(o =>
                    {
                        EneModeLedEffAutoThd(effectCfg);
                    });
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;

                case EneLedMode.Wave:
                    // Negative speeds become 0; the wave loop does not read Speed.
                    effectCfg.Speed = (newSpeed >= 0) ? newSpeed : 0;
                    gModeLedEffThd = new Thread(o =>
                    {
                        EneModeLedEffWaveThd(effectCfg);
                    });
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;

                case EneLedMode.Unspecified:
                    break;

                default:
                    EneNativeMethods.AACDDR_SetMode(1, effectCfg.LedColor.Red, effectCfg.LedColor.Green, effectCfg.LedColor.Blue, newSpeed, newBrightness);
                    break;
            }

            return ret;
        }

        public void Reset()
        {

        }

        /// <summary>
        /// Stops the effect thread first, because its next step would otherwise overwrite the dark
        /// state. It then sends mode 1 with zero color and brightness and returns 0.
        /// </summary>
        public uint DarkOff()
        {
            int ret = 0;
            StopLedEffectThread();
            EneNativeMethods.AACDDR_SetMode(1, 0, 0, 0, 0, 0);
            return (uint)ret;
        }

        /// <summary>
        /// The single effect loop currently running, or null. Only StopLedEffectThread clears it.
        /// </summary>
        private Thread gModeLedEffThd { get; set; }

        /// <summary>
        /// The speed index shared between SetLedEffect and the breath and flash loops. It starts at
        /// 6, and a caller's -1 leaves it unchanged.
        /// </summary>
        private int sp_level { get; set; }

        /// <summary>
        /// Opens the COM class key with full control and sets ThreadingModel to Both. A missing key
        /// is skipped without error.
        /// </summary>
        private void SetCOMRegister()
        {
            RegistryKey keySubSK = null;

            keySubSK = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{321A920D-0755-4501-92A8-4B3482F52410}\InprocServer32", RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (null != keySubSK)
            {
                keySubSK.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                keySubSK.Flush();
                keySubSK.Close();
                keySubSK = null;
            }
        }

        private List<Color> gColorArray { get; set; }
        private int gSingleDimmIdx { get; set; }

        /// <summary>
        /// Compares element by element with Equals. Lists of different lengths are unequal, two
        /// empty lists are equal, and a null list throws.
        /// </summary>
        private bool ArraysEqual(List<int> a1, List<int> a2)
        {
            if (a1.Count == a2.Count)
            {
                for (int i = 0; i < a1.Count; i++)
                {
                    if (!a1[i].Equals(a2[i]))
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses a DDR type and Manufacturer text from the SPD manufacturer name. Only the first
        /// SPDInfos entry is read; it is upper-cased and trimmed and then compared exactly, so case
        /// and surrounding spaces do not affect the match.
        /// </summary>
        private EneDDRType ChkSpdCondition4Name(MemorySPDDumpFile spdDumpInfos)
        {
            string PartNumber = string.Empty;
            string FactoryName = string.Empty;
            string SerialNumber = string.Empty;
            EneDDRType m_ddrType = EneDDRType.UNKNOWN_DDR;

            // Null input returns UNKNOWN_DDR and leaves Manufacturer unchanged.
            if (spdDumpInfos == null)
                return m_ddrType;

            try
            {
                foreach (MemorySPDInfo spdIf in spdDumpInfos.SPDInfos)
                {
                    FactoryName = spdIf.Manufacture.ToUpper().Trim();
                    PartNumber = spdIf.PartNumber.ToUpper().Trim();
                    break;
                }
                // An empty SPDInfos list leaves FactoryName empty, which matches no name and falls
                // through to ENE_DDR.
                if (FactoryName.CompareTo("G SKILL INTL") == 0)
                {
                    m_ddrType = EneDDRType.GSKILL_DDR;
                    Manufacturer = "GSKill DDR";
                }
                else if (FactoryName.CompareTo("A-DATA TECHNOLOGY") == 0)
                {
                    m_ddrType = EneDDRType.ADATA_DDR;
                    Manufacturer = "ADATA DDR";
                }
                else if (FactoryName.CompareTo("TEAM GROUP INC") == 0)
                {
                    m_ddrType = EneDDRType.TEAMGROUP_DDR;
                    Manufacturer = "TeamGroup DDR";
                }
                else if (FactoryName.CompareTo("OLOY TECHNOLOGY CO.LTD.") == 0)
                {
                    m_ddrType = EneDDRType.OLOY_DDR;
                    Manufacturer = "OLOy DDR";
                }
                else if (FactoryName.CompareTo("OCPC") == 0)
                {
                    m_ddrType = EneDDRType.OCPC_DDR;
                    Manufacturer = "OCPC DDR";
                }
                else if (FactoryName.CompareTo("GOLDEN EMPIRE") == 0)
                {
                    m_ddrType = EneDDRType.GEIL_2_DDR;
                    Manufacturer = "Geil DDR";
                }
                else if (FactoryName.CompareTo("NORRANO") == 0 ||
                    FactoryName.CompareTo("GIGA-BYTE TECHNOLOGY CO LTD") == 0)
                {
                    // Either of the two names in the condition yields NORRANO_DDR.
                    m_ddrType = EneDDRType.NORRANO_DDR;
                    Manufacturer = "Norrano DDR";
                }
                else if (FactoryName.CompareTo("PATRIOT MEMORY") == 0)
                {
                    m_ddrType = EneDDRType.PATRIOT_DDR;
                    Manufacturer = "Patriot DDR";
                }
                else if (FactoryName.CompareTo("THERMALTAKE") == 0)
                {
                    m_ddrType = EneDDRType.THERMALTAKE_DDR;
                    Manufacturer = "Thermaltake DDR";
                }
                else if (FactoryName.CompareTo("V-COLOR TECHNOLOGY INC.") == 0)
                {
                    m_ddrType = EneDDRType.V_COLOR_DDR;
                    Manufacturer = "V-Color DDR";
                }
                else if (FactoryName.CompareTo("ACER") == 0)
                {
                    m_ddrType = EneDDRType.ACER_DDR;
                    Manufacturer = "Acer DDR";
                }
                else if (FactoryName.CompareTo("KINGBANK TECHNOLOGY CO LTD") == 0)
                {
                    m_ddrType = EneDDRType.KINGBANK_DDR;
                    Manufacturer = "Kingbank DDR";
                }
                else if (FactoryName.CompareTo("PNY ELECTRONICS") == 0)
                {
                    m_ddrType = EneDDRType.PNY_DDR;
                    Manufacturer = "PNY DDR";
                }
                else if (FactoryName.CompareTo("LEXAR CO. LIMITED") == 0)
                {
                    m_ddrType = EneDDRType.LEXAR_DDR;
                    Manufacturer = "Lexar DDR";
                }else if (FactoryName.CompareTo("CUSO") == 0)
                {
                    // This name and the next two all map to GLOWAY_DDR and differ only in the
                    // Manufacturer text.
                    m_ddrType = EneDDRType.GLOWAY_DDR;
                    Manufacturer = "CUSO DDR";
                }
                else if (FactoryName.CompareTo("ASGARD") == 0)
                {
                    m_ddrType = EneDDRType.GLOWAY_DDR;
                    Manufacturer = "ASGARD DDR";
                }
                else if (FactoryName.CompareTo("GLOWAY") == 0)
                {
                    m_ddrType = EneDDRType.GLOWAY_DDR;
                    Manufacturer = "GLOWAY DDR";
                }
                else if (FactoryName.CompareTo("PROXMEM") == 0)
                {
                    m_ddrType = EneDDRType.PROXMEM_DDR;
                    Manufacturer = "ProXmem DDR";
                }
                else
                {
                    // Any other name, including an empty one, is treated as ENE_DDR.
                    m_ddrType = EneDDRType.ENE_DDR;
                    Manufacturer = "ENE DDR";
                }
            }
            catch (Exception ex)
            {
                // A failure while reading SPD fields, such as a null Manufacture string, yields
                // UNKNOWN_DDR, and Manufacturer keeps its earlier value.
                m_ddrType = EneDDRType.UNKNOWN_DDR;
                LogFile.wrLog("Ene.ChkSpdCondition4Name get exception:" + ex.Message, true);
            }

            return m_ddrType;
        }

        /// <summary>
        /// Rainbow becomes Wave, Cycle becomes Auto, and any unlisted mode falls back to Still.
        /// </summary>
        private EneLedMode ConvertToEne_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return EneLedMode.OFF;
                case UleLightingEffectModes.Still:
                    return EneLedMode.Still;
                case UleLightingEffectModes.Breath:
                    return EneLedMode.Breath;
                case UleLightingEffectModes.Flash:
                    return EneLedMode.Flash;
                case UleLightingEffectModes.DFlash:
                    return EneLedMode.DoubleFlash;
                case UleLightingEffectModes.Cycle:
                    return EneLedMode.Auto;
                case UleLightingEffectModes.Rainbow:
                    return EneLedMode.Wave;
                default:
                    return EneLedMode.Still;
            }
        }

        /// <summary>
        /// The breath loop holds the base color, fades lightness down over 25 steps, holds, fades
        /// back up over 25 steps, and repeats until aborted.
        /// </summary>
        private void EneModeLedEffBreathThd(UleLedEffectConfig newLedEffectConfig)
        {
            bool clockwise = true;
            int ColorUnit = 0;
            int CYCLE_RATIO = 25;
            int BREATH_INTERVAL_TIME = 0;
            int BREATH_RETAIN_TIME = 100;
            int luma = 200; 
            double H = 0;
            double S = 0;
            double L = 0.5;
            // Twenty-five steps of 0.02 move lightness by 0.5 in each half-cycle, so the upward
            // fade brings it back to about its starting value.
            double unit = 0.02;
            Color newColor = new Color();

            newColor = Color.FromArgb(0, 0, 0);
            newColor = Color.FromArgb((int)Convert.ToUInt32(newLedEffectConfig.LedColor));

            // make base color into HSL.
            ColorUtil.RGB2HSL(newColor, out H, out S, out L);
            ushort[] reduceArray = {300, 300, 300, 300, 300, 300};

            // Example: a Speed of 3000 gives 3000 / 2 / 25 = 60 ms between steps, using integer
            // division, and a hold of 1500 - 300 = 1200 ms.
            BREATH_INTERVAL_TIME = (newLedEffectConfig.Speed / 2) / CYCLE_RATIO;
            // An sp_level of 6 or more uses index 5, and a negative sp_level uses index 0.
            int spx = sp_level;
            if (sp_level >= 6)
            {
                spx = 5;
            }
            else if (sp_level < 0)
            {
                spx = 0;
            }
            // Every entry of reduceArray is 300, so the hold is half of Speed minus 300 for any
            // sp_level. A result of 0 or less skips the hold.
            BREATH_RETAIN_TIME = (newLedEffectConfig.Speed / 2) - reduceArray[spx];

            // The first frame shows the unmodified base color before any fading.
            EneNativeMethods.AACDDR_SetMode(1, newColor.R, newColor.G, newColor.B, 0, newLedEffectConfig.Brightness);
            if(BREATH_RETAIN_TIME>0)
                Thread.Sleep(BREATH_RETAIN_TIME);

            while (true)
            {
                if (clockwise)
                {
                    // In the dimming half, lightness drops by 0.02 on each of 25 steps.
                    for (ColorUnit = CYCLE_RATIO - 1; ColorUnit > -1; ColorUnit--)
                    {
                        L = L - unit;
                        newColor = ColorUtil.HSL2RGB(H, S, L);
                        EneNativeMethods.AACDDR_SetMode(1, newColor.R, newColor.G, newColor.B, 0, newLedEffectConfig.Brightness);
                        Thread.Sleep(BREATH_INTERVAL_TIME);
                    }
                    clockwise = false;
                    if(BREATH_RETAIN_TIME>0)
                        Thread.Sleep(BREATH_RETAIN_TIME);
                }
                else
                {
                    // The brightening half mirrors the dimming steps, so lightness climbs back.
                    for (ColorUnit = 1; ColorUnit < CYCLE_RATIO + 1; ColorUnit++)
                    {
                        CancellationTokenSource cts = new CancellationTokenSource();
                        CancellationToken token = cts.Token;
                        L = L + unit;
                        newColor = ColorUtil.HSL2RGB(H, S, L);
                        EneNativeMethods.AACDDR_SetMode(1, newColor.R, newColor.G, newColor.B, 0, newLedEffectConfig.Brightness);
                        Thread.Sleep(BREATH_INTERVAL_TIME);
                    }
                    clockwise = true;
                    if (BREATH_RETAIN_TIME > 0)
                        Thread.Sleep(BREATH_RETAIN_TIME);
                }
            }
        }

        /// <summary>
        /// The flash loop lights the color and turns it off once per cycle, or twice for
        /// DoubleFlash, then stays dark until the cycle time from the table is used up.
        /// </summary>
        private void EneModeLedEffFlashThd(UleLedEffectConfig newLedEffectConfig)
        {
            int sp_lv = 0, i = 0;
            int CYCLE_FLASH_ON_TM = 0;
            int CYCLE_FLASH_OFF_TM = 0;
            int CYCLE_FLASH_BLANK_TM = 0;
            int CYCLE_FLASH_OFF_DELAY_TM = 0;
            int CYCLE_FLASH_BLANK_DELAY_TM = 0;
            int CYCLE_FLASH_MODE_DOUBLE_FLASH = 1;

            sp_lv = 0;
            CYCLE_FLASH_ON_TM = 0;
            CYCLE_FLASH_OFF_TM = 0;
            CYCLE_FLASH_BLANK_TM = 0;
            CYCLE_FLASH_OFF_DELAY_TM = 0;
            CYCLE_FLASH_BLANK_DELAY_TM = 0;
            CYCLE_FLASH_MODE_DOUBLE_FLASH = 1;

            if (!IsDoubleFlash)
            {
                CYCLE_FLASH_MODE_DOUBLE_FLASH = 1;
                // sp_level picks the table row and is held within the table's row count. Its
                // default is 6.
                sp_lv = Math.Max(0, Math.Min(sp_level, LEDTiming.DDR_FlashTiming.GetLength(0) - 1));
                // The three columns are read as cumulative times within one cycle: when the light
                // goes off, when a pulse ends, and when the cycle ends.
                CYCLE_FLASH_ON_TM = LEDTiming.DDR_FlashTiming[sp_lv, 0];
                CYCLE_FLASH_OFF_TM = LEDTiming.DDR_FlashTiming[sp_lv, 1];
                CYCLE_FLASH_BLANK_TM = LEDTiming.DDR_FlashTiming[sp_lv, 2];
            }
            else
            {
                CYCLE_FLASH_MODE_DOUBLE_FLASH = 2;
                sp_lv = Math.Max(0, Math.Min(sp_level, LEDTiming.DDR_DFlashTiming.GetLength(0) - 1));
                CYCLE_FLASH_ON_TM = LEDTiming.DDR_DFlashTiming[sp_lv, 0];
                CYCLE_FLASH_OFF_TM = LEDTiming.DDR_DFlashTiming[sp_lv, 1];
                CYCLE_FLASH_BLANK_TM = LEDTiming.DDR_DFlashTiming[sp_lv, 2];
            }

            // Example with a row of 100, 200, 1000: a single flash is on 100, off 100, then waits
            // 1000 - 200 = 800. A double flash runs on 100, off 100 twice, then waits 1000 - 400 =
            // 600, so both cycles last 1000 ms. The pulse-off wait must not be negative, because
            // Thread.Sleep throws below -1 and waits forever on -1.
            CYCLE_FLASH_OFF_DELAY_TM = CYCLE_FLASH_OFF_TM - CYCLE_FLASH_ON_TM;
            CYCLE_FLASH_BLANK_DELAY_TM = CYCLE_FLASH_BLANK_TM - CYCLE_FLASH_OFF_TM * CYCLE_FLASH_MODE_DOUBLE_FLASH;
            while (true)
            {
                for (i = 0; i < CYCLE_FLASH_MODE_DOUBLE_FLASH; i++)
                {
                    // Each pulse turns on with mode 1 and the config color.
                    EneNativeMethods.AACDDR_SetMode(1, newLedEffectConfig.LedColor.Red, newLedEffectConfig.LedColor.Green, newLedEffectConfig.LedColor.Blue, 0, newLedEffectConfig.Brightness);
                    Thread.Sleep(CYCLE_FLASH_ON_TM);
                    // Mode 0 with zero color ends the pulse while keeping the brightness.
                    EneNativeMethods.AACDDR_SetMode(0, 0, 0, 0, 0, newLedEffectConfig.Brightness);
                    Thread.Sleep(CYCLE_FLASH_OFF_DELAY_TM);
                }

                // Guarded because the pulses can use up the whole cycle, which would make this
                // wait zero or negative.
                if(CYCLE_FLASH_BLANK_DELAY_TM>0)
                    Thread.Sleep(CYCLE_FLASH_BLANK_DELAY_TM);
            }
        }

        /// <summary>
        /// The auto loop takes successive colors from HSLObject, sends each to the module and
        /// sleeps a table-derived interval, moving to larger steps once the counter passes 135.
        /// </summary>
        private void EneModeLedEffAutoThd(UleLedEffectConfig newLedEffectConfig)
        {
            int speed = 0, sp_lv = 0, sp_inx = 0, tmInx = 0;
            int i = 0;
            int delta = 0, sys_clock = 0;
            int before_tm = 0, after_tm = 0, sp_level = 0;
            Color Rgb = Color.FromArgb(0, 0, 0);
            HSLObject hsl_p;

            // Speeds 2 and 3 give a step of 3, speeds 4 and 5 a step of 5, and anything else a
            // step of 1.
            switch (newLedEffectConfig.Speed)
            {
                case 2:
                case 3:
                    {
                        speed = 3;
                    }
                    break;
                case 4:
                case 5:
                    {
                        speed = 5;
                    }
                    break;
                default: { speed = 1; }
                    break;
            }

            sp_level = newLedEffectConfig.Speed;
            // This local sp_level shadows the property. Negatives become 0, but there is no upper
            // limit, so Speed must be a valid row of Mem_CycleTiming.
            if (sp_level < 0)
                sp_level = 0;

            // sys_clock is 30, 10 or 6 for steps 1, 3 or 5. With a table value of 600, step 1
            // sleeps 20 ms and step 5 sleeps 100 ms.
            sys_clock = 30 / speed;
            tmInx = LEDTiming.Mem_CycleTiming[sp_level, 0] / sys_clock;

            i = 0;
            hsl_p = new HSLObject();
            hsl_p.Init_Obj(0, (uint)newLedEffectConfig.Brightness, speed);
            while (true)
            {
                int rgb = hsl_p.GetColor().ToArgb();
                // Rebuilds the Color from the ARGB bytes of the HSLObject color, alpha included.
                Rgb = Color.FromArgb((byte)(rgb >> 24), (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)(rgb));

                // The listed DDR types receive R, G and B in order. Every other type, including
                // the ENE_DDR this class sets, receives green and blue swapped.
                if ((int)gCurDDRType == (int)EneDDRType.UNKNOWN_DDR ||
                    gCurDDRType == EneDDRType.KLEVV_DDR ||
                    gCurDDRType == EneDDRType.APACER_DDR ||
                    gCurDDRType == EneDDRType.GEIL_2_DDR ||
                    gCurDDRType == EneDDRType.ANACOMDA_DDR||
                    gCurDDRType == EneDDRType.POWERX_DDR ||
                    gCurDDRType == EneDDRType.TIGO_DDR ||
                    gCurDDRType == EneDDRType.TEAMGROUP_DDR ||
                    gCurDDRType == EneDDRType.ADATA_DDR ||
                    gCurDDRType == EneDDRType.KING_MAX_DDR ||
                    gCurDDRType == EneDDRType.KIMTIGO_DDR ||
                    gCurDDRType == EneDDRType.OLOY_DDR ||
                    gCurDDRType == EneDDRType.GLOWAY_DDR ||
                    gCurDDRType == EneDDRType.RAMSTA_DDR ||
                    gCurDDRType == EneDDRType.V_COLOR_DDR ||
                    gCurDDRType == EneDDRType.THERMALTAKE_DDR ||   
                    gCurDDRType == EneDDRType.MAXSUN_DDR ||
                    gCurDDRType == EneDDRType.TECLAST_DDR||
                    gCurDDRType == EneDDRType.HP_DDR ||
                    gCurDDRType == EneDDRType.GALAX_OC_DDR ||
                    gCurDDRType == EneDDRType.GOLDKEY_DDR ||
                    gCurDDRType == EneDDRType.ASINT_DDR ||
                    gCurDDRType == EneDDRType.OCPC_DDR ||
                    gCurDDRType == EneDDRType.ANTEC_DDR ||
                    gCurDDRType == EneDDRType.THUNDEROBOT_DDR ||
                    gCurDDRType == EneDDRType.PNY_DDR ||
                    gCurDDRType == EneDDRType.CVN_DDR ||
                    gCurDDRType == EneDDRType.DATO_DDR ||
                    gCurDDRType == EneDDRType.EUDAR_DDR ||
                    gCurDDRType == EneDDRType.LEXAR_DDR ||
                    gCurDDRType == EneDDRType.ACER_DDR ||
                    gCurDDRType == EneDDRType.NORRANO_DDR ||
                    gCurDDRType == EneDDRType.ASTRA_GEAR_DDR ||
                    gCurDDRType == EneDDRType.MUSHKIN_DDR ||
                    gCurDDRType == EneDDRType.GOODRAM_DDR ||
                    gCurDDRType == EneDDRType.NETAC_DDR ||
                    gCurDDRType == EneDDRType.LENOVO_DDR ||
                    gCurDDRType == EneDDRType.KINGBANK_DDR)
                {
                    EneNativeMethods.AACDDR_SetMode(1, Rgb.R, Rgb.G, Rgb.B, 0, newLedEffectConfig.Brightness);
                }
                else
                {
                    EneNativeMethods.AACDDR_SetMode(1, Rgb.R, Rgb.B, Rgb.G, 0, newLedEffectConfig.Brightness);
                }

                // When i is a multiple of 30, including the first pass at 0, the wait is
                // before_tm, which stays 0, so that step only yields.
                if (i % 30 != 0)
                {
                    Thread.Sleep(tmInx);
                }
                else
                {
                    Thread.Sleep(before_tm);
                }

                // Below 135 the counter grows by the step; from 135 on it grows by 3, 7 or 10 for
                // steps 1, 3 or 5.
                int threshold = 135;
                int limited_delta = 0;
                if (i < threshold)
                {
                    limited_delta = speed;
                }
                else
                {
                    int thresholdOfSystem = 0;
                    if (speed == 1)
                    {
                        thresholdOfSystem = 2;
                    }
                    else if (speed == 3)
                    {
                        thresholdOfSystem = 4;
                    }
                    else if (speed == 5)
                    {
                        thresholdOfSystem = 5;
                    }

                    limited_delta = speed + thresholdOfSystem;
                }
                i += limited_delta;
                // Going past 360 wraps the counter to 0, where the smaller step applies again.
                if (i > 360)
                {
                    i = 0;
                }

                // Because 135 is a multiple of 1, 3 and 5, the counter lands on 135, and the next
                // step reaches 135 + limited_delta exactly. For example, step 3 gives 142, and
                // hsl_p restarts at 143 with a step of 7.
                if (i == threshold + limited_delta)
                {
                    hsl_p.Init_Obj((threshold + limited_delta) + 1, (uint)newLedEffectConfig.Brightness, limited_delta);
                }
            }
        }

        /// <summary>
        /// The wave loop waits one second and then resends mode 5 with the config color, forever,
        /// so the first send comes only after that first second.
        /// </summary>
        private void EneModeLedEffWaveThd(UleLedEffectConfig newLedEffectConfig)
        {
            while (true)
            {
                Thread.Sleep(1000);
                EneNativeMethods.AACDDR_SetMode(5, newLedEffectConfig.LedColor.Red, newLedEffectConfig.LedColor.Green, newLedEffectConfig.LedColor.Blue, 0, newLedEffectConfig.Brightness);
            }
        }

        #region DIY functions

        /// <summary>
        /// Aborts only a live thread and then drops the reference. The effect loops never exit on
        /// their own, so this is the only way they end.
        /// </summary>
        private void StopLedEffectThread()
        {
            if (gModeLedEffThd != null && gModeLedEffThd.IsAlive)
            {
                gModeLedEffThd.Abort();
                gModeLedEffThd = null;
            }
        }

        #endregion DIY functions
    }
}
