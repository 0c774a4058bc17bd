/*
 * Declares stdcall imports from the native DramTest.dll: EnumerateDram fills a caller-sized handle
 * array, and those handles feed the mode, colour and LED-count calls.
 */
using System.Runtime.InteropServices;
namespace LedLib2
{
    namespace RAMLed
    {
        public class ENEChip
        {
            /// <summary>
            /// The loader resolves this library on the first call to any of the five imports.
            /// </summary>
            const string ModuleName = @"DramTest.dll";

            /// <summary>
            /// ExactSpelling stops lookup of A/W-suffixed variants, so each export must match its
            /// declared name.
            /// </summary>
            [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
            public static extern uint EnumerateDram(uint[] handles, uint size);

            [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
            public static extern uint SetDramMode(uint handle, uint mode);

            [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
            public static extern uint SetDramColor(uint handle, byte[] color, uint size);

            [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
            public static extern uint GetDramColor(uint handle, byte[] color, uint size);

            [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
            public static extern uint GetDramLedCount(uint handle);
        }
    }
}
