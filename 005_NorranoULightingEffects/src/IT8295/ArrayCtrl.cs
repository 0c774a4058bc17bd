/*
 * Int-backed selector: no array control, or version 1 of it.
 */
namespace Norrano.ULightingEffects.IT8295
{
    public enum ArrayCtrl : int
    {
        None = 0x00,
        Ver1 = 0x01
    };
}
