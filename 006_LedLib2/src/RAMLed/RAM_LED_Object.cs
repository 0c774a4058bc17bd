/*
 * Picks one RAM LED controller for the installed modules and forwards colour, pattern, speed,
 * brightness, turn-off and apply requests to it. The constructor tries controller objects one
 * after another and stops at the first whose bCanControl (bCanContrl for Apacer) is true. The
 * order is: the IT8295-driven object, Kingston, Corsair, Ballistix, the ENE object, Patriot,
 * Corsair V2, Galax and Apacer. It records the winner as a RAM_Manufacturer value. Every public
 * method then checks bCanControl and switches on manufacturer, and callers pass a RAM_LedMode
 * value as an int that private converters map to the chosen controller's own mode enum.
 * SetLEDEffect keeps the last colour in m_R, m_G and m_B, and SetBrightness keeps its level in
 * brig_level for later IT8295 calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.ServiceProcess;
using LedLib2.AACRamLedObject;

namespace LedLib2.RAMLed
{
    /// <summary>
    /// Holds one field per candidate controller; the constructor leaves the fields for controllers
    /// after the winning one null, so each method reaches only the object that manufacturer names.
    /// </summary>
    public class RAM_LED_Object
    {
        /// <summary>
        /// True once any controller in the constructor's chain reports it can drive the modules;
        /// while false, every uint method returns ERROR_INVALID_OPERATION and TurnOffRamLed returns
        /// at once.
        /// </summary>
        public bool bCanControl { get; private set; }
        /// <summary>
        /// Status codes returned as uint by the setters; ERROR_INVALID_OPERATION also comes back
        /// when the chosen manufacturer has no branch in a method's switch.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 4317;
        public const uint ERROR_NOT_SUPPORTED = 50;
        public const uint ERROR_SUCCESS = 0;
        /// <summary>
        /// Brightness that SetLEDEffect hands to the IT8295 path; it starts at 9 and every
        /// SetBrightness call replaces it before its switch runs, even when that switch then
        /// returns ERROR_INVALID_OPERATION.
        /// </summary>
        private int brig_level = 9;
        /// <summary>
        /// Last colour given to SetLEDEffect, -1 until one arrives; the ENE branch reuses it when
        /// only a pattern is sent, and the Galax branch always sends it instead of the call's own
        /// R, G and B.
        /// </summary>
        private int m_R = -1;
        private int m_G = -1;
        private int m_B = -1;
        private int m_Pattn = -1;
        /// <summary>
        /// Set only when the IT8295 object wins; on that path bCanRealTimeControl stays false.
        /// </summary>
        public bool bCtrl_By_IT8295 { get; private set; }

        /// <summary>
        /// Set true by every winning branch except the IT8295 one.
        /// </summary>
        public bool bCanRealTimeControl { get; private set; }

        private KingstonRamLedObject.KingstonRamLedObject kingstone_ram_led;
        private CorsairRamLedObject.CorsairRamLedObject corsair_ram_led;
        private ApacerRamLedObject.ApacerRamLedObject apacer_ram_led;
        private MicronRamLedObject.MicronRamLedObject micron_ram_led;
        private DDR_UseIT8295 ddr_use_it8295_ram_led;
        private AACRamLedObject.AACRamLedObject ene_ram_led;
        private PatriotRamLedObject.PatriotRamLedObject patriot_ram_led;
        private BallistixRamLedObject.BallistixRamLedObject ballistix_ram_led;

        private CorsairRamLedObjectV2 corsair_ram_led_v2;

        private GalaxRamLedObject.GalaxRamLedObject galax_ram_led;

        /// <summary>
        /// Chooses the branch in every switch below; it stays Unknown when nothing in the chain can
        /// control, but bCanControl being false stops calls before any switch is reached.
        /// </summary>
        public RAM_Manufacturer manufacturer { get; private set; }

        /// <summary>
        /// Display name; for the ENE controller it is read from that object, and both Corsair
        /// variants report the same text.
        /// </summary>
        public string szManufacturer { get; private set; }
        /// <summary>
        /// Copied from the IT8295 object only; every other path leaves it false.
        /// </summary>
        public bool bWrongVColorModule { get; private set; }
        private string CurrentPath1 = "";
        private string spdXml = "";

        /// <summary>
        /// Stores the MCU kind given to the constructor; the same value also goes straight to the
        /// IT8295, Kingston, Corsair and Corsair V2 objects.
        /// </summary>
        private McuOnMB mcu_on_mb = McuOnMB.Mcu_IT7236;

        /// <summary>
        /// A later controller is built only when all earlier ones declined, so modules that two
        /// objects would both accept go to the earlier one. _bIsSkx reaches the IT8295, Kingston,
        /// Corsair, Corsair V2 and Apacer objects. uMcuOnMBFwVer reaches only the IT8295 and
        /// Kingston objects, and mb_id only the two Corsair ones.
        /// </summary>
        public RAM_LED_Object(string cur_path, string _spdXml, List<RamModuleInfo> lstRam, McuOnMB mon, uint uMcuOnMBFwVer, MBIdentify mb_id, bool _bIsSkx = false)
        {
            // Start from the no-controller state so that a chain with no match leaves every flag
            // false and the Unknown name in place.
            bCanControl = false;
            bCtrl_By_IT8295 = false;
            bCanRealTimeControl = false;

            bWrongVColorModule = false;

            mcu_on_mb = mon;
            manufacturer = RAM_Manufacturer.Unknown;
            szManufacturer = "Unknown DDR Manufacturer";

            CurrentPath1 = cur_path;
            spdXml = _spdXml;

            // The IT8295 path is tried first, so modules it accepts never reach the brand-specific
            // objects.
            LogFile.wrLog("[msg_570]: Initial ddr_use_it8295_ram_led start.");
            ddr_use_it8295_ram_led = new DDR_UseIT8295(CurrentPath1, spdXml, lstRam, mon, uMcuOnMBFwVer, _bIsSkx);
            LogFile.wrLog("[msg_571]: Initial ddr_use_it8295_ram_led done.");
            if (ddr_use_it8295_ram_led.bCanControl)
            {
                bCanControl = true;
                bCtrl_By_IT8295 = true;

                bWrongVColorModule = ddr_use_it8295_ram_led.bWrongVColorModule;
                // The comparison is lower-cased, so any casing of the reported name selects the
                // SELTEVIA variant.
                if (ddr_use_it8295_ram_led.DDR_Manufacturer.ToLower() == "norrano")
                {
                    manufacturer = RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295;
                    szManufacturer = "SELTEVIA DDR";
                }
                else
                {
                    manufacturer = RAM_Manufacturer.DDR_Use_IT8295;
                    szManufacturer = "DDR Use IT8295";
                }
            }
            else
            {
                // First brand-specific candidate; from here on every winning branch also sets
                // bCanRealTimeControl.
                LogFile.wrLog("[msg_572]: Initial kingstone_ram_led start.");
                kingstone_ram_led = new KingstonRamLedObject.KingstonRamLedObject(cur_path, spdXml, lstRam, mon, uMcuOnMBFwVer, _bIsSkx);
                LogFile.wrLog("[msg_573]: Initial kingstone_ram_led done.");
                if (kingstone_ram_led.bCanControl)
                {
                    bCanControl = true;
                    bCanRealTimeControl = true;
                    manufacturer = RAM_Manufacturer.Kingston;
                    szManufacturer = "Kingston DDR";
                }
                else
                {
                    LogFile.wrLog("[msg_574]: Initial corsair_ram_led start.");
                    corsair_ram_led = new CorsairRamLedObject.CorsairRamLedObject(lstRam, mon, mb_id, _bIsSkx);
                    LogFile.wrLog("[msg_575]: Initial corsair_ram_led done.");
                    if (corsair_ram_led.bCanControl)
                    {
                        bCanControl = true;
                        bCanRealTimeControl = true;
                        manufacturer = RAM_Manufacturer.Corsair;
                        szManufacturer = "Corsair DDR";
                    }
                    else
                    {
                        LogFile.wrLog("[msg_576]: Initial ballistix_ram_led start.");
                        // Built from the module list alone.
                        ballistix_ram_led = new BallistixRamLedObject.BallistixRamLedObject(lstRam);
                        LogFile.wrLog("[msg_577]: Initial ballistix_ram_led done.");
                        if (ballistix_ram_led.bCanControl)
                        {
                            bCanControl = true;
                            bCanRealTimeControl = true;
                            manufacturer = RAM_Manufacturer.Ballistix;
                            szManufacturer = "Ballistix DDR";
                        }
                        else
                        {
                            // Takes only the argument 0, not the module list, and is not wrapped
                            // in start and done log lines like its neighbours.
                            ene_ram_led = new AACRamLedObject.AACRamLedObject(0);
                            if (ene_ram_led.bCanControl)
                            {
                                bCanControl = true;
                                bCanRealTimeControl = true;
                                manufacturer = RAM_Manufacturer.ENE_TECH;
                                // The name comes from the ENE object rather than a fixed string,
                                // read through szManafacturer as that object spells it.
                                szManufacturer = ene_ram_led.szManafacturer;
                            }
                            else
                            {
                                LogFile.wrLog("[msg_586]: Initial patriot_ram_led start.");
                                patriot_ram_led = new PatriotRamLedObject.PatriotRamLedObject(cur_path, spdXml, lstRam);
                                LogFile.wrLog("[msg_587]: Initial patriot_ram_led done.");
                                if (patriot_ram_led.bCanControl)
                                {
                                    bCanControl = true;
                                    bCanRealTimeControl = true;
                                    manufacturer = RAM_Manufacturer.Patriot;
                                    szManufacturer = "Patriot DDR";
                                }
                                else
                                {
                                    LogFile.wrLog("[msg_588]: Initial corsair_ram_led_v2 start.");
                                    // Tried only after the first Corsair object declined, so V2
                                    // wins only for modules the older object did not accept.
                                    corsair_ram_led_v2 = new CorsairRamLedObjectV2(lstRam, mon, mb_id, _bIsSkx);
                                    LogFile.wrLog("[msg_589]: Initial corsair_ram_led_v2 done.");
                                    if (corsair_ram_led_v2.bCanControl)
                                    {
                                        bCanControl = true;
                                        bCanRealTimeControl = true;
                                        manufacturer = RAM_Manufacturer.Corsair_V2;
                                        szManufacturer = "Corsair DDR";
                                    }
                                    else
                                    {
                                        LogFile.wrLog("[msg_538]: Initial galax_ram_led start.");
                                        galax_ram_led = new GalaxRamLedObject.GalaxRamLedObject(spdXml, lstRam);
                                        LogFile.wrLog("[msg_539]: Initial galax_ram_led done.");
                                        if (galax_ram_led.bCanControl)
                                        {
                                            bCanControl = true;
                                            bCanRealTimeControl = true;
                                            manufacturer = RAM_Manufacturer.Galax;
                                            szManufacturer = "Galax DDR";
                                        }
                                        else
                                        {
                                            LogFile.wrLog("[msg_584]: Initial apacer_ram_led start.");
                                            apacer_ram_led = new ApacerRamLedObject.ApacerRamLedObject(lstRam, _bIsSkx);
                                            LogFile.wrLog("[msg_585]: Initial apacer_ram_led done.");
                                            // Last candidate; Apacer exposes its flag as
                                            // bCanContrl.
                                            if (apacer_ram_led.bCanContrl)
                                            {
                                                bCanControl = true;
                                                bCanRealTimeControl = true;
                                                manufacturer = RAM_Manufacturer.Apacer;
                                                szManufacturer = "Apacer DDR";
                                            }
                                            else
                                            {
                                                // Logged with true as second argument; the object
                                                // stays usable, but every uint method now returns
                                                // ERROR_INVALID_OPERATION.
                                                LogFile.wrLog("[msg_417]: RAM_LED_Object Ctor can not identify ram module to control.", true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Here -1 in R, Pattern or Speed means "leave unchanged". For Kingston, Corsair, Apacer
        /// and Micron, only the first set value in that brand's order is sent: Kingston checks
        /// colour, pattern, then speed, and Apacer checks colour, speed, then pattern. The other
        /// brands take all values in one call. ret is assigned only in the Kingston, Corsair,
        /// Apacer and Micron branches, so every other branch returns 0.
        /// </summary>
        public uint SetLEDEffect(int R, int G, int B, int Speed, int Pattern, bool bSync = false)
        {
            uint ret = 0;
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            // Only a real colour is remembered. With Multi_Color_Zone the colour is still
            // forwarded, but m_R, m_G and m_B keep their old values. G and B are stored with R and
            // are not checked for -1 on their own.
            if ((R != -1) && (Pattern != (int)RAM_LedMode.Multi_Color_Zone))
            {
                m_R = R;
                m_G = G;
                m_B = B;
            }

            switch (manufacturer)
            {
                // KeepCurrentMode and -1 for the other fields let each call change one property; a
                // call with both R=255 and a pattern sends only the colour, and the pattern is
                // dropped.
                case RAM_Manufacturer.Kingston:
                    if (R != -1)
                    {
                        ret = kingstone_ram_led.SetLedEffect(KingstonLedMode.KeepCurrentMode, R, G, B, -1, -1);
                    }
                    else if (Pattern != -1)
                    {
                        ret = kingstone_ram_led.SetLedEffect(ConvertToKingston_LedMode(Pattern), -1, -1, -1, -1, -1);
                    }
                    else if (Speed != -1)
                    {
                        ret = kingstone_ram_led.SetLedEffect(KingstonLedMode.KeepCurrentMode, -1, -1, -1, -1, Speed);
                    }
                    break;
                // Speed is not used for this controller.
                case RAM_Manufacturer.Corsair:
                    if (R != -1)
                    {
                        ret = corsair_ram_led.SetColor(R, G, B);
                    }
                    else if (Pattern != -1)
                    {
                        ret = corsair_ram_led.SetPattern(Pattern);
                    }
                    break;
                case RAM_Manufacturer.Corsair_V2:
                    // Packs the channels as 0xRRGGBB; R=255, G=128, B=0 gives 0xFF8000, which is
                    // 16744448.
                    int iColor = (R << 16) | (G << 8) | B;
                    // Only Breath and Peripheral_Zones pass their pattern through; every other
                    // pattern, -1 included, goes as -1 with the colour, and brightness and speed
                    // are sent as 0.
                    if ((Pattern == (int)RAM_LedMode.Breath) || (Pattern == (int)RAM_LedMode.Peripheral_Zones))
                    {
                        corsair_ram_led_v2.SetLedEffect(Pattern, iColor, 0, 0);
                    }
                    else
                    {
                        corsair_ram_led_v2.SetLedEffect(-1, iColor, 0, 0);
                    }
                    break;
                // Colour wins over speed, and speed wins over pattern.
                case RAM_Manufacturer.Apacer:
                    if (R != -1)
                    {
                        ret = apacer_ram_led.SetColor(R, G, B);
                    }
                    else if (Speed != -1)
                    {
                        ret = apacer_ram_led.SetSpeed(Speed);
                    }
                    else if (Pattern != -1)
                    {
                        ret = apacer_ram_led.SetPattern(Pattern);
                    }
                    break;
                case RAM_Manufacturer.Micron:
                    if (R != -1)
                    {
                        ret = micron_ram_led.SetColor(R, G, B);
                    }
                    else if (Pattern != -1)
                    {
                        ret = micron_ram_led.SetPattern(Pattern);
                    }
                    break;

                // Both IT8295 variants share this call. The brightness is the stored brig_level,
                // not a parameter, so SetBrightness decides the level used here.
                case RAM_Manufacturer.DDR_Use_IT8295:
                case RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295:
                    ddr_use_it8295_ram_led.SetLedEffect(ConverToPeripheral_LedMode(Pattern), R, G, B, brig_level, Speed, bSync);
                    break;

                case RAM_Manufacturer.ENE_TECH:
                case RAM_Manufacturer.SELTEVIA_ENE:
                    // With no pattern given, the colour is sent with the mode that
                    // ConvertToAACDDRLedMode returns for -1, which is Still. With a pattern and no
                    // colour, the remembered m_R, m_G and m_B go with it. When both a pattern and
                    // a colour are given, both are sent.
                    if (Pattern == -1)
                    {
                        ene_ram_led.SetLedEffect(R, G, B, ConvertToAACDDRLedMode(Pattern), Speed);
                    }
                    else
                    {
                        if (R == -1)
                        {
                            ene_ram_led.SetLedEffect(m_R, m_G, m_B, ConvertToAACDDRLedMode(Pattern), Speed);
                        }
                        else
                        {
                            ene_ram_led.SetLedEffect(R, G, B, ConvertToAACDDRLedMode(Pattern), Speed);
                        }
                    }
                    break;

                // Each value is cast to byte, so an int -1 meaning "unchanged" arrives as 255.
                case RAM_Manufacturer.Patriot:
                    patriot_ram_led.SetLedEffect((byte)R, (byte)G, (byte)B, ConvertToPariot_LedMode(Pattern), (byte)Speed);
                    break;

                // Speed is not passed; the colour and the converted pattern go in one call.
                case RAM_Manufacturer.Ballistix:
                    ballistix_ram_led.SetPattern_Color(ConvertToBallistix_LedMode(Pattern), R, G, B);
                    break;

                // The stored colour equals this call's colour whenever a real R was just stored
                // above, while a pattern-only call keeps the previous colour; if none was ever
                // stored, the -1 values become 255 after the byte cast.
                case RAM_Manufacturer.Galax:
                    // Speed -1 (unchanged) would index past Galax's timing tables, so it gets the
                    // speed Software_Control uses for Galax.
                    galax_ram_led.SetLedEffect((byte)m_R, (byte)m_G, (byte)m_B, ConvertToGalax_LedMode(Pattern), (byte)(Speed == -1 ? 3 : Speed));
                    break;

                // Any manufacturer without a branch here ends with ERROR_INVALID_OPERATION.
                default:
                    return ERROR_INVALID_OPERATION;

            }

            return ret;
        }

        /// <summary>
        /// Sends pattern, colour, speed and brightness together. iColor is an ARGB int split by
        /// Color.FromArgb, so 0xFF8000 gives R=255, G=128, B=0. Unlike SetLEDEffect, it neither
        /// stores the colour in m_R, m_G and m_B nor uses brig_level. Only the IT8295 path receives
        /// bSync and bApplyNow.
        /// </summary>
        public uint SetLEDEffect2(int Pattern, int iColor, int Speed, int Brightness, bool bSync, bool bApplyNow = true)
        {
            uint ret = 0;

            Color c = Color.FromArgb(iColor);
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            switch (manufacturer)
            {
                case RAM_Manufacturer.Kingston:
                    ret = kingstone_ram_led.SetLedEffect(ConvertToKingston_LedMode(Pattern), c.R, c.G, c.B, Brightness, Speed);
                    break;
                case RAM_Manufacturer.Corsair:
                    // Both Corsair objects receive the packed iColor itself rather than split
                    // channels; this one gets no speed.
                    ret = corsair_ram_led.SetLedEffect(Pattern, iColor, Brightness);
                    break;
                case RAM_Manufacturer.Corsair_V2:
                    ret = corsair_ram_led_v2.SetLedEffect(Pattern, iColor, Brightness, Speed);
                    break;

                // These two return 0 without touching any controller.
                case RAM_Manufacturer.Apacer:
                case RAM_Manufacturer.Micron:
                    break;

                case RAM_Manufacturer.DDR_Use_IT8295:
                case RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295:
                    ret = ddr_use_it8295_ram_led.SetLedEffect(ConverToPeripheral_LedMode(Pattern), c.R, c.G, c.B, Brightness, Speed, bSync, bApplyNow);
                    break;

                case RAM_Manufacturer.ENE_TECH:
                case RAM_Manufacturer.SELTEVIA_ENE:
                    // Unlike SetLEDEffect, no remembered colour is substituted; the colour split
                    // from iColor is always sent.
                    ret = ene_ram_led.SetLedEffect(c.R, c.G, c.B, ConvertToAACDDRLedMode(Pattern), Speed);
                    break;

                case RAM_Manufacturer.Patriot:
                    // Channels from Color are already bytes; only Speed needs the cast, so -1
                    // becomes 255.
                    patriot_ram_led.SetLedEffect(c.R, c.G, c.B, ConvertToPariot_LedMode(Pattern), (byte)Speed);
                    break;

                case RAM_Manufacturer.Ballistix:
                    ballistix_ram_led.SetPattern_Color(ConvertToBallistix_LedMode(Pattern), c.R, c.G, c.B);
                    break;

                case RAM_Manufacturer.Galax:
                    // Speed is cast straight to byte here, with none of SetLEDEffect's
                    // substitution for -1.
                    galax_ram_led.SetLedEffect(c.R, c.G, c.B, ConvertToGalax_LedMode(Pattern), (byte)Speed);
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }
            return ret;
        }

        /// <summary>
        /// Dispatches like SetLEDEffect2, with a few changes: the IT8295 path gets speed 0 and no
        /// sync or apply flag, Galax gets a fixed speed of 3, and Ballistix receives only the
        /// colour. Brightness reaches only the IT8295, Kingston and both Corsair objects.
        /// </summary>
        public uint Software_Control(int Pattern, int iColor, int Speed, int Brightness, bool bApplyNow = true)
        {
            uint ret = 0;

            Color c = Color.FromArgb(iColor);


            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            switch (manufacturer)
            {
                case RAM_Manufacturer.DDR_Use_IT8295:
                case RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295:
                    // Speed is replaced by 0 for both IT8295 variants, and the brightness comes
                    // from the argument, not brig_level.
                    ret = ddr_use_it8295_ram_led.SetLedEffect(ConverToPeripheral_LedMode(Pattern), c.R, c.G, c.B, Brightness, 0);
                    break;

                case RAM_Manufacturer.ENE_TECH:
                case RAM_Manufacturer.SELTEVIA_ENE:
                    ret = ene_ram_led.SetLedEffect(c.R, c.G, c.B, ConvertToAACDDRLedMode(Pattern), Speed);
                    break;

                case RAM_Manufacturer.Galax:
                    galax_ram_led.SetLedEffect(c.R, c.G, c.B, ConvertToGalax_LedMode(Pattern), 3);
                    break;

                case RAM_Manufacturer.Kingston:
                    ret = kingstone_ram_led.SetLedEffect(ConvertToKingston_LedMode(Pattern), c.R, c.G, c.B, Brightness, Speed);
                    break;

                case RAM_Manufacturer.Ballistix:
                    // Only the colour is sent, through PollingLedEffect rather than
                    // SetPattern_Color, so pattern, speed and brightness play no part.
                    ballistix_ram_led.PollingLedEffect(c);
                    break;

                case RAM_Manufacturer.Corsair:
                    ret = corsair_ram_led.SetLedEffect(Pattern, iColor, Brightness);
                    break;

                case RAM_Manufacturer.Corsair_V2:
                    ret = corsair_ram_led_v2.SetLedEffect(Pattern, iColor, Brightness, Speed);
                    break;

                case RAM_Manufacturer.Patriot:
                    patriot_ram_led.SetLedEffect(c.R, c.G, c.B, ConvertToPariot_LedMode(Pattern), (byte)Speed);
                    break;

                // Returns 0 without touching the controller.
                case RAM_Manufacturer.Apacer:
                    break;

                // Micron has no case in this switch, so it lands here too.
                default:
                    return ERROR_INVALID_OPERATION;
            }

            return ret;
        }

        /// <summary>
        /// Calls the chosen controller's own off method (DarkOff or TurnOff). It returns nothing,
        /// so no result reaches the caller, and with no default branch an unmatched manufacturer
        /// does nothing. The remembered colour and brightness are left as they were.
        /// </summary>
        public void TurnOffRamLed()
        {
            if (!bCanControl)
            {
                return;
            }
            switch (manufacturer)
            {
                case RAM_Manufacturer.Kingston:
                    kingstone_ram_led.DarkOff();
                    break;
                case RAM_Manufacturer.Corsair:
                    corsair_ram_led.TurnOff();
                    break;

                case RAM_Manufacturer.Corsair_V2:
                    corsair_ram_led_v2.TurnOff();
                    break;
                case RAM_Manufacturer.Apacer:
                    apacer_ram_led.TurnOff();
                    break;

                case RAM_Manufacturer.Micron:
                    micron_ram_led.TurnOff();
                    break;

                case RAM_Manufacturer.DDR_Use_IT8295:
                case RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295:
                    ddr_use_it8295_ram_led.TurnOff();
                    break;

                case RAM_Manufacturer.ENE_TECH:
                case RAM_Manufacturer.SELTEVIA_ENE:
                    ene_ram_led.DarkOff();
                    break;

                case RAM_Manufacturer.Patriot:
                    patriot_ram_led.DarkOff();
                    break;

                case RAM_Manufacturer.Ballistix:
                    ballistix_ram_led.TurnOff();
                    break;

                case RAM_Manufacturer.Galax:
                    galax_ram_led.DarkOff();
                    break;
            }
        }

        /// <summary>
        /// Stores Level in brig_level before dispatching. Only Kingston, Corsair and the two IT8295
        /// variants take a direct brightness change, and those return 0. Every other manufacturer
        /// returns ERROR_INVALID_OPERATION.
        /// </summary>
        public uint SetBrightness(int Level)
        {
            uint ret = 0;

            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            brig_level = Level;

            switch (manufacturer)
            {
                case RAM_Manufacturer.Kingston:
                    // KeepCurrentMode with -1 for colour and speed changes only the brightness.
                    kingstone_ram_led.SetLedEffect(KingstonLedMode.KeepCurrentMode, -1, -1, -1, Level, -1);
                    break;
                case RAM_Manufacturer.Corsair:
                    corsair_ram_led.SetBrightness(Level);
                    break;
                case RAM_Manufacturer.DDR_Use_IT8295:
                case RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295:
                    ddr_use_it8295_ram_led.SetBrightness(Level);
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            return ret;
        }

        /// <summary>
        /// Commits settings for the IT8295 path through its Apply and for Ballistix through
        /// Set_To_DDR. Every other manufacturer returns 0 without any call.
        /// </summary>
        public uint Apply()
        {
            uint ret = 0;
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }
            if (manufacturer == RAM_Manufacturer.DDR_Use_IT8295 || manufacturer == RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295)
            {
                // Guards the IT8295 object. The Ballistix branch relies on manufacturer alone,
                // which is set to Ballistix only after that object was built.
                if (ddr_use_it8295_ram_led != null)
                {
                    ddr_use_it8295_ram_led.Apply();
                }
            }
            if (manufacturer == RAM_Manufacturer.Ballistix)
            {
                ballistix_ram_led.Set_To_DDR();
            }
            return ret;
        }

        #region

        /// <summary>
        /// Starts Exe with strCmd and, when bWait is true, blocks until it exits and puts the exit
        /// code in iRes. Returns what Process.Start returned. If starting or waiting throws, it
        /// returns false and sets iRes to 1. With bWait false, iRes keeps the caller's value.
        /// </summary>
        private bool LaunchAndWait1(string Exe, string strCmd, ref int iRes, bool bWait = true)
        {
            var bRes = true;
            Process p = new Process();
            ProcessStartInfo pInfo = new ProcessStartInfo();
            pInfo.FileName = Exe;
            pInfo.Arguments = strCmd;
            pInfo.CreateNoWindow = true;
            pInfo.UseShellExecute = true;
            // Because shell execution is used, the hidden window style is what keeps the process
            // out of sight.
            pInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo = pInfo;

            try
            {
                bRes = p.Start();
                if (bWait)
                {
                    p.WaitForExit();
                    iRes = p.ExitCode;
                }
            }
            catch (Exception)
            {
                bRes = false;
                iRes = 1;
            }

            // Releases this Process object's resources; with bWait false the started program keeps
            // running.
            p.Close();
            return bRes;
        }
        /// <summary>
        /// Returns the 32-bit Program Files folder. In a 64-bit process (IntPtr.Size 8), or a
        /// 32-bit one under WOW64 where PROCESSOR_ARCHITEW6432 is set, that is ProgramFiles(x86);
        /// otherwise it is ProgramFiles.
        /// </summary>
        private string ProgramFilesX86()
        {
            if (8 == IntPtr.Size || !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
        /// <summary>
        /// Maps the shared RAM_LedMode to the IT8295 path's mode. It is the only converter with
        /// cases for the Seltevia patterns, and Off maps to Null. Any value not listed,
        /// Multi_Color_Zone for example, becomes KeepCurrentMode.
        /// </summary>
        private Peripheral_LedMode ConverToPeripheral_LedMode(int iPattern)
        {
            RAM_LedMode ledMode = (RAM_LedMode)iPattern;

            switch (ledMode)
            {
                case RAM_LedMode.Off:
                    return Peripheral_LedMode.Null;
                case RAM_LedMode.Still:
                    return Peripheral_LedMode.Static;
                case RAM_LedMode.Breath:
                    return Peripheral_LedMode.Pulse;
                case RAM_LedMode.Flash:
                    return Peripheral_LedMode.Flash;
                case RAM_LedMode.DFlash:
                    return Peripheral_LedMode.DFlash;
                case RAM_LedMode.Cycle:
                    return Peripheral_LedMode.ColorCycle;
                case RAM_LedMode.Rainbow:
                    return Peripheral_LedMode.Wave;
                case RAM_LedMode.Seltevia_Breath_Wave:
                    return Peripheral_LedMode.Breath_Wave;
                case RAM_LedMode.Seltevia_Color_Meteor:
                    return Peripheral_LedMode.Meteor;
                case RAM_LedMode.Seltevia_Mono_Meteor:
                    return Peripheral_LedMode.Meteor_Mono;
                case RAM_LedMode.Seltevia_Color_Ripple:
                    return Peripheral_LedMode.Ripple;
                case RAM_LedMode.Seltevia_Mono_Ripple:
                    return Peripheral_LedMode.Ripple_Mono;

                default:
                    return Peripheral_LedMode.KeepCurrentMode;
            }
        }

        /// <summary>
        /// Seven modes map across; any other value keeps the module's current mode, the same value
        /// SetLEDEffect uses to leave the mode alone.
        /// </summary>
        private KingstonLedMode ConvertToKingston_LedMode(int iPattern)
        {
            RAM_LedMode ledMode = (RAM_LedMode)iPattern;

            switch (ledMode)
            {
                case RAM_LedMode.Off:
                    return KingstonLedMode.Off;
                case RAM_LedMode.Still:
                    return KingstonLedMode.Static;
                case RAM_LedMode.Breath:
                    return KingstonLedMode.Breath;
                case RAM_LedMode.Flash:
                    return KingstonLedMode.Blink;
                case RAM_LedMode.DFlash:
                    return KingstonLedMode.DBlink;
                case RAM_LedMode.Cycle:
                    return KingstonLedMode.ColorCycle;
                case RAM_LedMode.Rainbow:
                    return KingstonLedMode.Rainbow;
                default:
                    return KingstonLedMode.KeepCurrentMode;
            }
        }

        /// <summary>
        /// Cycle maps to Rotation and DFlash to Double_Flash; unlisted values fall back to Still,
        /// so an unknown pattern switches the module to a steady colour instead of keeping its
        /// mode.
        /// </summary>
        private AACDDRLedMode ConvertToAACDDRLedMode(int iPattern)
        {
            RAM_LedMode ledMode = (RAM_LedMode)iPattern;

            switch (ledMode)
            {
                case RAM_LedMode.Off:
                    return AACDDRLedMode.Off;
                case RAM_LedMode.Still:
                    return AACDDRLedMode.Still;
                case RAM_LedMode.Breath:
                    return AACDDRLedMode.Breath;
                case RAM_LedMode.Flash:
                    return AACDDRLedMode.Flash;
                case RAM_LedMode.DFlash:
                    return AACDDRLedMode.Double_Flash;
                case RAM_LedMode.Cycle:
                    return AACDDRLedMode.Rotation;
                case RAM_LedMode.Rainbow:
                    return AACDDRLedMode.Rainbow;
                default:
                    return AACDDRLedMode.Still;
            }
        }

        /// <summary>
        /// Flash and DFlash have no Patriot case, so they become Static like any unlisted value;
        /// Rainbow maps to Viper.
        /// </summary>
        private PatriotLedMode ConvertToPariot_LedMode(int iPattern)
        {
            RAM_LedMode ledMode = (RAM_LedMode)iPattern;

            switch (ledMode)
            {
                case RAM_LedMode.Off:
                    return PatriotLedMode.DarkOff;
                case RAM_LedMode.Still:
                    return PatriotLedMode.Static;
                case RAM_LedMode.Breath:
                    return PatriotLedMode.Breath;
                case RAM_LedMode.Cycle:
                    return PatriotLedMode.ColorCycle;
                case RAM_LedMode.Rainbow:
                    return PatriotLedMode.Viper;
                default:
                    return PatriotLedMode.Static;
            }
        }

        /// <summary>
        /// Cycle maps to PatternType_Auto; DFlash and Rainbow have no case and become
        /// PatternType_Still.
        /// </summary>
        private BallistixRamLedMode ConvertToBallistix_LedMode(int iPattern)
        {
            RAM_LedMode ledMode = (RAM_LedMode)iPattern;

            switch (ledMode)
            {
                case RAM_LedMode.Off:
                    return BallistixRamLedMode.PatternType_off;
                case RAM_LedMode.Still:
                    return BallistixRamLedMode.PatternType_Still;
                case RAM_LedMode.Breath:
                    return BallistixRamLedMode.PatternType_Breath;
                case RAM_LedMode.Flash:
                    return BallistixRamLedMode.PatternType_Flash;
                case RAM_LedMode.Cycle:
                    return BallistixRamLedMode.PatternType_Auto;
                default:
                    return BallistixRamLedMode.PatternType_Still;
            }
        }

        /// <summary>
        /// Cycle maps to Galax's Rainbow, while RAM_LedMode.Rainbow itself has no case and becomes
        /// Static.
        /// </summary>
        private GalaxLedMode ConvertToGalax_LedMode(int iPattern)
        {
            RAM_LedMode ledMode = (RAM_LedMode)iPattern;

            switch (ledMode)
            {
                case RAM_LedMode.Off:
                    return GalaxLedMode.OFF;
                case RAM_LedMode.Still:
                    return GalaxLedMode.Static;
                case RAM_LedMode.Breath:
                    return GalaxLedMode.Breathing;
                case RAM_LedMode.Flash:
                    return GalaxLedMode.Flash;
                case RAM_LedMode.DFlash:
                    return GalaxLedMode.DoubleFlash;
                case RAM_LedMode.Cycle:
                    return GalaxLedMode.Rainbow;
                default:
                    return GalaxLedMode.Static;
            }
        }
        #endregion

    }
}
