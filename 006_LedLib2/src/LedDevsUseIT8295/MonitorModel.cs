
/*
 * Monitor size and shape codes, with Unknown as 0 and the models numbered 1 to 4.
 */
namespace LedLib2.LedDevsUseIT8295
{
    public enum MonitorModel
    {
        Unknown = 0,
        Inch_27,
        Inch_25,
        Curved_27,
        Inch_32
    };
}
