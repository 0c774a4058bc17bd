using System.Drawing;

namespace LedUsbDongle
{
    /// <summary>
    /// This holds one division's mode, colour and MCU action mode together.
    /// </summary>
    public struct DivisionState
    {
        public LedUsbDongleMode DivMode;
        public Color DivColor;
        public Mcu_Act_Mode ActMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="DivisionState"/> struct.
        /// </summary>
        /// <param name="_m">The _m.</param>
        /// <param name="_c">The _c.</param>
        /// <param name="_act">The _act.</param>
        public DivisionState(LedUsbDongleMode _m, Color _c, Mcu_Act_Mode _act)
        {
            DivMode = _m;
            DivColor = _c;
            ActMode = _act;
        }

        /// <summary>
        /// This copies each field one by one from another DivisionState.
        /// </summary>
        public DivisionState(DivisionState _ds)
        {
            DivMode = _ds.DivMode;
            DivColor = _ds.DivColor;
            ActMode = _ds.ActMode;
        }
    }

    /// <summary>
    /// Struct Mode_Param
    /// </summary>
    public struct Mode_Param
    {
        /// <summary>
        /// The ledstrip
        /// </summary>
        public LEDStrip ledstrip;
        /// <summary>
        /// The mode
        /// </summary>
        public LedUsbDongleMode_8297 mode;
        /// <summary>
        /// The speed
        /// </summary>
        public int speed;
        /// <summary>
        /// Initializes a new instance of the <see cref="Mode_Param"/> struct.
        /// </summary>
        /// <param name="_lstrip">The _lstrip.</param>
        /// <param name="_m">The _m.</param>
        /// <param name="_sp">The _sp.</param>
        public Mode_Param(LEDStrip _lstrip, LedUsbDongleMode_8297 _m, int _sp)
        {
            ledstrip = _lstrip;
            mode = _m;
            speed = _sp;
        }
    }
    /// <summary>
    /// Each field takes its constructor argument as it is, with no range check.
    /// </summary>
    public struct Scenes_Data
    {
        public Color sColor;
        public Scene_Type sType;
        public ushort sTime;
        public int iSpeed;
        public int iBrightenss;
        public Scenes_Data(Color _c, Scene_Type _sm, ushort _st, int _sp, int _bri)
        {
            sColor = _c;
            sType = _sm;
            sTime = _st;
            iSpeed = _sp;
            iBrightenss = _bri;
        }

    }
}
