/*
 * Holds the settings for one LED lighting mode: the strip, the mode, the foreground and background
 * colors, the speed, the brightness level and the timing. Both colors are dimmed to the chosen
 * brightness level. Each dimmed color is then wrapped with the calibration data into a myColorObj.
 * The constructor and SetMembers run the same steps, so FgCObj and BgCObj only match the other
 * fields after one of them is called.
 */
using System.Drawing;

namespace LedLib2.IT8297
{
    public class FBoxLModeParam
    {
        public SeletStrip sStrip;
        public LMode_8297 mode;
        public int iFgColor;
        public int iBgColor;
        public int spLv;
        public int brightness_Lv;
        public LEDTime lTime;
        public myColorObj FgCObj;
        public myColorObj BgCObj;
        /// <summary>
        /// Calibration is kept only so it can be handed to each myColorObj built in the constructor
        /// or SetMembers.
        /// </summary>
        RGBCalibration RGB_Cal;
        /// <summary>
        /// The brightness level is used as an index here, so only levels 0 to 9 are valid, and
        /// level 0 gives lightness 0.0. Any other level throws IndexOutOfRangeException when the
        /// colors are computed.
        /// </summary>
        double[] Lightness = new double[] { 0.0, 0.1, 0.15, 0.20, 0.25, 0.30, 0.35, 0.4, 0.45, 0.50 };

        public FBoxLModeParam()
        {

        }

        /// <summary>
        /// FBoxL類控制的初始化
        /// </summary>
        /// <param name="_strip">哪一個Tcon</param>
        /// <param name="_m">模式-> LMode_8297</param>
        /// <param name="_fcolor">前景色</param>
        /// <param name="_bcolor">背景色</param>
        /// <param name="_sp_Lv">速度</param>
        /// <param name="bri_Lv">Brightness</param>
        /// <param name="_time">定義這組合色改變的時間為，亮-秒-暗-秒-亮-秒-暗₯-秒</param>
        /// <param name="_rgbCal">LED顏色校正相關文檔</param>
        public FBoxLModeParam(SeletStrip _strip, LMode_8297 _m, int _fcolor, int _bcolor, int _sp_Lv, int bri_Lv, LEDTime _time, RGBCalibration _rgbCal)
        {
            //呼叫這個結構function，就需設置好參數，避免後續做法要設定。
            sStrip = _strip;
            mode = _m;
            iFgColor = _fcolor;
            iBgColor = _bcolor;
            spLv = _sp_Lv;
            brightness_Lv = bri_Lv;
            lTime = _time;
            RGB_Cal = _rgbCal;
            // Both colors are scaled by the same level before they are wrapped.
            Color objFg = change_color_brightness(_fcolor, bri_Lv);
            Color objBg = change_color_brightness(_bcolor, bri_Lv);
            FgCObj = new myColorObj(objFg, RGB_Cal);
            BgCObj = new myColorObj(objBg, RGB_Cal);
        }

        /// <summary>
        /// Reinitializes an existing instance the same way the constructor does. If the public
        /// fields are set directly, FgCObj and BgCObj keep their old values.
        /// </summary>
        public void SetMembers(SeletStrip _strip, LMode_8297 _m, int _fcolor, int _bcolor, int _sp_Lv, int bri_Lv, LEDTime _time, RGBCalibration _rgbCal)
        {
            //呼叫這個函式，就需設置好參數，避免後續做法要設定。
            sStrip = _strip;
            mode = _m;
            iFgColor = _fcolor;
            iBgColor = _bcolor;
            spLv = _sp_Lv;
            brightness_Lv = bri_Lv;
            lTime = _time;
            RGB_Cal = _rgbCal;
            Color objFg = change_color_brightness(_fcolor, bri_Lv);
            Color objBg = change_color_brightness(_bcolor, bri_Lv);
            FgCObj = new myColorObj(objFg, RGB_Cal);
            BgCObj = new myColorObj(objBg, RGB_Cal);
        }

        /// <summary>
        /// 變更亮度
        /// </summary>
        /// <param name="_c">原始顏色</param>
        /// <param name="bri_Lv">亮度lv</param>
        private Color change_color_brightness(int _c, int bri_Lv)
        {
            // The input 0 skips the conversion and is returned as black.
            if (_c == 0) return Color.Black; //如果為純黑，那就不用計算了，直接回純黑色

            //若是其他色系，先轉色域空間
            double H = 0.0, S = 0.0, L = 0.0;
            ColorUtil.RGB2HSL(Color.FromArgb(_c), out H, out S, out L);
            //再依亮度比例，換回RGB
            return ColorUtil.HSL2RGB(H, S, Lightness[bri_Lv]);
        }
    }
}
