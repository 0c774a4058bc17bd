/*
 * Enums naming the click targets and the kinds of setting a write can carry.
 */
namespace VGAUI
{
    /// <summary>
    /// Members have no explicit values, so each takes its zero-based position: M5 is 0, VGA is 2,
    /// Original is 31.
    /// </summary>
    public enum Click_selection
    {
        M5,
        K9,
        VGA,
        K7,
        N166,
        K9_105,
        K7_105,
        ATC800,
        ATC800_1,
        M4,
        LIQUID,
        GameBox2,
        VGA2,
        ENE_DDR,
        VGAN30,
        VGAN30_Panel_Click,
        VGAN30_WO,
        VGAN30_WC,
        VGAN30_Run_Panel_Click,
        VGAN3070_Panel,
        LIQUID_V2,
        VGA3RING,
        Power1200,
        AIOV2H,
        AIOV2H_Fan_Set,
        LIQUID_V2_Fan_Set,
        AIOV2EX,
        AIOV2EX_Fan_Set,
        None,
        RGB,
        Key,
        Original,
    }

    /// <summary>
    /// Values also follow position, so inserting a member shifts every later value; here all is 12.
    /// </summary>
    public enum Set_info_selection
    {
        Color_Solid,
        Color_Liner,
        Pattern,
        Speed,
        Brightness,
        Default_Block,
        Set_Block,
        Set_by_user,
        Set_by_ColorDivide_Solid,
        Byte5_Colorindex,
        Byte6_Colorindex,
        AREA_LIST,
        all,
    }
}
