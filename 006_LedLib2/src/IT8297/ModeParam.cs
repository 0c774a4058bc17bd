/*
 * Groups an LED strip, a lighting mode and an integer speed into one struct value, which is copied
 * whole on assignment.
 */
namespace LedLib2.IT8297
{
    public struct ModeParam
    {
        public LED_Strip ledstrip;
        public LMode_8297 mode;
        public int speed;
        public ModeParam(LED_Strip _lstrip, LMode_8297 _m, int _sp)
        {
            this.ledstrip = _lstrip;
            this.mode = _m;
            this.speed = _sp;
        }
    }
}
