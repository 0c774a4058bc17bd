/*
 * Lays out a background image and the overlay elements Area14_5 to Area14_8 according to a mode
 * number and an item flag. Set_N3080_Panel_Layout picks the background (an embedded resource, a
 * bitmap on disk, or Area14_8_BG shown in place of Panel_bg). It then gives each overlay fixed
 * canvas coordinates and a fixed size, and hides unused ones. For some modes it also puts the
 * matching *_img elements in a grid column with margins. Elements a mode does not touch keep
 * whatever an earlier call left them with, so the result can depend on the previous mode. Every
 * call ends with Get_But_Rect("Area14_").
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace VGAUI
{
    public partial class VGA_Fan
    {
        //---------------------Fan Panel Layout-----------------------------

        private void Set_N3080_Panel_Layout(int Mode_Sel, int Item)
        {
            // Mode_Sel picks the layout, and any value other than 1 to 7, 10 or 255 (for example 0
            // or 8) falls to default, which shares case 1's body. Item only matters in modes 1, 2
            // and 3, where zero selects the single-region variant.
            switch (Mode_Sel)
            {
                // Mode 10 loads the same Pmode_1_1 resource as mode 1 with Item 0, but hides
                // Area14_5 as well. It leaves Panel_bg.Visibility, Area14_8_BG, Area14_8 and every
                // *_img placement alone. So if the previous call was mode 255, Panel_bg gets a new
                // Source here but stays hidden.
                case 10:
                    Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_1_1.png");
                    // Hiding takes three steps: move to (-1, -1), shrink to 0 by 0 and set
                    // Visibility.Hidden. A region shown again later therefore needs position, size
                    // and Visibility all set back, as the visible branches below do.
                    Canvas.SetTop(Area14_5, -1);
                    Canvas.SetLeft(Area14_5, -1);
                    Area14_5.Width = 0;
                    Area14_5.Height = 0;
                    Area14_5.Visibility = Visibility.Hidden;
                    Canvas.SetTop(Area14_6, -1);
                    Canvas.SetTop(Area14_7, -1);
                    Canvas.SetLeft(Area14_6, -1);
                    Canvas.SetLeft(Area14_7, -1);
                    Area14_6.Width = 0;
                    Area14_6.Height = 0;
                    Area14_7.Width = 0;
                    Area14_7.Height = 0;
                    Area14_6.Visibility = Visibility.Hidden;
                    Area14_7.Visibility = Visibility.Hidden;
                    break;
                // The default label is stacked on case 1, so unknown modes get mode 1's layout
                // rather than leaving the panel unchanged.
                default:
                case 1:
                    // Modes 1 to 4, 6 and 7 start by hiding Area14_8_BG and showing Panel_bg to
                    // undo mode 5, which swaps these two.
                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Visible;
                    // Only exactly zero picks the single-region variant, and any other value,
                    // negative included, picks the three-region one.
                    if (Item == 0)
                    {
                        Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_1_1.png");
                        // The single region is 66 by 50 with its top-left at (278, 405), so it
                        // covers x 278 to 344 and y 405 to 455.
                        Canvas.SetTop(Area14_5, 405);
                        Canvas.SetLeft(Area14_5, 278);
                        Area14_5.Width = 66;
                        Area14_5.Height = 50;
                        Area14_5.Visibility = Visibility.Visible;
                        // This branch hides Area14_6 and Area14_7. Area14_8 gets no canvas
                        // position here, unlike the else branch, and is only zero-sized and hidden
                        // after the if.
                        Canvas.SetTop(Area14_6, -1);
                        Canvas.SetTop(Area14_7, -1);
                        Canvas.SetLeft(Area14_6, -1);
                        Canvas.SetLeft(Area14_7, -1);
                        Area14_6.Width = 0;
                        Area14_6.Height = 0;
                        Area14_7.Width = 0;
                        Area14_7.Height = 0;
                        Area14_6.Visibility = Visibility.Hidden;
                        Area14_7.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // In the three-region variant, Area14_5 covers x 257 to 309. Area14_6 and
                        // Area14_7 both start at x 314, to its right. Area14_6 ends at y 428 (418
                        // + 10) and Area14_7 starts at 433, leaving a 5 pixel gap between them.
                        Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_1.png");
                        Canvas.SetTop(Area14_5, 398);
                        Canvas.SetTop(Area14_6, 418);
                        Canvas.SetTop(Area14_7, 433);
                        Canvas.SetTop(Area14_8, -1);
                        Canvas.SetLeft(Area14_5, 257);
                        Canvas.SetLeft(Area14_6, 314);
                        Canvas.SetLeft(Area14_7, 314);
                        Canvas.SetLeft(Area14_8, -1);
                        Area14_5.Width = 52;
                        Area14_5.Height = 63;
                        Area14_5.Visibility = Visibility.Visible;
                        Area14_6.Width = 51;
                        Area14_6.Height = 10;
                        Area14_6.Visibility = Visibility.Visible;
                        Area14_7.Width = 51;
                        Area14_7.Height = 17;
                        Area14_7.Visibility = Visibility.Visible;
                    }

                    // Area14_8 is zero-sized and hidden after either branch, so modes 1 to 3 never
                    // show it.
                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;

                    // The *_img placement runs whatever Item is, so Area14_6_img and Area14_7_img
                    // are positioned even when Area14_6 and Area14_7 are hidden.
                    Grid.SetColumn(Area14_5_img, 1);
                    // Thickness takes left, top, right, bottom, so (0, 0, 110, 40) means a 110
                    // pixel right margin and a 40 pixel bottom margin.
                    Area14_5_img.Margin = new Thickness(0, 0, 110, 40);
                    Grid.SetColumn(Area14_6_img, 2);
                    Area14_6_img.Margin = new Thickness(0, 0, 30, 40);
                    // Area14_6_img and Area14_7_img share column 2, and their margins mirror each
                    // other: one has a 40 bottom margin, the other a 40 top margin.
                    Grid.SetColumn(Area14_7_img, 2);
                    Area14_7_img.Margin = new Thickness(0, 40, 30, 0);
                    break;

                // Mode 2 follows mode 1's structure with its own resources and geometry, and puts
                // all three images in column 2.
                case 2:

                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Visible;

                    if (Item == 0)
                    {
                        Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_2_1.png");
                        // The single region here is 109 by 32 at (257, 416), wider and shorter
                        // than mode 1's.
                        Canvas.SetTop(Area14_5, 416);
                        Canvas.SetLeft(Area14_5, 257);
                        Area14_5.Width = 109;
                        Area14_5.Height = 32;
                        Area14_5.Visibility = Visibility.Visible;
                        Canvas.SetTop(Area14_6, -1);
                        Canvas.SetTop(Area14_7, -1);
                        Canvas.SetLeft(Area14_6, -1);
                        Canvas.SetLeft(Area14_7, -1);
                        Area14_6.Width = 0;
                        Area14_6.Height = 0;
                        Area14_7.Width = 0;
                        Area14_7.Height = 0;
                        Area14_6.Visibility = Visibility.Hidden;
                        Area14_7.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_2.png");

                        // Worked layout: Area14_5 spans y 418 to 436. Area14_6 spans y 408 to 418,
                        // so it ends exactly at Area14_5's top. Area14_7 starts at y 441, 5 pixels
                        // below Area14_5's bottom.
                        Canvas.SetTop(Area14_5, 418);
                        Canvas.SetTop(Area14_6, 408);
                        Canvas.SetTop(Area14_7, 441);
                        Canvas.SetTop(Area14_8, -1);
                        Canvas.SetLeft(Area14_5, 264);
                        Canvas.SetLeft(Area14_6, 290);
                        Canvas.SetLeft(Area14_7, 299);
                        Canvas.SetLeft(Area14_8, -1);
                        Area14_5.Width = 100;
                        Area14_5.Height = 18;
                        Area14_5.Visibility = Visibility.Visible;
                        Area14_6.Width = 47;
                        Area14_6.Height = 10;
                        Area14_6.Visibility = Visibility.Visible;
                        Area14_7.Width = 31;
                        Area14_7.Height = 11;
                        Area14_7.Visibility = Visibility.Visible;
                    }

                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;

                    // Area14_5_img has no vertical margin, while Area14_6_img and Area14_7_img get
                    // 50 pixel bottom and top margins.
                    Grid.SetColumn(Area14_5_img, 2);
                    Area14_5_img.Margin = new Thickness(0, 0, 30, 0);
                    Grid.SetColumn(Area14_6_img, 2);
                    Area14_6_img.Margin = new Thickness(0, 0, 30, 50);
                    Grid.SetColumn(Area14_7_img, 2);
                    Area14_7_img.Margin = new Thickness(0, 50, 30, 0);
                    break;

                // Mode 3 repeats the mode 2 structure with Pmode_3 resources.
                case 3:

                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Visible;

                    if (Item == 0)
                    {
                        // The single region is 109 by 40 at (257, 410), covering y 410 to 450.
                        Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_3_1.png");
                        Canvas.SetTop(Area14_5, 410);
                        Canvas.SetLeft(Area14_5, 257);
                        Area14_5.Width = 109;
                        Area14_5.Height = 40;
                        Area14_5.Visibility = Visibility.Visible;
                        Canvas.SetTop(Area14_6, -1);
                        Canvas.SetTop(Area14_7, -1);
                        Canvas.SetLeft(Area14_6, -1);
                        Canvas.SetLeft(Area14_7, -1);
                        Area14_6.Width = 0;
                        Area14_6.Height = 0;
                        Area14_7.Width = 0;
                        Area14_7.Height = 0;
                        Area14_6.Visibility = Visibility.Hidden;
                        Area14_7.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_3.png");

                        // Worked layout: Area14_5 covers y 399 to 433 (399 + 34). Area14_6 starts
                        // at 438, and Area14_7 starts at 448, which is exactly Area14_6's bottom
                        // edge (438 + 10).
                        Canvas.SetTop(Area14_5, 399);
                        Canvas.SetTop(Area14_6, 438);
                        Canvas.SetTop(Area14_7, 448);
                        Canvas.SetTop(Area14_8, -1);
                        Canvas.SetLeft(Area14_5, 244);
                        Canvas.SetLeft(Area14_6, 283);
                        Canvas.SetLeft(Area14_7, 299);
                        Canvas.SetLeft(Area14_8, -1);
                        Area14_5.Width = 136;
                        Area14_5.Height = 34;
                        Area14_5.Visibility = Visibility.Visible;
                        Area14_6.Width = 66;
                        Area14_6.Height = 10;
                        Area14_6.Visibility = Visibility.Visible;
                        Area14_7.Width = 31;
                        Area14_7.Height = 11;
                        Area14_7.Visibility = Visibility.Visible;
                    }

                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;

                    // Compared with mode 2, Area14_5_img and Area14_6_img swap margins: here
                    // Area14_5_img gets the 50 bottom margin and Area14_6_img gets none.
                    Grid.SetColumn(Area14_5_img, 2);
                    Area14_5_img.Margin = new Thickness(0, 0, 30, 50);
                    Grid.SetColumn(Area14_6_img, 2);
                    Area14_6_img.Margin = new Thickness(0, 0, 30, 0);
                    Grid.SetColumn(Area14_7_img, 2);
                    Area14_7_img.Margin = new Thickness(0, 50, 30, 0);
                    break;

                // Mode 4 shows a bitmap loaded from disk and hides all four regions. It does not
                // change any *_img grid placement.
                case 4:
                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Visible;
                    // The path joins the 32-bit Program Files folder path with a fixed relative
                    // path by string concatenation, and it is built again on every call.
                    Panel_bg.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA LCD Panel Setting\\assets\\static.bmp");
                    Canvas.SetTop(Area14_5, -1);
                    Canvas.SetTop(Area14_6, -1);
                    Canvas.SetTop(Area14_7, -1);
                    Canvas.SetTop(Area14_8, -1);
                    Canvas.SetLeft(Area14_5, -1);
                    Canvas.SetLeft(Area14_6, -1);
                    Canvas.SetLeft(Area14_7, -1);
                    Canvas.SetLeft(Area14_8, -1);
                    Area14_5.Width = 0;
                    Area14_5.Height = 0;
                    Area14_5.Visibility = Visibility.Hidden;
                    Area14_6.Width = 0;
                    Area14_6.Height = 0;
                    Area14_6.Visibility = Visibility.Hidden;
                    Area14_7.Width = 0;
                    Area14_7.Height = 0;
                    Area14_7.Visibility = Visibility.Hidden;
                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;
                    break;

                // Mode 5 shows Area14_8_BG and hides Panel_bg without changing Panel_bg.Source.
                // Only Area14_5 stays visible, at 139 by 20 from (245, 420).
                case 5:

                    Area14_8_BG.Visibility = Visibility.Visible;
                    Panel_bg.Visibility = Visibility.Hidden;

                    Canvas.SetTop(Area14_5, 420);
                    Canvas.SetTop(Area14_6, -1);
                    Canvas.SetTop(Area14_7, -1);
                    Canvas.SetTop(Area14_8, -1);
                    Canvas.SetLeft(Area14_5, 245);
                    Canvas.SetLeft(Area14_6, -1);
                    Canvas.SetLeft(Area14_7, -1);
                    Canvas.SetLeft(Area14_8, -1);

                    Area14_5.Width = 139;
                    Area14_5.Height = 20;
                    Area14_5.Visibility = Visibility.Visible;
                    Area14_6.Width = 0;
                    Area14_6.Height = 0;
                    Area14_6.Visibility = Visibility.Hidden;
                    Area14_7.Width = 0;
                    Area14_7.Height = 0;
                    Area14_7.Visibility = Visibility.Hidden;
                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;

                    // The text is refreshed on every mode 5 call, and only in this mode.
                    Area14_8_Text.Text = Get_Panel_Text();

                    // This is the only mode that also places Area14_8_img. Area14_6_img and
                    // Area14_7_img get identical margins here, unlike modes 1 to 3.
                    Grid.SetColumn(Area14_5_img, 2);
                    Area14_5_img.Margin = new Thickness(0, 0, 30, 0);
                    Grid.SetColumn(Area14_6_img, 2);
                    Area14_6_img.Margin = new Thickness(0, 0, 30, 60);
                    Grid.SetColumn(Area14_7_img, 2);
                    Area14_7_img.Margin = new Thickness(0, 0, 30, 60);
                    Grid.SetColumn(Area14_8_img, 2);
                    Area14_8_img.Margin = new Thickness(0, 0, 30, 40);
                    break;

                // Mode 6 matches mode 4 except that it loads a different bitmap from the same
                // folder.
                case 6:
                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Visible;
                    Panel_bg.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA LCD Panel Setting\\assets\\animation.bmp");
                    Canvas.SetTop(Area14_5, -1);
                    Canvas.SetTop(Area14_6, -1);
                    Canvas.SetTop(Area14_7, -1);
                    Canvas.SetTop(Area14_8, -1);
                    Canvas.SetLeft(Area14_5, -1);
                    Canvas.SetLeft(Area14_6, -1);
                    Canvas.SetLeft(Area14_7, -1);
                    Canvas.SetLeft(Area14_8, -1);
                    Area14_5.Width = 0;
                    Area14_5.Height = 0;
                    Area14_5.Visibility = Visibility.Hidden;
                    Area14_6.Width = 0;
                    Area14_6.Height = 0;
                    Area14_6.Visibility = Visibility.Hidden;
                    Area14_7.Width = 0;
                    Area14_7.Height = 0;
                    Area14_7.Visibility = Visibility.Hidden;
                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;
                    break;

                // Mode 7 uses the embedded Pmode_7 resource as the background and hides every
                // region, leaving *_img placement unchanged.
                case 7:

                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Visible;

                    Panel_bg.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_7.png");
                    Canvas.SetTop(Area14_5, -1);
                    Canvas.SetTop(Area14_6, -1);
                    Canvas.SetTop(Area14_7, -1);
                    Canvas.SetTop(Area14_8, -1);
                    Canvas.SetLeft(Area14_5, -1);
                    Canvas.SetLeft(Area14_6, -1);
                    Canvas.SetLeft(Area14_7, -1);
                    Canvas.SetLeft(Area14_8, -1);
                    Area14_5.Width = 0;
                    Area14_5.Height = 0;
                    Area14_5.Visibility = Visibility.Hidden;
                    Area14_6.Width = 0;
                    Area14_6.Height = 0;
                    Area14_6.Visibility = Visibility.Hidden;
                    Area14_7.Width = 0;
                    Area14_7.Height = 0;
                    Area14_7.Visibility = Visibility.Hidden;
                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;
                    break;

                // Mode 255 hides both background elements and every region, but keeps
                // Panel_bg.Source. A later mode 10 call, which does not reset visibility, would
                // therefore still leave Panel_bg hidden.
                case 255:
                    Area14_8_BG.Visibility = Visibility.Hidden;
                    Panel_bg.Visibility = Visibility.Hidden;
                    Canvas.SetTop(Area14_5, -1);
                    Canvas.SetTop(Area14_6, -1);
                    Canvas.SetTop(Area14_7, -1);
                    Canvas.SetTop(Area14_8, -1);
                    Canvas.SetLeft(Area14_5, -1);
                    Canvas.SetLeft(Area14_6, -1);
                    Canvas.SetLeft(Area14_7, -1);
                    Canvas.SetLeft(Area14_8, -1);
                    Area14_5.Width = 0;
                    Area14_5.Height = 0;
                    Area14_5.Visibility = Visibility.Hidden;
                    Area14_6.Width = 0;
                    Area14_6.Height = 0;
                    Area14_6.Visibility = Visibility.Hidden;
                    Area14_7.Width = 0;
                    Area14_7.Height = 0;
                    Area14_7.Visibility = Visibility.Hidden;
                    Area14_8.Width = 0;
                    Area14_8.Height = 0;
                    Area14_8.Visibility = Visibility.Hidden;
                    break;
            }

            // This runs after every branch, default and 255 included, so it always sees the
            // positions, sizes and visibility just written for the Area14_ elements.
            Get_But_Rect("Area14_");
        }

        //---------------------Fan Panel Layout-----------------------------
    }
}
