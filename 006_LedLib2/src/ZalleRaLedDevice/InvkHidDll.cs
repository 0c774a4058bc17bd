/*
 * Declares cdecl imports from the native HidDll.dll used for keyboard lighting. ExactSpelling
 * makes the runtime look up each entry point exactly as written.
 */
using System;
using System.Runtime.InteropServices;

namespace LedLib2.ZalleRaLedDevice
{
    /// <summary>
    /// for KM780
    /// </summary>
    public class InvkHidDll
    { 
       private const string ModuleName =  "HidDll.dll";

       /// <summary>
       /// FENROTORLedDevCtrlObject passes a null window handle and treats only a return of 1 as
       /// success.
       /// </summary>
       [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
       public static extern int InitialDllInfo(IntPtr hWnd);

       [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
       public static extern void UnIntialDllInfo();

       /// <summary>
       /// Callers treat a return of 0 as failure and pass profile 0 for every command.
       /// </summary>
       [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
       public static extern int SetCurrentProfile(uint ProfileID);

       [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
       public static extern int SendLedColor(uint ProfileID, uint color);

       [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
       public static extern int SendBreathingLedColor(uint ProfileID, uint color);

       [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
       public static extern int SendLedMode(uint ProfileID, uint mode);
    }
}
