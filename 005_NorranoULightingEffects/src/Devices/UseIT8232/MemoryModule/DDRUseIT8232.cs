/*
 * Exposes an LED controller on memory modules through IUleDevice, and accepts it only when an SPD
 * dump lists modules whose identifying bytes all match. ChkSpdCondition runs first in the
 * constructor and fills Vendor, Manufacturer, peripheralManufacturer and the firmware version.
 * Those results configure a Peripherals_UseIT8295 object for twelve slots. Every LED method after
 * that decodes its arguments and forwards them to that object, which exists exactly when
 * IsSupported is true; otherwise the methods return 4317.
 */
using Norrano.ULightingEffects.Devices.UseIT8295.MemoryModule;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Norrano.ULightingEffects.Devices.UseIT8232.MemoryModule
{
    public class DDRUseIT8232 : IUleDevice
    {
        #region fields
        /// <summary>
        /// Created only for a supported device and null otherwise; each forwarding method tests
        /// IsSupported or null before using it.
        /// </summary>
        private Peripherals_UseIT8295 pphIteObj { get; set; }

        #endregion

        /// <summary>
        /// ChkSpdCondition has to run before the controller object is built, because it sets the
        /// peripheralManufacturer passed to that object's constructor.
        /// </summary>
        public DDRUseIT8232(string _cur_path, string spdxml, List<UleRamModuleInformation> lstRamInfos, 
                            UleMcuTypes mom, uint uMcuOnMBFwVer, bool bIsSkx = false)
        {
            // slot count on MB.
            int iSlotCt = 0;

            // FW version from SPD.
            uint uFWVer = 0;

            this.IsSupported = false;
            this.pphIteObj = null;
            this.bWrongVColorModule = false;
            this.peripheralManufacturer = Peripheral_Manufacturer.Unknown_Manufacturer;


            // Only support DDR with dsumped data in SPD.
            this.IsSupported = ChkSpdCondition(spdxml, out uFWVer);

            if (IsSupported)
            {
                // This class uses twelve slots, where DDRUseIT8295 passes five.
                iSlotCt = 12;


                this.pphIteObj = new Peripherals_UseIT8295(Peripheral_Device.DDR, this.peripheralManufacturer, iSlotCt, bIsSkx, _cur_path);

                this.pphIteObj.uFwVerOnSPD = uFWVer;

                // A nonzero firmware version from the motherboard MCU takes priority. Otherwise
                // the SPD version is used, for example 28 when XCA is 2 and XCB is 8.
                if (uMcuOnMBFwVer != 0)
                    this.pphIteObj.GetMcuOnMBFwVer(uMcuOnMBFwVer);
                else
                    this.pphIteObj.GetMcuOnMBFwVer(uFWVer);

                // Copied once from the controller object; a later change there does not update
                // this property.
                this.bWrongVColorModule = this.pphIteObj.bIsWrongVColorModule;


                // Only Type is set here. Vendor and Manufacturer come from ChkSpdCondition and can
                // stay unset when the first SPD entry has no firmware bytes.
                this.Type = UleDeviceTypes.MemoryModule;
            }
        }



        #region IUleDevice members
        /// <summary>
        /// Property: IsSupported
        /// </summary>
        /// <returns>bool</returns>
        public bool IsSupported { get; set; }
        /// <summary>
        /// Property: Vendor
        /// </summary>
        public UleMemDeviceVendor Vendor { get; set; }
        /// <summary>
        /// Property:Type
        /// </summary>
        public UleDeviceTypes Type { get; set; }

        /// <summary>
        /// Property: Manufacturer
        /// </summary>
        public string Manufacturer { get; set; }


        /// <summary>
        /// Property : bWrongVColorModule
        /// </summary>
        public bool bWrongVColorModule { get; private set; }

        /// <summary>
        /// Proeprty: peripheralManufacturer
        /// </summary>
        public Peripheral_Manufacturer peripheralManufacturer { get; private set; }

        /// <summary>
        /// SetLedEffect(UleLightingEffectModes, int, int, int)
        /// </summary>
        public UInt32 SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            // Always returns 4317 without touching the hardware; effects go through SetLedEffectEx
            // instead.
            return 4317;
        }

        /// <summary>
        /// Set Led Effect Ex
        /// </summary>
        public UInt32 SetLedEffectEx(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed, bool bSync,bool bApplyNow = true)
        {
            // Maps the effect with ConverToPeripheral_LedMode and forwards brightness, speed,
            // bSync and bApplyNow unchanged to the controller object.
            int iR = 0;
            int iG = 0;
            int iB = 0;


            Peripheral_LedMode ePlm = Peripheral_LedMode.Null;

            if (!this.IsSupported)
                return 4317;



            // The color is split as 0xRRGGBB, so 0x123456 gives R 18, G 52 and B 86, and any bits
            // above 24 are dropped.
            iR = (newColor>>16) & 0xFF;
            iG = (newColor>>8) & 0xFF;
            iB =  newColor & 0xFF;

            ePlm = this.ConverToPeripheral_LedMode(effectMode);

            return this.pphIteObj.SetLedEffect(ePlm, iR, iG,iB, newBrightness, newSpeed,bSync, bApplyNow);
        }

        public void Reset()
        {

        }

        /// <summary>
        /// Set Brightness of device.
        /// </summary>
        public UInt32 SetBrightness(int briLevel)
        {
            if (!this.IsSupported)
                return 4317;

            // Sends KeepCurrentMode with -1 for each color channel and for speed, and with bSync
            // true, so only the brightness level comes from the caller.
            return this.pphIteObj.SetLedEffect(Peripheral_LedMode.KeepCurrentMode,-1,-1,-1,briLevel,-1,true);
        }

        /// <summary>
        /// DarkOff()
        /// </summary>
        public UInt32 DarkOff()
        {
            if (!this.IsSupported)
                return 4317;

            return this.pphIteObj.TurnOffLed();
        }

        public UInt32 Apply()
        {
            UInt32 iRst = 0;

            // Returns 4317 when unsupported; otherwise it returns the controller object's Apply
            // result.
            if (!this.IsSupported)
            {
                iRst = 4317; 
                return iRst;
            }


            if (this.pphIteObj != null)
                iRst = this.pphIteObj.Apply();

            return iRst;
        }


		public UInt32 SetOneDimmLight4Seltevia2(int dimm)
		{
			// These three methods test the controller object for null rather than IsSupported.
			// Both tests agree because the object is built only for a supported device, and 4317
			// is returned without one.
			UInt32 iRst = 4317;
			
			if (this.pphIteObj != null)
				iRst = this.pphIteObj.SetOneDimmLight4Seltevia2(dimm);
			
			return iRst;
		}
		
		public void ResetOneDimeController()
		{
			if(this.pphIteObj != null)
				this.pphIteObj.ResetOneDimeController();
		}
		
		public UInt32 SetDimmOrder4Seltevia2(List<UInt32> order)
		{
			UInt32 iRst = 4317;
			
			if (this.pphIteObj != null)
				iRst = this.pphIteObj.SetDimmOrder4Seltevia2(order);
			
			return iRst;
		}
        #endregion

        #region private funcs

        /// <summary>
        /// Returns true only when the dump lists at least one module and every module has XC8 130
        /// and XC9 50; the first mismatch stops the loop with false. The firmware version and
        /// manufacturer come from the first entry only. An exception is logged and yields false,
        /// but fields set before the throw are kept.
        /// </summary>
        bool ChkSpdCondition(String xmlFilePath, out uint uFWVersion)
        {
            int ctSeq = 0;
            bool bRst = false;
            string dpPth = String.Empty;
            string strMf = "Unknown Manufactorer";
            MemorySPDDumpFile spdinf = null;

            uFWVersion = 0;

            try
            {

                #region get the dump path

                // If the path lookup fails, the method returns false before any dump is opened.
                bRst = SPDDumpFilePath.Get(xmlFilePath, out dpPth);

                if(!bRst)
                    return bRst;
                 
                bRst = false;

                if (String.IsNullOrEmpty(dpPth) && String.IsNullOrWhiteSpace(dpPth))
                {
                    return bRst;
                }

                #endregion 
                
                #region get the dump spd obj by the dump path

                spdinf = MemorySPDDumpFile.CreateInstance(dpPth);

                // If the returned instance holds a different path, compared without regard to
                // case, it is pointed at dpPth and refreshed so that SPDInfos describe this dump.
                if (String.Compare (spdinf.FilePath,dpPth,true,CultureInfo.InvariantCulture)!=0)
                {
                    spdinf.FilePath = dpPth;
                    spdinf.Refresh();
                }

                #endregion

                #region every spd info and decide it's available

                foreach (MemorySPDInfo spdinfo in spdinf.SPDInfos)
                {
                    if(ctSeq==0)
                    { 
                        // get the id only first time
                        LogFile.wrLog(string.Format("DDRUseIT8232.ChkSpdCondition() XC8 = {0}, XC9 = {1}", spdinfo.XC8, spdinfo.XC9) );
                    }

                    if(spdinfo.XC8 != 130 || spdinfo.XC9 != 50)
                    {
                        bRst = false;
                        break;
                    }


                    bRst = true;


                    // get the fw version from the first SPD only
                    if( ctSeq == 0 && spdinfo.XCA!=0 && spdinfo.XCB!=0 )
                    { 
                        // Computed only when both XCA and XCB of the first entry are nonzero; for
                        // example, XCA 3 and XCB 1 give 31. Otherwise the version stays 0 and
                        // strMf keeps its default text.
                        uFWVersion = (uint)((spdinfo.XCA *10 ) + spdinfo.XCB);
                        strMf = spdinfo.Manufacture.ToLower();
                        if (strMf.Contains("norrano"))
                        {
                            // The norrano vendor is set only for firmware 2.8; other norrano
                            // firmware leaves Vendor unassigned.
                            if(spdinfo.XCA == 2 && spdinfo.XCB == 8)
                                this.Vendor = UleMemDeviceVendor.SelteviaV2;

                            this.Manufacturer = spdinfo.Manufacture.ToLower();
                            this.peripheralManufacturer = Peripheral_Manufacturer.Norrano;
                        }
                        else
                        {
                            // Any other maker is reported under the Use_IT8232 vendor with a fixed
                            // manufacturer name.
                            this.Vendor = UleMemDeviceVendor.Use_IT8232;
                            this.Manufacturer = "DDR Use IT8232";
                        }
                    }

                    ctSeq++;
                }
                
                // Decided after the loop from the first module's manufacturer name; it replaces
                // Unknown but never replaces Norrano.
                if (strMf.Contains("v-color"))
                    this.peripheralManufacturer = Peripheral_Manufacturer.VColor;


                #endregion


                
            }
            catch (Exception ex)
            {
                bRst = false;
                LogFile.wrLog("DDRUseIT8232.ChkSpdCondition() get exception:" + ex.Message, true);
            }

            return bRst;
        }

        /// <summary>
        /// Maps shared effect modes onto controller codes. Breath becomes Pulse, Rainbow becomes
        /// Wave and Seltevia_Color_Meteor becomes the multicolor Meteor. Any mode without a case
        /// becomes KeepCurrentMode, the same code SetBrightness sends.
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



        #endregion
    }
}
