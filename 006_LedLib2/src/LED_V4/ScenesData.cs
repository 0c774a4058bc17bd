using System.Drawing;

namespace LedLib2.LED_V4
{
    /// <summary>
    /// Value type, so copies are independent; a default instance leaves sColor empty, sType at its
    /// zero value and sTime at 0.
    /// </summary>
    public struct ScenesData
    {
        public Color sColor;
        public SceneType sType;
        /// <summary>
        /// Unsigned 16-bit, so the scene time ranges from 0 to 65535.
        /// </summary>
        public ushort sTime;

        /// <summary>
        /// Create ScenesData struct
        /// </summary>
        /// <param name="_c"> Basic color</param>
        /// <param name="_sm"> Scene mode</param>
        /// <param name="_st"> Scene time</param>
        public ScenesData(Color _c, SceneType _sm, ushort _st)
        {
            this.sColor = _c;
            this.sType = _sm;
            this.sTime = _st;
        }
    }
}
