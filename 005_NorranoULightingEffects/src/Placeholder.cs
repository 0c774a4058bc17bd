namespace Norrano.ULightingEffects.Devices {
 public enum UleLightingEffectModes {Seltevia_Breath_Wave, Rainbow, Breath, Cycle, Seltevia_Breath_Wave_V2, DFlash, Flash, Shuttle, SELTEVIA_Rainbow, Unknown, Seltevia_Color_Meteor, SELTEVIA_Cold_Rainbow, Off, Seltevia_Mono_Ripple, Seltevia_Mono_Meteor, Dizzy, Continue, Northern_Light, Still, Seltevia_Color_Ripple,} public enum UleMemDeviceVendor {CorsairV2, Patriot, ENE, Galax, Micron, NuvoTon, Kingston_D5, Use_IT8295, Corsair, Ballistix, Apacer, Seltevia, Unknown, Seltevia_ENE, Kingston, Use_IT8232, SelteviaV2, Seltevia_Mixed, Patriot_UH,} public enum UleDeviceTypes {Keyboard, SSDModuleM2, None, AverMedia, Generic, CorsairGenericDevice, MemoryModule, PCIeSSDModule,} public enum UleMcuTypes {Mcu_Unknown, Mcu_IT8295, Mcu_IT7236,} public enum UleMBIdentifyNumber {A_AM4, A_B550, UnknownMB, A_X399, A_AX370, A_X570, A_X599, A_X570S, A_B450, A_A520, A_AX470, Unknown,}
 public enum UleDiskDeviceVendor {Phison, ENE, Patriot_Ene, Ene, Patriot,} public enum UleMiscDeviceVendor {Unknown, Ene, Patriot_Ene,} public enum UleAverMediaDevice {Video_Capture_Box, Addon_Card,} public enum IxtelioPeripheralDeviceIds {SELTEVIA_K9_Keyboard, None, SELTEVIA_K7_Keyboard,}
 public enum EneLedMode {Still, DoubleFlash, OFF, Wave, Flash, Auto, Unspecified, Breath,} public enum CorsairLedMode {Breath, Unknown, Static, Cycle,} public enum ApacerLedMode {Breah, Twinking, Flash, Default, Spectrum, Domino, Close, Static, Meteor,} public enum EneDDRType {GSKILL_DDR, GLOWAY_DDR, APACER_DDR, ANTEC_DDR, V_COLOR_DDR, ANACOMDA_DDR, TEAMGROUP_DDR, GOLDKEY_DDR, ADATA_DDR, UNKNOWN_DDR, RAMSTA_DDR, ACER_DDR, ASINT_DDR, PROXMEM_DDR, MUSHKIN_DDR, GEIL_2_DDR, TECLAST_DDR, CVN_DDR, NETAC_DDR, TIGO_DDR, GALAX_OC_DDR, THUNDEROBOT_DDR, KING_MAX_DDR, LEXAR_DDR, GOODRAM_DDR, KLEVV_DDR, THERMALTAKE_DDR, PATRIOT_DDR, ASTRA_GEAR_DDR, ENE_DDR, OLOY_DDR, KIMTIGO_DDR, EUDAR_DDR, POWERX_DDR, DATO_DDR, NORRANO_DDR, KINGBANK_DDR, HP_DDR, MAXSUN_DDR, LENOVO_DDR, PNY_DDR, OCPC_DDR,}
 public interface IUleDevice {} public interface IUleInputOutputDevice {} public struct UleRamModuleInformation {} public class UleLedEffectConfig {} public class UleThreadEffectConfig {}
 public class KingstonMcuSAddrInfos {} public class UleExceptionEventArgs {} public static class UleStatusCode {} public static class UleBreathTiming {}
}
namespace Norrano.ULightingEffects.Devices.Rules { public static class MotherboardSpecialCase {} }
namespace Norrano.ULightingEffects.Devices.ENE.MiscModule { public class EneMiscDevice {} }
namespace Norrano.ULightingEffects.Devices.ENE.MemoryModule { public class EneMemoryDevice {} }
namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule { public class KingstonMemoryDevice {} }
namespace Norrano.ULightingEffects.Devices.Galax.MemoryModule { public class GalaxMemoryDevice {} }
namespace Norrano.ULightingEffects.Devices.Phison.DiskModule { public class PhisonDiskDevice {} }
namespace Norrano.ULightingEffects.Devices.Patriot.MemoryModule { public class PatriotMemoryDevice {} }
namespace Norrano.ULightingEffects.Devices.Patriot.MemoryUHModule { public class PatriotMemoryDeviceUH {} }
namespace Norrano.ULightingEffects.Devices.CorsairV4.Native { public enum CorsairDeviceType {All, Mouse, MemoryModule, Headset, LedController, Mousemat, Unknown, Cooler, HeadsetStand, FanLedController, Touchbar, Keyboard,} public struct NmCorsairDeviceInfo {} public static class CUESDK {} }
namespace Norrano.ULightingEffects.Devices.CorsairV4 { public class CorsairV4RGBDevice<T> {} public class CorsairV4RGBDeviceInfo {} public class CorsairV4SessionDetails {} public interface ICorsairV4DeviceProvider {} public interface ICorsairV4RGBDevice {} }
namespace Norrano.ULightingEffects.Metadata.Disk { public enum McuVendors {Patriot, Phison, Unknown, ENE,} public class DiskDriveInfo {} }
namespace Norrano.ULightingEffects.Metadata { public static class MetadataAssistant {} }
namespace Norrano.ULightingEffects.Utilities { public static class LEDTiming {} public static class LogFile {} public static class ColorUtil {} }
namespace Norrano.ULightingEffects.Drawing { public class HSLObject {} }
namespace Norrano.ULightingEffects.Sdk { public static class EneNativeMethods {} }
namespace Norrano.ULightingEffects.LED_V4 { public static class InvkSMBCtrl {} public class InvkSMBCtrlHelper {} }
namespace Norrano.ULightingEffects { public static class UleMutexAssistant {} }
namespace Norrano.ULightingEffects.Xml { public class XmlBaseFile {} }
namespace MODAPI { public class Motherboard {} }
namespace MODAPI { public class Module {} public enum PatternMode {USERPATTERN, STANDARD_PATTERNS,} }
namespace MODAPI.Leds { public static class Ddr4EneGen2 {} }
