
namespace LedLib2.GSKillLedDevice
{
    public enum GskDevice
    {
        Unknown = -1,
        Keyboard_KM780 = 0,
        Mouse_MX780 = 1
    }

    public enum GskKM780_LedMode : uint
    {
        /// <summary>
        /// Values are sparse (0, 4, 9), so they cannot be used as indexes into an ordered list.
        /// </summary>
        Still = 0,
        Breath = 4,
        Cycle = 9,
    }

    /// <summary>
    /// The KM780/MX780 controller; it is the ZalleRa FENROTOR controller under this name.
    /// </summary>
    public class GSKLedDevCtrlObject : ZalleRaLedDevice.FENROTORLedDevCtrlObject
    {
        public bool GskDevsConnected() => FenrotorDevsConnected();
    }
}
