/*
 * Presents a second family of memory-module LED controllers through IUleDevice. ChkSpdCondition
 * reads an SPD dump and accepts the device only when every listed module carries the expected
 * identifying bytes; it also records the firmware version, vendor and manufacturer. The
 * constructor then builds a five-slot Peripherals_UseIT8295 object from those results. Every LED
 * method decodes its arguments and forwards them to that object, returning 4317 when the device is
 * unsupported or the object is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Norrano.ULightingEffects.Devices.UseIT8295.MemoryModule;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.UseIT8295.MemoryModule
{
    public class DDRUseIT8295 : IUleDevice
    {
        /// <summary>
        /// Non-null exactly when IsSupported is true, since only the supported branch of the
        /// constructor creates it.
        /// </summary>
        private Peripherals_UseIT8295 pphIteObj { get; set; }

        /// <summary>
        /// peripheralManufacturer must be settled by ChkSpdCondition before the controller object
        /// is built, because the object's constructor receives it.
        /// </summary>
        public DDRUseIT8295(string _cur_path, string spdxml, List<UleRamModuleInformation>lstRamInfos, UleMcuTypes mom, uint uMcuOnMBFwVer, bool bIsSkx = false ) 
        {
            int iSlotCt = 0;  
            uint uFWVer = 0;

            this.IsSupported = false;
            this.pphIteObj = null;
            this.bWrongVColorModule = false;
            this .peripheralManufacturer = Peripheral_Manufacturer.Unknown_Manufacturer;


            // Only support DDR with dsumped data in SPD.
            IsSupported = this.ChkSpdCondition(spdxml, out uFWVer);

            if (IsSupported)
            {
                iSlotCt = 5;


                this.pphIteObj = new Peripherals_UseIT8295(Peripheral_Device.DDR, this.peripheralManufacturer, iSlotCt, bIsSkx , _cur_path);

                this.pphIteObj.uFwVerOnSPD = uFWVer;

                // The motherboard MCU firmware version wins when it is nonzero; otherwise the
                // version from SPD is passed, which is itself 0 when the first entry had no
                // firmware bytes.
                if (uMcuOnMBFwVer != 0)
                    this.pphIteObj.GetMcuOnMBFwVer(uMcuOnMBFwVer);
                else
                    this.pphIteObj.GetMcuOnMBFwVer(uFWVer);

                this.bWrongVColorModule = this.pphIteObj.bIsWrongVColorModule;


                this.Type = UleDeviceTypes.MemoryModule;
            }
        }

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        public bool bWrongVColorModule { get; private set; }
        public Peripheral_Manufacturer peripheralManufacturer { get; private set; }

        public UInt32 SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            // Always returns 4317; SetLedEffectEx is the call that reaches the hardware.
            return 4317;
        }

        public UInt32 SetLedEffectEx(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed, bool bSync,bool bApplyNow = true)
        {
            int iR = 0;
            int iG = 0;
            int iB = 0;


            Peripheral_LedMode ePlm = Peripheral_LedMode.Null;


            if (!this.IsSupported)
                return 4317;



            // The color is read as 0xRRGGBB, so 0xFF0000 gives R 255, G 0 and B 0.
            iR = (newColor >> 16) & 0xFF;
            iG = (newColor >> 8) & 0xFF;
            iB =  newColor & 0xFF;

            ePlm = this.ConverToPeripheral_LedMode(effectMode);

            return this.pphIteObj.SetLedEffect(ePlm, iR, iG, iB, newBrightness, newSpeed,bSync,bApplyNow);
        }

        public void Reset()
        {

        }

        public UInt32 SetBrightness(int briLevel)
        {
            if (!this.IsSupported)
                return 4317;

            // Only briLevel is a caller value: the mode is KeepCurrentMode, the color channels and
            // speed are -1, and bSync is true.
            return this.pphIteObj.SetLedEffect(Peripheral_LedMode.KeepCurrentMode,-1,-1,-1,briLevel,-1,true);
        }

        public UInt32 DarkOff()
        {
            if (!this.IsSupported)
                return 4317;

            return this.pphIteObj.TurnOffLed();
        }

        public UInt32 Apply()
        {
            // Returns 4317 for an unsupported device, otherwise the controller object's Apply
            // result.
            UInt32 iRst = 0;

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
			// Tests the controller object for null instead of IsSupported, which gives the same
			// outcome because both are set together in the constructor.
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

        #region private func

        /// <summary>
        /// Succeeds only when at least one SPD entry exists and every entry has XC8 130 and XC9
        /// 149; the first mismatch ends the loop with false. Exceptions are logged and return
        /// false.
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

                // A failed lookup of the dump path returns false at once.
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

                // A returned instance that names another path, compared without regard to case, is
                // repointed at dpPth and refreshed before SPDInfos is read.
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
                        LogFile.wrLog(string.Format("DDRUseIT8295.ChkSpdCondition() XC8 = {0}, XC9 = {1}", spdinfo.XC8, spdinfo.XC9) );
                    }

                    if(spdinfo.XC8 != 130 || spdinfo.XC9 != 149)
                    {
                        bRst = false;
                        break;
                    }


                    bRst = true;
                    
                    // get the fw version from the first SPD only
                    if( ctSeq == 0 && spdinfo.XCA!=0 && spdinfo.XCB!=0 )
                    { 
                        // Taken only from the first entry and only when both of its bytes are
                        // nonzero; XCA 1 and XCB 5, for example, give 15.
                        uFWVersion = (uint)((spdinfo.XCA *10 ) + spdinfo.XCB);
                        strMf = spdinfo.Manufacture.ToLower();
                        if (strMf.Contains("norrano"))
                        {
                            // Unlike DDRUseIT8232, a Norrano module gets the Seltevia vendor
                            // whatever its firmware version.
                            this.Vendor = UleMemDeviceVendor.Seltevia;
                            this.Manufacturer = spdinfo.Manufacture.ToLower();
                            this.peripheralManufacturer = Peripheral_Manufacturer.Norrano;
                        }
                        else
                        {
                            this.Vendor = UleMemDeviceVendor.Use_IT8295;
                            this.Manufacturer = "DDR Use IT8295";
                        }
                    }

                    ctSeq++;
                }
                
                // Checks the first entry's lowercased name even when the loop stopped on a later
                // mismatch. When the first entry had no firmware bytes, strMf keeps its default
                // text, which does not match.
                if (strMf.Contains("v-color"))
                    this.peripheralManufacturer = Peripheral_Manufacturer.VColor;


                #endregion


                
            }
            catch (Exception ex)
            {
                bRst = false;
                LogFile.wrLog("DDRUseIT8295.ChkSpdCondition() get exception:" + ex.Message, true);
            }

            return bRst;
        }

        /// <summary>
        /// Unmapped effect modes fall to KeepCurrentMode (0xFF). Breath maps to Pulse and Rainbow
        /// maps to Wave.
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
