/*
 * Declares native entry points that set LED colours, breathing effects, cycle timing, lighting
 * mode and brightness on a HID device. Each call takes the device's path string and returns the
 * native success flag. Nothing here keeps state or checks arguments, so the valid ranges for bytes
 * such as Number, Group or Mode are whatever the native library accepts.
 */
using System.Runtime.InteropServices;

namespace LedLib2.ZalleRaLedDevice
{
    /// <summary>
    /// Every import uses the same settings. Strings are marshalled per CharSet.Auto, which is
    /// UTF-16 on current Windows, and under Cdecl the caller cleans the stack.
    /// </summary>
    public class InvkMX780Lib
    {
        /// <summary>
        /// The library is loaded on the first call to any of these methods, so a missing file
        /// surfaces then as DllNotFoundException, not when the type loads.
        /// </summary>
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetDPILEDCycleTime(string DevicePath, byte Back, byte Group, int time);
        /// <summary>
        /// A bool return is marshalled as a four-byte value, where any nonzero result reads as
        /// true. SetLastError is not set, so Marshal.GetLastWin32Error tells nothing after a false
        /// result.
        /// </summary>
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetDPILEDCycleColor(string DevicePath, byte Number, byte Brightless, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetLEDBreathingSpeed(string DevicePath, byte LED, byte Step, int time);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetDPILEDGroupBreathingNumber(string DevicePath, byte Number);
        /// <summary>
        /// Each zone (DPI, LOGO, WHEEL, TAIL) has a matching pair: a Number call taking one byte,
        /// and a Color call taking Number, brightness and RGB bytes.
        /// </summary>
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetDPILEDGroupBreathingColor(string DevicePath, byte Number, byte Brightless, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetLOGOLEDGroupBreathingNumber(string DevicePath, byte Number);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetLOGOLEDGroupBreathingColor(string DevicePath, byte Number, byte Brightless, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetWHEELLEDGroupBreathingNumber(string DevicePath, byte Number);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetWHEELLEDGroupBreathingColor(string DevicePath, byte Number, byte Brightless, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetTAILLEDGroupBreathingNumber(string DevicePath, byte Number);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetTAILLEDGroupBreathingColor(string DevicePath, byte Number, byte Brightless, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetBackgroundLightingBrightness(string DevicePath, byte Brightless);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetDPILEDGroupBackgroundColor(string DevicePath, byte Group, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetLOGOLEDBackgroundColor(string DevicePath, byte Group, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetWHEELLEDBackgroundColor(string DevicePath, byte Group, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetTAILLEDBackgroundColor(string DevicePath, byte Group, byte R, byte G, byte B);
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool SetLEDLightingMode(string DevicePath, byte Mode);
        /// <summary>
        /// The array is passed as a pointer to its first element with no length, so callers must
        /// supply at least as many bytes as the native function reads.
        /// </summary>
        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool WriteBackGroundColor(string DevicePath, byte Brightless, byte[] LEDColor);

        [DllImport(ModuleName, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal extern static bool ResetToMouseSetting(string DevicePat);

        /// <summary>
        /// This must be a const because attribute arguments need compile-time constants. The file
        /// is found through the normal DLL search, starting with the application directory.
        /// </summary>
        const string ModuleName = "MX780 HID Library C++.dll";
    }
}
