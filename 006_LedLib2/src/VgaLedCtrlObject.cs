using System.Drawing;
using LedLib2.JalmeVik;

namespace LedLib2
{
    /// <summary>
    /// The graphics cards on the older path: one style, colour and speed for each card, sent to
    /// the cards by ApplySetting through the peripheral LED driver.
    /// </summary>
    public class VgaLedCtrlObject
    {
        public VLED_TYPE iVLedType { get; private set; }
        public int iGpuCount { get; private set; }

        private GVLED_CFG_V1[] cards;

        /// <summary>
        /// Counts the graphics cards (device ids 0x1001, 0x1101, ...) that the driver reports.
        /// </summary>
        public VgaLedCtrlObject()
        {
            int count = 0;
            int[] devs = new int[64];
            InvkGvLedApi.GvLedGetDevicies(ref count, devs);
            for (int i = 0; i < count; i++)
            {
                if ((devs[i] & 0xF000) == 0x1000) iGpuCount++;
            }
            iVLedType = iGpuCount > 0 ? VLED_TYPE.RGB : VLED_TYPE.NotSupported;
            cards = new GVLED_CFG_V1[iGpuCount];
            for (int i = 0; i < iGpuCount; i++) cards[i] = new GVLED_CFG_V1(1, 0, 0, 0, 10, 0xFF0000);
        }

        /// <summary>
        /// iGpu -1 is every card; sp -1 keeps the speed.
        /// </summary>
        public uint SetVLedMode(int iGpu, VLED_STYLE style, int sp = -1, bool bApply = false)
        {
            for (int i = 0; i < iGpuCount; i++)
            {
                if (iGpu != -1 && iGpu != i) continue;
                cards[i].nType = style == VLED_STYLE.Off ? 0 : (int)style;
                if (sp != -1) cards[i].nSpeed = sp;
            }
            return bApply ? ApplySetting() : 0;
        }

        public uint SetVLedColor(int iGpu, Color color, bool bApply)
        {
            for (int i = 0; i < iGpuCount; i++)
            {
                if (iGpu == -1 || iGpu == i) cards[i].dwColor = (uint)color.ToArgb() & 0xFFFFFF;
            }
            return bApply ? ApplySetting() : 0;
        }

        public uint ApplySetting()
        {
            uint ret = 0;
            for (int i = 0; i < iGpuCount; i++)
            {
                uint r = InvkGvLedApi.GvLedSet(0x1001 + i * 0x100, cards[i], 0);
                if (r != 0) ret = r;
            }
            return ret;
        }
    }
}
