/*
 * Finds one lighting-capable device on the machine and forwards colour, pattern, speed, brightness
 * and off requests to the object that drives it. The device can be a memory module set, an M.2 or
 * PCIe disk, a miscellaneous PCIe board, an AverMedia card or box, or a device set reached through
 * the CorsairV4 provider. A static singleton holds the state. A probe method (CreateInstance,
 * RAM_LED_Object, Disk_LED_Object and the like) sets IsSupported, Type and a vendor value and
 * stores the matching driver object in a private property. The public effect methods switch on
 * Type to pick a path, and each path switches on the vendor value to reach that stored object.
 * Memory paths run under an SMBus mutex, and the last colour, pattern and brightness are kept in
 * fields so that calls passing -1 reuse them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Norrano.ULightingEffects.Devices.CorsairV4;
using Norrano.ULightingEffects.Devices.ENE.DiskModule;
using Norrano.ULightingEffects.Devices.ENE.MemoryModule;
using Norrano.ULightingEffects.Devices.ENE.MiscModule;
using Norrano.ULightingEffects.Devices.Kingston.MemoryModule;
using Norrano.ULightingEffects.Devices.Galax.MemoryModule;
using Norrano.ULightingEffects.Devices.NuvoTon.MemoryModule;
using Norrano.ULightingEffects.Devices.Apacer.MemoryModule;
using Norrano.ULightingEffects.Devices.Patriot.MemoryModule;
using Norrano.ULightingEffects.Devices.Corsair.MemoryModule;
using Norrano.ULightingEffects.Devices.Norrano.MemoryModule.UseIT8295;
using Norrano.ULightingEffects.Devices.Norrano.MemoryModule.UseIT8232;
using Norrano.ULightingEffects.Devices.Patriot.MemoryUHModule;
using Norrano.ULightingEffects.Devices.Phison.DiskModule;
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Metadata.Disk;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;
using Norrano.ULightingEffects.Devices.AverMedia;

namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// Holds at most one detected device family at a time. Every probe overwrites IsSupported, Type
    /// and the vendor fields, so the last probe that ran decides where later effect calls go.
    /// Driver objects left over from earlier probes stay in their properties but are reached only
    /// when the vendor value points at them.
    /// </summary>
    public class PeripheralDeviceManagement : IDisposable
    {
        #region The constructor of singleton pattern

        /// <summary>
        /// Starts in the unsupported state with an Unknown vendor, so any effect call made before a
        /// probe succeeds returns ERROR_INVALID_OPERATION or does nothing. The log file name is set
        /// up here, before any probe method writes to the log.
        /// </summary>
        public PeripheralDeviceManagement()
        {
            this.IsSupported = false;
            this.szManufacturer = string.Empty;
            this.Manufacturer = UleMemDeviceVendor.Unknown;

            LogFile.IntialFileName();

            this.IsDisposed = false;
            // Default brightness of 9. It matches the default Brightness of SetLEDEffect2 and
            // Software_Control, and it is what the IT8295, IT8232, CorsairV2 and Galax paths send
            // until SetBrightness changes it.
            this.brig_level = 9;

            // The ENE DIMM and LED counts stay 0 until MemENEGetLedCapability fills them. While
            // they are 0, MemENESetLedEffect accepts only dimmIdx 0 or less, and patterns 1 to 3
            // only with an empty colour list.
            this.MemENEDimmCount = 0;
            this.MemENELedCount = 0;
        }
        #endregion

        #region The Functions of PeripheralDeviceManagement

        /// <summary>
        /// Returns the singleton, creating it on first use. When the SMBus library starts, a
        /// singleton that already has a supported, known vendor is returned as is. Otherwise the
        /// MCU memory probe runs with no SPD path, a null module list, MCU type Mcu_IT7236,
        /// firmware version 0 and board id A_X399. If the library does not start, the instance is
        /// returned without probing, so IsSupported stays whatever it was before.
        /// </summary>
        public static PeripheralDeviceManagement CreateInstance(string currentDirectoryPath)
        {
            if (m_instance == null)
            {
                m_instance = new PeripheralDeviceManagement();
            }

            uint uVal = InvkSMBCtrlHelper.Instance.LibInitial();
            if (uVal == InvkSMB.hr.S_OK)
            {
                // Both conditions are needed. A probe can leave IsSupported true with Manufacturer
                // still Unknown, and such an instance is probed again.
                if (m_instance.IsSupported && m_instance.Manufacturer != UleMemDeviceVendor.Unknown)
                {
                    return m_instance;
                }
                else
                {
                    // The null list is safe here because GetMemoryType replaces a null list with a
                    // new one before reading the SPD data.
                    m_instance.RAM_MCU_LED_Object("", "", null, UleMcuTypes.Mcu_IT7236, 0x00000000, UleMBIdentifyNumber.A_X399);
                }
            }

            return m_instance;
        }

        /// <summary>
        /// Runs the probe that fits the requested vendor on the singleton. Vendors without their
        /// own case fall back to the generic MCU memory probe of the other overload. Exceptions
        /// from any probe are logged and swallowed, and the instance is still returned, so callers
        /// must check IsSupported rather than rely on an exception.
        /// </summary>
        public static PeripheralDeviceManagement CreateInstance(UleMemDeviceVendor targetDeviceVendor, string currentDirectoryPath)
        {
            try
            {
                if (m_instance == null)
                {
                    m_instance = new PeripheralDeviceManagement();
                }

                switch (targetDeviceVendor)
                {
                    case UleMemDeviceVendor.CorsairV2:
                        m_instance.RAM_LED_CorsairObject();
                        break;
                    case UleMemDeviceVendor.ENE:
                        m_instance.RAM_LED_EneSolutionObject();
                        break;
                    case UleMemDeviceVendor.Kingston:
                    // Only the Kingston probe checks that the SMBus library starts. When it fails,
                    // the instance keeps its earlier state and no probe runs.
                    case UleMemDeviceVendor.Kingston_D5:
                        if (InvkSMBCtrlHelper.Instance.LibInitial() == InvkSMB.hr.S_OK)
                        {
                            m_instance.RAM_LED_KingstonObject();
                        }
                        break;
                    case UleMemDeviceVendor.NuvoTon:
                        m_instance.RAM_LED_NuvotonSolutionObject();
                        break;
                    default:
                        // The returned value is ignored because it is the same singleton held in
                        // m_instance.
                        CreateInstance(currentDirectoryPath);
                        break;
                }
            }
            catch (Exception exp)
            {
                LogFile.wrLog(exp.ToString(), true);
            }

            return m_instance;
        }

        // The function will be invoked instead of Dispose()
        public static void ReleaseInstance()
        {
            // After disposal the static reference is cleared, so the next CreateInstance builds a
            // fresh object. The shared SPD dump singleton is released as well, so the next memory
            // probe reads SPD data again. A second call does nothing because m_instance is then
            // null.
            if (m_instance != null)
            {
                m_instance.Dispose();
                m_instance = null;
                MemorySPDDumpFile.ReleaseInstance();
            }
        }
        #endregion

        #region The properties of PeripheralDeviceManagement class

        /// <summary>
        /// True only after the most recent probe found a device. Every probe sets it to false
        /// before it starts.
        /// </summary>
        public bool IsSupported { get; private set; }
        /// <summary>
        /// Memory-side vendor. The memory effect, brightness, apply and off paths switch on it.
        /// Disk, misc and AverMedia probes also write it from their device objects.
        /// </summary>
        public UleMemDeviceVendor Manufacturer { get; set; }
        /// <summary>
        /// Chooses the driver in the disk paths. Only Disk_LED_Object sets it.
        /// </summary>
        public UleDiskDeviceVendor Manufacturer4Disk { get; set; }
        /// <summary>
        /// Chooses the driver in the PCIe paths. Only the Miscellaneous probes set it.
        /// </summary>
        public UleMiscDeviceVendor Manufacturer4Misc { get; set; }
        /// <summary>
        /// Chooses between the add-on card and the capture box in the AverMedia paths.
        /// </summary>
        public UleAverMediaDevice AverMediaDeviceType { get; set; }
        /// <summary>
        /// Manufacturer name taken from SPD data or from the driver object that was found. It is
        /// empty when a memory probe fails at its end.
        /// </summary>
        public string szManufacturer {get;private set;}
        public bool IsRealTimeControl { get; private set; }
        /// <summary>
        /// Set to true when either the IT8295 object or the IT8232 object accepts the modules, not
        /// only for IT8295.
        /// </summary>
        public bool bCtrl_By_IT8295 { get; private set; }
        /// <summary>
        /// Copied from whichever IT8295 or IT8232 object accepted the modules. It is reset to false
        /// at the start of each memory probe.
        /// </summary>
        public bool bWrongVColorModule { get; private set; }
        /// <summary>
        /// Decides which per-device path the public effect and off methods take. Probes that fail
        /// leave the previous Type unchanged, so IsSupported must be checked together with it.
        /// </summary>
        public UleDeviceTypes Type { get; set; }
        #endregion

        #region The methods of PeripheralDeviceManagement class

        /// <summary>
        /// Builds the miscellaneous PCIe driver and, when it reports support, takes vendor, misc
        /// vendor, Type and the device list from it. ActiveDeviceArray is a new ArrayList built
        /// from that list. On failure ActiveDeviceArray and Type keep their earlier values.
        /// </summary>
        public void Miscellaneous_LED_Object()
        {
            this.IsSupported = false;
            this.IsRealTimeControl = false;
            this.eneMiscellaneousObj = new EneMiscDevice();
            if (this.eneMiscellaneousObj.IsSupported)
            {
                this.IsSupported = true;
                this.IsRealTimeControl = true;
                this.Manufacturer = this.eneMiscellaneousObj.Vendor;
                this.Manufacturer4Misc = this.eneMiscellaneousObj.Vendor4Misc;
                this.Type = this.eneMiscellaneousObj.Type;
                this.ActiveDeviceArray = new ArrayList(this.eneMiscellaneousObj.DeviceList);
                LogFile.wrLog("PCIe_LED_Object is Supported.", true);
                return;
            }

            LogFile.wrLog("PCIe_LED_Object is NOT Support.", true);
        }

        /// <summary>
        /// Has the same body as Miscellaneous_LED_Object, so both probes leave the object in the
        /// same state.
        /// </summary>
        public void Miscellaneous_LED_ObjectEx()
        {
            this.IsSupported = false;
            this.IsRealTimeControl = false;
            this.eneMiscellaneousObj = new EneMiscDevice();
            if (this.eneMiscellaneousObj.IsSupported)
            {
                this.IsSupported = true;
                this.IsRealTimeControl = true;
                this.Manufacturer = this.eneMiscellaneousObj.Vendor;
                this.Manufacturer4Misc = this.eneMiscellaneousObj.Vendor4Misc;
                this.Type = this.eneMiscellaneousObj.Type;
                this.ActiveDeviceArray = new ArrayList(this.eneMiscellaneousObj.DeviceList);
                LogFile.wrLog("PCIe_LED_Object is Supported.", true);
                return;
            }

            LogFile.wrLog("PCIe_LED_Object is NOT Support.", true);
        }

        /// <summary>
        /// DDR4 probe chain, stopping at the first driver that accepts the modules. The order is
        /// IT8295 then IT8232, which both need no board id. Then, when the board id is known, the
        /// UH driver for an SPD vendor string of "0", the vendor-specific driver picked from the
        /// SPD name, and finally the ENE and Patriot drivers. It returns the result but does not
        /// set IsSupported; RAM_LED_Object assigns it.
        /// </summary>
        private bool RAM_LED_Object_DDR4(MemorySPDDumpFile spdInfoParser, List<UleRamModuleInformation> lstRamInfos, string szMemVendor, UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            bool memSupport = false;
            UleMemDeviceVendor memVendor = UleMemDeviceVendor.Unknown;

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;

            // The MCU drivers are tried before any check of mb_id, so boards with an Unknown
            // identify number can still be driven through IT8295 or IT8232. IsRealTimeControl
            // stays false on these two paths.
            this.useIT8295DeviceObj = new DDRUseIT8295(spdInfoParser, lstRamInfos, mon, uMcuOnMBFwVer, _bIsSkx);
            if (this.useIT8295DeviceObj.IsSupported)
            {
                this.bCtrl_By_IT8295 = true;
                this.Manufacturer = this.useIT8295DeviceObj.Vendor;
                this.szManufacturer = this.useIT8295DeviceObj.Manufacturer;
                this.bWrongVColorModule = this.useIT8295DeviceObj.bWrongVColorModule;
                this.Type = this.useIT8295DeviceObj.Type;
                memSupport = true;
                return memSupport;
            }

            this.useIT8232DeviceObj = new DDRUseIT8232(spdInfoParser, lstRamInfos, mon, uMcuOnMBFwVer, _bIsSkx);
            if (this.useIT8232DeviceObj.IsSupported)
            {
                this.bCtrl_By_IT8295 = true;
                this.Manufacturer = this.useIT8232DeviceObj.Vendor;
                this.szManufacturer = this.useIT8232DeviceObj.Manufacturer;
                this.bWrongVColorModule = this.useIT8232DeviceObj.bWrongVColorModule;
                this.Type = this.useIT8232DeviceObj.Type;
                memSupport = true;
                return memSupport;
            }

            // Every later driver needs a known board, so the chain ends here with false.
            if (mb_id == UleMBIdentifyNumber.Unknown)
            {
                LogFile.wrLog("MB Identify Number = " + mb_id.ToString(), true);
                Thread.Sleep(1);
                return memSupport;
            }

            // An SPD manufacturer string of exactly "0" is the only case that tries the UH driver.
            // That driver works from the module list, not the SPD parser.
            if (string.Equals(szMemVendor, "0"))
            {
                this.patriotUHDeviceObj = new PatriotMemoryDeviceUH(lstRamInfos);

                if (this.patriotUHDeviceObj.IsSupported)
                {
                    this.IsRealTimeControl = true;
                    this.Manufacturer = this.patriotUHDeviceObj.Vendor;
                    this.szManufacturer = this.patriotUHDeviceObj.Manufacturer;
                    this.Type = UleDeviceTypes.MemoryModule;
                    memSupport = true;
                    return memSupport;
                }
            }

            // Maps the common SPD manufacturer name to a vendor enum. When the name is recognised,
            // the result of that vendor's driver is final, and the ENE and Patriot fallbacks below
            // are not tried even if the driver declines.
            this.DetectMemoryManufacturer(szMemVendor, lstRamInfos, out memVendor);

            if (memVendor != UleMemDeviceVendor.Unknown)
            {
                memSupport = SetMemoryObject(memVendor, spdInfoParser, mon, mb_id, uMcuOnMBFwVer, _bIsSkx);

                if (memSupport)
                {
                    this.IsRealTimeControl = true;
                    this.Manufacturer = memVendor;
                    this.szManufacturer = szMemVendor;
                    this.Type = UleDeviceTypes.MemoryModule;

                    LogFile.wrLog("DetectMemoryManufacturer memVendor V4 = " + memVendor.ToString(), true);
                    Thread.Sleep(1);
                }

                return memSupport;
            }

            // Reached only for names DetectMemoryManufacturer does not recognise. The false
            // argument selects the non-DDR5 mode of the ENE driver.
            this.eneDeviceObj = new EneMemoryDevice(spdInfoParser, false);

            if (this.eneDeviceObj.IsSupported)
            {
                memSupport = true;
                this.IsRealTimeControl = true;
                this.Manufacturer = this.eneDeviceObj.Vendor;
                this.szManufacturer = this.eneDeviceObj.Manufacturer;
            }
            else
            {
                // Failed ENE and Patriot objects are set to null, so MemENEGetLedCapability
                // reports ERROR_INVALID_OPERATION instead of using a driver that declined.
                this.eneDeviceObj = null;
                this.patriotDeviceObj = new PatriotMemoryDevice(spdInfoParser);

                if (this.patriotDeviceObj.IsSupported)
                {
                    memSupport = true;
                    this.IsRealTimeControl = true;
                    this.Manufacturer = this.patriotDeviceObj.Vendor;
                    this.szManufacturer = this.patriotDeviceObj.Manufacturer;
                }
                else
                {
                    this.patriotDeviceObj = null;
                    memSupport = false;
                    this.IsRealTimeControl = false;
                    this.Manufacturer = UleMemDeviceVendor.Unknown;
                    this.szManufacturer = string.Empty;
                }
            }
            return memSupport;
        }

        /// <summary>
        /// DDR5 probe chain. A common SPD name that maps to a vendor goes to SetMemoryObject with
        /// the DDR5 flag. Any other name falls back to the ENE driver in DDR5 mode. It does not
        /// reset the flags itself; RAM_LED_Object has already done that.
        /// </summary>
        private bool RAM_LED_Object_DDR5(MemorySPDDumpFile spdInfoParser, List<UleRamModuleInformation> lstRamInfos, string szMemVendor, UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            bool memSupport = false;
            UleMemDeviceVendor memVendor = UleMemDeviceVendor.Unknown;

            // DetectMemoryManufacturerV5 maps this name to Unknown, so this branch always returns
            // false and keeps such modules away from the ENE fallback. For example, the name
            // "corsair" matches here case-insensitively, maps to Unknown and ends the probe with
            // false.
            if (string.Compare(szMemVendor, "CORSAIR", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                DetectMemoryManufacturerV5(szMemVendor, lstRamInfos, out memVendor);

                if (memVendor == UleMemDeviceVendor.Unknown)
                {
                    return memSupport;
                }
            }
            else
            {
                DetectMemoryManufacturerV5(szMemVendor, lstRamInfos, out memVendor);
            }

            // Only Kingston_D5 reaches this branch, because that is the single non-Unknown value
            // DetectMemoryManufacturerV5 returns.
            if (memVendor != UleMemDeviceVendor.Unknown)
            {
                memSupport = SetMemoryObject(memVendor, spdInfoParser, mon, mb_id, uMcuOnMBFwVer, _bIsSkx, true);

                if (!memSupport)
                {
                    return memSupport;
                }

                this.IsRealTimeControl = true;
                this.Manufacturer = memVendor;
                this.szManufacturer = szMemVendor;
                this.Type = UleDeviceTypes.MemoryModule;

                LogFile.wrLog("DetectMemoryManufacturer memVendor V5 = " + memVendor.ToString(), true);
                Thread.Sleep(1);
            }
            else
            {
                this.eneDeviceObj = new EneMemoryDevice(spdInfoParser, true);

                if (this.eneDeviceObj.IsSupported)
                {
                    memSupport = true;
                    this.IsRealTimeControl = true;
                    this.Manufacturer = this.eneDeviceObj.Vendor;
                    this.szManufacturer = this.eneDeviceObj.Manufacturer;
                }
                else
                {
                    this.eneDeviceObj = null;
                }
            }
            return memSupport;
        }

        // MCU Control
        private bool RAM_MCU_LED_Object_DDR4(MemorySPDDumpFile spdInfoParser, List<UleRamModuleInformation> lstRamInfos, string szMemVendor, UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            // Same chain as RAM_LED_Object_DDR4 up to vendor detection; only the fallback differs.
            // When the name is unrecognised, the Patriot driver is tried only if the SPD name is
            // exactly "UNKNOWN", and the ENE driver is never tried. Any other unrecognised name
            // ends with vendor Unknown and an empty name.
            bool memSupport = false;
            UleMemDeviceVendor memVendor = UleMemDeviceVendor.Unknown;

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;

            this.useIT8295DeviceObj = new DDRUseIT8295(spdInfoParser, lstRamInfos, mon, uMcuOnMBFwVer, _bIsSkx);
            if (this.useIT8295DeviceObj.IsSupported)
            {
                this.bCtrl_By_IT8295 = true;
                this.Manufacturer = this.useIT8295DeviceObj.Vendor;
                this.szManufacturer = this.useIT8295DeviceObj.Manufacturer;
                this.bWrongVColorModule = this.useIT8295DeviceObj.bWrongVColorModule;
                this.Type = this.useIT8295DeviceObj.Type;
                memSupport = true;
                return memSupport;
            }

            this.useIT8232DeviceObj = new DDRUseIT8232(spdInfoParser, lstRamInfos, mon, uMcuOnMBFwVer, _bIsSkx);
            if (this.useIT8232DeviceObj.IsSupported)
            {
                this.bCtrl_By_IT8295 = true;
                this.Manufacturer = this.useIT8232DeviceObj.Vendor;
                this.szManufacturer = this.useIT8232DeviceObj.Manufacturer;
                this.bWrongVColorModule = this.useIT8232DeviceObj.bWrongVColorModule;
                this.Type = this.useIT8232DeviceObj.Type;
                memSupport = true;
                return memSupport;
            }

            if (mb_id == UleMBIdentifyNumber.Unknown)
            {
                LogFile.wrLog("MB Identify Number = " + mb_id.ToString(), true);
                Thread.Sleep(1);
                return memSupport;
            }

            if (string.Equals(szMemVendor, "0"))
            {
                this.patriotUHDeviceObj = new PatriotMemoryDeviceUH(lstRamInfos);

                if (this.patriotUHDeviceObj.IsSupported)
                {
                    this.IsRealTimeControl = true;
                    this.Manufacturer = this.patriotUHDeviceObj.Vendor;
                    this.szManufacturer = this.patriotUHDeviceObj.Manufacturer;
                    this.Type = UleDeviceTypes.MemoryModule;
                    memSupport = true;
                    return memSupport;
                }
            }

            this.DetectMemoryManufacturer(szMemVendor, lstRamInfos, out memVendor);

            if (memVendor != UleMemDeviceVendor.Unknown)
            {  
                memSupport = SetMemoryObject(memVendor, spdInfoParser, mon, mb_id, uMcuOnMBFwVer, _bIsSkx);

                if (memSupport)
                {
                    this.IsRealTimeControl = true;
                    this.Manufacturer = memVendor;
                    this.szManufacturer = szMemVendor;
                    this.Type = UleDeviceTypes.MemoryModule;

                    LogFile.wrLog("DetectMemoryManufacturer memVendor V4 = " + memVendor.ToString(), true);
                    Thread.Sleep(1);
                }

                return memSupport;
            }

            // The comparison is case-sensitive and SPD names are upper-cased by GetMemoryType, so
            // this matches an SPD manufacturer reported as unknown in any letter case.
            if (string.Equals(szMemVendor, "UNKNOWN"))
            {
                this.patriotDeviceObj = new PatriotMemoryDevice(spdInfoParser);

                if (this.patriotDeviceObj.IsSupported)
                {
                    this.IsRealTimeControl = true;
                    this.Manufacturer = this.patriotDeviceObj.Vendor;
                    this.szManufacturer = this.patriotDeviceObj.Manufacturer;
                    this.Type = UleDeviceTypes.MemoryModule;
                    memSupport = true;
                    return memSupport;
                }
            }

            memSupport = false;
            this.IsRealTimeControl = false;
            this.Manufacturer = UleMemDeviceVendor.Unknown;
            this.szManufacturer = string.Empty;
            return memSupport;
        }

        /// <summary>
        /// DDR5 chain for the MCU probe. Unlike RAM_LED_Object_DDR5 it has no ENE fallback, so only
        /// names that map to Kingston_D5 can succeed.
        /// </summary>
        private bool RAM_MCU_LED_Object_DDR5(MemorySPDDumpFile spdInfoParser, List<UleRamModuleInformation> lstRamInfos, string szMemVendor, UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            bool memSupport = false;
            UleMemDeviceVendor memVendor = UleMemDeviceVendor.Unknown;

            if (string.Compare(szMemVendor, "CORSAIR", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                DetectMemoryManufacturerV5(szMemVendor, lstRamInfos, out memVendor);

                if (memVendor == UleMemDeviceVendor.Unknown)
                {
                    return memSupport;
                }
            }
            else
            {
                DetectMemoryManufacturerV5(szMemVendor, lstRamInfos, out memVendor);
            }

            if (memVendor != UleMemDeviceVendor.Unknown)
            {
                memSupport = SetMemoryObject(memVendor, spdInfoParser, mon, mb_id, uMcuOnMBFwVer, _bIsSkx, true);

                if (!memSupport)
                {
                    return memSupport;
                }

                this.IsRealTimeControl = true;
                this.Manufacturer = memVendor;
                this.szManufacturer = szMemVendor;
                this.Type = UleDeviceTypes.MemoryModule;

                LogFile.wrLog("DetectMemoryManufacturer memVendor V5 = " + memVendor.ToString(), true);
                Thread.Sleep(1);
            }
            else
            {
                memSupport = false;
            }

            return memSupport;
        }

        /// <summary>
        /// Turns the LEDs off on whichever device Type points at. Only the memory path takes the
        /// SMBus mutex. A Type with no branch here, such as CorsairGenericDevice, makes the call do
        /// nothing.
        /// </summary>
        public void TurnOffRamLed()
        {
            if (!this.IsSupported)
            {
                return;
            }

            if (this.Type == UleDeviceTypes.MemoryModule)
            {
                try
                {
                    UleMutexAssistant.Open();
                    // -1 waits without a time limit. The release below runs whether or not the
                    // wait succeeded, also when an exception is thrown.
                    try
                    {
                        if (UleMutexAssistant.WaitSmBus(-1))
                        {
                            this.TurnOffRamLedToMem();
                        }
                    }
                    finally
                    {
                        UleMutexAssistant.ReleaseSmBus();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from opening or waiting on the mutex, or from the driver call,
                    // are only logged. The caller gets no signal that the LEDs may still be lit.
                    LogFile.wrLog("[SmbProtocol]: SwitchTo(), " + e.Message);
                }
            }
            else if (this.Type == UleDeviceTypes.SSDModuleM2)
            {
                this.TurnOffRamLedToDisk();
            }
            else if (this.Type == UleDeviceTypes.PCIeSSDModule)
            {
                this.TurnOffRamLedToPCIe();
            }
            else if (this.Type == UleDeviceTypes.AverMedia)
            {
                this.TurnOffRamLedToAver();
            }
        }

        /// <summary>
        /// Sets an effect from separate RGB parts, where -1 means "keep the previous value". The
        /// return value is S_OK when Type matches no branch and also when the SMBus wait returns
        /// false, because retval keeps its initial value. This is the only effect entry point that
        /// routes CorsairGenericDevice.
        /// </summary>
        public uint SetLEDEffect(int Red, int Green, int Blue, int Speed, int Pattern, bool bSync = false)
        {
            uint retval = InvkSMB.hr.S_OK;

            if (this.Type == UleDeviceTypes.MemoryModule)
            {
                try
                {
                    UleMutexAssistant.Open();

                    try
                    {
                        if (UleMutexAssistant.WaitSmBus(-1))
                        {
                            retval = this.SetLEDEffectToMem(Red, Green, Blue, Speed, Pattern, bSync);
                        }
                    }
                    finally
                    {
                        UleMutexAssistant.ReleaseSmBus();
                    }
                }
                catch (Exception e)
                {
                    // An exception on the memory path is turned into ERROR_INVALID_OPERATION; the
                    // mutex has already been released by the finally block above.
                    retval = ERROR_INVALID_OPERATION;
                    LogFile.wrLog("[SmbProtocol]: SwitchTo(), " + e.Message);
                }
            }
            else if (this.Type == UleDeviceTypes.SSDModuleM2)
            {
                retval = this.SetLEDEffectToDisk(Red, Green, Blue, Speed, Pattern, bSync);
            }
            else if (this.Type == UleDeviceTypes.PCIeSSDModule)
            {
                retval = this.SetLEDEffectToPCIe(Red, Green, Blue, Speed, Pattern, bSync);
            }
            else if (this.Type == UleDeviceTypes.AverMedia)
            {
                retval = this.SetLEDEffectToAver(Red, Green, Blue, Speed, Pattern, bSync);
            }
            else if (this.Type == UleDeviceTypes.CorsairGenericDevice)
            {
                retval = SetLEDEffectToCorsairDevice(Red, Green, Blue, Speed, Pattern, bSync);
            }
            return retval;
        }

        /// <summary>
        /// Sets an effect from a packed colour and an explicit brightness, passed straight to the
        /// driver without the -1 memory used by SetLEDEffect. It uses the same dispatch and mutex
        /// pattern as SetLEDEffect but has no CorsairGenericDevice branch, so that Type returns
        /// S_OK without doing anything.
        /// </summary>
        public uint SetLEDEffect2(int Pattern, int iColor, int Speed = 0, int Brightness = 9, bool bSync = false, bool bApplyNow = true)
        {
            uint retval = InvkSMB.hr.S_OK;

            if (this.Type == UleDeviceTypes.MemoryModule)
            {
                try
                {
                    UleMutexAssistant.Open();

                    try
                    {
                        if (UleMutexAssistant.WaitSmBus(-1))
                        {
                            retval = this.SetLEDEffect2ToMem(Pattern, iColor, Speed, Brightness, bSync, bApplyNow);
                        }
                    }
                    finally
                    {
                        UleMutexAssistant.ReleaseSmBus();
                    }
                }
                catch (Exception e)
                {
                    retval = ERROR_INVALID_OPERATION;
                    LogFile.wrLog("[SmbProtocol]: SwitchTo(), " + e.Message);
                }
            }
            else if (this.Type == UleDeviceTypes.SSDModuleM2)
            {
                retval = this.SetLEDEffect2ToDisk(Pattern, iColor, Speed, Brightness, bSync, bApplyNow);
            }
            else if (this.Type == UleDeviceTypes.PCIeSSDModule)
            {
                retval = this.SetLEDEffect2ToPCIe(Pattern, iColor, Speed, Brightness, bSync, bApplyNow);
            }
            else if (this.Type == UleDeviceTypes.AverMedia)
            {
                retval = this.SetLEDEffect2ToAver(Pattern, iColor, Speed, Brightness, bSync, bApplyNow);
            }

            return retval;
        }

        // Software Control 
        public uint Software_Control(int Pattern, int iColor, int Speed = 0, int Brightness = 9, bool bApplyNow = true)
        {
            // Like SetLEDEffect2, but the per-vendor helpers replace some arguments with fixed
            // values, and there is no bSync argument. The mutex and exception handling match
            // SetLEDEffect.
            uint retval = InvkSMB.hr.S_OK;

            if (this.Type == UleDeviceTypes.MemoryModule)
            {
                try
                {
                    UleMutexAssistant.Open();

                    try
                    {
                        if (UleMutexAssistant.WaitSmBus(-1))
                        {
                            retval = this.Software_ControlToMem(Pattern, iColor, Speed, Brightness, bApplyNow);
                        }
                    }
                    finally
                    {
                        UleMutexAssistant.ReleaseSmBus();
                    }
                }
                catch (Exception e)
                {
                    retval = ERROR_INVALID_OPERATION;
                    LogFile.wrLog("[SmbProtocol]: SwitchTo(), " + e.Message);
                }
            }
            else if (this.Type == UleDeviceTypes.SSDModuleM2)
            {
                retval = this.Software_ControlToDisk(Pattern, iColor, Speed, Brightness, bApplyNow);
            }
            else if (this.Type == UleDeviceTypes.PCIeSSDModule)
            {
                retval = this.Software_ControlToPCIe(Pattern, iColor, Speed, Brightness, bApplyNow);
            }
            else if (this.Type == UleDeviceTypes.AverMedia)
            {
                retval = this.Software_ControlToAver(Pattern, iColor, Speed, Brightness, bApplyNow);
            }

            return retval;
        }

        /// <summary>
        /// Stores the level in brig_level before the vendor switch, so even vendors that reject the
        /// call here get the new level on later SetLEDEffect and Software_Control calls. For
        /// example, SetBrightness(5) on a Galax set returns ERROR_INVALID_OPERATION, yet the next
        /// SetLEDEffect sends brightness 5 to the Galax driver.
        /// </summary>
        public uint SetBrightness(int Level)
        {
            uint uVal = InvkSMB.hr.S_OK;
            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            this.brig_level = Level;

            switch (this.Manufacturer)
            {
                case UleMemDeviceVendor.Kingston:
                case UleMemDeviceVendor.Kingston_D5:
                    // Mode Unknown with -1 colour and speed changes only the brightness on the
                    // Kingston driver.
                    uVal = this.kingstonDeviceObj.SetLedEffect(UleLightingEffectModes.Unknown, -1, Level, -1);
                    break;
                case UleMemDeviceVendor.Use_IT8295:
                case UleMemDeviceVendor.Seltevia:
                    // IT8295 and IT8232 return nothing here, so these cases report S_OK whatever
                    // the driver did.
                    this.useIT8295DeviceObj.SetBrightness(Level);
                    break;
                case UleMemDeviceVendor.SelteviaV2:
                case UleMemDeviceVendor.Use_IT8232:
                case UleMemDeviceVendor.Seltevia_Mixed:
                    this.useIT8232DeviceObj.SetBrightness(Level);
                    break;
                case UleMemDeviceVendor.NuvoTon:
                    // The NuvoTon driver is given mode Still with the new level, rather than an
                    // Unknown mode that leaves the mode alone.
                    uVal = this.nuvotonDeviceObj.SetLedEffect(UleLightingEffectModes.Still, -1, Level, -1);
                    break;
                // Returns S_OK without a driver call; CorsairDeviceObj brightness is set only
                // through SetLEDEffect2 or Software_Control.
                case UleMemDeviceVendor.Corsair:
                    break;
                case UleMemDeviceVendor.Micron:
                case UleMemDeviceVendor.Ballistix:
                case UleMemDeviceVendor.Apacer:
                case UleMemDeviceVendor.Galax:
                case UleMemDeviceVendor.Patriot_UH:
                case UleMemDeviceVendor.Patriot:
                case UleMemDeviceVendor.Seltevia_ENE:
                case UleMemDeviceVendor.ENE:
                case UleMemDeviceVendor.Unknown:
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Commits pending settings on the IT8295 or IT8232 driver, the only drivers with an Apply
        /// call. For every other supported vendor it returns S_OK and does nothing. A null driver
        /// for the current vendor is skipped without error.
        /// </summary>
        public uint Apply()
        {
            uint uVal = InvkSMB.hr.S_OK;
            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            if (this.Manufacturer == UleMemDeviceVendor.Use_IT8295 || this.Manufacturer == UleMemDeviceVendor.Seltevia)
            {
                if (this.useIT8295DeviceObj != null)
                {
                    this.useIT8295DeviceObj.Apply();
                }
            }

            if (this.Manufacturer == UleMemDeviceVendor.Use_IT8232 || this.Manufacturer == UleMemDeviceVendor.SelteviaV2 || this.Manufacturer == UleMemDeviceVendor.Seltevia_Mixed)
            {
                if (this.useIT8232DeviceObj != null)
                {
                    this.useIT8232DeviceObj.Apply();
                }
            }

            return uVal;
        }

        /// <summary>
        /// Waits delayMs, then sends the current memory effect (pattern, colour and speed kept)
        /// again, so modules that were re-initialised show it in step with the others.
        /// </summary>
        public uint MemSetColorSync(int delayMs, int reserved)
        {
            // Only memory modules can be resynced this way; other Types get
            // ERROR_INVALID_OPERATION before any delay.
            if (!this.IsSupported || this.Type != UleDeviceTypes.MemoryModule)
            {
                return ERROR_INVALID_OPERATION;
            }

            Thread.Sleep(delayMs);
            // All -1 arguments keep the stored pattern and colour. In SetLEDEffectToMem the packed
            // colour becomes -1, because -1 shifted and ORed with the alpha byte sets every bit.
            // The ENE branch therefore sends mNewColor with the stored pattern, and the IT8295 and
            // IT8232 drivers get colour -1 and speed -1.
            return this.SetLEDEffect(-1, -1, -1, -1, -1);
        }

        /// <summary>
        /// Fills the caller's DIMM and LED counts from the ENE driver and caches them for
        /// MemENESetLedEffect, which bounds dimmIdx and the colour list by these cached values.
        /// Call it before MemENESetLedEffect. Without an ENE driver the ref arguments are left as
        /// passed and the cache keeps its old values.
        /// </summary>
        public uint MemENEGetLedCapability(ref int dimmCount, ref int ledCount)
        {
            uint uVal = ERROR_INVALID_OPERATION;

            if (this.eneDeviceObj != null)   // ene
            {
                this.eneDeviceObj.GetLedCapability(ref dimmCount, ref ledCount);
                this.MemENEDimmCount = dimmCount;
                this.MemENELedCount = ledCount;
                uVal = InvkSMB.hr.S_OK;
            }

            return uVal;
        }

        /// <summary>
        /// Sets one DIMM on an ENE set and, for animated modes, starts the synchronised run once
        /// the last DIMM has been sent. Callers are expected to go through DIMMs 0 to
        /// MemENEDimmCount-1 in order. It returns S_OK even when no ENE driver is present, because
        /// the driver call is skipped but ret is still set to S_OK.
        /// </summary>
        public uint MemENESetLedEffect(int Pattern, int dimmIdx, List<Color> listColor, int newBrightness, int newSpeed)
        {
            uint ret = ERROR_INVALID_OPERATION;
            UleLightingEffectModes eMode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                return ret;
            }

            if (dimmIdx > this.MemENEDimmCount)
            {
                return ret;
            }

            // Patterns 4, 5, 80 and 81 are mapped to named modes. Every other number is cast
            // straight to the enum, so its numeric value must match UleLightingEffectModes.
            if (Pattern == 4)
            {
                eMode = UleLightingEffectModes.Cycle;
            }
            else if (Pattern == 5)
            {
                eMode = UleLightingEffectModes.Rainbow;
            }
            else if (Pattern == 80)
            {
                eMode = UleLightingEffectModes.SELTEVIA_Rainbow;
            }
            else if (Pattern == 81)
            {
                eMode = UleLightingEffectModes.SELTEVIA_Cold_Rainbow;
            }
            else
            {
                // Patterns 1 to 3 carry one colour per LED, so the list length must equal the
                // cached LED count. For example, with 8 LEDs cached, a 7-entry list is rejected
                // before anything is sent. Other patterns accept a list of any size.
                if (Pattern == 1 || Pattern == 2 || Pattern == 3)
                {
                    if (listColor.Count != this.MemENELedCount)
                    {
                        return ret;
                    }
                }

                eMode = (UleLightingEffectModes)Pattern;
            }

            if (this.eneDeviceObj != null)
            {
                this.eneDeviceObj.SetSingleLedEffect(eMode, dimmIdx, listColor, newBrightness, newSpeed);
            }

            if (eMode == UleLightingEffectModes.Breath ||
                eMode == UleLightingEffectModes.Rainbow ||
                eMode == UleLightingEffectModes.Cycle ||
                eMode == UleLightingEffectModes.Flash ||
                eMode == UleLightingEffectModes.SELTEVIA_Rainbow ||
                eMode == UleLightingEffectModes.SELTEVIA_Cold_Rainbow)
            {
                // Sync is sent once, after the last DIMM. For example, with 4 DIMMs cached, only
                // the call for dimmIdx 3 triggers SetSynchronize, so earlier DIMMs wait for it.
                // Static modes skip the sync.
                if (dimmIdx == this.MemENEDimmCount - 1)
                {
                    this.eneDeviceObj.SetSynchronize();
                }
            }

            ret = InvkSMB.hr.S_OK;
            return ret;
        }

        /// <summary>
        /// Sends an effect to one device of the miscellaneous PCIe set chosen by index, casting
        /// Pattern straight to the mode enum. It does not check Type, only IsSupported, so it
        /// assumes the last successful probe was Miscellaneous_LED_Object.
        /// </summary>
        public uint MiscENESingleDeviceLedEffect(int deviceIdx, int Pattern, int iColor, int Speed, int Brightness, bool bSync, bool bApplyNow = true)
        {
            uint retval = InvkSMB.hr.S_OK;
            UleLightingEffectModes lightingMode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                retval = ERROR_INVALID_OPERATION;
                return retval;
            }

            lightingMode = (UleLightingEffectModes)Pattern;
            this.eneMiscellaneousObj.SetSingleDeviceLedEffect(deviceIdx, lightingMode, iColor, Brightness, Speed);

            return retval;
        }

        /// <summary>
        /// Disk probe. It lists drives whose controller is of the ENE, Patriot or Phison kind,
        /// gives ENE and Patriot controllers priority, and falls back to the Phison driver. The
        /// first driver that reports support sets the disk vendor and Type and ends the method. The
        /// MCU, firmware and board arguments are not used by this probe.
        /// </summary>
        public void Disk_LED_Object(UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            bool bENEDisk = false;
            this.IsSupported = false;
            this.IsRealTimeControl = false;

            McuVendors vendorsEneMcu = McuVendors.ENE | McuVendors.Patriot | McuVendors.Phison;
            List<DiskDriveBriefInfo> mcuList = new List<DiskDriveBriefInfo>();

            // An empty result ends the probe with IsSupported false; Type and the vendor values
            // keep what an earlier probe set.
            DiskDriveFinder.Instance.Find(vendorsEneMcu, ref mcuList);
            if (mcuList.Count == 0)
            {
                LogFile.wrLog("Disk_LED_Object get support count is ZERO.", true);
                return;
            }

            // The ENE disk driver takes no per-drive argument, so every matching entry builds an
            // equivalent object. The loop stops at the first one that reports support.
            foreach (DiskDriveBriefInfo dbi in mcuList)
            {
                if (dbi.MCUVendor == McuVendors.ENE || dbi.MCUVendor == McuVendors.Patriot)
                {
                    this.eneDiskObj = new EneDiskDevice();
                    if (this.eneDiskObj.IsSupported)
                    {
                        this.IsSupported = true;
                        this.IsRealTimeControl = true;
                        this.Manufacturer = this.eneDiskObj.Vendor;
                        this.Manufacturer4Disk = this.eneDiskObj.Vendor4Disk;
                        this.Type = this.eneDiskObj.Type;
                        bENEDisk = true;
                        return;
                    }
                }
            }

            // Reached only when no ENE or Patriot entry succeeded, because success returns from
            // the first loop.
            foreach (DiskDriveBriefInfo dbi in mcuList)
            {
                if(dbi.MCUVendor == McuVendors.Phison && !bENEDisk)
                {
                    this.phisonDiskObj = new PhisonDiskDevice();
                    if (this.phisonDiskObj.IsSupported)
                    {
                        this.IsSupported = true;
                        this.IsRealTimeControl = true;
                        this.Manufacturer = this.phisonDiskObj.Vendor;
                        this.Manufacturer4Disk = this.phisonDiskObj.Vendor4Disk;
                        this.Type = this.phisonDiskObj.Type;
                        return;
                    }
                }
            }

            if (!bENEDisk)
            {
                LogFile.wrLog("Disk_LED_Object is NOT Support.", true);
                return;
            }
        }

        /// <summary>
        /// Main memory probe. It builds the SPD parser from the WMI memory type and refreshes the
        /// module list from SPD data. It requires one manufacturer name for all modules, then reads
        /// the DRAM type from the first module and runs the DDR4 or DDR5 chain. Any module list the
        /// caller passes is cleared and refilled by GetMemoryType, so its original contents are not
        /// used. IsSupported comes from the chain, and Type is set to MemoryModule only on success.
        /// </summary>
        public void RAM_LED_Object(string cur_path, string _spdXml, List<UleRamModuleInformation> lstRamInfos, UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            string szMemVendor = string.Empty;

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;

            this.spdXml = _spdXml;

            MemorySPDDumpFile memFile = null;
            string DramTemp = string.Empty;

            // ChkSpdCondition ignores the path argument and fails only when building the parser
            // throws, so this return means the SPD data could not be read at all.
            if (!this.ChkSpdCondition(_spdXml, ref memFile))
            {
                LogFile.wrLog("Peripheral.ChkSpdCondition(), ChkSpdCondition is failed.", true);
                Thread.Sleep(1);
                return;
            }

            this.GetMemoryType(memFile, ref DramTemp, ref lstRamInfos);
            // slot records how many modules the SPD data listed, before the fallback below, and it
            // is also set when the probe later fails.
            this.slot = lstRamInfos.Count;

            if (lstRamInfos == null || lstRamInfos.Count == 0)
            {
                lstRamInfos = new List<UleRamModuleInformation>();
                this.GetMemorySpdInfo(memFile, ref lstRamInfos);
            }          
         
            if (lstRamInfos.Count == 0)
            {
                LogFile.wrLog("Peripheral lstRamInfos.count = " + lstRamInfos.Count, true);
            }

            // A mixed set stops the probe with IsSupported false, since one driver must serve
            // every module. An empty list passes with an empty vendor name.
            if (!this.SameManufacturerName(lstRamInfos, out szMemVendor))
            {
                LogFile.wrLog("Peripheral.SameManufacturerName(), not all module are the same Manufacturer.", true);
                Thread.Sleep(1);
                return;
            }

            // The DRAM type is expected as words separated by spaces, with the generation as the
            // second word. For example, "DDR IV" gives ["DDR","IV"] and selects DDR4, "DDR 5"
            // selects DDR5, and "DDR4" yields one word and is unsupported.
            string[] DramType = DramTemp.Split(' ');

            if (DramType.Length < 2)
            {
                this.IsSupported = false;
            }
            else if (DramType[1].Equals("IV") || DramType[1].Equals("4"))
            {
                this.IsSupported = this.RAM_LED_Object_DDR4(memFile, lstRamInfos, szMemVendor, mon, uMcuOnMBFwVer, mb_id, _bIsSkx);
            }
            else if (DramType[1].Equals("V") || DramType[1].Equals("5"))
            {
                // DDR5 needs a known board id; with an Unknown id IsSupported stays false without
                // any driver being tried.
                if (mb_id != UleMBIdentifyNumber.Unknown)
                {
                    this.IsSupported = this.RAM_LED_Object_DDR5(memFile, lstRamInfos, szMemVendor, mon, uMcuOnMBFwVer, mb_id, _bIsSkx);
                }
            }
            else
            {
                this.IsSupported = false;
            }

            if (this.IsSupported)
            {
                this.Type = UleDeviceTypes.MemoryModule;
            }
        }

        // MCU
        public void RAM_MCU_LED_Object(string cur_path, string _spdXml, List<UleRamModuleInformation> lstRamInfos, UleMcuTypes mon, uint uMcuOnMBFwVer, UleMBIdentifyNumber mb_id, bool _bIsSkx = false)
        {
            string szMemVendor = String.Empty;

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;

            MemorySPDDumpFile memSPD = null;
            string DramTemp = string.Empty;

            // SPD Information
            if (!this.ChkSpdCondition("", ref memSPD))
            {
                LogFile.wrLog("Peripheral.ChkSpdCondition(), ChkSpdCondition is failed.", true);
                Thread.Sleep(1);
                return;
            }

            this.GetMemoryType(memSPD, ref DramTemp, ref lstRamInfos);

            if (lstRamInfos == null || lstRamInfos.Count == 0)
            {
                lstRamInfos = new List<UleRamModuleInformation>();
                this.GetMemorySpdInfo(memSPD, ref lstRamInfos);
            }

            if (lstRamInfos.Count == 0)
            {
                LogFile.wrLog("Peripheral lstRamInfos.count = " + lstRamInfos.Count, true);
            }

            if (!this.SameManufacturerName(lstRamInfos, out szMemVendor))
            {
                LogFile.wrLog("Peripheral.SameManufacturerName(), not all module are the same Manufacturer.", true);
                Thread.Sleep(1);
                return;
            }

            string[] DramType = DramTemp.Split(' ');

            if (DramType.Length < 2)
            {
                this.IsSupported = false;
            }
            else if (DramType[1].Equals("IV") || DramType[1].Equals("4"))
            {
                this.IsSupported = this.RAM_MCU_LED_Object_DDR4(memSPD, lstRamInfos, szMemVendor, mon, uMcuOnMBFwVer, mb_id, _bIsSkx);
            }
            else if (DramType[1].Equals("V") || DramType[1].Equals("5"))
            {
                if (mb_id != UleMBIdentifyNumber.Unknown)
                {
                    this.IsSupported = this.RAM_MCU_LED_Object_DDR5(memSPD, lstRamInfos, szMemVendor, mon, uMcuOnMBFwVer, mb_id, _bIsSkx);
                }
            }
            else
            {
                this.IsSupported = false;
            }

            if (this.IsSupported)
            {
                this.Type = UleDeviceTypes.MemoryModule;
            }
        }

        /// <summary>
        /// Probe for memory reached through the CorsairV4 provider. It needs the provider to start
        /// for memory modules, report a host version of 4 or higher and list at least one device.
        /// The memory service object is then created and the state set without checking the
        /// service's own IsSupported.
        /// </summary>
        public void RAM_LED_CorsairObject()
        {
            UleMemDeviceVendor corsairVendor = UleMemDeviceVendor.Unknown;
            int deviceCount = 0;

            LogFile.wrLog("Entry RAM_LED_CorsairObject process.", true);

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;
            // This call also initialises the provider for memory modules, so it must come before
            // the service object is created.
            this.RetrieveCorsairDeviceCount(UleDeviceTypes.MemoryModule, out corsairVendor, out deviceCount);

            if (corsairVendor != UleMemDeviceVendor.CorsairV2)
            {
                return;
            }

            if (deviceCount == 0)
            {
                return;
            }

            this.corsairServiceObj = new CorsairV4MemoryService();
            this.IsSupported = true;
            this.Manufacturer = UleMemDeviceVendor.CorsairV2;
            this.szManufacturer = "Corsair";
            this.Type = UleDeviceTypes.MemoryModule;

            LogFile.wrLog("End RAM_LED_CorsairObject process.", true);
        }

        /// <summary>
        /// Probe that goes straight to the Kingston driver, building the SPD parser from the WMI
        /// memory type instead of running the SPD vendor chain. It accepts the result only when the
        /// driver reports Kingston or Kingston_D5.
        /// </summary>
        public void RAM_LED_KingstonObject()
        {
            UleMemDeviceVendor kingstonVendor = UleMemDeviceVendor.Unknown;

            LogFile.wrLog("Entry RAM_LED_KingstonObject process.", true);

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;

            this.RetrieveKingstonSolution(out kingstonVendor);

            if (kingstonVendor == UleMemDeviceVendor.Kingston || kingstonVendor == UleMemDeviceVendor.Kingston_D5)
            {
                this.IsSupported = true;
                this.Manufacturer = kingstonVendor;
                this.szManufacturer = "Kingston";
                this.Type = UleDeviceTypes.MemoryModule;
                LogFile.wrLog("RAM_LED_KingstonObject process - Success.", true);
            }

            LogFile.wrLog("End RAM_LED_KingstonObject process.", true);
        }

        /// <summary>
        /// Probe that builds the ENE memory driver with no SPD parser and accepts it when the
        /// driver reports ENE or Seltevia_ENE. The driver object stays in eneDeviceObj either way.
        /// </summary>
        public void RAM_LED_EneSolutionObject()
        {
            UleMemDeviceVendor eneVendor = UleMemDeviceVendor.Unknown;
            string manufacturer = string.Empty;

            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;

            this.RetrieveEneSolution(UleDeviceTypes.MemoryModule, out eneVendor, out manufacturer);

            if (eneVendor == UleMemDeviceVendor.ENE || eneVendor == UleMemDeviceVendor.Seltevia_ENE)
            {
                this.IsSupported = true;
                this.Manufacturer = eneVendor;
                this.szManufacturer = manufacturer;
                this.Type = UleDeviceTypes.MemoryModule;
            }
        }

        /// <summary>
        /// Probe for the NuvoTon driver. Unlike the other direct probes it resets only IsSupported,
        /// so bCtrl_By_IT8295, IsRealTimeControl and bWrongVColorModule keep their earlier values.
        /// </summary>
        public void RAM_LED_NuvotonSolutionObject()
        {
            UleMemDeviceVendor nuvotonVendor = UleMemDeviceVendor.Unknown;
            string szManufacturer = string.Empty;

            this.IsSupported = false;
            this.RetrieveNuvotonSolution(UleDeviceTypes.MemoryModule, out nuvotonVendor, out szManufacturer);

            if (nuvotonVendor == UleMemDeviceVendor.NuvoTon)
            {
                this.IsSupported = true;
                this.Manufacturer = nuvotonVendor;
                this.szManufacturer = szManufacturer;
                this.Type = UleDeviceTypes.MemoryModule;
            }
        }

        /// <summary>
        /// Probe for devices reached through the CorsairV4 provider other than memory. It uses the
        /// same version and count checks as RAM_LED_CorsairObject, but it also needs the generic
        /// service to report support. On success Type becomes CorsairGenericDevice, which
        /// SetLEDEffect routes to SetLEDEffectToCorsairDevice.
        /// </summary>
        public void GenericDevs_LED_CorsairObject()
        {
            UleMemDeviceVendor corsairVendor = UleMemDeviceVendor.Unknown;
            UleDeviceTypes targetDeviceType = UleDeviceTypes.None;
            int deviceCount = 0;

            LogFile.wrLog("Entry CorsairGenericDeviceLEDObject process.", true);
            this.IsSupported = false;
            this.bCtrl_By_IT8295 = false;
            this.IsRealTimeControl = false;
            this.bWrongVColorModule = false;
            targetDeviceType = UleDeviceTypes.CorsairGenericDevice;
            this.RetrieveCorsairDeviceCount(targetDeviceType, out corsairVendor, out deviceCount);

            if (corsairVendor != UleMemDeviceVendor.CorsairV2)
            {
                return;
            }

            if (deviceCount == 0)
            {
                return;
            }

            // The generic service replaces any memory service in corsairServiceObj, so only one of
            // the two is held and disposed at a time.
            this.corsairServiceObj = new CorsairV4GenericService();
            if (this.corsairServiceObj.IsSupported)
            {
                this.IsSupported = true;
                this.Manufacturer = UleMemDeviceVendor.CorsairV2;
                this.szManufacturer = "Corsair";
                this.Type = targetDeviceType;
            }

            LogFile.wrLog("End RAM_LED_CorsairObject process.", true);
        }

        /// <summary>
        /// Probe for the AverMedia add-on card. On success it sets vendor, Type and the AverMedia
        /// device kind that the Aver paths switch on.
        /// </summary>
        public void AverMedia_AddonCardObject()
        {
            this.IsSupported = false;
            this.IsRealTimeControl = false;
            this.amAddonCardObj = new AddonCard();
            if (this.amAddonCardObj.IsSupported)
            {
                this.IsSupported = this.amAddonCardObj.IsSupported;
                this.IsRealTimeControl = true;
                this.Manufacturer = this.amAddonCardObj.Vendor;
                this.Type = this.amAddonCardObj.Type;
                this.AverMediaDeviceType = this.amAddonCardObj.AvDeviceType;
                LogFile.wrLog("AverMedia AddonCard is Supported.", true);
                return;
            }

            LogFile.wrLog("AverMedia AddonCard is NOT Support.", true);
        }

        /// <summary>
        /// Probe for the AverMedia capture box, with the same steps as the add-on card probe.
        /// Whichever AverMedia probe ran last decides the AverMediaDeviceType.
        /// </summary>
        public void AverMedia_VideoCaptureBoxObject()
        {
            this.IsSupported = false;
            this.IsRealTimeControl = false;
            this.amVideoCaptureBoxObj = new VideoCaptureBox();
            if (this.amVideoCaptureBoxObj.IsSupported)
            {
                this.IsSupported = this.amVideoCaptureBoxObj.IsSupported;
                this.IsRealTimeControl = true;
                this.Manufacturer = this.amVideoCaptureBoxObj.Vendor;
                this.Type = this.amVideoCaptureBoxObj.Type;
                this.AverMediaDeviceType = this.amVideoCaptureBoxObj.AvDeviceType;
                LogFile.wrLog("AverMedia VideoCaptureBox is Supported.", true);
                return;
            }

            LogFile.wrLog("AverMedia VideoCaptureBox is NOT Support.", true);
        }
        
        #endregion

        //
        // protected member functions
        //
        #region The Functions of IDispose Interface

        public void Dispose()
        {
            // Finalization is suppressed although the class declares no finalizer; Dispose(true)
            // does all the cleanup.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the CorsairV4 service is disposed, and only if it implements IDisposable. The other
        /// driver objects are dropped without disposal. IsDisposed makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            IDisposable disposable = null;

            if (!this.IsDisposed)
            {
                if (bDisposing)
                {
                    if (this.corsairServiceObj != null)
                    {
                        disposable = this.corsairServiceObj as IDisposable;

                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }

                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Also gates Dispose itself; it is not checked by the effect methods, which keep working
        /// on a disposed instance.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        #endregion

        #region The private methods of PeripheralDeviceManagement Object.

        #region For the Corsair Memory's methods

        /// <summary>
        /// Classifies by the first three letters of each part number, lower-cased and trimmed.
        /// "cmr" marks false and "cmw", "cmt" or "cmh" mark true; both continue the scan. An empty
        /// part number or any other prefix stops the scan and returns the current value. So the
        /// result is the class of the last module read before a stop. For example, ["CMW1", "CMR2"]
        /// gives false and ["CMR2", "CMW1"] gives true. An empty list gives false.
        /// </summary>
        private bool IsCorsairRamV2(List<UleRamModuleInformation> lstRamInfos)
        {
            bool bIsCorsairRamV2 = false;
            foreach (UleRamModuleInformation ramModule in lstRamInfos)
            {
                if (string.IsNullOrEmpty(ramModule.PartNumber))
                {
                    return bIsCorsairRamV2;
                }

                string strTemp = ramModule.PartNumber.ToLower().Trim().Substring(0, 3);
                if (strTemp == "cmr")
                {
                    bIsCorsairRamV2 = false;
                    continue;
                }

                if (strTemp == "cmw" || strTemp == "cmt" || strTemp == "cmh")
                {
                    bIsCorsairRamV2 = true;
                    continue;
                }

                return bIsCorsairRamV2;
            }

            return bIsCorsairRamV2;
        }

        // For Corsair
        private void RetrieveCorsairLibVersion(out UleMemDeviceVendor pDeviceVendor)
        {
            // Initialises the provider for all device types only when it is not yet initialised,
            // then reports CorsairV2 when the host's major version is 4 or higher. Failure to
            // start leaves the vendor Unknown.
            CorsairV4DeviceProvider provider = null;
            Version version = null;
            pDeviceVendor = UleMemDeviceVendor.Unknown;

            provider = CorsairV4DeviceProvider.Instance;

            if (!provider.IsInitialized)
            {
                if (!provider.Initialize(CorsairV4.Native.CorsairDeviceType.All, false))
                {
                    LogFile.wrLog("RetrieveCorsairLibVersion Initialize false.", true);
                    return;
                }
            }

            // The host version string is parsed with System.Version, so "4.0.1" gives Major 4 and
            // selects CorsairV2.
            version = new Version(provider.SessionDetails.ServerHostVersion);
            if (version.Major >= 4)
            {
                LogFile.wrLog("RetrieveCorsairLibVersion srvHostVer.Major >= 4.", true);
                pDeviceVendor = UleMemDeviceVendor.CorsairV2;
            }
        }

        /// <summary>
        /// Starts the CorsairV4 provider for the requested device kind and reports the vendor and
        /// the number of devices it lists. Initialize is called on every request, with a
        /// device-type mask chosen from the requested Type. A failure to start returns Unknown and
        /// a count of 0.
        /// </summary>
        private void RetrieveCorsairDeviceCount(UleDeviceTypes targetDeviceType, out UleMemDeviceVendor deviceVendor, out int deviceCount)
        {
            CorsairV4DeviceProvider provider = null;
            CorsairV4.Native.CorsairDeviceType desireDeviceType = CorsairV4.Native.CorsairDeviceType.Unknown;

            deviceVendor = UleMemDeviceVendor.Unknown;
            deviceCount = 0;

            if (targetDeviceType == UleDeviceTypes.None)
            {
                return;
            }
            else if (targetDeviceType == UleDeviceTypes.MemoryModule)
            {
                desireDeviceType = CorsairV4.Native.CorsairDeviceType.MemoryModule;
                if (!CorsairV4DeviceProvider.Instance.Initialize(desireDeviceType, false))
                {
                    LogFile.wrLog("RetrieveCorsairDeviceCount - InitializeSDK is failed.", true);
                    return;
                }
                provider = CorsairV4DeviceProvider.Instance;
            }
            else if (targetDeviceType == UleDeviceTypes.CorsairGenericDevice)
            {
                // Generic devices are requested as one OR-ed mask of all non-memory kinds, so one
                // session lists keyboards, mice, coolers and the rest together.
                desireDeviceType = CorsairV4.Native.CorsairDeviceType.Keyboard
                                | CorsairV4.Native.CorsairDeviceType.Mouse
                                | CorsairV4.Native.CorsairDeviceType.Mousemat
                                | CorsairV4.Native.CorsairDeviceType.Headset
                                | CorsairV4.Native.CorsairDeviceType.HeadsetStand
                                | CorsairV4.Native.CorsairDeviceType.FanLedController
                                | CorsairV4.Native.CorsairDeviceType.LedController
                                | CorsairV4.Native.CorsairDeviceType.Cooler
                                | CorsairV4.Native.CorsairDeviceType.Touchbar;

                if (!CorsairV4DeviceProvider.Instance.Initialize(desireDeviceType, false))
                {
                    LogFile.wrLog("RetrieveCorsairDeviceCount - InitializeSDK is failed.", true);
                    return;
                }
                provider = CorsairV4DeviceProvider.Instance;
            }


            Version version = new Version(provider.SessionDetails.ServerHostVersion);
            if (version.Major >= 4)
            {
                LogFile.wrLog("RetrieveCorsairDeviceCount srvHostVer.Major >= 4.", true);
                deviceVendor = UleMemDeviceVendor.CorsairV2;
            }

            // The count is read whatever the host version, so a host older than 4 can return a
            // non-zero count with vendor Unknown. Callers check both values.
            deviceCount = provider.Devices.Count();
        }
        #endregion

        #region For Kingston

        /// <summary>
        /// Builds the SPD parser from the WMI memory type and sets the DDR5 flag for the Kingston
        /// driver when WMI reports DDR5. The driver is created with MCU type Mcu_IT7236 and
        /// firmware version 0. The reported vendor is the driver's own, so it can be Kingston or
        /// Kingston_D5.
        /// </summary>
        private void RetrieveKingstonSolution(out UleMemDeviceVendor deviceVendor)
        {
            bool bIsDdr5Flag = false;
            WmiPhysicalMemory wmiphymem = WmiPhysicalMemory.Instance;
            MemorySPDDumpFile memorySPDFile = null;

            // For DDR5
            SMBIOSMemoryTypes memTypes = wmiphymem.MemoryType;
            memorySPDFile = MemorySPDDumpFile.CreateInstance(memTypes);
            if (wmiphymem.MemoryType == SMBIOSMemoryTypes.DDR5)
            {
                bIsDdr5Flag = true;
            }

            this.kingstonDeviceObj = new KingstonMemoryDevice(memorySPDFile, UleMcuTypes.Mcu_IT7236, 0x00000000, false, bIsDdr5Flag);
            deviceVendor = UleMemDeviceVendor.Unknown;
            if (this.kingstonDeviceObj.IsSupported)
            {
                deviceVendor = this.kingstonDeviceObj.Vendor;
            }
        }
        #endregion

        #region For Ene Solution

        /// <summary>
        /// Creates the ENE memory driver unless the requested Type is None, and reports its vendor
        /// and manufacturer name only when the driver reports support. The driver stays in
        /// eneDeviceObj either way.
        /// </summary>
        private void RetrieveEneSolution(UleDeviceTypes targetDeviceType, out UleMemDeviceVendor deviceVendor, out string manufacturer)
        {
            deviceVendor = UleMemDeviceVendor.Unknown;
            manufacturer = string.Empty;

            if (targetDeviceType == UleDeviceTypes.None)
            {
                return;
            }

            this.eneDeviceObj = new EneMemoryDevice();
            if (this.eneDeviceObj.IsSupported)
            {
                deviceVendor = this.eneDeviceObj.Vendor;
                manufacturer = this.eneDeviceObj.Manufacturer;
            }
        }
        #endregion

        #region For Nuvoton Solution

        /// <summary>
        /// Same steps as RetrieveEneSolution, using the NuvoTon driver.
        /// </summary>
        private void RetrieveNuvotonSolution(UleDeviceTypes targetDeviceType, out UleMemDeviceVendor deviceVendor, out string manufacturer)
        {
            deviceVendor = UleMemDeviceVendor.Unknown;
            manufacturer = string.Empty;

            if (targetDeviceType == UleDeviceTypes.None)
            {
                return;
            }

            this.nuvotonDeviceObj = new NuvotonMemoryDevice();
            if (this.nuvotonDeviceObj.IsSupported)
            {
                deviceVendor = this.nuvotonDeviceObj.Vendor;
                manufacturer = this.nuvotonDeviceObj.Manufacturer;
            }
        }
        #endregion
        #region For SMBus setting effect

        //RAM - CORSAIR V2
        private uint SetLEDEffectToCorsairDevice(int Red, int Green, int Blue, int Speed, int Pattern, bool bSync = false)
        {
            // Sends an effect to the CorsairV4 service. The pattern is kept across calls: -1
            // reuses the last one, and the service always gets the stored pattern, the current
            // brig_level and the packed colour of this call.
            int newColor = 0;
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                return ERROR_INVALID_OPERATION;
            }

            // Set alpha
            newColor = (unchecked((int)0xFF) << 24) | (Red << 16) | (Green << 8) | Blue;

            // newPattern starts at 0, so a first call with Pattern -1 sends mode 0.
            if (Pattern != -1)
            {
                this.newPattern = Pattern;
            }
            mode = (UleLightingEffectModes)this.newPattern;

            // mNewColor is updated only for a real colour outside Rainbow, since Rainbow ignores
            // the colour. A call with Rainbow and a colour keeps the earlier remembered value.
            if (Red != -1 && Pattern != (int)UleLightingEffectModes.Rainbow)
            {
                this.mNewColor = newColor;
            }
            return this.corsairServiceObj.SetLedEffect(mode, newColor, this.brig_level, Speed);
        }

        /// <summary>
        /// Applies a SetLEDEffect request to the memory vendor in use. It packs R, G and B with a
        /// full alpha byte and keeps the pattern across calls. Each vendor then takes what it
        /// supports. For example, R=255, G=128, B=0 packs to 0xFFFF8000, which is -32768 as an int.
        /// </summary>
        private uint SetLEDEffectToMem(int Red, int Green, int Blue, int Speed, int Pattern, bool bSync = false)
        {
            int newColor = 0;
            uint uVal = InvkSMB.hr.S_OK;

            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            // Set alpha
            newColor = (unchecked((int)0xFF) << 24) | (Red << 16) | (Green << 8) | Blue;

            if (Pattern != -1)
            {
                this.newPattern = Pattern;
            }

            // The mode always comes from the stored pattern, so a colour-only call re-sends the
            // last pattern on the vendors that use mode.
            mode = (UleLightingEffectModes)this.newPattern;

            // iColor = -1. So this.mNewColor must record last iColor
            if (Red != -1 && Pattern != 5) // 5 is rainbow
            {
                this.mNewColor = newColor;
            }

            // Kingston, Corsair and Apacer take one kind of change per call, checked in the order shown.
            // For Kingston, a colour wins over a pattern, which wins over a speed; the other
            // values in the same call are ignored.
            switch (this.Manufacturer)
            {
                case UleMemDeviceVendor.Kingston:
                case UleMemDeviceVendor.Kingston_D5:
                    if (Red != -1)
                    {
                        uVal = this.kingstonDeviceObj.SetLedEffect(UleLightingEffectModes.Unknown, newColor, -1, -1);
                    }
                    else if (Pattern != -1)
                    {
                        uVal = this.kingstonDeviceObj.SetLedEffect(mode, -1, -1, -1);
                    }
                    else if (Speed != -1)
                    {
                        uVal = this.kingstonDeviceObj.SetLedEffect(UleLightingEffectModes.Unknown, -1, -1, Speed);
                    }
                    break;
                case UleMemDeviceVendor.Corsair:
                    if (Red != -1)
                    {
                        uVal = this.corsairDeviceObj.SetColor(Red, Green, Blue);
                    }
                    else if (Pattern != -1)
                    {
                        uVal = this.corsairDeviceObj.SetPattern(Pattern);
                    }

                    break;
                // CorsairV2 memory takes only colour changes. A pattern-only or speed-only call
                // returns S_OK without sending anything.
                case UleMemDeviceVendor.CorsairV2:
                    if (Red != -1)
                    {
                        uVal = this.corsairServiceObj.SetLedEffect(mode, newColor, this.brig_level, Speed);
                    }
                    break;
                case UleMemDeviceVendor.Apacer:

                    if (Red != -1)
                    {
                        uVal = this.apacerDeviceObj.SetColor(Red, Green, Blue);
                    }
                    else if (Speed != -1)
                    {
                        uVal = this.apacerDeviceObj.SetSpeed(Speed);
                    }
                    else if (Pattern != -1)
                    {
                        uVal = this.apacerDeviceObj.SetPattern(Pattern);
                    }
                    break;

                // The IT8295 and IT8232 drivers get every value in one call, with the current
                // brig_level and apply set to true. Their results are not kept, so these cases
                // report S_OK.
                case UleMemDeviceVendor.Use_IT8295:
                case UleMemDeviceVendor.Seltevia:
                    this.useIT8295DeviceObj.SetLedEffectEx(mode, newColor, this.brig_level, Speed, bSync, true);
                    break;
                case UleMemDeviceVendor.SelteviaV2:
                case UleMemDeviceVendor.Use_IT8232:
                case UleMemDeviceVendor.Seltevia_Mixed:
                    this.useIT8232DeviceObj.SetLedEffectEx(mode, newColor, this.brig_level, Speed, bSync, true);
                    break;
                case UleMemDeviceVendor.Patriot:
                    this.patriotDeviceObj.SetLedEffect(mode, newColor, 0, Speed);
                    break;
                case UleMemDeviceVendor.ENE:
                case UleMemDeviceVendor.Seltevia_ENE:
                    // With no new pattern, a real colour is sent, or the remembered one if
                    // newColor is -1. With a new pattern and no colour, the remembered colour is
                    // sent. A call that gives both a pattern and a colour sends both.
                    if (Pattern == -1)
                    {
                        if (newColor != -1)
                        {
                            this.eneDeviceObj.SetLedEffect(mode, newColor, 50, Speed);
                        }
                        else
                        {
                            this.eneDeviceObj.SetLedEffect(mode, this.mNewColor, 50, Speed);
                        }
                    }
                    else if (Red == -1)
                    {
                        this.eneDeviceObj.SetLedEffect(mode, this.mNewColor, 50, Speed);
                    }
                    else
                    {
                        this.eneDeviceObj.SetLedEffect(mode, newColor, 50, Speed);
                    }
                    break;
                // Galax always receives mNewColor, which already holds this call's colour if one
                // was given, so a pattern-only call keeps the last colour.
                case UleMemDeviceVendor.Galax:
                    this.galaxDeviceObj.SetLedEffect(mode, this.mNewColor, this.brig_level, Speed);
                    break;
                // The Patriot, Patriot_UH and NuvoTon drivers are called with brightness 0; only
                // the NuvoTon result is returned.
                case UleMemDeviceVendor.Patriot_UH:
                    this.patriotUHDeviceObj.SetLedEffect(mode, newColor, 0, Speed);
                    break;
                case UleMemDeviceVendor.NuvoTon:
                    uVal = this.nuvotonDeviceObj.SetLedEffect(mode, newColor, 0, Speed);
                    break;
                // Micron and Ballistix have no driver here, so they fall into the error case
                // together with unknown values.
                case UleMemDeviceVendor.Micron:
                case UleMemDeviceVendor.Ballistix:
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Applies a SetLEDEffect request to an M.2 disk. Unlike the memory path, it casts Pattern
        /// straight to the mode, so a call with Pattern -1 sends mode -1 rather than the stored
        /// pattern.
        /// </summary>
        private uint SetLEDEffectToDisk(int Red, int Green, int Blue, int Speed, int Pattern, bool bSync = false)
        {
            int newColor = 0;
            uint uVal = InvkSMB.hr.S_OK;

            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            // Set alpha
            newColor = (unchecked((int)0xFF) << 24) | (Red << 16) | (Green << 8) | Blue;
            mode = (UleLightingEffectModes)Pattern;

            if (Red != -1 && Pattern != (int)UleLightingEffectModes.Rainbow)
            {
                this.mNewColor = newColor;
            }



            switch (this.Manufacturer4Disk)
            {
                case UleDiskDeviceVendor.Ene:
                case UleDiskDeviceVendor.Patriot_Ene:
                    // The ENE disk branch sends once and returns when either the pattern or the
                    // colour is -1. Pattern -1 sends this call's colour, and colour -1 sends the
                    // remembered one.
                    if (Pattern == -1)
                    {
                        this.eneDiskObj.SetLedEffect(mode, newColor, 50, Speed);
                    }
                    else if (Red == -1)
                    {
                        this.eneDiskObj.SetLedEffect(mode, this.mNewColor, 50, Speed);
                    }

                    if (Pattern == -1 || Red == -1)
                    {
                        return uVal;
                    }

                    // Reached only when both a pattern and a colour were given. mNewColor already
                    // holds the new colour, unless the pattern is Rainbow, in which case the
                    // earlier colour is sent.
                    this.eneDiskObj.SetLedEffect(mode, this.mNewColor, 50, Speed);
                    break;
                case UleDiskDeviceVendor.Phison:
                    if (Pattern == -1)
                    {
                        // Phison disks use a fixed brightness of 90. A call that gives both a
                        // pattern and a colour sends both.
                        this.phisonDiskObj.SetLedEffect(mode, newColor, 90, Speed);
                    }
                    else if (Red == -1)
                    {
                        this.phisonDiskObj.SetLedEffect(mode, this.mNewColor, 90, Speed);
                    }
                    else
                    {
                        this.phisonDiskObj.SetLedEffect(mode, newColor, 90, Speed);
                    }
                    break;
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Applies a SetLEDEffect request to the miscellaneous PCIe devices. Only an Unknown misc
        /// vendor is rejected; every other value, listed or not, goes to the ENE misc driver with
        /// fixed brightness 50.
        /// </summary>
        private uint SetLEDEffectToPCIe(int Red, int Green, int Blue, int Speed, int Pattern, bool bSync = false)
        {
            int newColor = 0;
            uint uVal = InvkSMB.hr.S_OK;

            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            // Set alpha
            newColor = (unchecked((int)0xFF) << 24) | (Red << 16) | (Green << 8) | Blue;
            mode = (UleLightingEffectModes)Pattern;

            if (Red != -1 && Pattern != (int)UleLightingEffectModes.Rainbow)
            {
                this.mNewColor = newColor;
            }

            // The driver result is discarded, so any known misc vendor reports S_OK.
            switch (this.Manufacturer4Misc)
            {
                case UleMiscDeviceVendor.Unknown:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
                case UleMiscDeviceVendor.Ene:
                case UleMiscDeviceVendor.Patriot_Ene:
                default:
                    if (Pattern == -1)
                    {
                        this.eneMiscellaneousObj.SetLedEffect(mode, newColor, 50, Speed);
                    }
                    else if (Red == -1)
                    {
                        this.eneMiscellaneousObj.SetLedEffect(mode, this.mNewColor, 50, Speed);
                    }
                    else
                    {
                        this.eneMiscellaneousObj.SetLedEffect(mode, newColor, 50, Speed);
                    }
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Forwards a packed colour, mode, brightness and speed to the memory vendor in use without
        /// touching the stored pattern or colour. The IT8295 and IT8232 drivers also get bSync and
        /// bApplyNow; no other driver receives them. The result comes from the driver only in the
        /// cases that assign uVal; the others return S_OK.
        /// </summary>
        private uint SetLEDEffect2ToMem(int Pattern, int iColor, int Speed, int Brightness, bool bSync, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.Manufacturer)
            {
                case UleMemDeviceVendor.Kingston:
                case UleMemDeviceVendor.Kingston_D5:
                    uVal = this.kingstonDeviceObj.SetLedEffect(
                        mode,
                        iColor,
                        Brightness,
                        Speed);
                    break;
                case UleMemDeviceVendor.Corsair:
                    uVal = this.corsairDeviceObj.SetLedEffect(
                        mode,
                        iColor,
                        Brightness,
                        Speed);
                    break;
                case UleMemDeviceVendor.CorsairV2:
                    uVal = this.corsairServiceObj.SetLedEffect(
                        mode,
                        iColor,
                        Brightness,
                        Speed);
                    break;
                case UleMemDeviceVendor.Use_IT8295:
                case UleMemDeviceVendor.Seltevia:
                    uVal = this.useIT8295DeviceObj.SetLedEffectEx(
                        mode,
                        iColor,
                        Brightness,
                        Speed,
                        bSync,
                        bApplyNow);
                    break;
                case UleMemDeviceVendor.SelteviaV2:
                case UleMemDeviceVendor.Use_IT8232:
                case UleMemDeviceVendor.Seltevia_Mixed:
                    uVal = this.useIT8232DeviceObj.SetLedEffectEx(
                        mode,
                        iColor,
                        Brightness,
                        Speed,
                        bSync,
                        bApplyNow);
                    break;
                case UleMemDeviceVendor.ENE:
                case UleMemDeviceVendor.Seltevia_ENE:
                    this.eneDeviceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleMemDeviceVendor.Patriot:
                    this.patriotDeviceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleMemDeviceVendor.Galax:
                    this.galaxDeviceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleMemDeviceVendor.Patriot_UH:
                    this.patriotUHDeviceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleMemDeviceVendor.NuvoTon:
                    uVal = this.nuvotonDeviceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                // Apacer is accepted with no driver call, so it returns S_OK.
                case UleMemDeviceVendor.Apacer:
                    break;
                case UleMemDeviceVendor.Micron:
                case UleMemDeviceVendor.Ballistix:
                case UleMemDeviceVendor.Unknown:
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Disk version of SetLEDEffect2ToMem. Both disk drivers get the caller's values unchanged,
        /// and their results are not returned.
        /// </summary>
        private uint SetLEDEffect2ToDisk(int Pattern, int iColor, int Speed, int Brightness, bool bSync, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.Manufacturer4Disk)
            {
                case UleDiskDeviceVendor.Ene:
                case UleDiskDeviceVendor.Patriot_Ene:
                    this.eneDiskObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleDiskDeviceVendor.Phison:
                    this.phisonDiskObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// PCIe version of SetLEDEffect2ToMem. As in SetLEDEffectToPCIe, any misc vendor other than
        /// Unknown goes to the ENE misc driver.
        /// </summary>
        private uint SetLEDEffect2ToPCIe(int Pattern, int iColor, int Speed, int Brightness, bool bSync, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.Manufacturer4Misc)
            {
                case UleMiscDeviceVendor.Unknown:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
                case UleMiscDeviceVendor.Ene:
                case UleMiscDeviceVendor.Patriot_Ene:
                default:
                    this.eneMiscellaneousObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Software-control effect for memory. Several vendors get fixed values instead of the
        /// caller's. The IT8295 and IT8232 drivers get brig_level, speed 0, no sync and immediate
        /// apply. ENE, Patriot, Patriot_UH and NuvoTon get brightness 0. Galax gets speed 3 and
        /// Corsair gets speed 0. Only Kingston and CorsairV2 receive all four caller values.
        /// </summary>
        private uint Software_ControlToMem(int Pattern, int iColor, int Speed, int Brightness, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            Color color = Color.FromArgb(iColor);
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.Manufacturer)
            {
                case UleMemDeviceVendor.Use_IT8295:
                case UleMemDeviceVendor.Seltevia:
                    uVal = this.useIT8295DeviceObj.SetLedEffectEx(mode, iColor, this.brig_level, 0, false, true);
                    break;
                case UleMemDeviceVendor.SelteviaV2:
                case UleMemDeviceVendor.Use_IT8232:
                case UleMemDeviceVendor.Seltevia_Mixed:
                    uVal = this.useIT8232DeviceObj.SetLedEffectEx(mode, iColor, this.brig_level, 0, false, true);
                    break;
                case UleMemDeviceVendor.ENE:
                case UleMemDeviceVendor.Seltevia_ENE:
                    uVal = this.eneDeviceObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
                case UleMemDeviceVendor.Galax:
                    uVal = this.galaxDeviceObj.SetLedEffect(mode, iColor, Brightness, 3);
                    break;
                case UleMemDeviceVendor.Kingston:
                case UleMemDeviceVendor.Kingston_D5:
                    uVal = this.kingstonDeviceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleMemDeviceVendor.Corsair:
                    uVal = this.corsairDeviceObj.SetLedEffect(mode, iColor, Brightness, 0);
                    break;
                case UleMemDeviceVendor.CorsairV2:
                    uVal = this.corsairServiceObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleMemDeviceVendor.Patriot:
                    this.patriotDeviceObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
                case UleMemDeviceVendor.Patriot_UH:
                    this.patriotUHDeviceObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
                case UleMemDeviceVendor.NuvoTon:
                    uVal = this.nuvotonDeviceObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
                case UleMemDeviceVendor.Apacer:
                    break;
                case UleMemDeviceVendor.Micron:
                case UleMemDeviceVendor.Ballistix:
                case UleMemDeviceVendor.Unknown:
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Software-control effect for disks. Both drivers get brightness 0 and the caller's speed,
        /// and the caller's Brightness is not used.
        /// </summary>
        private uint Software_ControlToDisk(int Pattern, int iColor, int Speed, int Brightness, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            Color color = Color.FromArgb(iColor);
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.Manufacturer4Disk)
            {
                case UleDiskDeviceVendor.Ene:
                case UleDiskDeviceVendor.Patriot_Ene:
                    uVal = this.eneDiskObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
                case UleDiskDeviceVendor.Phison:
                    uVal = this.phisonDiskObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Software-control effect for the PCIe set, routed like SetLEDEffect2ToPCIe but with
        /// brightness 0.
        /// </summary>
        private uint Software_ControlToPCIe(int Pattern, int iColor, int Speed, int Brightness, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            Color color = Color.FromArgb(iColor);
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.Manufacturer4Misc)
            {
                case UleMiscDeviceVendor.Unknown:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
                case UleMiscDeviceVendor.Ene:
                case UleMiscDeviceVendor.Patriot_Ene:
                default:
                    uVal = this.eneMiscellaneousObj.SetLedEffect(mode, iColor, 0, Speed);
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Applies a SetLEDEffect request to the AverMedia device. It casts Pattern straight to the
        /// mode and uses fixed brightness 50. The packed colour is sent as given, so -1 parts are
        /// not replaced by the remembered colour here, even though mNewColor is still updated for
        /// later calls.
        /// </summary>
        private uint SetLEDEffectToAver(int Red, int Green, int Blue, int Speed, int Pattern, bool bSync = false)
        {
            int newColor = 0;
            uint uVal = InvkSMB.hr.S_OK;

            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            // Set alpha
            newColor = (unchecked((int)0xFF) << 24) | (Red << 16) | (Green << 8) | Blue;
            mode = (UleLightingEffectModes)Pattern;

            if (Red != -1 && Pattern != (int)UleLightingEffectModes.Rainbow)
            {
                this.mNewColor = newColor;
            }

            // The driver results are not returned, so a known device kind always reports S_OK.
            switch (this.AverMediaDeviceType)
            {
                case UleAverMediaDevice.Addon_Card:
                    this.amAddonCardObj.SetLedEffect(mode, newColor, 50, Speed);
                    break;
                case UleAverMediaDevice.Video_Capture_Box:
                    this.amVideoCaptureBoxObj.SetLedEffect(mode, newColor, 50, Speed);
                    break;
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Forwards caller values unchanged to the AverMedia device kind chosen by the last
        /// AverMedia probe; driver results are dropped.
        /// </summary>
        private uint SetLEDEffect2ToAver(int Pattern, int iColor, int Speed, int Brightness, bool bSync, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.AverMediaDeviceType)
            {
                case UleAverMediaDevice.Addon_Card:
                    this.amAddonCardObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleAverMediaDevice.Video_Capture_Box:
                    this.amVideoCaptureBoxObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Software-control version for AverMedia. Unlike the memory and disk versions it passes
        /// the caller's Brightness and returns the driver result.
        /// </summary>
        private uint Software_ControlToAver(int Pattern, int iColor, int Speed, int Brightness, bool bApplyNow = true)
        {
            uint uVal = InvkSMB.hr.S_OK;
            Color color = Color.FromArgb(iColor);
            UleLightingEffectModes mode = UleLightingEffectModes.Unknown;

            if (!this.IsSupported)
            {
                uVal = ERROR_INVALID_OPERATION;
                return uVal;
            }

            mode = (UleLightingEffectModes)Pattern;

            switch (this.AverMediaDeviceType)
            {
                case UleAverMediaDevice.Addon_Card:
                    uVal = this.amAddonCardObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                case UleAverMediaDevice.Video_Capture_Box:
                    uVal = this.amVideoCaptureBoxObj.SetLedEffect(mode, iColor, Brightness, Speed);
                    break;
                default:
                    uVal = ERROR_INVALID_OPERATION;
                    break;
            }

            return uVal;
        }

        /// <summary>
        /// Sends DarkOff to the AverMedia device kind in use; an unknown kind does nothing.
        /// </summary>
        private void TurnOffRamLedToAver()
        {
            if (!this.IsSupported)
            {
                return;
            }

            switch (this.AverMediaDeviceType)
            {
                case UleAverMediaDevice.Addon_Card:
                    this.amAddonCardObj.DarkOff();
                    break;
                case UleAverMediaDevice.Video_Capture_Box:
                    this.amVideoCaptureBoxObj.DarkOff();
                    break;
                default:
                    break;
            }
            return;

        }

        // Disable Hardware Control to turn of led
        private void TurnOffRamLedToMem()
        {

            // Called only after TurnOffRamLed has taken the SMBus mutex; this check repeats the
            // one there.
            if (!this.IsSupported)
            {
                return;
            }

            switch (this.Manufacturer)
            {
                case UleMemDeviceVendor.Kingston:
                case UleMemDeviceVendor.Kingston_D5:
                    this.kingstonDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.Corsair:
                    this.corsairDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.CorsairV2:
                    this.corsairServiceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.Apacer:
                    this.apacerDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.Use_IT8295:
                case UleMemDeviceVendor.Seltevia:
                    this.useIT8295DeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.SelteviaV2:
                case UleMemDeviceVendor.Use_IT8232:
                case UleMemDeviceVendor.Seltevia_Mixed:
                    this.useIT8232DeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.ENE:
                case UleMemDeviceVendor.Seltevia_ENE:
                    this.eneDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.Patriot:
                    this.patriotDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.Galax:
                    this.galaxDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.Patriot_UH:
                    this.patriotUHDeviceObj.DarkOff();
                    break;
                case UleMemDeviceVendor.NuvoTon:
                    this.nuvotonDeviceObj.DarkOff();
                    break;
                // Vendors without a driver, and unknown values, return without sending anything.
                case UleMemDeviceVendor.Micron:
                case UleMemDeviceVendor.Ballistix:
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends DarkOff to the disk driver picked by Disk_LED_Object. Other disk vendor values do
        /// nothing.
        /// </summary>
        private void TurnOffRamLedToDisk()
        {
            if (!this.IsSupported)
            {
                return;
            }

            switch (this.Manufacturer4Disk)
            {
                case UleDiskDeviceVendor.Ene:
                case UleDiskDeviceVendor.Patriot_Ene:
                    this.eneDiskObj.DarkOff();
                    break;
                case UleDiskDeviceVendor.Phison:
                    this.phisonDiskObj.DarkOff();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends DarkOff to the ENE misc driver for every misc vendor except Unknown.
        /// </summary>
        private void TurnOffRamLedToPCIe()
        {
            if (!this.IsSupported)
            {
                return;
            }

            switch (this.Manufacturer4Misc)
            {
                case UleMiscDeviceVendor.Unknown:
                    break;
                case UleMiscDeviceVendor.Ene:
                case UleMiscDeviceVendor.Patriot_Ene:
                default:
                    this.eneMiscellaneousObj.DarkOff();
                    break;
            }
        }

        #endregion

        #region It is used for running SD app.

        /// <summary>
        /// Builds the SPD parser for the memory type WMI reports and returns whether that worked.
        /// The path argument is not read. Any exception is logged and turned into false, which
        /// makes the memory probes stop early.
        /// </summary>
        private bool ChkSpdCondition(string xmlFilePath, ref MemorySPDDumpFile spdInfoParser)
        {
            bool bIsRead = false;

            WmiPhysicalMemory wmiphymem = WmiPhysicalMemory.Instance;

            try
            {
                SMBIOSMemoryTypes memTypes = wmiphymem.MemoryType;
                spdInfoParser = MemorySPDDumpFile.CreateInstance(memTypes);

                bIsRead = true;
            }
            catch (Exception e)
            {
                bIsRead = false;
                LogFile.wrLog("PeripheralDeviceManagment.ChkSpdCondition() get exception:" + e.Message, true);
            }
            return bIsRead;
        }

        /// <summary>
        /// Appends one upper-cased, trimmed manufacturer and part number pair per SPD entry to the
        /// given list. It does not clear the list first, and it always returns true.
        /// </summary>
        private bool GetMemorySpdInfo(MemorySPDDumpFile spdInfoParser, ref List<UleRamModuleInformation> lstInfo)
        {
            bool isRead = true;
            foreach (MemorySPDInfo spdInfo in spdInfoParser.SPDInfos)
            {
                string sManufacture = spdInfo.Manufacture.ToUpper().Trim();
                string sPartNumber = spdInfo.PartNumber.ToUpper().Trim();
           

                lstInfo.Add(new UleRamModuleInformation(sManufacture, sPartNumber));
            }

            return isRead;
        }
        /// <summary>
        /// Same as the two-argument overload, but it also sets DramType. Each entry overwrites it,
        /// so the last module's type is the one returned, unlike GetMemoryType, which keeps the
        /// first.
        /// </summary>
        private bool GetMemorySpdInfo(MemorySPDDumpFile spdInfoParser, ref List<UleRamModuleInformation> lstInfo, ref string DramType)
        {
            bool isRead = true;
            foreach (MemorySPDInfo spdInfo in spdInfoParser.SPDInfos)
            {
                string sManufacture = spdInfo.Manufacture.ToUpper().Trim();
                string sPartNumber = spdInfo.PartNumber.ToUpper().Trim();
                DramType = spdInfo.Type.ToUpper().Trim();

                lstInfo.Add(new UleRamModuleInformation(sManufacture, sPartNumber));
            }

            return isRead;
        }

        /// <summary>
        /// Rebuilds the module list from SPD data and returns the DRAM type of the first SPD entry.
        /// A null list is replaced and a non-empty one is cleared, so any module list the caller
        /// passed is overwritten. With no SPD entries the list stays empty and DramType keeps its
        /// incoming value.
        /// </summary>
        private bool GetMemoryType(MemorySPDDumpFile spdInfoParser, ref string DramType, ref List<UleRamModuleInformation> lstRamInfos)
        {
            bool isRead = true;
            bool flag = true;
            UleRamModuleInformation tmpRamInfos = new UleRamModuleInformation("","");

            if(lstRamInfos == null)
            {
                lstRamInfos = new List<UleRamModuleInformation>();
            }

            if(lstRamInfos.Count > 0)
            {
                lstRamInfos.Clear();
            }

            foreach (MemorySPDInfo spdInfo in spdInfoParser.SPDInfos)
            {
                tmpRamInfos.Manufacture = spdInfo.Manufacture.ToUpper().Trim();
                tmpRamInfos.PartNumber = spdInfo.PartNumber.ToUpper().Trim();
                // Only the first module sets DramType; later modules are assumed to be the same
                // generation.
                if (flag)
                {
                    DramType = spdInfo.Type.ToUpper().Trim();
                    flag = false;
                }  

                lstRamInfos.Add(tmpRamInfos);
            }

            return isRead;
        }
        #endregion

        #region for bug fixed when shutdown windows to send CMD to MCU.

        /// <summary>
        /// Reads one byte from the SMBus device at the fixed address used here. On failure the out
        /// value is set to a fixed fallback and false is returned, so callers get a defined byte
        /// either way.
        /// </summary>
        private bool Read_NCT5945(ref byte byteVal)
        {

            if (InvkSMBCtrl.SMB_ReceiveByte(0xE8, 0x00, ref byteVal) == InvkSMB.hr.S_OK)
            {
                return true;
            }
            else
            {
                byteVal = 0x63;
                return false;
            }
        }

        /// <summary>
        /// Checks that all modules share one manufacturer name and returns it. Modules whose name
        /// is empty before the first non-empty name are skipped. For example, ["", "KINGSTON",
        /// "KINGSTON"] gives true and "KINGSTON", while ["KINGSTON", "SAMSUNG"] gives false and an
        /// empty name. An empty list gives true and an empty name.
        /// </summary>
        private bool SameManufacturerName(List<UleRamModuleInformation> lstRam, out string sMemVendor)
        {
            bool bFlag = true;
            string sTemp = string.Empty;

            foreach (UleRamModuleInformation ram in lstRam)
            {
                if (sTemp == string.Empty)
                {
                    sTemp = ram.Manufacture;
                }
                else
                {
                    // string.Compare with no options is culture-sensitive and case-sensitive,
                    // which is enough here because GetMemoryType upper-cases every name.
                    if (string.Compare(sTemp, ram.Manufacture) != 0)
                    {
                        bFlag = false;
                        break;
                    }
                }
            }

            if (bFlag)
            {
                sMemVendor = sTemp;
            }
            else
            {
                sMemVendor = "";
            }

            return bFlag;
        }

        #endregion

        /// <summary>
        /// Maps a common SPD manufacturer name to a DDR4 vendor after upper-casing and trimming it.
        /// For example, " kingston " becomes "KINGSTON" and maps to Kingston. Names that are not
        /// listed, and the Apacer name, give Unknown, which sends the DDR4 chains to their
        /// fallbacks.
        /// </summary>
        private void DetectMemoryManufacturer(string sMemVendor, List<UleRamModuleInformation> lstRamInfos, out UleMemDeviceVendor memVendor)
        {
            string upperMemVendor = sMemVendor.ToUpper().Trim();

            // For this name the vendor depends on the module part numbers: IsCorsairRamV2 picks
            // CorsairV2 or Corsair.
            if (upperMemVendor.CompareTo("CORSAIR") == 0)
            {
                if (this.IsCorsairRamV2(lstRamInfos))
                {
                    memVendor = UleMemDeviceVendor.CorsairV2;
                }
                else
                {
                    memVendor = UleMemDeviceVendor.Corsair;
                }
            }
            else if (upperMemVendor.CompareTo("GALAXY MICROSYSTEMS") == 0 || upperMemVendor.CompareTo("HT MICRON") == 0)
            {
                // Two different SPD names map to the same Galax driver.
                memVendor = UleMemDeviceVendor.Galax;
            }
            else if (upperMemVendor.CompareTo("KINGSTON") == 0)
            {
                memVendor = UleMemDeviceVendor.Kingston;
            }
            else if (upperMemVendor.CompareTo("PATRIOT MEMORY (PDP SYSTEMS)") == 0)
            {
                memVendor = UleMemDeviceVendor.Patriot;
            }
            else if (upperMemVendor.CompareTo("APACER TECHNOLOGY") == 0)
            {
                memVendor = UleMemDeviceVendor.Unknown;
            }
            else
            {
                memVendor = UleMemDeviceVendor.Unknown;
            }
        }

        /// <summary>
        /// DDR5 mapping. Only the Kingston name yields a vendor, Kingston_D5; every other name,
        /// including the one checked second, gives Unknown.
        /// </summary>
        private void DetectMemoryManufacturerV5(string sMemVendor, List<UleRamModuleInformation> lstRamInfos, out UleMemDeviceVendor memVendor)
        {
            string upperMemVendor = sMemVendor.ToUpper().Trim();

            if (upperMemVendor.CompareTo("KINGSTON") == 0)
            {
                memVendor = UleMemDeviceVendor.Kingston_D5;
            }

            else if (upperMemVendor.CompareTo("CORSAIR") == 0)
            {
                memVendor = UleMemDeviceVendor.Unknown;
            }
            else
            {
                memVendor = UleMemDeviceVendor.Unknown;
            }
        }

        /// <summary>
        /// Creates the driver for the chosen vendor, stores it in its property and returns whether
        /// it reports support. The object is kept even when it declines. The DDR5 flag reaches only
        /// the Kingston driver, and the CorsairV2 service is created without SPD or board data.
        /// </summary>
        private bool SetMemoryObject(UleMemDeviceVendor memVendor, MemorySPDDumpFile spdDumpInfos, UleMcuTypes mom, UleMBIdentifyNumber mb_id, uint uMcuOnMBFwVer, bool bIsSkx = false, bool bIsDdr5Flag = false)
        {
            bool memSupport = false;

            switch (memVendor)
            {
                case UleMemDeviceVendor.Corsair:
                    this.corsairDeviceObj = new CorsairMemoryDevice(spdDumpInfos, mom, mb_id, bIsSkx);
                    if (this.corsairDeviceObj.IsSupported)
                    {
                        memSupport = true;
                    }
                    break;
                case UleMemDeviceVendor.CorsairV2:
                    this.corsairServiceObj = new CorsairV4MemoryService();
                    if (this.corsairServiceObj.IsSupported)
                    {
                        memSupport = true;
                    }
                    break;
                case UleMemDeviceVendor.Galax:
                    this.galaxDeviceObj = new GalaxMemoryDevice(spdDumpInfos);
                    if (this.galaxDeviceObj.IsSupported)
                    {
                        memSupport = true;
                    }
                    break;
                // Kingston and Kingston_D5 share one driver class; bIsDdr5Flag is what tells it
                // which generation it drives.
                case UleMemDeviceVendor.Kingston:
                case UleMemDeviceVendor.Kingston_D5:
                    this.kingstonDeviceObj = new KingstonMemoryDevice(spdDumpInfos, mom, uMcuOnMBFwVer, bIsSkx, bIsDdr5Flag);
                    if (this.kingstonDeviceObj.IsSupported)
                    {
                        memSupport = true;
                    }
                    break;
                case UleMemDeviceVendor.Patriot:
                    this.patriotDeviceObj = new PatriotMemoryDevice(spdDumpInfos);
                    if (this.patriotDeviceObj.IsSupported)
                    {
                        memSupport = true;
                    }
                    break;
                case UleMemDeviceVendor.Unknown:
                default:
                    break;
            }

            return memSupport;
        }

        #endregion

        #region The private properties of PeripheralDeviceManagement Object.
        /// <summary>
        /// Each driver property is filled by a probe and read only in the switch cases whose vendor
        /// value matches it. A property can be null when its vendor is not the current one.
        /// </summary>
        private EneMemoryDevice eneDeviceObj { get; set; }
        private GalaxMemoryDevice galaxDeviceObj { get; set; }
        private DDRUseIT8295 useIT8295DeviceObj { get; set; }
        private DDRUseIT8232 useIT8232DeviceObj { get; set; }
        private EneDiskDevice eneDiskObj { get; set; }
        private KingstonMemoryDevice kingstonDeviceObj { get; set; }
        private NuvoTon.MemoryModule.NuvotonMemoryDevice nuvotonDeviceObj { get; set; }
        private CorsairMemoryDevice corsairDeviceObj { get; set; }
        /// <summary>
        /// Holds either the memory or the generic service from the CorsairV4 provider, and it is
        /// the only driver disposed in Dispose.
        /// </summary>
        private IUleDevice corsairServiceObj { get; set; }
        private PatriotMemoryDevice patriotDeviceObj { get; set; }
        private ApacerMemoryDevice apacerDeviceObj { get; set; }
        /// <summary>
        /// Stores the SPD path given to RAM_LED_Object.
        /// </summary>
        private string spdXml { get; set; }
        private PhisonDiskDevice phisonDiskObj { get; set; }
        /// <summary>
        /// Cached by MemENEGetLedCapability and read by MemENESetLedEffect to bound dimmIdx and to
        /// find the last DIMM that triggers sync.
        /// </summary>
        private int MemENEDimmCount { get; set; }
        private int MemENELedCount { get; set; }
        private EneMiscDevice eneMiscellaneousObj { get; set; }
        private PatriotMemoryDeviceUH patriotUHDeviceObj { get; set; }
        private AddonCard amAddonCardObj { get; set; }
        private VideoCaptureBox amVideoCaptureBoxObj { get; set; }
        /// <summary>
        /// Last colour sent with a real red part outside Rainbow. It starts at 0 and is reused when
        /// a call passes -1 for the colour.
        /// </summary>
        private int mNewColor { get; set; }
        /// <summary>
        /// Current brightness. It starts at 9, changes only through SetBrightness, and is sent by
        /// the SetLEDEffect paths of the IT8295, IT8232, CorsairV2 and Galax drivers and by the
        /// IT8295 and IT8232 software-control paths.
        /// </summary>
        private int brig_level { get; set; }
        /// <summary>
        /// Last pattern given to the memory or CorsairV4 SetLEDEffect paths. It starts at 0, and -1
        /// leaves it unchanged.
        /// </summary>
        private int newPattern { get; set; }
        /// <summary>
        /// Filled only by the Miscellaneous probes, from the misc driver's device list.
        /// </summary>
        public ArrayList ActiveDeviceArray;

        /// <summary>
        /// The number of memory modules that the last RAM_LED_Object found.
        /// </summary>
        public int slot { get; private set; }
        #endregion

        #region PeripheralDeviceManagement data members
        /// <summary>
        /// Returned for unsupported state, unknown vendors and exceptions on the memory path.
        /// Callers compare results against InvkSMB.hr.S_OK.
        /// </summary>
        private const uint ERROR_INVALID_OPERATION = 4317u;
        /// <summary>
        /// Shared by both CreateInstance overloads and cleared by ReleaseInstance. There is no
        /// locking, so concurrent first calls can each create an instance.
        /// </summary>
        private static PeripheralDeviceManagement m_instance;
        #endregion
    }
}
