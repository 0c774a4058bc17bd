// Stand-in for the HT32F MCU that LCDPlatform flashes (not the real device or its USB ISP protocol).
// It keeps the internal and the external flash in memory: erase sets bytes to 0xFF, program stores the
// bytes written, read and verify answer from them. The flash sizes and versionAddress come from the
// run's or test's setup. It uses the part's internal IProgress, so FlashAIOImage.csproj compiles it in.
using System;

namespace FlashAIOImage.device
{
    class HT32F
    {
        public uint versionAddress;
        public byte[] Flash = new byte[0];
        public byte[] ExtFlash = new byte[0];

        public bool eraseFlash(uint start, uint end, IProgress p)
        {
            return Fill(Flash, start, end);
        }

        public bool eraseExtFlash(uint start, uint end, uint blockSize, IProgress p)
        {
            // whole blocks are erased
            return Fill(ExtFlash, start / blockSize * blockSize, (end + blockSize - 1) / blockSize * blockSize);
        }

        public bool programFlash(uint start, uint end, byte[] flashData, IProgress p)
        {
            return Copy(flashData, 0, Flash, start, end - start);
        }

        public bool programExtFlash(uint start, uint end, uint blockSize, byte[] flashData, IProgress p)
        {
            return Copy(flashData, 0, ExtFlash, start, end - start);
        }

        public bool readFlash(uint start, uint end, byte[] flashData)
        {
            return Copy(Flash, start, flashData, 0, end - start);
        }

        public bool verify(bool ext, uint start, uint length, byte[] data, IProgress p)
        {
            byte[] mem = ext ? ExtFlash : Flash;
            if (start + length > mem.Length || length > data.Length)
                return false;
            for (uint i = 0; i < length; i++)
            {
                if (mem[start + i] != data[i])
                    return false;
            }
            return true;
        }

        static bool Fill(byte[] mem, uint start, uint end)
        {
            if (start > end || end > mem.Length)
                return false;
            for (uint i = start; i < end; i++)
                mem[i] = 0xFF;
            return true;
        }

        static bool Copy(byte[] src, uint srcStart, byte[] dst, uint dstStart, uint count)
        {
            if (srcStart + count > src.Length || dstStart + count > dst.Length)
                return false;
            Array.Copy(src, srcStart, dst, dstStart, count);
            return true;
        }
    }
}
