/*
 * Declares entry points into the native CaptureLib.dll, all with the stdcall convention and ANSI
 * strings. It also holds a plain Capture_args class of six integer settings. Every call returns
 * the native int result unchanged, and this class adds no checks of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace CalbeVex
{
    public class Capture_Lib_Fun
    {
        

        [DllImport("CaptureLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int fnInit();

        /// <summary>
        /// Both ref IntPtr arguments are marshalled as pointer-sized unsigned integers. The caller
        /// passes IntPtr variables and reads the results back from them.
        /// </summary>
        [DllImport("CaptureLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int fnGetResolution([MarshalAs(UnmanagedType.SysUInt)] ref IntPtr dwWidth, [MarshalAs(UnmanagedType.SysUInt)] ref IntPtr dwHeight);

        /// <summary>
        /// The three int arrays reach native code as pointers to their elements. The caller must
        /// allocate them at the length the library expects.
        /// </summary>
        [DllImport("CaptureLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int fnGetRGBColor(int wWidth,int wHeight, int[] pdwLeft, int[] pdwTop, int[] pdwRight);

        [DllImport("CaptureLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int fnSetNewOffset([MarshalAs(UnmanagedType.I4)]int left, [MarshalAs(UnmanagedType.I4)]int top, [MarshalAs(UnmanagedType.I4)]int right);

        [DllImport("CaptureLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int fnReInit();
        /// <summary>
        /// Only data fields with no behavior; whatever fills and reads them is outside this file.
        /// </summary>
        public class Capture_args
        {
            public int Left_offset;
            public int Right_offset;
            public int Top_offset;
            public int Width;
            public int Height;
            public int Wait_time;
        }
    }
}
