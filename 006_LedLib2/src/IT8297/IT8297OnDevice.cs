/*
 * Tags which kind of device an IT8297 controller sits on.
 */
namespace LedLib2.IT8297
{
	public enum IT8297OnDevice : byte
	{
		Demo = 0,
		Motherboard = 1,
		LEDBox = 2,
		Monitor = 3,
		Others = 4,
		UnknwonDevices = 100
	}
}
