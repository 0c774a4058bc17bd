/*
 * Runs a full flashing sequence on the inherited device operations. The internal version region is
 * erased, the AP binary is programmed just after it and verified, and an image binary is erased,
 * programmed and verified in external flash from address 0. The version block is written last.
 * Each step reports a stage number to the caller's IProgress, and timings and speeds are left in
 * properties afterwards; getVersion reads five characters back from the version block.
 */
using System;

namespace FlashAIOImage.device
{
    class LCDPlatform : HT32F
    {

        public byte[] APBinData { get; set; }
        public byte[] versionBinData { get; set; }
        public byte[] imageBinData { get; set; }
        /// <summary>
        /// Raw Environment.TickCount millisecond readings; start/end bracket the whole run, while
        /// the ap_ and image_ pairs bracket only the programming calls.
        /// </summary>
        public int start_count { get; set; }
        public int end_count { get; set; }
        public int ap_start_count { get; set; }
        public int ap_end_count { get; set; }
        public int image_start_count { get; set; }
        public int image_end_count { get; set; }
        public double totalTime { get; set; }
        public double apSpeed { get; set; }
        public double imageSpeed { get; set; }

        /// <summary>
        /// Returns false at the first failed step. Internal flash work runs only when both AP and
        /// version binaries are non-empty, so an image-only run skips it.
        /// </summary>
        public bool program(IProgress p)
        {
            start_count = Environment.TickCount;
            if (APBinData != null && APBinData.Length > 0 && versionBinData != null && versionBinData.Length > 0) {
                p.updateProgress(0, 1);
                bool state = false;
                // Only versionSize bytes from versionAddress are erased; this region stays blank
                // until the final step rewrites it.
                state = eraseFlash(versionAddress, versionAddress + versionSize, p);
                if (!state) {
                    return false;
                }
                p.updateProgress(100, 1);
            }
            if (APBinData != null && APBinData.Length > 0 && versionBinData != null && versionBinData.Length > 0) {
                p.updateProgress(0, 4);
                bool state = false;
                ap_start_count = Environment.TickCount;
                // The AP binary starts right after the version region, so a versionAddress of
                // 0x8000 would put it at 0x8400.
                state = programFlash(versionAddress + versionSize, versionAddress + versionSize + (uint)APBinData.Length, APBinData, p);
                ap_end_count = Environment.TickCount;
                if (!state) {
                    return false;
                }
                p.updateProgress(100, 5);
                p.updateProgress(0, 6);
                if (!verify(false, versionAddress + versionSize, (uint)APBinData.Length, APBinData, p)) {
                    p.updateProgress(100, 6);
                    return false;
                }
                p.updateProgress(100, 6);
            }
            if (imageBinData != null && imageBinData.Length > 0) {
                image_start_count = Environment.TickCount;
                p.updateProgress(0, 7);
                // The image is erased from external address 0 in blockSize (64 KiB) units.
                eraseExtFlash(0, (uint)imageBinData.Length, blockSize, p);
                p.updateProgress(100, 7);
                p.updateProgress(0, 8);        
                bool state = false;
                state = programExtFlash(0, (uint)imageBinData.Length, blockSize, imageBinData, p);
                image_end_count = Environment.TickCount;
                if (!state) {
                    p.updateProgress(100, 8);
                    return false;
                }
                p.updateProgress(100, 8);
                p.updateProgress(0, 9);
                // The first argument is true for this external image check and false for the AP
                // check above.
                if (!verify(true, 0, (uint)imageBinData.Length, imageBinData, p)) {
                    p.updateProgress(100, 9);
                    return false;
                }
                p.updateProgress(100, 9);
            }
            if (APBinData != null && APBinData.Length > 0 && versionBinData != null && versionBinData.Length > 0) {
                bool state = false;
                p.updateProgress(0, 2);
                // Runs only after every earlier step succeeded, so a failure above returns with
                // the version region still erased.
                state = programFlash(versionAddress, versionAddress + versionSize, versionBinData, p);
                if (!state) {
                    p.updateProgress(100, 2);
                    return false;
                }
                p.updateProgress(100, 2);
            }
            end_count = Environment.TickCount;
            totalTime = (end_count - start_count) / 1000.0;
            if (APBinData != null && APBinData.Length > 0) {
                // Counts programming time only, not verify: 131072 bytes over 4000 ticks gives 128
                // / 4.0 = 32 KiB/s.
                apSpeed = ((APBinData.Length) / 1024.0) / ((ap_end_count - ap_start_count) / 1000.0);
            }
            if (imageBinData != null && imageBinData.Length > 0) {
                imageSpeed = ((imageBinData.Length) / 1024.0) / ((image_end_count - image_start_count) / 1000.0);
            }
            return true;
        }

        /// <summary>
        /// Reads 12 bytes at versionAddress and returns bytes 5 to 9 as characters, or null when
        /// versionAddress is 0 or the read fails.
        /// </summary>
        public string getVersion()
        {
            byte[] flashData = new byte[12];
            char[] flashVersion = new char[5];
            bool state = false;
            if (versionAddress != 0) {
                state = readFlash(versionAddress, versionAddress + (uint)flashData.Length, flashData);
            } else {
                state = false;
            }
            if (state) {
                for (int i = 0; i < flashVersion.Length; i++) {
                    flashVersion[i] = (char)(flashData[i + 5]);
                }
                return new string(flashVersion);
            } else {
                return null;
            }
        }

        /// <summary>
        /// Static, so all instances share this external block size of 65536 bytes.
        /// </summary>
        public static uint blockSize = 0x00010000;
        /// <summary>
        /// 1024-byte version region at versionAddress; the AP binary begins right after it.
        /// </summary>
        private uint versionSize = 0x00000400;
    }
}
