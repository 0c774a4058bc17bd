/*
 * Peripheral makers; ChkSpdCondition sets Norrano or VColor from SPD names.
 */
namespace Norrano.ULightingEffects.Devices
{
    public enum Peripheral_Manufacturer
    {
        Unknown_Manufacturer = 0,
        TeamGroup,
        LiteOn,
        VColor,
        Norrano,
    }
}
