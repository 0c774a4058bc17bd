/*
 * Converts colours between packed ARGB and System.Drawing.Color, and drives simple colour
 * animations in HSL. An Ani_Pattern_Class holds the colours, timings and Mode; each call to its
 * Ani_Fun performs one step of the chosen effect on Return_HSL and blocks the calling thread for
 * that step's delay. Ani_Class runs those steps on a background thread and raises Color_Change
 * with Return_HSL after every step, so handlers run on that thread, not on the UI thread. Set
 * From_Color, To_Color and the timings before Start_Ani, since the steps read them without checks.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace CalbeVex
{
    public class RGBAni
    {
        /// <summary>
        /// Takes the bytes in machine order, so on a little-endian machine byte 3 is the top byte:
        /// 0xFF00FF00 becomes A 255, R 0, G 255, B 0. Color_To_Int packs the same layout back.
        /// </summary>
        public static System.Drawing.Color Int_To_Color(uint Argb)
        {
            var T_Color_byte = BitConverter.GetBytes(Argb);
            return System.Drawing.Color.FromArgb((int)T_Color_byte[3], (int)T_Color_byte[2], (int)T_Color_byte[1], (int)T_Color_byte[0]);
        }

        public static uint Color_To_Int(System.Drawing.Color color)
        {
            return (((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | ((uint)color.B << 0));
        }
        /// <summary>
        /// Hue stops around the colour wheel, ending on red again; the colour cycle only ever uses
        /// entry 0.
        /// </summary>
        public static UInt32[] mColors = {0xffff0000,		//red
                                          0xffffff00, 		//yellow
                                          0xff00ff00, 		//green
                                          0xff00ffff, 		//cyan
                                          0xff0000ff, 		//blue
                                          0xffff00ff,		//magenta
                                          0xffff0000};   //red
        public class Ani_Pattern_Class
        {
            /// <summary>
            /// Selects the effect in Ani_Fun: 1, 9, 4 or 11, or Pattern_Sync_Color. Any other value
            /// makes Ani_Fun return false.
            /// </summary>
            public int Mode;
            UIEffect.WPF_Color_wheel.HSLColor From_HSL;
            UIEffect.WPF_Color_wheel.HSLColor To_HSL;
            public UIEffect.WPF_Color_wheel.HSLColor Return_HSL;

            /// <summary>
            /// Millisecond delays passed to Thread.Sleep. The breath uses wtBase0 and wtBase1 for
            /// its two halves, the flash uses all three, the sync step sleeps wtBase0, and the
            /// colour cycle uses wtBase0 * 7 as its restart period.
            /// </summary>
            public int wtBase2;
            public int wtBase0 = 1600;
            public int wtBase1 = 1600;

            bool Breath_Flag = true;
            /// <summary>
            /// The number of increments per breath half and of flashes per flash group; in the
            /// colour cycle it is instead the sleep per hue step in milliseconds.
            /// </summary>
            public Int32 Steps = 20;
            public Int32 Color_index;
            bool Flash_Flag = true;
            int Flash_Step_Count = 0;

            public TimeSpan Start_Timespan;

            public const int Pattern_Sync_Color = 8888;
            /// <summary>
            /// Creates the timer with a due time and period of -1, which keeps it stopped; its
            /// callback would signal autoEvent, which is passed in as the state.
            /// </summary>
            public Ani_Pattern_Class()
            {
                Ani_Timer=new System.Threading.Timer(new System.Threading.TimerCallback(TimerCallBack), autoEvent, -1, -1);
            }

            private void TimerCallBack(object Status)
            {
                System.Threading.AutoResetEvent AR_Event = (System.Threading.AutoResetEvent)Status;
                AR_Event.Set();
            }
            
            /// <summary>
            /// Setting From_Color also resets Return_HSL to that colour, which restarts the current
            /// output; the property has no getter.
            /// </summary>
            public UInt32 From_Color
            {
                set {
                    From_HSL = new UIEffect.WPF_Color_wheel.HSLColor(Int_To_Color(value));
                    Return_HSL = new UIEffect.WPF_Color_wheel.HSLColor(Int_To_Color(value));
                }
            }
            public UInt32 To_Color
            {
                set
                {
                    To_HSL = new UIEffect.WPF_Color_wheel.HSLColor(Int_To_Color(value));
                }
            }
            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
            private System.Threading.Timer Ani_Timer;

            /// <summary>
            /// Returns true after one step of a known mode; false tells Ani_Class to raise one last
            /// event and stop.
            /// </summary>
            public bool Ani_Fun()
            {
                switch (Mode)
                {
                    case 1:
                        AniBreathFun();
                        return true;
                    case 9:
                        AniColorCycleFun();
                        return true;
                    case 4:
                    case 11:
                        {
                            AniFlashFun();
                        }
                        return true;
                    case Pattern_Sync_Color:
                        Sync_Fun();
                        return true;
                    default:
                        return false;
                }
            }

            private void Sync_Fun()
            {
                System.Threading.Thread.Sleep(wtBase0);
            }
            /// <summary>
            /// Uses integer division: half of wtBase0 (dimming) or of wtBase1 (brightening) spread
            /// over Steps, so 1600 / 2 / 20 = 40 ms per step. A Steps value of 0 throws
            /// DivideByZeroException.
            /// </summary>
            private int GetBreathStep_Time(bool Breath)
            {
                int T_time = 0;
                if (Breath == true)
                {
                    T_time = (wtBase0 / 2) / Steps;
                }
                else
                {
                    T_time = (wtBase1 / 2) / Steps;
                }
                return T_time;
            }
            private double GetBreathStep_value()
            {
                return (Math.Abs(From_HSL.Lightness - To_HSL.Lightness) / Steps);
            }
            private double GetBreathSaturation_Value()
            {
                return (Math.Abs(From_HSL.Saturation - To_HSL.Saturation) / Steps);
            }
            public TimeSpan Timer_Span;
            public TimeSpan Start_timer;
            /// <summary>
            /// When Breath_Flag is true, Return_HSL dims toward To_HSL's lightness; when false, it
            /// brightens back to From_HSL's, each in Steps increments of the lightness gap.
            /// Reaching either end flips the flag and holds for half of wtBase0 or wtBase1. With
            /// lightness 0.5 and 0.1 and Steps 20, each step moves 0.02 every 40 ms at the default
            /// timings, then holds 800 ms.
            /// </summary>
            private void AniBreathFun()
            {
                double T_color_temp = 0;
                int Get_Timer = 0;
                if (Breath_Flag == true)
                {
                    if (Return_HSL.Lightness > To_HSL.Lightness)
                    {
                        T_color_temp = GetBreathStep_value();
                        // Only a drop below 0 is clamped, so the dimming can stop up to one step
                        // under the target.
                        if (Return_HSL.Lightness > T_color_temp)
                        {
                            Return_HSL.Lightness -= T_color_temp;
                        }
                        else
                        {
                            Return_HSL.Lightness = 0;
                        }
                        Get_Timer = GetBreathStep_Time(Breath_Flag);
                    }
                    else
                    {
                        Breath_Flag = false;
                        Get_Timer = wtBase0 / 2;
                    }
                }
                else
                {
                    if (Return_HSL.Lightness < From_HSL.Lightness)
                    {
                        Return_HSL.Lightness += (GetBreathStep_value());
                        if (Return_HSL.Lightness > From_HSL.Lightness)
                        {
                            Return_HSL.Lightness = From_HSL.Lightness;
                        }
                        Get_Timer = GetBreathStep_Time(Breath_Flag);
                    }
                    else
                    {
                        Return_HSL = From_HSL;
                        Breath_Flag = true;
                        Get_Timer = wtBase1 / 2;
                    }
                }
                // Every breath delay is at least 30 ms, so very short timings or many steps slow
                // the effect rather than make it faster.
                if (Get_Timer < 30)
                {
                    Get_Timer = 30;
                }

                System.Threading.Thread.Sleep(Get_Timer);
            }
            /// <summary>
            /// Advances the hue by 1 per call and resets to red (mColors[0]) once it reaches 360,
            /// sleeping Steps milliseconds per call; Steps 20 gives about 7.2 s per turn. After 7 *
            /// wtBase0 ms from Start_Timespan, a second increment is added per call until the hue
            /// reads exactly 0 or 360, which resets to red and restarts the clock.
            /// </summary>
            private void AniColorCycleFun()
            {
                // Start_Timespan holds DateTime ticks, so the difference is the time since
                // Ani_Class started the loop or since the last restart.
                TimeSpan timer_span = TimeSpan.FromTicks(DateTime.Now.Ticks - Start_Timespan.Ticks);
                if (timer_span.TotalMilliseconds > wtBase0 * 7)
                {
                    if (Return_HSL.Hue != 360 && Return_HSL.Hue != 0)
                    {
                        Return_HSL.Hue += 1;
                    }
                    else
                    {
                        Start_Timespan = TimeSpan.FromTicks(DateTime.Now.Ticks);
                        From_Color = mColors[0];
                        Return_HSL = From_HSL;

                    }
                }
                if (Return_HSL.Hue < 360)
                {
                    Return_HSL.Hue += 1;
                }
                else
                {
                    From_Color = mColors[0];
                    Return_HSL = From_HSL;
                }
                System.Threading.Thread.Sleep(Steps);
            }

            private int Get_Flah_Off_Timer()
            {

                return wtBase1 * Steps;
            }
            /// <summary>
            /// Each flash takes two calls: one restores From_HSL, and the next sleeps wtBase0 and
            /// then drops the lightness to To_HSL's. A flash is therefore lit for wtBase0 ms and
            /// dim for wtBase1 - wtBase0 ms. After Steps flashes, one call sleeps wtBase2 - wtBase1
            /// and starts a new group without changing the colour. Thread.Sleep throws on negative
            /// values other than -1, so wtBase1 must be at least wtBase0 and wtBase2 at least
            /// wtBase1; wtBase2 defaults to 0.
            /// </summary>
            private void AniFlashFun()
            {
                TimeSpan timer_span = TimeSpan.FromTicks(DateTime.Now.Ticks - Start_Timespan.Ticks);
                if (Flash_Step_Count < Steps)
                {
                    if (Flash_Flag == true)
                    {
                        // The first flash of a group skips the dim wait, because the group pause
                        // has already covered it.
                        if (Flash_Step_Count != 0)
                            System.Threading.Thread.Sleep(wtBase1 - wtBase0);
                        Return_HSL = From_HSL;
                        Flash_Flag = false;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(wtBase0);
                        Return_HSL.Lightness = To_HSL.Lightness;
                        Flash_Flag = true;
                        Flash_Step_Count++;
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(wtBase2 - wtBase1);
                    Flash_Step_Count = 0;
                }
            }
        }

        public class Ani_Class
        {
            Ani_Pattern_Class Pattern_obj;
            /// <summary>
            /// Cleared by Stop_Ani or by any exception in the loop; the loop runs only while it is
            /// true.
            /// </summary>
            public bool Ani_flag = true;
            System.Threading.Thread Ani_Thread;

            public delegate void Color_Change_delegate(object Color_value);
            public event Color_Change_delegate Color_Change;

            public delegate void TimeEvent_delegate();
            public event TimeEvent_delegate TimeEvent_Fun;

            /// <summary>
            /// The thread is created but not started, so Start_Ani and Stop_Ani can always test
            /// IsAlive.
            /// </summary>
            public Ani_Class()
            {
                Ani_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Ani_Fun));
                Ani_Thread.IsBackground = true;
            }

            /// <summary>
            /// Aborts any running animation, then starts a fresh background thread for mArgs; a
            /// Thread cannot be restarted, hence the new object.
            /// </summary>
            public void Start_Ani(Ani_Pattern_Class mArgs)
            {
                Pattern_obj = mArgs;
                if (Ani_Thread.IsAlive)
                {
                    Ani_Thread.Abort();
                }
                Ani_flag = true;
                Ani_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Ani_Fun));
                Ani_Thread.IsBackground = true;
                Ani_Thread.Start();
            }

            /// <summary>
            /// Clears the flag and aborts the thread, so the loop stops even while it is blocked in
            /// a step's Thread.Sleep.
            /// </summary>
            public void Stop_Ani()
            {
                Ani_flag = false;
                if (Ani_Thread.IsAlive)
                {
                    Ani_Thread.Abort();
                }
            }
            /// <summary>
            /// The loop ends after the first step if nothing subscribes to Color_Change; for an
            /// unknown Mode it raises Color_Change once and ends. Any exception, including the
            /// abort from Stop_Ani, clears Ani_flag.
            /// </summary>
            private void Ani_Fun()
            {
                try
                {
                    Pattern_obj.Start_Timespan = TimeSpan.FromTicks(DateTime.Now.Ticks);
                    while (Ani_flag == true)
                    {
                        if (Pattern_obj.Ani_Fun() == true)
                        {
                            if (Color_Change != null)
                                Color_Change(Pattern_obj.Return_HSL);
                            else
                                break;
                        }
                        else
                        {
                            if (Color_Change != null)
                                Color_Change(Pattern_obj.Return_HSL);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    Ani_flag = false;
                }
            }

        }
    }
}
