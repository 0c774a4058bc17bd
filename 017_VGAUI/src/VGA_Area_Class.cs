using System.Windows.Media;

namespace VGAUI
{
    /// <summary>
    /// One LED zone of the device picture. Area_Index points into the host's ExtArea_info list;
    /// Patterm is the zone's pattern type, and the two brushes are what its button shows.
    /// </summary>
    public class VGA_Area_Class
    {
        public int Area_Index;
        public SolidColorBrush BG_Solid;
        public LinearGradientBrush BG_Liner;
        public int Patterm;
        public int Speed;
        public int Brightness;
        public bool Selected;

        public VGA_Area_Class(int Area_Index, SolidColorBrush BG_Solid, LinearGradientBrush BG_Liner, int Patterm, int Speed, int Bri)
        {
            this.Area_Index = Area_Index;
            this.BG_Solid = BG_Solid;
            this.BG_Liner = BG_Liner;
            this.Patterm = Patterm;
            this.Speed = Speed;
            this.Brightness = Bri;
        }
    }

    /// <summary>
    /// AIO/LCD panel settings handed between the panel controls and the host. Fun_Sel says what
    /// sent it: 0 a colour button, 1 the mode combo, 2 Set_Panel_color.
    /// </summary>
    public struct AIO_Panel_struct
    {
        public int Fun_Sel;
        public int mode;
        public int disp_mode;
        public int Bri;
        public int Sp;
        public Color c1;
        public Color c2;
        public Color c3;
        public Color Sel_Color;
    }

    /// <summary>
    /// Holder for the power-panel names the host imports with "using static"; it has no members yet.
    /// </summary>
    public static class Power_But
    {
    }
}
