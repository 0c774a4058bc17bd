/*
 * Wraps a set of memory modules whose SPD data carry a recognised controller marker and forwards
 * LED effect, brightness, off and apply requests to a Peripherals_UseITE object sized for 12
 * devices. The constructor runs the strict SPD check and, only if that fails, the mixed check.
 * Either success creates pphIteObj and sets Type to memory module; if both fail, pphIteObj stays
 * null and IsSupported stays false. The checks also fill Vendor, Manufacturer,
 * peripheralManufacturer and the firmware version handed to pphIteObj. Effect, brightness, off and
 * apply calls first test IsSupported, while the per-DIMM calls test only that pphIteObj exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Devices.Rules;
using Norrano.ULightingEffects.Utilities;
using Norrano.ULightingEffects.Metadata;
using Norrano.ULightingEffects.Metadata.SPD;

namespace Norrano.ULightingEffects.Devices.Norrano.MemoryModule.UseIT8232
{
    public class DDRUseIT8232 : IUleDevice
    {
        /// <summary>
        /// Returned when the device is unsupported or has no controller object, and by SetLedEffect
        /// on every call.
        /// </summary>
        private const uint ERR_CODE_COMPONENT_EXECUTE_ERROR = 4317;

        public DDRUseIT8232(MemorySPDDumpFile spdDumpInfos,
                            List<UleRamModuleInformation> lstRamInfos,
                            UleMcuTypes mom,
                            uint uMcuOnMBFwVer,
                            bool bIsSkx=false)
        {
            int iDevCount = 0;
            uint uFwVersion = 0;
            this.IsSupported = false;
            this.pphIteObj = null;
            this.bWrongVColorModule = false;
            this.IsAmdTrx40 = false;
            this.peripheralManufacturer = Peripheral_Manufacturer.Unknown_Manufacturer;
            this.IsSelteviaMixed = false;

            // The strict check runs first; the mixed check is tried only when the strict one
            // fails, so a set that passes the strict check is never marked IsSelteviaMixed.
            this.IsSupported = ChkSpdCondition(spdDumpInfos, ref uFwVersion);
            if (true == this.IsSupported)
            {
                iDevCount = 12;
                // The motherboard test result is stored and also passed to the controller
                // constructor.
                this.IsAmdTrx40 = MotherboardSpecialCase.IsAMDTrx40();                
                pphIteObj = new Peripherals_UseITE(Peripheral_Device.DDR, 
                                                   this.peripheralManufacturer, 
                                                   iDevCount, bIsSkx, this.IsAmdTrx40);
                pphIteObj.uFwVerOnSPD=uFwVersion;
                // A non-zero firmware version from the caller overrides the SPD one for the
                // controller's MCU setting, while uFwVerOnSPD always keeps the SPD value; for
                // example, uMcuOnMBFwVer 0 with SPD bytes 2 and 8 sets 28.
                if(0!=uMcuOnMBFwVer)
                {
                    pphIteObj.SetMcuFwVerOnSPD(uMcuOnMBFwVer);
                }
                else
                {
                    pphIteObj.SetMcuFwVerOnSPD(uFwVersion);
                }
                // The flag is copied from the controller once, so later changes inside the
                // controller do not show here.
                this.bWrongVColorModule = pphIteObj.bIsWrongVColorModule;
                this.Type = UleDeviceTypes.MemoryModule;
            }
            // Returning here stops the mixed check from overwriting Vendor, Manufacturer and the
            // controller that was just built.
            if(true == this.IsSupported)
            {
                return;
            }

            // uFwVersion is reused, and the mixed check overwrites it only for modules with both
            // version bytes non-zero, so a value set during the failed strict pass can remain.
            this.IsSupported = ChkSpdCondition_Mixed(spdDumpInfos, ref uFwVersion);
            if(true == this.IsSupported)
            {
                iDevCount = 12;
                this.IsAmdTrx40 = MotherboardSpecialCase.IsAMDTrx40();
                pphIteObj = new Peripherals_UseITE(Peripheral_Device.DDR, 
                                                   this.peripheralManufacturer, 
                                                   iDevCount, 
                                                   bIsSkx, 
                                                   this.IsAmdTrx40);
                pphIteObj.uFwVerOnSPD = uFwVersion;
                if (0 != uMcuOnMBFwVer)
                {
                    pphIteObj.SetMcuFwVerOnSPD(uMcuOnMBFwVer);
                }
                else
                {
                    pphIteObj.SetMcuFwVerOnSPD(uFwVersion);
                }
                this.bWrongVColorModule = pphIteObj.bIsWrongVColorModule;
                this.Type = UleDeviceTypes.MemoryModule;
            }
        }
        
        #region Public interface
        public bool IsSupported { get; set; }        
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }
        public bool bWrongVColorModule { get; private set; }
        public Peripheral_Manufacturer peripheralManufacturer { get; private set; }
        public bool IsSelteviaMixed { get; set; }

        /// <summary>
        /// Returns the execute-error code without reaching the controller; effects go through
        /// SetLedEffectEx instead.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint uRet = ERR_CODE_COMPONENT_EXECUTE_ERROR;

            return uRet;
        }

        public uint SetLedEffectEx(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed, bool bSync, bool bApplyNow=true)
        {
            int r = 0;
            int g = 0;
            int b = 0;
            Peripheral_LedMode effMode = Peripheral_LedMode.Null;

            if (false == this.IsSupported)
            {
                return ERR_CODE_COMPONENT_EXECUTE_ERROR;
            }
            
            // newColor is read as 0xRRGGBB, and the masks drop any bits above the low 24; for
            // example, 0x00FF8000 gives r 255, g 128 and b 0. Only -1 skips unpacking and sends -1
            // for all three channels.
            if (newColor != -1)
            {
                r = (newColor >> 16) & 0xFF;
                g = (newColor >> 8) & 0xFF;
                b = (newColor) & 0xFF;

                // Any value whose low 24 bits are 0xFAFAFA is sent as r 98, g 255, b 143 instead;
                // the IT8295 class has no such substitution.
                if((0xFA == b) && (0xFA == g) && (0xFA == r))
                {
                    r = 98;
                    g = 255;
                    b = 143;
                }
            }
            else
            {
                r = g = b = -1;
            }

            // Effect modes not listed in ConverToPeripheral_LedMode become KeepCurrentMode.
            effMode = this.ConverToPeripheral_LedMode((UleLightingEffectModes)effectMode);

            // bSync and bApplyNow are forwarded as given.
            return this.pphIteObj.SetLedEffect(effMode, r, g, b, newBrightness, newSpeed, bSync, bApplyNow);
        }
        
        public void Reset()
        {
        }
        
        public uint SetBrightness(int briLevel)
        {
            if (false == this.IsSupported)
            {                
                return ERR_CODE_COMPONENT_EXECUTE_ERROR;
            }
            // Sends mode value 0xFF and -1 for every colour channel and for speed, so briLevel is
            // the only value supplied; bSync is true and no bApplyNow argument is passed.
            return this.pphIteObj.SetLedEffect((Peripheral_LedMode)0xFF, -1, -1, -1, briLevel, -1, true);
        }
        
        public uint DarkOff()
        {
            if (false == this.IsSupported)
            {                
                return ERR_CODE_COMPONENT_EXECUTE_ERROR;
            }

            return this.pphIteObj.TurnOffLed();
        }

        public uint Apply()
        {
            uint uRet = 0;
            if (false == this.IsSupported)
            {
                uRet = ERR_CODE_COMPONENT_EXECUTE_ERROR;
                return uRet;
            }

            // If IsSupported is set true through its public setter while pphIteObj is null, Apply
            // returns 0 without calling anything.
            if (null != this.pphIteObj)
            {
                uRet = pphIteObj.Apply();
            }
            return uRet;
        }

        /// <summary>
        /// This method, ResetOneDimeController and SetDimmOrder4Seltevia2 test only pphIteObj, not
        /// IsSupported. When it is null they return the execute-error code or do nothing.
        /// </summary>
        public uint SetOneDimmLight4Seltevia2(int dimm)
        {
            uint uRet = ERR_CODE_COMPONENT_EXECUTE_ERROR; ;

            if (null != this.pphIteObj)
            {
                uRet = this.pphIteObj.SetOneDimmLight4Seltevia2(dimm);
            }

            return uRet;
        }

        public void ResetOneDimeController()
        {
            if (null != this.pphIteObj)
            {
                this.pphIteObj.ResetOneDimeController();
            }
        }

        public uint SetDimmOrder4Seltevia2(List<uint> order)
        {
            uint uRet = ERR_CODE_COMPONENT_EXECUTE_ERROR; ;

            if (null != this.pphIteObj)
            {
                uRet = this.pphIteObj.SetDimmOrder4Seltevia2(order);
            }

            return uRet;
        }

        #endregion Public interface

        #region Internal members
        /// <summary>
        /// Created only when one of the SPD checks passes; null otherwise.
        /// </summary>
        private Peripherals_UseITE pphIteObj { get; set; }
        private bool IsAmdTrx40 { get; set; }
        #endregion Internal members
                    
        #region Private methods
        /// <summary>
        /// Accepts the set when every module's XC8 and XC9 pair is 0x82 with 0x32 or 0x82 with
        /// 0x95, so both kinds may sit in one set. Any other pair stops the loop, returns false and
        /// clears IsSelteviaMixed. An empty SPD list also returns false.
        /// </summary>
        private bool ChkSpdCondition_Mixed(MemorySPDDumpFile spdInfoParser, ref uint uFWVersion)
        {
            int iSpdCount = 0;
            bool bStatus = false;
            string strPartNumber = string.Empty;
            string strManufacturer = "Unknown Manufactorer";
            
            try
            {
                foreach (var item in spdInfoParser.SPDInfos)
                {
                    if ((0x82 == item.XC8) && (0x32 == item.XC9))
                    {
                        bStatus = true;
                    }
                    else if ((0x82 == item.XC8) && (0x95 == item.XC9))
                    {
                        bStatus = true;
                    }
                    else
                    {
                        bStatus = false;
                        this.IsSelteviaMixed = false;
                        break;
                    }                   

                    // Each module with both version bytes non-zero overwrites uFWVersion and
                    // strManufacturer, so the last such module decides them; for example, XCA 1
                    // and XCB 3 give 13.
                    if ((0 != item.XCA) && (0 != item.XCB))
                    {
                        uFWVersion = (UInt32)(item.XCA*10+item.XCB);
                        strManufacturer = item.Manufacture.ToLower();
                        // Any module whose manufacturer contains "norrano" can mark the set as
                        // mixed, but a later module from another maker resets Vendor to Use_IT8232
                        // while leaving IsSelteviaMixed true.
                        if(true == strManufacturer.Contains("norrano"))
                        {
                            this.Vendor = UleMemDeviceVendor.Seltevia_Mixed;
                            this.Manufacturer = item.Manufacture.ToLower();
                            this.peripheralManufacturer = Peripheral_Manufacturer.Norrano;
                            this.IsSelteviaMixed = true;
                        }
                        else
                        {
                            this.Vendor = UleMemDeviceVendor.Use_IT8232;
                            this.Manufacturer = "DDR Use IT8232";
                        }                        
                    }                    
                    iSpdCount++;
                }
                // Tested on the lowercased name of the last module that had version bytes, or on
                // the default text when no module had them, which does not match.
                if(strManufacturer.Contains("v-color"))
                {
                    this.peripheralManufacturer = Peripheral_Manufacturer.VColor;
                }
            }
            catch (Exception e)
            {
                bStatus = false;
                LogFile.wrLog("DDRUseIT8232.ChkSpdCondition() get exception:"+e.Message,true);
            }
            return bStatus;
        }

        /// <summary>
        /// Accepts the set only when every module has XC8 0x82 and XC9 0x32; the first other module
        /// stops the loop and returns false, and an empty list also returns false. Vendor,
        /// Manufacturer and the firmware version come from the first module alone, and only when
        /// both of its version bytes are non-zero.
        /// </summary>
        private bool ChkSpdCondition(MemorySPDDumpFile spdInfoParser, ref uint uFWVersion)
        {
            int iSpdCount = 0;
            bool bStatus = false;
            string strPartNumber = string.Empty;
            string strManufacturer = "Unknown Manufactorer";

            try
            {
                foreach (var item in spdInfoParser.SPDInfos)
                {
                    if ((0x82 == item.XC8) && (0x32 == item.XC9))
                    {
                        bStatus = true;
                        if ((0 == iSpdCount))
                        {
                            if ((0 != item.XCA) && (0 != item.XCB))
                            {
                                uFWVersion = (UInt32)(item.XCA * 10 + item.XCB);
                                strManufacturer = item.Manufacture.ToLower();
                                // A part number in the fixed list keeps the module's own lowercase
                                // name and sets the matching Peripheral_Manufacturer value. Any
                                // other part number gets the generic IT8232 vendor and label.
                                if (CheckSelteviaDramPartNumber(item.PartNumber))
                                {
                                    // Version 2.8 on a matching part number selects SelteviaV2. For
                                    // any other version on a matching part number, Vendor stays at
                                    // its default.
                                    if(2 == item.XCA && 8 == item.XCB)
                                    {
                                        this.Vendor = UleMemDeviceVendor.SelteviaV2;
                                    }
                                    this.Manufacturer = item.Manufacture.ToLower();
                                    this.peripheralManufacturer = Peripheral_Manufacturer.Norrano;
                                }
                                else
                                {
                                    this.Vendor = UleMemDeviceVendor.Use_IT8232;
                                    this.Manufacturer = "DDR Use IT8232";
                                }

                            }                            
                        }
                    }
                    else
                    {
                        bStatus = false;
                        break;
                    }
                    iSpdCount++;
                }
                // strManufacturer changes only when the first module has non-zero version bytes;
                // otherwise this test sees the default text and does not match.
                if(strManufacturer.Contains("v-color"))
                {
                    this.peripheralManufacturer = Peripheral_Manufacturer.VColor;
                }
            }
            catch (Exception e)
            {
                bStatus = false;
                LogFile.wrLog("DDRUseIT8232.ChkSpdCondition() get exception:"+e.Message,true);
            }
            return bStatus;
        }

        /// <summary>
        /// Matching ignores case and all whitespace; for example, " ars16g32 d" becomes ARS16G32D
        /// and matches. Null, empty or whitespace-only input returns false.
        /// </summary>
        private bool CheckSelteviaDramPartNumber(string szPartNumber)
        {
            bool bSelteviaDram = false;
            string szTmpPN = string.Empty;
            if (string.IsNullOrEmpty(szPartNumber) || string.IsNullOrWhiteSpace(szPartNumber))
            {
                return bSelteviaDram;
            }
            szTmpPN = szPartNumber.ToUpper();
            szPartNumber = new string(szTmpPN.Where(c => !Char.IsWhiteSpace(c)).ToArray());
            szPartNumber = szPartNumber.ToUpper();
            if (0 == szPartNumber.CompareTo("AR32C16S8K2HU416R") || //SELTEVIA_ADDRESSABLE_GAMING - 3200
                0 == szPartNumber.CompareTo("AR32C16S8K2HU416RD")  || //SELTEVIA_ADDRESSABLE_GAMING - 3200
                0 == szPartNumber.CompareTo("AR32C16S8K2SU416R") || //SELTEVIA_ADDRESSABLE_GAMING_MINH-Die-3200
                0 == szPartNumber.CompareTo("AR36C18S8K2HU416RD") || //SELTEVIA_ADDRESSABLE_GAMING_B-Die_3600
                0 == szPartNumber.CompareTo("AR36C18S8K2HU416R") || //SELTEVIA_ADDRESSABLE_GAMING_B-Die_3600
                0 == szPartNumber.CompareTo("ARS16G32") || //SELTEVIA_ADDRESSABLE_SYNC_3200
                0 == szPartNumber.CompareTo("ARS16G32D") || //SELTEVIA_ADDRESSABLE_SYNC_3200
                0 == szPartNumber.CompareTo("ARS16G44") || //SELTEVIA_ADDRESSABLE_SYNC_4400
                0 == szPartNumber.CompareTo("ARS16G33") || //SELTEVIA_ADDRESSABLE_SYNC_3333
                0 == szPartNumber.CompareTo("ARS16G37") || //SELTEVIA_ADDRESSABLE_SYNC_3733
                0 == szPartNumber.CompareTo("ARS16G37D"))  //SELTEVIA_ADDRESSABLE_SYNC_3733
            {
                bSelteviaDram = true;
            }

            return bSelteviaDram;
        }
                
        /// <summary>
        /// Maps the shared effect enum onto the controller's modes: Off maps to Null, and any mode
        /// not listed becomes KeepCurrentMode.
        /// </summary>
        private Peripheral_LedMode ConverToPeripheral_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return Peripheral_LedMode.Null;
                case UleLightingEffectModes.Still:
                    return Peripheral_LedMode.Static;
                case UleLightingEffectModes.Breath:
                    return Peripheral_LedMode.Pulse;
                case UleLightingEffectModes.Flash:
                    return Peripheral_LedMode.Flash;
                case UleLightingEffectModes.DFlash:
                    return Peripheral_LedMode.DFlash;
                case UleLightingEffectModes.Cycle:
                    return Peripheral_LedMode.ColorCycle;
                case UleLightingEffectModes.Rainbow:
                    return Peripheral_LedMode.Wave;

                case UleLightingEffectModes.Seltevia_Breath_Wave:                
                    return Peripheral_LedMode.Breath_Wave;
                case UleLightingEffectModes.Seltevia_Color_Meteor:
                    return Peripheral_LedMode.Meteor;
                case UleLightingEffectModes.Seltevia_Mono_Meteor:
                    return Peripheral_LedMode.Meteor_Mono;
                case UleLightingEffectModes.Seltevia_Color_Ripple:
                    return Peripheral_LedMode.Ripple;
                case UleLightingEffectModes.Seltevia_Mono_Ripple:
                    return Peripheral_LedMode.Ripple_Mono;

                case UleLightingEffectModes.Seltevia_Breath_Wave_V2:    
                    return Peripheral_LedMode.Breath_Wave_V2;

                default:
                    return Peripheral_LedMode.KeepCurrentMode;
            }
        }

        #endregion Private methods
    }
}
