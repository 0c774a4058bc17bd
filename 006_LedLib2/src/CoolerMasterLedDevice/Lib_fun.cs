/*
 * Declares the native entry points of the LED library that CMLedDevCtrlObject drives, plus a
 * helper that splits a packed color into bytes. Every import uses the cdecl convention with
 * ExactSpelling, so the module must export these names without decoration.
 */
using System;
using System.Runtime.InteropServices;


namespace LedLib2.CoolerMasterLedDevice
{
    public static class Lib_fun
    {
        const string ModuleName = "SDKDLL.dll";

        [DllImport(ModuleName, EntryPoint = "SetControlDevice", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetControlDevice(CM_LED_Device devIndex);

        [DllImport(ModuleName, EntryPoint = "IsDevicePlug", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte IsDevicePlug();

        /// <summary>
        /// A Boolean parameter is marshaled as a 4-byte Win32 BOOL by default; SetFullLedColor's
        /// bool result comes back the same way.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "EnableLedControl", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte EnableLedControl(Boolean bEnable);

        [DllImport(ModuleName, EntryPoint = "SetFullLedColor", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetFullLedColor(byte r, byte g, byte b);


        [DllImport(ModuleName, EntryPoint = "SwitchLedEffect", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte SwitchLedEffect(EFF_INDEX iEffectIndex);


        /// <summary>
        /// Returns the four bytes of Argb in machine byte order, which is lowest byte first on
        /// little-endian systems, so index 0 holds the lowest 8 bits.
        /// </summary>
        public static byte[] Int_To_Color(UInt32 Argb)
        {
            return BitConverter.GetBytes(Argb);
        }

        public enum LAYOUT_KEYBOARD
        {
            LAYOUT_UNINIT = 0,
            LAYOUT_US = 1,
            LAYOUT_EU = 2,
        }
    }

}
