/*
 * Byte codes for what hosts the MCU; the comments give ranges for Others and unknown devices.
 */
namespace Norrano.ULightingEffects.IT8297
{
    public enum McuOnDevice : byte
    {
        Demo = 0x00,// Automatical detection
        Motherboard = 0x01,
        LEDBox = 0x02,
        Monitor = 0x03,
        Others = 0x04,//h04~h3F
        UsbDongle = 0x05,
        UnknwonDevices = 0x64,//h40~hFF
    };
}
