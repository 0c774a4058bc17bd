namespace Norrano.ULightingEffects.IT8295
{
    /// <summary>
    /// Byte values are sent as is; the comments describe what each pattern looks like.
    /// </summary>
    public enum ArrayPattern : byte
    {
        Off = 0x00,         //off
        Pattern1 = 0x01,    //on / off
        Pattern2 = 0x02,    //horizontal stripes/ vertical stripes
        Pattern3 = 0x03,    //moving stripes
        Pattern4 = 0x04,    //vertical snake
        Pattern5 = 0x05,    //horizontal snake
        Pattern6 = 0x06     //Solid color
    };
}
