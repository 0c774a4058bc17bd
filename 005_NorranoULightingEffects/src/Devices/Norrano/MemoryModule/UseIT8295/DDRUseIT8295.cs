/*
 * Wraps a set of memory modules whose SPD data all carry one controller marker and forwards LED
 * requests to a Peripherals_UseITE object sized for 5 devices. The constructor runs a single SPD
 * check. On success it creates pphIteObj with the motherboard flag fixed to false and hands it the
 * SPD firmware version, and a non-zero caller version overrides the MCU setting. On failure
 * pphIteObj stays null and IsSupported stays false. Effect, brightness, off and apply calls first
 * test IsSupported, while the per-DIMM calls test only pphIteObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Utilities;
using Norrano.ULightingEffects.Metadata.SPD;
using device_type = Norrano.ULightingEffects.Devices.UleDeviceTypes;

namespace Norrano.ULightingEffects.Devices.Norrano.MemoryModule.UseIT8295
{
    public class DDRUseIT8295 : IUleDevice
    {
        /// <summary>
        /// Returned when the device is unsupported or has no controller, and by SetLedEffect on
        /// every call.
        /// </summary>
        private const uint ERR_CODE_COMPONENT_EXECUTE_ERROR = 4317;

        public DDRUseIT8295(MemorySPDDumpFile spdDumpInfos, 
                            List<UleRamModuleInformation> lstRamInfos, 
                            UleMcuTypes mom, 
                            uint uMcuOnMBFwVer,
                            bool bIsSkx = false)
        {
            int iDevCount = 0;
            uint uFwVersion = 0;
            IsSupported = false;
            pphIteObj = null;
            this.bWrongVColorModule = false;
            this.peripheralManufacturer = Peripheral_Manufacturer.Unknown_Manufacturer;

            IsSupported = ChkSpdCondition(spdDumpInfos, ref uFwVersion);
            if (true == IsSupported)
            {
                iDevCount = 5;
                this.pphIteObj = new Peripherals_UseITE(Peripheral_Device.DDR, 
                                                        this.peripheralManufacturer, 
                                                        iDevCount, bIsSkx, 
                                                        false);
                this.pphIteObj.uFwVerOnSPD = uFwVersion;
                // The caller's version wins when non-zero; for example, uMcuOnMBFwVer 31 overrides
                // SPD bytes 2 and 8, while 0 falls back to 28.
                if (0 != uMcuOnMBFwVer)
                {
                    this.pphIteObj.SetMcuFwVerOnSPD(uMcuOnMBFwVer);
                }
                else
                {
                    this.pphIteObj.SetMcuFwVerOnSPD(uFwVersion);
                }
                // The flag is copied from the controller once and is not refreshed afterwards.
                this.bWrongVColorModule = this.pphIteObj.bIsWrongVColorModule;
                this.Type = device_type.MemoryModule;                
            }           
        }
        
        #region Public interface
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }        
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }
        public bool bWrongVColorModule { get; private set; }
        public Peripheral_Manufacturer peripheralManufacturer { get; private set; }

        /// <summary>
        /// Returns the execute-error code without reaching the controller; effects go through
        /// SetLedEffectEx instead.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint uRet = ERR_CODE_COMPONENT_EXECUTE_ERROR;

            return uRet;
        }

        public uint SetLedEffectEx(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed, bool bSync, bool bApplyNow = true)
        {
            int r = 0;
            int g = 0;
            int b = 0;
            Peripheral_LedMode effMode = Peripheral_LedMode.Null;
            
            if (false == this.IsSupported)
            {                
                return ERR_CODE_COMPONENT_EXECUTE_ERROR;
            }

            // newColor is split as 0xRRGGBB; for example, 0x0000FF00 gives g 255 with r and b 0,
            // and -1 sends -1 for each channel. No colour value is substituted here.
            if(newColor != -1)
            {
                r = (newColor >> 16) & 0xFF;
                g = (newColor >> 8) & 0xFF;
                b = (newColor) & 0xFF;
            }
            else
            {
                r = g = b = -1;
            }

            effMode = this.ConverToPeripheral_LedMode((UleLightingEffectModes)effectMode);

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
            // the only value supplied; no bApplyNow argument is passed.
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
            if(false == this.IsSupported)
            {
                uRet = ERR_CODE_COMPONENT_EXECUTE_ERROR;
                return uRet;
            }

            // If IsSupported is set true from outside while pphIteObj is null, Apply returns 0
            // without calling anything.
            if(null != this.pphIteObj)
            {
                uRet = pphIteObj.Apply();
            }
            return uRet;
        }

        /// <summary>
        /// This method and the two after it test only pphIteObj, not IsSupported.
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
        Peripherals_UseITE pphIteObj { get; set; }
        #endregion Internal members
                    
        #region Private methods
        /// <summary>
        /// Requires every module to have XC8 0x82 and XC9 0x95. The whole set is rejected as soon
        /// as any module's manufacturer matches the excluded name, which is tested first, and an
        /// empty list returns false. Version, Vendor and Manufacturer come only from the first
        /// module, and only when both of its version bytes are non-zero.
        /// </summary>
        private bool ChkSpdCondition(MemorySPDDumpFile spd_dump_infos, ref uint uFWVersion)
        {
            int iSpdCount = 0;
            bool bStatus = false;
            string strPartNumber = string.Empty;
            string strManufacturer = "Unknown Manufactorer";
            
            try
            {
                foreach (var item in spd_dump_infos.SPDInfos)
                {
                    // The name is trimmed and uppercased before the comparison, so case and
                    // surrounding spaces do not affect the exclusion.
                    strManufacturer = item.Manufacture.ToUpper().Trim();
                    if (0 == strManufacturer.CompareTo("THERMALTAKE"))
                    {
                        bStatus = false;
                        break;
                    }
                    if ((item.XC8 == 0x82) && (item.XC9 == 0x95))
                    {
                        bStatus = true;
                        if ((0 == iSpdCount))
                        {
                            if ((0 != item.XCA) && (0 != item.XCB))
                            {
                                // For example, XCA 2 and XCB 8 give 28.
                                uFWVersion = (UInt32)(item.XCA * 10 + item.XCB);
                                strManufacturer = item.Manufacture.ToLower();
                                // A listed part number keeps the module's own lowercase name and
                                // sets the matching Peripheral_Manufacturer value. Any other part
                                // number gets the generic IT8295 vendor and label.
                                if (CheckSelteviaDramPartNumber(item.PartNumber))
                                {
                                    this.Vendor = UleMemDeviceVendor.Seltevia;
                                    this.Manufacturer = item.Manufacture.ToLower();
                                    this.peripheralManufacturer = Peripheral_Manufacturer.Norrano;
                                }
                                else
                                {
                                    this.Vendor = UleMemDeviceVendor.Use_IT8295;
                                    this.Manufacturer = "DDR Use IT8295";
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
                if (strManufacturer.Contains("v-color"))
                {
                    this.peripheralManufacturer = Peripheral_Manufacturer.VColor;
                }
            }
            catch (Exception e)
            {
                bStatus = false;
                LogFile.wrLog("DDRUseIT8295.ChkSpdCondition() get exception:" + e.Message, true);
            }
            return bStatus;
        }

        /// <summary>
        /// Matching ignores case and all whitespace; null, empty or whitespace-only input returns
        /// false.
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
            if(0 == szPartNumber.CompareTo("AR32C16S8K2HU416R") || //SELTEVIA_ADDRESSABLE_GAMING - 3200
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
        /// Off maps to Null, and any effect mode not listed becomes KeepCurrentMode.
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
