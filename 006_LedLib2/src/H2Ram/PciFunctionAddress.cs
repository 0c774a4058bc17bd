/*
 * Packs bus, device, function and register offset into one 32-bit PCI configuration address with
 * bit 31 set.
 */
using System;

namespace LedLib2.H2Ram
{
    public static class PciFunctionAddress
    {
        public static UInt32 ToAddress(UInt32 busNumber,
                                       UInt32 deviceNumber,
                                       UInt32 functionNumber,
                                       UInt32 registerOffset)
        {
            // Device 31, function 3 and offset 0x40 on bus 0 give 0x8000FB40.
            return (busNumber << 16)
                   | ((deviceNumber & 0x1f) << 11)
                   | ((functionNumber & 0x7) << 8)
                   | (registerOffset & 0xff)
                   | 0x80000000;
        }
    }
}
