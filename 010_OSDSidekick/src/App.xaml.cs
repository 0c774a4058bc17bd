/*
 * Holds the shared skin index and ARGB color table that MessageWnd uses for its text color.
 */
using System.Windows;

namespace OSDSidekick
{
    public partial class App : Application
    {
        public static int skin_color = 0;

        public static uint[] iColor = new uint[]{
            0xff00a5ff,
            0xffff6400,
            0xff7dff00,
            0xffff0000 };
    }
}
