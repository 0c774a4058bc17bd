/*
 * Byte-backed device kinds; the DDR classes pass DDR to Peripherals_UseIT8295.
 */
namespace Norrano.ULightingEffects.Devices {
    public enum Peripheral_Device : byte
    {
        Unknown_Device  = 0,
        PCIe_SSD_Card   = 204,
        DDR             = 206
    }
}
