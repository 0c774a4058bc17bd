using System.Drawing;

namespace LedLib2
{
    /// <summary>
    /// Rainbow gradient: 20 steps from each of the 7 colours to the next (red, orange, yellow,
    /// green, blue, indigo, violet, then back to red).
    /// </summary>
    public static class ColorGradientObject
    {
        public const int grad_data_count = 140;

        private static readonly Color[] colors =
        {
            Color.FromArgb(255, 0, 0), Color.FromArgb(255, 127, 0), Color.FromArgb(255, 255, 0), Color.FromArgb(0, 255, 0),
            Color.FromArgb(0, 0, 255), Color.FromArgb(75, 0, 130), Color.FromArgb(148, 0, 211)
        };

        /// <summary>
        /// Colour of gradient step index (0..139); sel picks the gradient, only the rainbow exists.
        /// </summary>
        public static Color GetColor(int sel, int index)
        {
            index = ((index % grad_data_count) + grad_data_count) % grad_data_count;
            Color a = colors[index / 20];
            Color b = colors[(index / 20 + 1) % colors.Length];
            int t = index % 20;
            return Color.FromArgb(a.R + (b.R - a.R) * t / 20, a.G + (b.G - a.G) * t / 20, a.B + (b.B - a.B) * t / 20);
        }
    }
}
