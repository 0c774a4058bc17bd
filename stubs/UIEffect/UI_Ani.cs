// A stand-in for the outside UIEffect UI helper library (not the real library): fade animation.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace UIEffect
{
    public class UI_Ani
    {
        /// <summary>Handed to the completion handler: the visibility the element ends with.</summary>
        public class AniEventArges : EventArgs
        {
            public Visibility Vis;
        }

        /// <summary>Fades el's opacity from..to over ms, then calls done(el, AniEventArges{Vis}).</summary>
        public void Animation_Opacity(UIElement el, int ms, double from, double to, Visibility vis, EventHandler done)
        {
            var ani = new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(ms));
            ani.Completed += (s, e) => done?.Invoke(el, new AniEventArges { Vis = vis });
            el.BeginAnimation(UIElement.OpacityProperty, ani);
        }
    }

    /// <summary>Native API groups that the lighting window imports statically.</summary>
    public static class UI_API
    {
        public static class GDI { }
        public static class User32 { }
    }
}
