using System;
using System.Runtime.InteropServices;

namespace RGBFusion
{
    // user32 message filter (UIPI), as Set_Windows_Msg calls it.
    internal static class NativeMethods
    {
        public enum MessageFilterInfo : uint
        {
            None = 0
        }

        public enum ChangeWindowMessageFilterExAction : uint
        {
            Allow = 1
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CHANGEFILTERSTRUCT
        {
            public uint size;
            public MessageFilterInfo info;
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint msg,
            ChangeWindowMessageFilterExAction action, ref CHANGEFILTERSTRUCT changeInfo);
    }
}
