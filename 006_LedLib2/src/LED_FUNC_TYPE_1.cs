/*
 * Names LED function kinds: unsupported, on/off, breathing variants and numbered divisions.
 */
namespace LedLib2
{
    public enum LED_FUNC_TYPE_1
    {
        NotSupported,
        OnOffOnly,
        Breath,
        Breath_Beat,
        Division_1,
        Division_2,
        Division_4,
        Division_6,
        Division_10
    }
}
