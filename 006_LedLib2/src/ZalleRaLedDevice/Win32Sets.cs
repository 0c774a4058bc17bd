/*
 * Gathers Win32 constant values for device-change notifications, opening HID files, raw mouse
 * input, window device contexts and system mouse settings, to be passed to or compared with native
 * API results. Some values repeat under two names, such as DEVICE_ARRIVAL and DBT_DEVICEARRIVAL.
 */
using System;

namespace LedLib2.ZalleRaLedDevice
{
    #region HookSet
    internal static class Win32Sets
    {
        internal const int WH_HARDWARE = 8;

        /// <summary>
        /// A WM_DEVICECHANGE message's wParam holds the event code, such as DEVICE_ARRIVAL. For
        /// arrival and removal, lParam points to a header whose type field can be compared with
        /// DBT_DEVTYP_DEVICEINTERFACE.
        /// </summary>
        internal const int WM_DEVICECHANGE = 0x0219;  // Device Change  
        internal const int DEVICE_ARRIVAL = 0x8000;
        internal const int DEVICE_REMOVECOMPLETE = 0x8004;  // Device removed  
        internal const int DIGCF_PRESENT = 0x00000002;
        internal const int DIGCF_DEVICEINTERFACE = 0x00000010;
        internal const int DEVTYP_DEVICEINTERFACE = 0x00000005;
        internal const Int32 DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;

        /// <summary>
        /// Access rights are OR'd together, for example GENERIC_READ | GENERIC_WRITE = 0xC0000000.
        /// These are uint because 0x80000000 does not fit in int.
        /// </summary>
        internal const uint GENERIC_READ = 0x80000000;
        internal const uint GENERIC_WRITE = 0x40000000;
        internal const uint FILE_SHARE_WRITE = 0x00000002;
        internal const uint FILE_SHARE_READ = 0x00000001;
        /// <summary>
        /// Equals GENERIC_WRITE numerically, but it belongs in CreateFile's flags argument, not the
        /// access argument.
        /// </summary>
        internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        internal const uint OPEN_EXISTING = 0x00000003;
        internal const uint INFINITE = 0xFFFFFFFF;

        internal const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        internal const int DBT_DEVTYP_HANDLE = 6;
        /// <summary>
        /// Returned from the window procedure in reply to DBT_DEVICEQUERYREMOVE to refuse the
        /// removal.
        /// </summary>
        internal const int BROADCAST_QUERY_DENY = 0x424D5144;
        internal const int DBT_DEVICEARRIVAL = 0x8000;
        internal const int DBT_DEVICEQUERYREMOVE = 0x8001;
        internal const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        internal const int DBT_DEVTYP_VOLUME = 0x00000002;

        internal const int WS_CLIPCHILDREN = 0x02000000;
        internal const int WM_INPUT = 0x00ff;
        internal const int RIDEV_INPUTSINK = 0x00000100;
        internal const int RID_INPUT = 0x10000003;
        /// <summary>
        /// Despite the WM_ prefix, these are single-bit button flags, and one report can carry
        /// several, so test each with bitwise AND rather than equality.
        /// </summary>
        internal const int WM_MouseLeftDown = 0x0001;
        internal const int WM_MouseLeftUp = 0x0002;
        internal const int WM_MouseRightDown = 0x0004;
        internal const int WM_MouseRightUp = 0x0008;
        internal const int WM_MouseWheelDown = 0x0010;
        internal const int WM_MouseWheelUp = 0x0020;
        internal const int WM_MouseX1Down = 0x0040;
        internal const int WM_MouseX1Up = 0x0080;
        internal const int WM_MouseX2Down = 0x0100;
        internal const int WM_MouseX2Up = 0x0200;
        /// <summary>
        /// This is a message id that shares 0x200 with WM_MouseX2Up, so compare each value only
        /// against its own field.
        /// </summary>
        internal const int WM_MOUSEMOVE = 0x200;
        internal const int DCX_WINDOW = 0x00000001;
        internal const int DCX_CACHE = 0x00000002;
        internal const int DCX_PARENTCLIP = 0x00000020;
        internal const int DCX_CLIPSIBLINGS = 0x00000010;
        internal const int DCX_CLIPCHILDREN = 0x00000008;
        internal const int DCX_NORESETATTRS = 0x00000004;
        internal const int DCX_LOCKWINDOWUPDATE = 0x00000400;
        internal const int DCX_EXCLUDERGN = 0x00000040;
        internal const int DCX_INTERSECTRGN = 0x00000080;
        internal const int DCX_INTERSECTUPDATE = 0x00000200;
        internal const int DCX_VALIDATE = 0x00200000;
        internal const uint WS_EX_LAYERED = 0x00080000;
        internal const int WS_EX_TRANSPARENT = 0x00000020;
        internal const int GWL_EXSTYLE = -20;
        internal const int WS_EX_TOOLWINDOW = 0x00000080;


        // SPI_SETMOUSESPEED
        // https://msdn.microsoft.com/zh-tw/library/windows/desktop/ms724947(v=vs.85).aspx
        internal static int SPI_SETMOUSE = 0x0004,
            SPI_SETMOUSESPEED = 0x0071,
            SPI_GETMOUSESPEED = 0x0070,
            SPIF_SENDCHANGE = 0x0002,
            WM_WINDOWPOSCHANGING = 0x0046,
            WM_USERCHANGED = 0x0054;
    }
    #endregion
}
