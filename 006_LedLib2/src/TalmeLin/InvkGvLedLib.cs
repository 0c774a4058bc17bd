/*
 * Declares the native imports and marshaled config structs for a third LED library, which
 * addresses devices by an integer index. GvLedInit turns a vid/pid pair into that index, and every
 * other call takes it. The Get functions take a struct by ref so the native side can fill it,
 * while Set and Save pass it by value. There are three config layouts, and GVLED_MCFG also serves
 * the AM300 calls.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Timers;

using LedLib2.TalmeLin;

using Timer = System.Timers.Timer;

namespace LedLib2.TalmeLin {
    /// <summary>
    /// Unlike the other two payload types it has no constructor, so conntState starts at the uint
    /// default of 0.
    /// </summary>
    public class GbLDevConntNotifydEventArgs : EventArgs    {        public uint conntState { get; set; }    }

    public class InvkGvLedLib
    {
        const string ModuleName = "GvLedLib.dll";
        /// <summary>
        /// Passing the count and id array by ref lets the native side write them back; iSyncMBLed
        /// is passed through unchanged.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "dllexp_GvLedInitial", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)] public static extern uint GvLedInitial(ref int iDeviceCount, ref int[] iDeviceIdArray, int iSyncMBLed);
        /// <summary>
        /// devIdx receives the index that the other calls in this class take; the bool result is a
        /// 4-byte BOOL under default marshaling.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "GvLedInit", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]          public static extern bool GvLedInit(ushort vid, ushort pid, ref int devIdx);
        [DllImport(ModuleName, EntryPoint = "GvLedIsConnect", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]    public static extern bool GvLedIsConnect(int devIdx);
        [DllImport(ModuleName, EntryPoint = "GvLedXGet", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]         public static extern bool GvLedXGet(int devIdx, ref GVLED_XCFG gvCfg);
        [DllImport(ModuleName, EntryPoint = "GvLedXSet", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]         public static extern bool GvLedXSet(int devIdx, GVLED_XCFG gvCfg);
        [DllImport(ModuleName, EntryPoint = "GvLedXSave", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]        public static extern bool GvLedXSave(int devIdx);
        /// <summary>
        /// Unlike the X and M families, the K layout has only a setter here.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "GvLedKSet", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]         public static extern bool GvLedKSet(int devIdx, GVLED_KCFG kcfg);
        [DllImport(ModuleName, EntryPoint = "GvLedMGet", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]         public static extern bool GvLedMGet(int devIdx, ref GVLED_MCFG mCfg);
        [DllImport(ModuleName, EntryPoint = "GvLedMSet", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]         public static extern bool GvLedMSet(int devIdx, GVLED_MCFG mCfg);
        /// <summary>
        /// This Save takes the config struct, whereas GvLedXSave takes only the index.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "GvLedMSave", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]        public static extern bool GvLedMSave(int devIdx, GVLED_MCFG mCfg);
        [DllImport(ModuleName, EntryPoint = "GvLedAM300Get", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]     public static extern bool GvLedAM300Get(int devIdx, ref GVLED_MCFG mCfg);
        [DllImport(ModuleName, EntryPoint = "GvLedAM300Set", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]     public static extern bool GvLedAM300Set(int devIdx, GVLED_MCFG mCfg);
        [DllImport(ModuleName, EntryPoint = "GvLedAM300Save", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]    public static extern bool GvLedAM300Save(int devIdx, GVLED_MCFG mCfg);
    }
    /// <summary>
    /// Structs default to sequential layout, so the fields reach native code in the order they are
    /// declared, and reordering them changes the binary layout the native side reads.
    /// </summary>
    [Serializable]
    public struct GVLED_XCFG
    {    /// int
        public int nType;    /// int
        public int nBright;    /// int
        public int nSpeed;    /// DWORD
        public uint clrArray;

        /// <summary>
        /// C# requires a struct constructor to assign every field before returning, so all four are
        /// set here.
        /// </summary>
        public GVLED_XCFG(int mode, int bright, int speed, uint _color)
        {
            this.nType = mode;
            this.nBright = bright;
            this.nSpeed = speed;

            this.clrArray = _color;
         }
    }

    [Serializable]
    public struct GVLED_KCFG
    {    /// int
        public int nType;    /// int
        public int nSpeed;    /// int
        public int nBright;    /// int
        public int nStartWay;    /// int
        public int nTime;    /// int
        public int nWidht;    /// int
        public int nAngle;    /// BOOL
        /// <summary>
        /// A bool in a marshaled struct defaults to a 4-byte BOOL, which matches the BOOL
        /// annotation.
        /// </summary>
        public bool nOn;    /// int
        public int nCount;    /// DWORD[10]
        /// <summary>
        /// ByValArray with SizeConst 10 embeds ten uints inline in the struct instead of passing a
        /// pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public uint[] clrArray;

        /// <summary>
        /// Builds a single-color setup: nCount is 1, slot 0 holds 0xFF0000 and the other nine slots
        /// are zero, while nStartWay, nTime, nWidht and nAngle get -1. A fresh 10-element array
        /// keeps the marshaled size equal to SizeConst.
        /// </summary>
        public GVLED_KCFG(int _mode, int _sp, int _brig)
        {
            this.nType = _mode;
            this.nSpeed = _sp;
            this.nBright = _brig;

            this.nStartWay = -1;
            this.nTime = -1;
            this.nWidht = -1;
            this.nAngle = -1;
            this.nOn = true;
            this.nCount = 1;
            uint[] clr_array = new uint[10] { 0xFF0000, 0x000000, 0x000000, 0x000000, 0x000000,
                                            0x000000, 0x000000, 0x000000, 0x000000, 0x000000};
            this.clrArray = clr_array;
        }
    }

    /// <summary>
    /// Shared by the M and AM300 imports, so both read this same field order.
    /// </summary>
    [System.Serializable]
    public struct GVLED_MCFG
    {
        /// <summary>
        /// Marshaled as a 4-byte BOOL by default.
        /// </summary>
        public bool bBackLight;
        public int nBright;
        public int nSpeed;
        public uint uColor;
        public int nType;

        public GVLED_MCFG(bool LedOn, int brig, int sp, uint colr, int mode)
        {
            this.bBackLight = LedOn;
            this.nBright = brig;
            this.nSpeed = sp;
            this.uColor = colr;
            this.nType = mode;
        }
    }
}
