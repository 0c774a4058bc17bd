/*
 * Enumerates motherboard identifiers: I_ members count up from 1, A_ members from 101, and
 * UnknownMB is 0.
 */
namespace LedUsbDongle.UsbDongleLORDEVIA
{
    public enum MBIdentify
    {
        I_200Ser = 1,
        I_X299,
        I_B360,
        I_Z370,
        I_H370,
        I_Z390,
        I_H310,

        A_AM4 = 101,
        A_AX370,
        A_X399,
        A_AX470,
        A_B450,

        UnknownMB = 0
    }
}
