/*
 * Declares the elements of the RGB_UI user control as fields and wires their events once the
 * control is initialized. The elements cover a title bar, page and mode grids, numbered canvases
 * with clickable zone buttons, profile and game buttons, a colour wheel with favourites and
 * RGB/hex boxes, speed and brightness sliders, calibration buttons and a wait message. Every field
 * except RGB_UI_Control has an initializer, so those elements exist as soon as an instance is
 * created and before OnInitialized runs. OnInitialized is the only method here. It stores a self
 * reference, subscribes to Loaded and routes input events to named handlers, with many controls
 * sharing one handler. Nothing here sets layout or content, or adds an element to a parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Gma.UserActivityMonitor;
using Microsoft.Win32;
using System.Security.Principal;
using System.Management;
using System.ServiceProcess;
using System.Windows.Threading;
using System.Drawing;

namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml의 상호 작용 논리
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// Null until OnInitialized assigns this instance to it. The Loaded subscription goes
        /// through this field, so the assignment has to come first.
        /// </summary>
        internal RGB_UI RGB_UI_Control;

        /// <summary>
        /// Field initializers run before any constructor body, so this grid and every element below
        /// already exist when OnInitialized attaches handlers to them.
        /// </summary>
        internal Grid Main_Grid = new Grid();
        internal Grid Title_Grid = new Grid();
        /// <summary>
        /// The only private element field. OnInitialized routes its left-button press to
        /// Border_MouseLeftButtonDown, the same handler Waitmsg_Grid uses.
        /// </summary>
        private Border Title_Border = new Border();
        internal TextBlock Titile_Text = new TextBlock();
        /// <summary>
        /// Ani_Col_Sel and Col_Sel get no event subscriptions in OnInitialized, unlike the four
        /// title buttons declared between them.
        /// </summary>
        internal Button Ani_Col_Sel = new Button();
        internal Button but_home = new Button();
        internal Button but_config = new Button();
        internal Button but_min = new Button();
        internal Button but_exit = new Button();
        internal Button Col_Sel = new Button();

        internal Grid Op_Grid = new Grid();
        /// <summary>
        /// Fully qualified because System.Windows.Media.Effects is not an imported namespace. The
        /// effect is created here but is not assigned to any element's Effect in this method.
        /// </summary>
        internal System.Windows.Media.Effects.BlurEffect Op_Blur = new System.Windows.Media.Effects.BlurEffect();
        internal Grid Ezmode_Grid = new Grid();
        internal Grid Device_Grid = new Grid();
        internal Grid Pattern_Grid = new Grid();
        internal StackPanel Page_Sel_Panel = new StackPanel();
        internal Grid Advmode_Grid = new Grid();
        internal Grid Sub_Device_List_Grid = new Grid();
        internal Canvas Device_Area = new Canvas();
        internal Grid MB_LED_Grid = new Grid();
        /// <summary>
        /// Spelled out as System.Windows.Controls.Image because System.Drawing is imported as well
        /// and also defines an Image type. The short name would be ambiguous and the file would not
        /// compile.
        /// </summary>
        internal System.Windows.Controls.Image mb_Image = new System.Windows.Controls.Image();

        /// <summary>
        /// Each numbered canvas is followed by the buttons named after its number. Names ending in
        /// _LED belong to the same group as the plain ones and are wired exactly the same way in
        /// OnInitialized.
        /// </summary>
        internal Canvas Area10_Canvsa = new Canvas();
        internal Button Area10_0 = new Button(), Area10_0_1_LED = new Button(), Area10_1 = new Button(), Area10_2 = new Button(), Area10_2_1_LED = new Button(),
            Area10_3 = new Button(), Area10_4 = new Button(), Area10_5 = new Button(), Area10_6 = new Button(), Area10_7 = new Button(), Area10_8 = new Button(), Area10_9 = new Button();

        internal Canvas Area101_Canvsa = new Canvas();
        internal Button Area101_0 = new Button(), Area101_1 = new Button(), Area101_2 = new Button(), Area101_3 = new Button(), Area101_4 = new Button(), Area101_4_1_LED = new Button(),
            Area101_5 = new Button(), Area101_6 = new Button(), Area101_7 = new Button(), Area101_8 = new Button(), Area101_8_1_LED = new Button();

        internal Canvas Area94_Canvsa = new Canvas();
        internal Button Area94_0 = new Button(), Area94_1 = new Button(), Area94_2 = new Button(), Area94_3 = new Button(), Area94_3_1_LED = new Button(), Area94_4 = new Button(),
            Area94_4_1_LED = new Button(), Area94_5 = new Button(), Area94_6 = new Button(), Area94_7 = new Button(), Area94_8 = new Button();

        internal Canvas Area941_Canvsa = new Canvas();
        internal Button Area941_0 = new Button(), Area941_1 = new Button(), Area941_2 = new Button(), Area941_3 = new Button(), Area941_3_1_LED = new Button(), Area941_4 = new Button(),
            Area941_4_1_LED = new Button(), Area941_5 = new Button(), Area941_6 = new Button(), Area941_7 = new Button(), Area941_8 = new Button();

        internal Canvas Area95_Canvsa = new Canvas();
        internal Button Area95_0 = new Button(), Area95_1 = new Button(), Area95_2 = new Button(), Area95_3 = new Button(), Area95_3_1_LED = new Button(), Area95_4 = new Button(),
            Area95_4_1_LED = new Button(), Area95_5 = new Button(), Area95_6 = new Button(), Area95_7 = new Button(), Area95_8 = new Button();

        internal Canvas Area951_Canvsa = new Canvas();
        internal Button Area951_0 = new Button(), Area951_1 = new Button(), Area951_2 = new Button(), Area951_3 = new Button(), Area951_3_1_LED = new Button(), Area951_4 = new Button(),
            Area951_4_1_LED = new Button(), Area951_5 = new Button(), Area951_6 = new Button(), Area951_7 = new Button(), Area951_8 = new Button();

        internal Canvas Area96_Canvsa = new Canvas();
        internal Button Area96_0 = new Button(), Area96_0_1_LED = new Button(), Area96_0_2_LED = new Button(), Area96_1 = new Button(), Area96_2 = new Button(), Area96_3 = new Button(),
            Area96_4 = new Button(), Area96_4_1_LED = new Button(), Area96_5 = new Button(), Area96_6 = new Button(), Area96_7 = new Button(), Area96_8 = new Button();

        internal Canvas Area97_Canvsa = new Canvas();
        internal Button Area97_0 = new Button(), Area97_1 = new Button(), Area97_2 = new Button(), Area97_3 = new Button(), Area97_3_1_LED = new Button(), Area97_4 = new Button(),
            Area97_4_1_LED = new Button(), Area97_5 = new Button(), Area97_6 = new Button(), Area97_7 = new Button(), Area97_8 = new Button();

        internal Canvas Area971_Canvsa = new Canvas();
        internal Button Area971_0 = new Button(), Area971_1 = new Button(), Area971_2 = new Button(), Area971_3 = new Button(), Area971_3_1_LED = new Button(), Area971_4 = new Button(),
            Area971_4_1_LED = new Button(), Area971_5 = new Button(), Area971_6 = new Button(), Area971_7 = new Button(), Area971_8 = new Button();

        internal Canvas Area98_Canvsa = new Canvas();
        internal Button Area98_0 = new Button(), Area98_1 = new Button(), Area98_2 = new Button(), Area98_3 = new Button(), Area98_3_1_LED = new Button(), Area98_4 = new Button(),
            Area98_4_1_LED = new Button(), Area98_5 = new Button(), Area98_6 = new Button(), Area98_7 = new Button(), Area98_8 = new Button();

        internal Canvas Area981_Canvsa = new Canvas();
        internal Button Area981_0 = new Button(), Area981_0_1_LED = new Button(), Area981_1 = new Button(), Area981_2 = new Button(), Area981_3 = new Button(), Area981_3_1_LED = new Button(),
            Area981_4 = new Button(), Area981_4_1_LED = new Button(), Area981_5 = new Button(), Area981_6 = new Button(), Area981_7 = new Button(), Area981_8 = new Button();

        internal Canvas Area99_Canvsa = new Canvas();
        internal Button Area99_0 = new Button(), Area99_1 = new Button(), Area99_2 = new Button(), Area99_3 = new Button(), Area99_3_1_LED = new Button(), Area99_4 = new Button(),
            Area99_4_1_LED = new Button(), Area99_5 = new Button(), Area99_6 = new Button(), Area99_7 = new Button(), Area99_8 = new Button();

        internal Canvas Area991_Canvsa = new Canvas();
        internal Button Area991_0 = new Button(), Area991_1 = new Button(), Area991_2 = new Button(), Area991_3 = new Button(), Area991_4 = new Button(),
            Area991_5 = new Button(), Area991_6 = new Button(), Area991_7 = new Button(), Area991_8 = new Button();

        internal Canvas Area942_Canvsa = new Canvas();
        internal Button Area942_0 = new Button(), Area942_1 = new Button(), Area942_2 = new Button(), Area942_3 = new Button(), Area942_3_1_LED = new Button(), Area942_4 = new Button(),
            Area942_4_1_LED = new Button(), Area942_5 = new Button(), Area942_6 = new Button(), Area942_7 = new Button(), Area942_8 = new Button();

        internal Canvas Area943_Canvsa = new Canvas();
        internal Button Area943_0 = new Button(), Area943_1 = new Button(), Area943_2 = new Button(), Area943_3 = new Button(), Area943_3_1_LED = new Button(), Area943_4 = new Button(),
            Area943_4_1_LED = new Button(), Area943_5 = new Button(), Area943_6 = new Button(), Area943_7 = new Button(), Area943_8 = new Button();

        internal Canvas Area8_Canvsa = new Canvas();
        internal Button Area8_0 = new Button(), Area8_0_1_LED = new Button(), Area8_1 = new Button(), Area8_2 = new Button(), Area8_3 = new Button(),
            Area8_4 = new Button(), Area8_5 = new Button(), Area8_6 = new Button(), Area8_7 = new Button();

        internal Canvas Area7_Canvsa = new Canvas();
        internal Button Area7_0 = new Button(), Area7_0_1_LED = new Button(), Area7_1 = new Button(), Area7_2 = new Button(), Area7_3 = new Button(),
            Area7_4 = new Button(), Area7_5 = new Button(), Area7_6 = new Button(), Area7_7 = new Button();

        internal Canvas Area71_Canvsa = new Canvas();
        /// <summary>
        /// Index runs in a group are not always contiguous. This group goes from 4 to 7, and Area62
        /// and Area63 do the same, so code that forms button names from consecutive numbers cannot
        /// count on a full run.
        /// </summary>
        internal Button Area71_0 = new Button(), Area71_1 = new Button(), Area71_2 = new Button(), Area71_3 = new Button(), Area71_3_1_LED = new Button(),
            Area71_4 = new Button(), Area71_4_1_LED = new Button(), Area71_7 = new Button(), Area71_8 = new Button(), Area71_8_1_LED = new Button();

        internal Canvas Area81_Canvsa = new Canvas();
        internal Button Area81_0 = new Button(), Area81_0_1_LED = new Button(), Area81_1 = new Button(), Area81_2 = new Button(), Area81_3 = new Button(),
            Area81_4 = new Button(), Area81_5 = new Button(), Area81_6 = new Button(), Area81_7 = new Button();

        internal Canvas Area82_Canvsa = new Canvas();
        internal Button Area82_0 = new Button(), Area82_0_1_LED = new Button(), Area82_1 = new Button(), Area82_2 = new Button(), Area82_3 = new Button(),
            Area82_4 = new Button(), Area82_4_1_LED = new Button(), Area82_5 = new Button(), Area82_6 = new Button(), Area82_7 = new Button();

        internal Canvas Area5_Canvsa = new Canvas();
        internal Button Area5_0 = new Button(), Area5_1 = new Button(), Area5_2 = new Button(), Area5_3 = new Button(), Area5_3_1_LED = new Button(),
            Area5_4 = new Button(), Area5_4_1_LED = new Button(), Area5_5 = new Button(), Area5_6 = new Button(), Area5_7 = new Button();

        internal Canvas Area51_Canvsa = new Canvas();
        internal Button Area51_0 = new Button(), Area51_1 = new Button(), Area51_1_1_LED = new Button(), Area51_2 = new Button(), Area51_3 = new Button(),
            Area51_4 = new Button(), Area51_4_1_LED = new Button(), Area51_5 = new Button(), Area51_6 = new Button(), Area51_7 = new Button();

        internal Canvas Area52_Canvsa = new Canvas();
        internal Button Area52_0 = new Button(), Area52_1 = new Button(), Area52_2 = new Button(), Area52_3 = new Button(), Area52_4 = new Button(),
            Area52_4_1_LED = new Button(), Area52_5 = new Button(), Area52_6 = new Button(), Area52_7 = new Button();

        internal Canvas Area6_Canvsa = new Canvas();
        internal Button Area6_0 = new Button(), Area6_1 = new Button(), Area6_1_1_LED = new Button(), Area6_2 = new Button(), Area6_3 = new Button(), Area6_3_1_LED = new Button(),
            Area6_4 = new Button(), Area6_4_1_LED = new Button(), Area6_5 = new Button(), Area6_6 = new Button(), Area6_7 = new Button();

        internal Canvas Area61_Canvsa = new Canvas();
        internal Button Area61_0 = new Button(), Area61_1 = new Button(), Area61_2 = new Button(), Area61_3 = new Button(), Area61_3_1_LED = new Button(), Area61_4 = new Button(),
            Area61_4_1_LED = new Button(), Area61_5 = new Button(), Area61_6 = new Button(), Area61_7 = new Button(), Area61_8 = new Button();

        internal Canvas Area62_Canvsa = new Canvas();
        internal Button Area62_0 = new Button(), Area62_0_1_LED = new Button(), Area62_1 = new Button(), Area62_2 = new Button(), Area62_3 = new Button(),
            Area62_3_1_LED = new Button(), Area62_4 = new Button(), Area62_7 = new Button(), Area62_8 = new Button();

        internal Canvas Area63_Canvsa = new Canvas();
        internal Button Area63_0 = new Button(), Area63_1 = new Button(), Area63_2 = new Button(), Area63_3 = new Button(), Area63_4 = new Button(),
            Area63_7 = new Button(), Area63_8 = new Button();

        internal Canvas Area65_Canvsa = new Canvas();
        internal Button Area65_0 = new Button(), Area65_1 = new Button(), Area65_2 = new Button(), Area65_3 = new Button(), Area65_4 = new Button(),
            Area65_4_1_LED = new Button(), Area65_5 = new Button(), Area65_5_1_LED = new Button();

        internal Canvas Area66_Canvsa = new Canvas();
        internal Button Area66_0 = new Button(), Area66_1 = new Button(), Area66_2 = new Button(), Area66_3 = new Button(), Area66_4 = new Button(), Area66_5 = new Button();

        internal Canvas Area67_Canvsa = new Canvas();
        internal Button Area67_0 = new Button(), Area67_1 = new Button(), Area67_2 = new Button(), Area67_3 = new Button(), Area67_4 = new Button(),
            Area67_4_1_LED = new Button(), Area67_5 = new Button(), Area67_5_1_LED = new Button(), Area67_6 = new Button();

        internal Canvas Area68_Canvsa = new Canvas();
        /// <summary>
        /// Area68 has four extra buttons under index 6, more than any other group, and all of them
        /// are listed in the OnInitialized array.
        /// </summary>
        internal Button Area68_0 = new Button(), Area68_1 = new Button(), Area68_2 = new Button(), Area68_3 = new Button(), Area68_4 = new Button(),
            Area68_4_1_LED = new Button(), Area68_5 = new Button(), Area68_5_1_LED = new Button(), Area68_6 = new Button(),
            Area68_6_1_LED = new Button(), Area68_6_2_LED = new Button(), Area68_6_3_LED = new Button(), Area68_6_4_LED = new Button();

        internal Canvas Area69_Canvsa = new Canvas();
        internal Button Area69_0 = new Button(), Area69_1 = new Button(), Area69_2 = new Button(), Area69_3 = new Button(), Area69_4 = new Button(),
            Area69_4_1_LED = new Button(), Area69_5 = new Button(), Area69_5_1_LED = new Button();

        internal Canvas Area3_Canvsa = new Canvas();
        internal Button Area3_0 = new Button(), Area3_1 = new Button(), Area3_1_1_LED = new Button(), Area3_2 = new Button(), Area3_3 = new Button(), Area3_3_1_LED = new Button(),
            Area3_4 = new Button(), Area3_4_1_LED = new Button(), Area3_5 = new Button(), Area3_6 = new Button(), Area3_7 = new Button();

        internal Canvas Area31_Canvsa = new Canvas();
        internal Button Area31_0 = new Button(), Area31_1 = new Button(), Area31_2 = new Button(), Area31_2_1_LED = new Button(), Area31_3 = new Button(), Area31_3_1_LED = new Button(),
            Area31_4 = new Button(), Area31_4_1_LED = new Button(), Area31_5 = new Button(), Area31_6 = new Button(), Area31_7 = new Button();

        internal Canvas Area4_Canvsa = new Canvas();
        internal Button Area4_0 = new Button(), Area4_0_1_LED = new Button(), Area4_0_2_LED = new Button(), Area4_0_3_LED = new Button(),
            Area4_1 = new Button(), Area4_2 = new Button(), Area4_3 = new Button();

        internal Canvas Area41_Canvsa = new Canvas();
        internal Button Area41_0 = new Button(), Area41_1 = new Button(), Area41_2 = new Button(), Area41_3 = new Button(), Area41_3_1_LED = new Button(), Area41_4 = new Button(),
            Area41_4_1_LED = new Button(), Area41_5 = new Button(), Area41_6 = new Button(), Area41_7 = new Button(), Area41_8 = new Button();

        internal Canvas Area42_Canvsa = new Canvas();
        internal Button Area42_0 = new Button(), Area42_1 = new Button(), Area42_2 = new Button(), Area42_3 = new Button(), Area42_3_1_LED = new Button(), Area42_4 = new Button(),
            Area42_4_1_LED = new Button(), Area42_5 = new Button(), Area42_6 = new Button(), Area42_7 = new Button(), Area42_8 = new Button();

        internal Canvas Area2_Canvsa = new Canvas();
        internal Button Area2_0 = new Button(), Area2_0_1_LED = new Button(), Area2_0_2_LED = new Button(), Area2_0_3_LED = new Button(),
            Area2_0_4_LED = new Button(), Area2_0_5_LED = new Button(), Area2_1 = new Button();

        /// <summary>
        /// The last three groups are small. Area22 has one button, and Area23's only button is
        /// index 1, with no Area23_0 declared.
        /// </summary>
        internal Canvas Area21_Canvsa = new Canvas();
        internal Button Area21_0 = new Button(), Area21_1 = new Button();

        internal Canvas Area22_Canvsa = new Canvas();
        internal Button Area22_0 = new Button();

        internal Canvas Area23_Canvsa = new Canvas();
        internal Button Area23_1 = new Button();

        internal Grid Per_LED_Grid = new Grid();
        internal Button Show_But = new Button();
        internal Grid Adv_Pattern_Grid = new Grid();
        /// <summary>
        /// Unlike the surrounding fields, this uses the Pattern_Comb type rather than a stock WPF
        /// control, and OnInitialized attaches no events to it.
        /// </summary>
        internal Pattern_Comb Adv_pattern_Comb = new Pattern_Comb();

        internal Grid Setting_Grid = new Grid();
        internal Grid Profile_Grid = new Grid();
        /// <summary>
        /// No selection-change event is subscribed for this combo box here. Among the profile
        /// controls, only the import and export buttons get Click handlers.
        /// </summary>
        internal ComboBox Profile_Comb = new ComboBox();
        internal Button Inp_File = new Button();
        internal Button Exp_File = new Button();
        internal Grid Game_Grid = new Grid();
        /// <summary>
        /// These two game buttons share one handler, But_Game, so inside it the sender argument is
        /// what separates them.
        /// </summary>
        internal Button but_cs = new Button();
        internal Button but_pcs = new Button();
        internal TextBlock Game_str = new TextBlock();

        internal Grid Color_Grid = new Grid();
        internal Grid Color_Panel_Grid = new Grid();
        internal Canvas Color_Sel_Canvas = new Canvas();
        /// <summary>
        /// Qualified for the same reason as mb_Image. This image's mouse move, press and release
        /// are the events wired in OnInitialized.
        /// </summary>
        internal System.Windows.Controls.Image Color_Wheel_image = new System.Windows.Controls.Image();
        /// <summary>
        /// Fully qualified because System.Windows.Shapes is not imported. No events are attached to
        /// the ellipse itself.
        /// </summary>
        internal System.Windows.Shapes.Ellipse Sel_Ellipse = new System.Windows.Shapes.Ellipse();
        internal Grid Fav_Grid = new Grid();
        /// <summary>
        /// All eight favourites are routed to F_Color_Click, so within that handler only the sender
        /// identifies which one was clicked.
        /// </summary>
        internal Button F_Color_0 = new Button(), F_Color_1 = new Button(), F_Color_2 = new Button(), F_Color_3 = new Button(),
            F_Color_4 = new Button(), F_Color_5 = new Button(), F_Color_6 = new Button(), F_Color_7 = new Button();
        internal Grid ColorValue_Grid = new Grid();
        /// <summary>
        /// Each of the four boxes has KeyUp routed to RGB_Input. KeyUp is raised after the key has
        /// already changed the text, so the handler sees the edited value, and navigation keys
        /// raise it too.
        /// </summary>
        internal TextBox R_value = new TextBox();
        internal TextBox G_value = new TextBox();
        internal TextBox B_value = new TextBox();
        internal TextBox HEX_value = new TextBox();

        internal Grid Sp_Grid = new Grid();
        internal Label Speed_Label = new Label();
        /// <summary>
        /// Only a mouse-release handler is attached to each slider, not ValueChanged. Moving a
        /// slider with the keyboard therefore triggers nothing wired in this method.
        /// </summary>
        internal Slider Sp_Slider = new Slider();
        internal Grid Bri_Grid = new Grid();
        internal Label Bri_Label = new Label();
        internal Slider Bri_Slider = new Slider();

        internal Grid But_Cal_Grid = new Grid();
        /// <summary>
        /// Calibration and white each have their own handler, while apply and reset below get one
        /// handler apiece as well.
        /// </summary>
        internal Button but_cal = new Button();
        internal Button but_white = new Button();
        internal Grid But_Grid = new Grid();
        internal Button but_apply = new Button();
        internal Button but_reset = new Button();

        internal Grid Cal_grid = new Grid();
        internal Label Cal_Label = new Label();
        internal TextBlock Cal_Desp = new TextBlock();
        /// <summary>
        /// The five calibration colour buttons all share But_Cal_Color_Click, which tells them
        /// apart by sender.
        /// </summary>
        internal Button Cal_Red = new Button();
        internal Button Cal_Green = new Button();
        internal Button Cal_Blue = new Button();
        internal Button Cal_White = new Button();
        internal Button Cal_Black = new Button();

        internal Grid Status_Grid = new Grid();
        /// <summary>
        /// The wait message grid gets the same left-press handler as the title border. Its border
        /// and label receive no handlers of their own.
        /// </summary>
        internal Grid Waitmsg_Grid = new Grid();
        internal Border Waitmsg_board = new Border();
        internal Label wait_msg = new Label();

        /// <summary>
        /// WPF calls this when the element finishes initialization. Every subscription below uses
        /// +=, so running the wiring a second time would attach each handler twice. All wiring
        /// should stay in this one place.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            // The base call raises the Initialized event before any handler below is attached.
            // Code listening to Initialized therefore sees the controls still unwired.
            base.OnInitialized(e);

            // Must precede the next line, which would throw a NullReferenceException if this field
            // were still null.
            RGB_UI_Control = this;
            // Loaded is raised later, when the control becomes part of a loaded element tree, so
            // its handler runs only after all the wiring in this method is done.
            RGB_UI_Control.Loaded += RGB_UI_Control_Loaded;

            // Title_Border shares this handler with Waitmsg_Grid, which is wired at the end of
            // this method.
            Title_Border.MouseLeftButtonDown += Border_MouseLeftButtonDown;
            // All four title buttons go to But_Fun_Click, where only the sender argument
            // distinguishes home, config, minimise and exit.
            but_home.Click += But_Fun_Click;
            but_config.Click += But_Fun_Click;
            but_min.Click += But_Fun_Click;
            but_exit.Click += But_Fun_Click;
            // but_exit also reacts to a right-button release, which goes to Real_Exit rather than
            // the shared title handler. A left click still follows the But_Fun_Click path.
            but_exit.MouseRightButtonUp += Real_Exit;

            // Lists the zone buttons in declaration order, grouped by canvas number. A button left
            // out of this array gets no Click handler, so a new zone button has to be added here
            // as well as declared above. The canvases are not listed and get no handler.
            Button[] areaButtons =
            {
                Area10_0, Area10_0_1_LED, Area10_1, Area10_2, Area10_2_1_LED, Area10_3, Area10_4, Area10_5, Area10_6, Area10_7, Area10_8, Area10_9,
                Area101_0, Area101_1, Area101_2, Area101_3, Area101_4, Area101_4_1_LED, Area101_5, Area101_6, Area101_7, Area101_8, Area101_8_1_LED,
                Area94_0, Area94_1, Area94_2, Area94_3, Area94_3_1_LED, Area94_4, Area94_4_1_LED, Area94_5, Area94_6, Area94_7, Area94_8,
                Area941_0, Area941_1, Area941_2, Area941_3, Area941_3_1_LED, Area941_4, Area941_4_1_LED, Area941_5, Area941_6, Area941_7, Area941_8,
                Area95_0, Area95_1, Area95_2, Area95_3, Area95_3_1_LED, Area95_4, Area95_4_1_LED, Area95_5, Area95_6, Area95_7, Area95_8,
                Area951_0, Area951_1, Area951_2, Area951_3, Area951_3_1_LED, Area951_4, Area951_4_1_LED, Area951_5, Area951_6, Area951_7, Area951_8,
                Area96_0, Area96_0_1_LED, Area96_0_2_LED, Area96_1, Area96_2, Area96_3, Area96_4, Area96_4_1_LED, Area96_5, Area96_6, Area96_7, Area96_8,
                Area97_0, Area97_1, Area97_2, Area97_3, Area97_3_1_LED, Area97_4, Area97_4_1_LED, Area97_5, Area97_6, Area97_7, Area97_8,
                Area971_0, Area971_1, Area971_2, Area971_3, Area971_3_1_LED, Area971_4, Area971_4_1_LED, Area971_5, Area971_6, Area971_7, Area971_8,
                Area98_0, Area98_1, Area98_2, Area98_3, Area98_3_1_LED, Area98_4, Area98_4_1_LED, Area98_5, Area98_6, Area98_7, Area98_8,
                Area981_0, Area981_0_1_LED, Area981_1, Area981_2, Area981_3, Area981_3_1_LED, Area981_4, Area981_4_1_LED, Area981_5, Area981_6, Area981_7, Area981_8,
                Area99_0, Area99_1, Area99_2, Area99_3, Area99_3_1_LED, Area99_4, Area99_4_1_LED, Area99_5, Area99_6, Area99_7, Area99_8,
                Area991_0, Area991_1, Area991_2, Area991_3, Area991_4, Area991_5, Area991_6, Area991_7, Area991_8,
                Area942_0, Area942_1, Area942_2, Area942_3, Area942_3_1_LED, Area942_4, Area942_4_1_LED, Area942_5, Area942_6, Area942_7, Area942_8,
                Area943_0, Area943_1, Area943_2, Area943_3, Area943_3_1_LED, Area943_4, Area943_4_1_LED, Area943_5, Area943_6, Area943_7, Area943_8,
                Area8_0, Area8_0_1_LED, Area8_1, Area8_2, Area8_3, Area8_4, Area8_5, Area8_6, Area8_7,
                Area7_0, Area7_0_1_LED, Area7_1, Area7_2, Area7_3, Area7_4, Area7_5, Area7_6, Area7_7,
                Area71_0, Area71_1, Area71_2, Area71_3, Area71_3_1_LED, Area71_4, Area71_4_1_LED, Area71_7, Area71_8, Area71_8_1_LED,
                Area81_0, Area81_0_1_LED, Area81_1, Area81_2, Area81_3, Area81_4, Area81_5, Area81_6, Area81_7,
                Area82_0, Area82_0_1_LED, Area82_1, Area82_2, Area82_3, Area82_4, Area82_4_1_LED, Area82_5, Area82_6, Area82_7,
                Area5_0, Area5_1, Area5_2, Area5_3, Area5_3_1_LED, Area5_4, Area5_4_1_LED, Area5_5, Area5_6, Area5_7,
                Area51_0, Area51_1, Area51_1_1_LED, Area51_2, Area51_3, Area51_4, Area51_4_1_LED, Area51_5, Area51_6, Area51_7,
                Area52_0, Area52_1, Area52_2, Area52_3, Area52_4, Area52_4_1_LED, Area52_5, Area52_6, Area52_7,
                Area6_0, Area6_1, Area6_1_1_LED, Area6_2, Area6_3, Area6_3_1_LED, Area6_4, Area6_4_1_LED, Area6_5, Area6_6, Area6_7,
                Area61_0, Area61_1, Area61_2, Area61_3, Area61_3_1_LED, Area61_4, Area61_4_1_LED, Area61_5, Area61_6, Area61_7, Area61_8,
                Area62_0, Area62_0_1_LED, Area62_1, Area62_2, Area62_3, Area62_3_1_LED, Area62_4, Area62_7, Area62_8,
                Area63_0, Area63_1, Area63_2, Area63_3, Area63_4, Area63_7, Area63_8,
                Area65_0, Area65_1, Area65_2, Area65_3, Area65_4, Area65_4_1_LED, Area65_5, Area65_5_1_LED,
                Area66_0, Area66_1, Area66_2, Area66_3, Area66_4, Area66_5,
                Area67_0, Area67_1, Area67_2, Area67_3, Area67_4, Area67_4_1_LED, Area67_5, Area67_5_1_LED, Area67_6,
                Area68_0, Area68_1, Area68_2, Area68_3, Area68_4, Area68_4_1_LED, Area68_5, Area68_5_1_LED, Area68_6,
                Area68_6_1_LED, Area68_6_2_LED, Area68_6_3_LED, Area68_6_4_LED,
                Area69_0, Area69_1, Area69_2, Area69_3, Area69_4, Area69_4_1_LED, Area69_5, Area69_5_1_LED,
                Area3_0, Area3_1, Area3_1_1_LED, Area3_2, Area3_3, Area3_3_1_LED, Area3_4, Area3_4_1_LED, Area3_5, Area3_6, Area3_7,
                Area31_0, Area31_1, Area31_2, Area31_2_1_LED, Area31_3, Area31_3_1_LED, Area31_4, Area31_4_1_LED, Area31_5, Area31_6, Area31_7,
                Area4_0, Area4_0_1_LED, Area4_0_2_LED, Area4_0_3_LED, Area4_1, Area4_2, Area4_3,
                Area41_0, Area41_1, Area41_2, Area41_3, Area41_3_1_LED, Area41_4, Area41_4_1_LED, Area41_5, Area41_6, Area41_7, Area41_8,
                Area42_0, Area42_1, Area42_2, Area42_3, Area42_3_1_LED, Area42_4, Area42_4_1_LED, Area42_5, Area42_6, Area42_7, Area42_8,
                Area2_0, Area2_0_1_LED, Area2_0_2_LED, Area2_0_3_LED, Area2_0_4_LED, Area2_0_5_LED, Area2_1,
                Area21_0, Area21_1,
                Area22_0,
                Area23_1
            };
            // Every listed zone shares But_Area_Click. No Tag, Name or Content is set on these
            // buttons here, so the sender reference is what tells the zones apart.
            foreach (Button area in areaButtons)
                area.Click += But_Area_Click;

            // Import and export each get a dedicated handler, so neither needs to inspect its
            // sender.
            Inp_File.Click += But_Inp_Click;
            Exp_File.Click += But_Exp_Click;
            but_cs.Click += But_Game;
            but_pcs.Click += But_Game;

            // MouseMove is raised whether or not a button is held, so any limit to dragging has to
            // come from the press and release handlers below.
            Color_Wheel_image.MouseMove += Color_Wheel_image_MouseMove;
            // Preview events tunnel and are raised before their bubbling MouseLeftButton
            // counterparts. These handlers run even if something later marks the bubbling event as
            // handled.
            Color_Wheel_image.PreviewMouseLeftButtonUp += Color_Wheel_image_PreviewMouseLeftButtonUp;
            Color_Wheel_image.PreviewMouseLeftButtonDown += Color_Wheel_image_PreviewMouseLeftButtonDown;

            // The inline array keeps one subscription line per group. A ninth favourite would have
            // to be declared above and also added here to receive F_Color_Click.
            foreach (Button favorite in new[] { F_Color_0, F_Color_1, F_Color_2, F_Color_3, F_Color_4, F_Color_5, F_Color_6, F_Color_7 })
                favorite.Click += F_Color_Click;

            // The hex box shares RGB_Input with the three channel boxes, so inside that handler
            // the sender shows which kind of value was typed.
            foreach (TextBox value in new[] { R_value, G_value, B_value, HEX_value })
                value.KeyUp += RGB_Input;

            // The preview form is used because a slider's thumb and track parts mark the bubbling
            // MouseLeftButtonUp as handled, so a plain subscription would usually not fire after a
            // drag. Both sliders share this one release handler.
            Sp_Slider.PreviewMouseLeftButtonUp += Slider_PreviewMouseLeftButtonUp;
            Bri_Slider.PreviewMouseLeftButtonUp += Slider_PreviewMouseLeftButtonUp;

            but_cal.Click += but_cal_Click;
            but_white.Click += but_white_Click;
            // Apply and reset are wired after the calibration buttons, but the order of these
            // subscriptions has no effect, because each button gets only one Click handler.
            but_apply.Click += But_Apply;
            but_reset.Click += But_Reset;

            // Red, green, blue, white and black share one handler. Adding a calibration colour
            // means declaring its button and listing it in this array.
            foreach (Button calColor in new[] { Cal_Red, Cal_Green, Cal_Blue, Cal_White, Cal_Black })
                calColor.Click += But_Cal_Color_Click;

            // Same handler as the title border, so a left press on the wait message is handled the
            // same way as a press on the title bar.
            Waitmsg_Grid.MouseLeftButtonDown += Border_MouseLeftButtonDown;
        }
    }
}
