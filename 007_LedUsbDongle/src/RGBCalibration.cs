/*
 * Holds three byte indexes that myColorObj uses to place red, green and blue in its array.
 */
namespace LedUsbDongle
{
    public struct RGBCalibration
    {
        public byte R;
        public byte G;
        public byte B;

        public RGBCalibration(int cal_r, int cal_g, int cal_b)
        {
            R = (byte)cal_r;
            G = (byte)cal_g;
            B = (byte)cal_b;
        }

    }
}
