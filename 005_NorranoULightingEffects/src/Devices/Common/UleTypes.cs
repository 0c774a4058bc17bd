using System;
using System.Drawing;

namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// Effect numbers as callers send them (LedLib2's RAM_LedMode uses the same numbers).
    /// </summary>
    public enum UleLightingEffectModes
    {
        Unknown = -1,
        Off = 0,
        Still = 1,
        Breath = 2,
        Flash = 3,
        DFlash = 4,
        Cycle = 5,
        Rainbow = 6,
        Seltevia_Breath_Wave = 7,
        Seltevia_Mono_Meteor = 8,
        Seltevia_Color_Meteor = 9,
        Seltevia_Mono_Ripple = 10,
        Seltevia_Color_Ripple = 11,
        Seltevia_Breath_Wave_V2 = 12,
        SELTEVIA_Rainbow = 13,
        SELTEVIA_Cold_Rainbow = 14,
        Continue = 15,
        Dizzy = 16,
        Northern_Light = 17,
        Shuttle = 18,
    }

    /// <summary>
    /// Memory vendors; the numbers match LedLib2's RAM_Manufacturer, which LedObject compares with.
    /// </summary>
    public enum UleMemDeviceVendor
    {
        Unknown = 0,
        None = Unknown,
        Unknonw_Device = Unknown,
        Kingston = 1,
        Mem_VENDOR_HYPER_X = Kingston,
        Corsair = 2,
        Mem_VENDOR_CORSAIR = Corsair,
        Apacer = 3,
        Micron = 4,
        Use_IT8295 = 5,
        ENE = 6,
        Stream_ENE_RGB = ENE,
        Patriot = 7,
        Ballistix = 8,
        Seltevia = 9,
        CorsairV2 = 10,
        Galax = 11,
        SelteviaV2 = 12,
        Use_IT8232 = 13,
        Patriot_UH = 14,
        Seltevia_Mixed = 15,
        Seltevia_ENE = 16,
        Strider_ENE_RGB = Seltevia_ENE,
        Kingston_D5 = 17,
        NuvoTon = 18,
        Teamgroup = 19,
        In_One_Based = 20,
    }

    public enum UleDeviceTypes
    {
        None = 0,
        Generic,
        MemoryModule,
        SSDModuleM2,
        PCIeSSDModule,
        AverMedia,
        CorsairGenericDevice,
        Keyboard,
    }

    public enum UleMcuTypes
    {
        Mcu_Unknown = 0,
        Mcu_IT7236,
        Mcu_IT8295,
        Mcu_IT8297,
    }

    /// <summary>
    /// Board families under LedLib2's MBIdentify names, which LedObject converts by name; Unknown is no board
    /// identity.
    /// </summary>
    public enum UleMBIdentifyNumber
    {
        Unknown = 0,
        UnknownMB = Unknown,
        I_200Ser,
        I_X299,
        I_B360,
        I_Z370,
        I_H370,
        I_Z390,
        I_H310,
        I_B365,
        I_X299G,
        I_C621,
        I_Z490,
        I_H470,
        I_B460,
        I_H410,
        I_W480,
        I_B460_V2,
        I_H410_V2,
        I_Z590,
        I_H570,
        I_B560,
        I_H510,
        I_Z690,
        I_B660,
        TUF_Z370_PLUS_GAMING_WIFI,
        MB_210,
        A_AM4,
        A_AX370,
        A_X399,
        A_AX470,
        A_B450,
        A_A520,
        A_B550,
        A_X570,
        A_X570S,
        A_X599,
        A_X670,
        A_B650,
        SMART_BOX_LINK_NAME,
    }

    /// <summary>
    /// Disk controllers; ENE and Patriot (ENE inside) are the same controllers as Ene and Patriot_Ene.
    /// </summary>
    public enum UleDiskDeviceVendor
    {
        Unknown = 0,
        Ene = 1,
        ENE = Ene,
        Patriot_Ene = 2,
        Patriot = Patriot_Ene,
        Phison = 3,
    }

    public enum UleMiscDeviceVendor
    {
        Unknown = 0,
        Ene = 1,
        ENE_PCIE_SSD = Ene,
        EneTechSSDCtrl = Ene,
        Patriot_Ene = 2,
        WD = 3,
        WDSSDCtrl = WD,
        WDD50SSDCtrl = 4,
        WD_DUAL = WDD50SSDCtrl,
        JMICRON = 5,
        JMICRONSSDCtrl = JMICRON,
        FlexMPCIeSSD = 6,
        ECMousepad = 7,
        ENE_KEYMOUSEPAD = ECMousepad,
        DATABYTE = 8,
        Databyte = DATABYTE,
        LIXING_SUREFIRE = 9,
        Surfire = LIXING_SUREFIRE,
        ENE_DRAM = 10,
    }

    public enum UleAverMediaDevice
    {
        Addon_Card = 0,
        Video_Capture_Box,
    }

    public enum IxtelioPeripheralDeviceIds
    {
        None = 0,
        SELTEVIA_K7_Keyboard,
        SELTEVIA_K9_Keyboard,
    }

    /// <summary>
    /// ENE controller modes (the numbers LedLib2 and the ENE library use).
    /// </summary>
    public enum EneLedMode
    {
        OFF = 0,
        Still = 1,
        Breath = 2,
        Flash = 3,
        Auto = 4,
        Wave = 5,
        DoubleFlash = 6,
        Unspecified = 0xFF,
    }

    public interface IUleDevice
    {
        bool IsSupported { get; set; }
        UleMemDeviceVendor Vendor { get; set; }
        UleDeviceTypes Type { get; set; }
        string Manufacturer { get; set; }
        uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed);
        void Reset();
        uint DarkOff();
    }

    /// <summary>
    /// Manufacturer and part number of one module. A value type, so each list entry is its own copy.
    /// </summary>
    public struct UleRamModuleInformation
    {
        public UleRamModuleInformation(string manufacture, string partNumber)
        {
            Manufacture = manufacture;
            PartNumber = partNumber;
        }

        public string Manufacture { get; set; }
        public string PartNumber { get; set; }
    }

    public class UleLedEffectConfig
    {
        public UleLedEffectConfig(int color, Color ledColor, int brightness)
        {
            LedColor = ledColor;
            Brightness = brightness;
        }

        public UleColor LedColor { get; set; }
        public int Brightness { get; set; }
        public int Speed { get; set; }
    }
}

namespace Norrano.ULightingEffects.Devices
{
    using System.Threading;

    /// <summary>
    /// A colour whose channels the effect code sets by name; its ARGB value comes through
    /// IConvertible (the effect threads call Convert.ToUInt32 on it).
    /// </summary>
    public class UleColor : IConvertible
    {
        public UleColor(Color color)
        {
            Red = color.R;
            Green = color.G;
            Blue = color.B;
        }

        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }

        private int argb => unchecked((int)0xFF000000) | (Red << 16) | (Green << 8) | Blue;

        public static implicit operator UleColor(Color color) => new UleColor(color);

        public TypeCode GetTypeCode() => TypeCode.Object;
        public uint ToUInt32(IFormatProvider provider) => unchecked((uint)argb);
        public int ToInt32(IFormatProvider provider) => argb;
        public long ToInt64(IFormatProvider provider) => unchecked((uint)argb);
        public ulong ToUInt64(IFormatProvider provider) => unchecked((uint)argb);
        public string ToString(IFormatProvider provider) => argb.ToString("X8");
        public bool ToBoolean(IFormatProvider provider) => throw new InvalidCastException();
        public byte ToByte(IFormatProvider provider) => throw new InvalidCastException();
        public char ToChar(IFormatProvider provider) => throw new InvalidCastException();
        public DateTime ToDateTime(IFormatProvider provider) => throw new InvalidCastException();
        public decimal ToDecimal(IFormatProvider provider) => throw new InvalidCastException();
        public double ToDouble(IFormatProvider provider) => throw new InvalidCastException();
        public short ToInt16(IFormatProvider provider) => throw new InvalidCastException();
        public sbyte ToSByte(IFormatProvider provider) => throw new InvalidCastException();
        public float ToSingle(IFormatProvider provider) => throw new InvalidCastException();
        public object ToType(Type conversionType, IFormatProvider provider) => throw new InvalidCastException();
        public ushort ToUInt16(IFormatProvider provider) => throw new InvalidCastException();
    }

    public class UleThreadEffectConfig
    {
        public bool IsDoubleFlash { get; set; }
        public Thread gModeLedEffThd { get; set; }
        public int spLevel { get; set; }
    }

    public interface IUleInputOutputDevice
    {
    }

    /// <summary>
    /// Breath period in milliseconds for a speed level 0 (slowest) to 9 (fastest).
    /// </summary>
    public static class UleBreathTiming
    {
        public static int To(int speed) => 2 * Utilities.LEDTiming.PluseTiming[Math.Min(Math.Max(speed, 0), 9), 0];
    }

    public class KingstonMcuSAddrInfos
    {
        public KingstonMcuSAddrInfos(byte mcuSlaveAddress, bool exists)
        {
            bMcuSlaveAddress = mcuSlaveAddress;
        }

        public byte bMcuSlaveAddress { get; set; }
    }

    public class UleExceptionEventArgs : EventArgs
    {
        public UleExceptionEventArgs(Exception exception, bool isCritical, bool throwException)
        {
            Exception = exception;
            IsCritical = isCritical;
            Throw = throwException;
        }

        public Exception Exception { get; }
        public bool IsCritical { get; }
        public bool Throw { get; set; }
    }

    public class UleDeviceProviderException : ApplicationException
    {
        public UleDeviceProviderException(Exception innerException, bool isCritical)
            : base(innerException?.Message, innerException)
        {
            IsCritical = isCritical;
        }

        public bool IsCritical { get; }
    }

    /// <summary>
    /// Memory-module kinds that the ENE library is told to look for (AACDDR_Fun argument).
    /// </summary>
    public enum EneDDRType
    {
        GSKILL_DDR = 0, TEAMGROUP_DDR = 1, GEIL_2_DDR = 3, ADATA_DDR = 4, KLEVV_DDR = 5, KING_MAX_DDR = 6,
        APACER_DDR = 7, ANACOMDA_DDR = 8, POWERX_DDR = 9, TIGO_DDR = 10,
        GLOWAY_DDR, ANTEC_DDR, V_COLOR_DDR, GOLDKEY_DDR, RAMSTA_DDR, ACER_DDR, ASINT_DDR, PROXMEM_DDR, MUSHKIN_DDR,
        TECLAST_DDR, CVN_DDR, NETAC_DDR, THUNDEROBOT_DDR, LEXAR_DDR, GOODRAM_DDR, THERMALTAKE_DDR, PATRIOT_DDR,
        ASTRA_GEAR_DDR, ENE_DDR, OLOY_DDR, KIMTIGO_DDR, EUDAR_DDR, DATO_DDR, NORRANO_DDR, KINGBANK_DDR, HP_DDR,
        MAXSUN_DDR, LENOVO_DDR, PNY_DDR, OCPC_DDR,
        GALAX_OC_DDR = 100,
        UNKNOWN_DDR = 999,
    }

    /// <summary>
    /// Command registers of the memory MCU (the values are register numbers on the bus).
    /// </summary>
    public enum SkxDeviceCmd : byte
    {
        GigaDevice_CMD_DEV_APPLY_LED_INFO = 0x28,
        GigaDevice_CMD_DEV_SET_LED_INFO = 0x29,
        GigaDevice_CMD_DEV_SET_LED_DATA_MIN = 0x2A,
        GigaDevice_CMD_DEV_SET_LED_DATA_MAX = 0x2B,
        GigaDevice_CMD_ASYNC_LED_ENABLE = 0x2C,
        GigaDevice_CMD_DEV_LED_SAVE_CONFIG = 0x5E,
        GigaDevice_CMD_DEV_CHECK_ACTION = 0xE1,
    }

    /// <summary>
    /// The two SMBus channels of the Skx path (Skx_SMB_* first argument).
    /// </summary>
    public enum Skx_SMBWorkingMode : byte
    {
        CPU2MCU = 0,
        MCU2CPU = 1,
    }

    public enum ErrorExceptionCode : uint
    {
        OK = 0,
        ERR_DRV_BUS_BUSY = 0x10DD,
    }

    /// <summary>
    /// Registers of the Kingston DDR4 MCU (values as in KingstonCommandRegister where the names meet).
    /// </summary>
    public enum KS_BasicCmd : byte
    {
        DetectDevive_1 = 0x01,
        DetectDevive_2 = 0x02,
        DetectDoneCmd = 0x03,
        SetSlotEnableFn = 0x04,
        SetHotPlugFn = 0x05,
        SetFlashTypeFn = 0x06,
        SetMode = 9,
        SetSpeed = 14,
        SetColorCycleModeTimeR1 = 18,
        SetColorCycleModeTimeG0 = 21,
        SetBreathOnTimeR1 = 22,
        SetBreathBrightness0 = 27,
        SetBrightness = 32,
        SetRedColor = 35,
        SetGreenColor = 36,
        SetBlueColor = 37,
        SetNoOfLeds = 38,
        SetNumOfColors = 48,
    }

    public enum UleLedWordOperation : byte
    {
        WR = 0,
        RD = 1,
    }

    public enum UleOffsetRegister : byte
    {
        OvrdTable_Slot = 0x80,
    }
}

namespace Norrano.ULightingEffects.Sdk
{
    public static class UleStatusCode
    {
        public const uint SDK_SUCCESS = 0;
    }
}
