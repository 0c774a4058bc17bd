/*
 * Lists device identifier values in parallel arrays, one entry each.
 */
namespace LedLib2.ZalleRaLedDevice
{
    class ShareCode
    {
        //0x28da, 0x3101
        internal static string[] VIDAry = { "28da" };
        internal static string[] PIDAry = { "3101" };
        internal static int[] SNAry = { 13569 };// 0x3501: 13569
    }
}
