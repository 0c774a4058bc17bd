// A stand-in for the outside UIEffect UI helper library (not the real library): bitmap and DPI helpers.
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UIEffect
{
    public static class UI_Gdi
    {
        /// <summary>Screen scale, 1.0 at 96 dpi.</summary>
        public static float Get_DIP()
        {
            using (var g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
                return g.DpiX / 96f;
        }

        /// <summary>Pixel size of a w x h DIP area at that scale.</summary>
        public static System.Drawing.Size Get_Copy_Size(System.Drawing.Size size, float dip)
        {
            return new System.Drawing.Size((int)(size.Width * dip), (int)(size.Height * dip));
        }

        public static ImageSource Bitmap_to_imagesource(System.Drawing.Bitmap bmp, int width, int height)
        {
            var ms = new MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            var img = new BitmapImage();
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.StreamSource = ms;
            img.DecodePixelWidth = width;
            img.DecodePixelHeight = height;
            img.EndInit();
            img.Freeze();
            return img;
        }
    }
}
