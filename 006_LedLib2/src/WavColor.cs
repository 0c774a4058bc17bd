/*
 * Steps through gradient colors, returning one RGB byte array per call.
 */
namespace LedLib2
{   
    public class WavColor
    {
        public int Sel_CGObj;

        private int index;
        private int start_idx;
        private bool bInitSuc;

        public WavColor(int color_idx)
        {
            // Out-of-range input leaves index at 0.
            if (color_idx < 0 || color_idx > 6)
            {
                bInitSuc = false;
                return;
            }

            // Each color has a 20-entry block, so color_idx 3 starts at index 60.
            start_idx = index = color_idx * 20;
            bInitSuc = true;
        }

        public byte [] GetColor()
        {
            // Sel_CGObj picks the gradient and index picks the entry within it.
            myColorObj myC = new myColorObj(ColorGradientObject.GetColor(Sel_CGObj, index), new RGBCalibration(0, 1, 2));
            byte [] ret_tmp = myC.GetArray();

            // After the last entry, index wraps to 0 rather than start_idx.
            if (index < (ColorGradientObject.grad_data_count - 1))
            {
                ++index;
            } else { 
                index = 0; 
            }

            return ret_tmp;
        }
    }
}
