/*
 * Defines the connection-event payload and the native imports for a second LED library, mirroring
 * the pair used by CMLedDevCtrlObject. Here the imported functions take plain ints and return int
 * status codes instead of enums and bytes.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Management;
using System.ServiceProcess;

using System.Timers;


using LedLib2.CreativeLedDevice;

using Timer = System.Timers.Timer;

namespace LedLib2.CreativeLedDevice {
    /// <summary>
    /// conntState starts at 0, meaning no devices, until whoever raises the event sets a mask.
    /// </summary>
    public class CrLDevConntNotifydEventArgs : EventArgs    {
        public uint conntState { get; set; }
        public CrLDevConntNotifydEventArgs() {
            this.conntState = (uint)0x0;
        }
    }

    public class InvkCRtive
    {
        /// <summary>
        /// Both imports are resolved from this module on their first call, using cdecl and the
        /// exact export names.
        /// </summary>
        const string ModuleName = "CRtive.dll";
        /// Return Type: int
        ///Dev_K_M: int
        ///mode: int
        ///color: unsigned int
        ///cycle_time: unsigned int
        [DllImport(ModuleName, EntryPoint = "SetMode", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern  int SetMode(int Dev_K_M, int mode, uint color, uint cycle_time);

        /// Return Type: int
        ///x: int
        [DllImport(ModuleName, EntryPoint = "SetControlDevice", ExactSpelling = true, CallingConvention= System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern  int SetControlDevice(int x);
    }
}
