// A stand-in for the outside HardwareHelperLib device-list library (not the real library):
// only the types CalbeVex names, for its list of attached USB devices.
namespace HardwareHelperLib
{
    public class HH_Lib
    {
        public struct Dev_struct
        {
        }
    }
}
