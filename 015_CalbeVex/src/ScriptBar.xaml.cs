namespace CalbeVex
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using static CalbeVex.CommUI;

    public class ScriptBar : UserControl, IComponentConnector
    {
        private ScriptBar.But_Click_Event ScenesBut_Click_Handlers;

        public event ScriptBar.But_Click_Event On_ScenesBut_Click
        {
            add
            {
                ScriptBar.But_Click_Event d = this.ScenesBut_Click_Handlers;
                ScriptBar.But_Click_Event e;
                do
                {
                    e = d;
                    ScriptBar.But_Click_Event x = (ScriptBar.But_Click_Event) Delegate.Combine((Delegate) e, (Delegate) value);
                    d = Interlocked.CompareExchange<ScriptBar.But_Click_Event>(ref this.ScenesBut_Click_Handlers, x, e);
                }
                while (d != e);
            }

            remove
            {
                ScriptBar.But_Click_Event d = this.ScenesBut_Click_Handlers;
                ScriptBar.But_Click_Event e;
                do
                {
                    e = d;
                    ScriptBar.But_Click_Event x = (ScriptBar.But_Click_Event) Delegate.Remove((Delegate) e, (Delegate) value);
                    d = Interlocked.CompareExchange<ScriptBar.But_Click_Event>(ref this.ScenesBut_Click_Handlers, x, e);
                }
                while (d != e);
            }
        }

        private ScriptBar.Apply_Event Apply_Click_Handlers;

        public event ScriptBar.Apply_Event On_Apply_Click
        {
            add
            {
                ScriptBar.Apply_Event d = this.Apply_Click_Handlers;
                ScriptBar.Apply_Event e;
                do
                {
                    e = d;
                    ScriptBar.Apply_Event x = (ScriptBar.Apply_Event) Delegate.Combine((Delegate) e, (Delegate) value);
                    d = Interlocked.CompareExchange<ScriptBar.Apply_Event>(ref this.Apply_Click_Handlers, x, e);
                }
                while (d != e);
            }

            remove
            {
                ScriptBar.Apply_Event d = this.Apply_Click_Handlers;
                ScriptBar.Apply_Event e;
                do
                {
                    e = d;
                    ScriptBar.Apply_Event x = (ScriptBar.Apply_Event) Delegate.Remove((Delegate) e, (Delegate) value);
                    d = Interlocked.CompareExchange<ScriptBar.Apply_Event>(ref this.Apply_Click_Handlers, x, e);
                }
                while (d != e);
            }
        }

        private int Gap_Height = 40;

        private int But_Width = 22;

        private int But_Hheight = 50;

        private double Col_width = 100.0;

        private List<uint> Color_List = new List<uint>();

        private List<But_class> But_Array = new List<But_class>();

        private TimeSpan Time_Spen_300 = new TimeSpan(0, 0, 0, 0, 300);

        private TimeSpan Time_Spen_0 = new TimeSpan(0L);

        private TimeSpan Time_Spen_1000 = new TimeSpan(0, 0, 1);

        private int Color_index = 1;

        private Pattern_Comb_Item Sel_Pattern;

        public Lang Lang_Obj;

        private But_class Select_But;

        internal ScriptBar userControl;

        internal Canvas Bar_Cav;

        internal Grid Sample_Grid;

        internal Polygon Sample_Polygon;

        internal TextBlock Sample_Txt;

        private bool _contentLoaded;

        public ScriptBar()
        {
            this.InitializeComponent();
        }

        public void Add_Color_Click()
        {
            if (this.Sel_Pattern.But_Args.Count >= 7)
            {
                return;
            }
            this.Color_index++;
            if (this.Color_index > 6)
            {
                this.Color_index = 1;
            }
            List<Color_Sceenes_class> list = new List<Color_Sceenes_class>();
            int selIndex = 0;
            for (int i = 0; i < this.But_Array.Count; i++)
            {
                if (this.But_Array[i].Selected)
                {
                    selIndex = i;
                }
                list.Add(new Color_Sceenes_class(this.Sel_Pattern.But_Args[i].Color, this.Sel_Pattern.But_Args[i].Scenes_type, this.Sel_Pattern.But_Args[i].Showtime, this.Sel_Pattern.But_Args[i].TransitionsTeime));
            }
            Color_Sceenes_class item = new Color_Sceenes_class(CommUI.mColors[this.Color_index], this.Sel_Pattern.But_Args[selIndex].Scenes_type, this.Sel_Pattern.But_Args[selIndex].Showtime, this.Sel_Pattern.But_Args[selIndex].TransitionsTeime);
            this.Sel_Pattern.But_Args.Clear();
            for (int j = 0; j < list.Count; j++)
            {
                this.Sel_Pattern.But_Args.Add(list[j]);
                if (j == selIndex)
                {
                    this.Sel_Pattern.But_Args.Add(item);
                }
            }
            this.Color_List = CommUI.Get_Colors(this.Sel_Pattern.But_Args);
            this.Print_Mult_Color_Bar(this.Sel_Pattern.Type, this.Sel_Pattern.But_Args);
            this.Apply_Click_Handlers.Invoke(this.Sel_Pattern, this.Select_But);
        }

        public void Dec_Color_Click()
        {
            bool flag = false;
            if (this.Sel_Pattern.But_Args.Count <= 3)
            {
                return;
            }
            for (int i = 0; i < this.But_Array.Count; i++)
            {
                if (this.But_Array[i].Selected)
                {
                    this.Sel_Pattern.But_Args.Remove(this.Sel_Pattern.But_Args[i]);
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                this.Sel_Pattern.But_Args.Remove(this.Sel_Pattern.But_Args[1]);
            }
            this.Color_List = CommUI.Get_Colors(this.Sel_Pattern.But_Args);
            this.Print_Mult_Color_Bar(this.Sel_Pattern.Type, this.Sel_Pattern.But_Args);
            this.Apply_Click_Handlers.Invoke(this.Sel_Pattern, this.Select_But);
        }

        public void Show_Bar(Pattern_Comb_Item mSel_Pattern)
        {
            this.Sel_Pattern = mSel_Pattern;
            switch (this.Sel_Pattern.Type)
            {
                case 7:
                    this.Color_List = CommUI.Get_Colors(this.Sel_Pattern.But_Args);
                    this.Print_Mult_Color_Bar(this.Sel_Pattern.Type, this.Sel_Pattern.But_Args);
                    this.Print_Select_But(this.But_Array[0], true);
                    break;

                case 0:
                case 1:
                case 2:
                case 4:
                case 8:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                    this.Color_List = CommUI.Get_Colors(this.Sel_Pattern.But_Args);
                    this.Print_Color_Bar(this.Sel_Pattern.Type);
                    this.Print_Select_But(this.But_Array[0], true);
                    break;

                default:
                    this.Color_List = CommUI.mColors.ToList<uint>();
                    this.Print_Default_Color_Bar();
                    break;
            }
        }

        private void Set_Scenes_UI(But_class But_Index)
        {
        }

        private void Print_Mult_Color_Bar(int PatternType, List<Color_Sceenes_class> But_Args)
        {
            Color[] array = this.Ini_Color(this.Color_List);
            this.But_Array.Clear();
            for (int i = 0; i < array.Length; i++)
            {
                if (i == array.Length - 1)
                {
                    this.But_Array.Add(this.Creative_Obj(i, array[i], array[0], this.Col_width, true, -1, PatternType, But_Args[i].Scenes_type, But_Args[i].TransitionsTeime));
                }
                else
                {
                    this.But_Array.Add(this.Creative_Obj(i, array[i], array[i + 1], this.Col_width, false, But_Args[i].Showtime, PatternType, But_Args[i].Scenes_type, But_Args[i].TransitionsTeime));
                }
            }
            this.Bar_Cav.Children.Clear();
            this.Print_Bar();
            this.Print_But();
        }

        private void Print_Color_Bar(int PatternType)
        {
            Color[] array = this.Ini_Color(this.Color_List);
            this.But_Array.Clear();
            for (int i = 0; i < array.Length; i++)
            {
                if (i != array.Length - 1)
                {
                    this.But_Array.Add(this.Creative_Obj(i, array[i], array[i + 1], this.Col_width, false, -1, PatternType, -1, -1));
                }
            }
            this.Bar_Cav.Children.Clear();
            this.Print_Bar();
            this.Print_But();
        }

        private void Print_Default_Color_Bar()
        {
            try
            {
                Color[] array = this.Ini_Color(this.Color_List);
                this.But_Array.Clear();
                for (int i = 0; i < array.Length; i++)
                {
                    if (i == array.Length - 1)
                    {
                        this.But_Array.Add(this.Creative_Obj(i, array[i], array[0], this.Col_width, true, 60, 3, -1, 10));
                    }
                    else
                    {
                        this.But_Array.Add(this.Creative_Obj(i, array[i], array[i + 1], this.Col_width, false, 60, 3, -1, 10));
                    }
                }
                this.Bar_Cav.Children.Clear();
                this.Print_Bar();
                this.Print_But();
            }
            catch (Exception)
            {
            }
        }

        private void Print_Bar()
        {
            foreach (But_class but in this.But_Array)
            {
                this.Bar_Cav.Children.Add(but.Gap_Rect);
            }
        }

        private void Print_But()
        {
            foreach (But_class but in this.But_Array)
            {
                this.Bar_Cav.Children.Add(but.Color_But);
            }
        }

        private double Creative_But_Pos(int Pos, double Col_Width)
        {
            return (double)Pos * (Col_Width + (double)this.But_Width);
        }

        private string Get_But_image(int SceneType)
        {
            string text = "pack://application:,,,/SelLedV2;component/";
            switch (SceneType)
            {
                case 2:
                    text += "Image/s_beat.png";
                    break;

                case 1:
                    text += "Images/Ezico1.png";
                    break;

                case 4:
                    text += "Images/Ezico5.png";
                    break;

                case 0:
                    text += "Images/Ezico4.png";
                    break;

                default:
                    text = "";
                    break;
            }
            return text;
        }

        private string Get_Tool_Tip(int SceneType)
        {
            string result = "";
            if (this.Lang_Obj == null)
                this.Lang_Obj = new Lang();
            switch (SceneType)
            {
                case 2:
                    result = this.Lang_Obj.Get_Lang_Resource("Pattern_Beat");
                    break;
                case 1:
                    result = this.Lang_Obj.Get_Lang_Resource("Pattern_Breath");
                    break;
                case 4:
                    result = this.Lang_Obj.Get_Lang_Resource("Pattern_Flash");
                    break;
                case 0:
                    result = this.Lang_Obj.Get_Lang_Resource("Pattern_Still");
                    break;
                default:
                    result = "";
                    break;
            }
            return result;
        }

        private But_class Creative_Obj(int Pos, Color Start_Color, Color End_Color, double Col_Width, bool End_Flag, int Show_Time, int PatternType, int SceneType, int TransitionsTime)
        {
            But_class res = new But_class();
            res.Start_Color = Start_Color;
            double left = this.Creative_But_Pos(Pos, Col_Width);
            res.Gap_Brush = new Brush_class(Start_Color, End_Color);
            res.Color_But = new Button();
            res.Color_But.Width = (double)this.But_Width;
            res.Color_But.Height = (double)this.But_Hheight;
            res.Color_But.Name = "But" + Pos;
            res.Color_But.BorderThickness = new Thickness(1.5);
            res.Show_time = Show_Time;
            if (res.Show_time != -1)
            {
                res.Color_But.Content = res.Show_time + "s";
                if (PatternType == PatternType_Scenes)
                {
                    res.Color_But.Tag = this.Get_But_image(SceneType);
                    res.Color_But.ToolTip = this.Get_Tool_Tip(SceneType);
                }
            }
            else
            {
                res.Color_But.Content = "";
            }
            res.Color_But.Cursor = System.Windows.Input.Cursors.Hand;
            res.Color_But.Style = (this.FindResource("Menu_But_Style") as Style);
            res.Color_But.ApplyTemplate();
            res.Color_But.BorderBrush = new SolidColorBrush(Colors.White);
            res.Color_But.Uid = SceneType.ToString();
            res.Color_But.Background = res.Gap_Brush.Fg_Brush;
            Canvas.SetTop(res.Color_But, 0.0);
            Canvas.SetLeft(res.Color_But, left);
            if (!End_Flag)
            {
                res.Gap_Rect = new Rectangle();
                res.Gap_Rect.Width = Col_Width;
                res.Gap_Rect.Height = (double)this.Gap_Height;
                res.Gap_Rect.Fill = res.Gap_Brush.Bg_Brush;
                Canvas.SetTop(res.Gap_Rect, 0.0);
                Canvas.SetLeft(res.Gap_Rect, left + (double)this.But_Width);
                res.Color_But.Click += new RoutedEventHandler(this.Color_But_Click);
            }
            else
            {
                res.Gap_Rect = new Rectangle();
                res.Gap_Rect.Width = 0.0;
                res.Gap_Rect.Height = (double)this.Gap_Height;
                Canvas.SetTop(res.Gap_Rect, 0.0);
                Canvas.SetLeft(res.Gap_Rect, left + (double)this.But_Width);
            }
            res.PatternType = PatternType;
            res.ScenesType = SceneType;
            res.TransitionsTeime = TransitionsTime;
            return res;
        }

        private void Color_But_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            using (List<But_class>.Enumerator enumerator = this.But_Array.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    But_class current = enumerator.Current;
                    if (current.Color_But.Name.CompareTo(button.Name) == 0)
                    {
                        current.Color_But.BorderThickness = new Thickness(3.0);
                        current.Selected = true;
                        this.Select_But = current;
                        this.ScenesBut_Click_Handlers.Invoke(this.Select_But);
                    }
                    else
                    {
                        current.Color_But.BorderThickness = new Thickness(1.5);
                        current.Selected = false;
                    }
                }
            }
        }

        public void Print_Select_But(But_class Sel_But, bool Post_flag)
        {
            foreach (But_class current in this.But_Array)
            {
                if (current.Color_But.Name.CompareTo(Sel_But.Color_But.Name) == 0)
                {
                    current.Color_But.BorderThickness = new Thickness(3.0);
                    current.Selected = true;
                    this.Select_But = current;
                    if (Post_flag)
                    {
                        this.ScenesBut_Click_Handlers.Invoke(current);
                    }
                }
                else
                {
                    current.Color_But.BorderThickness = new Thickness(1.5);
                    current.Selected = false;
                }
            }
        }

        public But_class Get_But(int But_index)
        {
            return this.But_Array[But_index];
        }

        private Color[] Ini_Color(List<uint> Color_List)
        {
            Color[] array = new Color[Color_List.Count];
            for (int i = 0; i < Color_List.Count; i++)
            {
                byte[] bytes = BitConverter.GetBytes(Color_List[i]);
                array[i] = Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
            }
            this.Ini_Size(Color_List.Count);
            this.Ini_But();
            return array;
        }

        private void Ini_Size(int Col_num)
        {
            this.But_Hheight = (int)this.Bar_Cav.Height;
            this.Gap_Height = this.But_Hheight - 10;
            this.But_Width = 16;
            double width = this.Bar_Cav.Width - (double)this.But_Width;
            width -= (double)((Col_num - 1) * this.But_Width);
            this.Col_width = width / (double)(Col_num - 1);
        }

        private void Ini_But()
        {
            Point point = new Point();
            PointCollection pointCollection = new PointCollection();
            point.X = 0.0;
            point.Y = 0.0;
            pointCollection.Add(point);
            point.X = (double)this.But_Width;
            point.Y = 0.0;
            pointCollection.Add(point);
            point.X = (double)this.But_Width;
            point.Y = (double)this.Gap_Height;
            pointCollection.Add(point);
            point.X = (double)(this.But_Width / 2);
            point.Y = (double)this.But_Hheight;
            pointCollection.Add(point);
            point.X = 0.0;
            point.Y = (double)this.Gap_Height;
            pointCollection.Add(point);
            this.Sample_Polygon.Points = pointCollection;
        }

        private void Reset_MutButArg(int TransitionsTime)
        {
            this.Sel_Pattern.But_Args.Clear();
            this.Sel_Pattern.Bg_Brush_Linear.GradientStops.Clear();
            double step = 1.0 / (double)(this.But_Array.Count - 1);
            for (int i = 0; i < this.But_Array.Count; i++)
            {
                if (i == this.But_Array.Count - 1)
                {
                    Color_Sceenes_class item = new Color_Sceenes_class(CommUI.Color_To_Int(this.But_Array[0].Start_Color), this.But_Array[0].ScenesType, this.But_Array[0].Show_time, TransitionsTime);
                    this.Sel_Pattern.But_Args.Add(item);
                    this.Sel_Pattern.Bg_Brush_Linear.GradientStops.Add(new GradientStop(this.But_Array[0].Start_Color, step * (double)i));
                }
                else
                {
                    Color_Sceenes_class item2 = new Color_Sceenes_class(CommUI.Color_To_Int(this.But_Array[i].Start_Color), this.But_Array[i].ScenesType, this.But_Array[i].Show_time, TransitionsTime);
                    this.Sel_Pattern.But_Args.Add(item2);
                    this.Sel_Pattern.Bg_Brush_Linear.GradientStops.Add(new GradientStop(this.But_Array[i].Start_Color, step * (double)i));
                }
            }
            this.Sel_Pattern.Sel_Item.Background = this.Sel_Pattern.Bg_Brush_Linear;
        }

        private void Reset_ButArg()
        {
            this.Sel_Pattern.But_Args.Clear();
            Color_Sceenes_class item = new Color_Sceenes_class(CommUI.Color_To_Int(this.But_Array[0].Start_Color), this.But_Array[0].ScenesType, this.But_Array[0].Show_time, this.But_Array[0].TransitionsTeime);
            this.Sel_Pattern.But_Args.Add(item);
            this.Sel_Pattern.But_Args.Add(item);
            this.Sel_Pattern.Bg_Brush_Solid.Color = this.But_Array[0].Start_Color;
            this.Sel_Pattern.Sel_Item.Background = this.Sel_Pattern.Bg_Brush_Solid;
        }

        public void RePaintBut(But_class new_But)
        {
            switch (this.Sel_Pattern.Type)
            {
                case 3:
                case 7:
                    this.Reset_MutButArg(new_But.TransitionsTeime);
                    this.Color_List = CommUI.Get_Colors(this.Sel_Pattern.But_Args);
                    this.Print_Mult_Color_Bar(this.Sel_Pattern.Type, this.Sel_Pattern.But_Args);
                    return;

                case 0:
                case 1:
                case 2:
                case 4:
                case 6:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 33:
                    this.Reset_ButArg();
                    this.Color_List = CommUI.Get_Colors(this.Sel_Pattern.But_Args);
                    this.Print_Color_Bar(this.Sel_Pattern.Type);
                    return;
            }
            this.Color_List = CommUI.mColors.ToList<uint>();
            this.Print_Default_Color_Bar();
        }

        public void Set_Lang(Lang Lang_Obj)
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }
        }

        public void Set_Color(Color Sel_Color)
        {
        }

        public void Set_TransitionsTeime(int Value, bool Set_to_Mcu)
        {
            if (this.Sel_Pattern != null && this.Sel_Pattern.Type == PatternType_Scenes)
            {
                foreach (But_class current in this.But_Array)
                {
                    current.TransitionsTeime = Value;
                }
                this.Set_to_Sel_Pattern();
                if (Set_to_Mcu)
                {
                    Apply_Click_Handlers.Invoke(this.Sel_Pattern, this.Select_But);
                }
            }
        }

        public void Set_Show_Time(int Value, bool Set_to_Mcu)
        {
            if (this.Sel_Pattern != null && this.Sel_Pattern.Type == PatternType_Scenes)
            {
                if (this.Select_But.Show_time != Value)
                {
                    this.Select_But.Show_time = Value;
                    this.Select_But.Color_But.Content = Value + "s";
                    this.Set_to_Sel_Pattern();
                }
                if (Set_to_Mcu)
                {
                    Apply_Click_Handlers.Invoke(this.Sel_Pattern, this.Select_But);
                }
            }
        }

        private void TransitionsTeime_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) { }

        private void Show_Time_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) { }

        private void Set_to_Sel_Pattern()
        {
            for (int i = 0; i < this.Sel_Pattern.But_Args.Count; i++)
            {
                this.Sel_Pattern.But_Args[i].Color = CommUI.Color_To_Int(this.But_Array[i].Start_Color);
                this.Sel_Pattern.But_Args[i].Scenes_type = this.But_Array[i].ScenesType;
                this.Sel_Pattern.But_Args[i].Showtime = this.But_Array[i].Show_time;
                this.Sel_Pattern.But_Args[i].TransitionsTeime = this.But_Array[i].TransitionsTeime;
            }
        }

        public void Set_Scenes(string But_name)
        {
            if (But_name.CompareTo("B_Still") == 0)
            {
                this.Select_But.ScenesType = 0;
            }
            else if (But_name.CompareTo("B_Breath") == 0)
            {
                this.Select_But.ScenesType = 1;
            }
            else if (But_name.CompareTo("B_Beat") == 0)
            {
                this.Select_But.ScenesType = 2;
            }
            else if (But_name.CompareTo("B_Flash") == 0)
            {
                this.Select_But.ScenesType = 4;
            }
            else if (But_name.CompareTo("B_Off") == 0)
            {
                this.Select_But.ScenesType = 5;
            }
            this.Select_But.Color_But.Tag = this.Get_But_image(this.Select_But.ScenesType);
            this.Select_But.Color_But.ToolTip = this.Get_Tool_Tip(this.Select_But.ScenesType);
            this.Set_to_Sel_Pattern();
            this.Print_Select_But(this.Select_But, false);
            this.Apply_Click_Handlers.Invoke(this.Sel_Pattern, this.Select_But);
        }

        private void Button_Click(object sender, RoutedEventArgs e) { }

        private void Set_Scene_But(int SceneType) { }

        private void Show_Time_Silder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) { }

        private void TransitionsTeime_Silder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) { }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Add_Color_Click();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.Dec_Color_Click();
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/CalbeVex;component/scriptbar.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.userControl = (ScriptBar)target;
                    return;
                case 2:
                    this.Bar_Cav = (Canvas)target;
                    return;
                case 3:
                    this.Sample_Grid = (Grid)target;
                    return;
                case 4:
                    this.Sample_Polygon = (Polygon)target;
                    return;
                case 5:
                    this.Sample_Txt = (TextBlock)target;
                    return;
                default:
                    this._contentLoaded = true;
                    return;
            }
        }

        public delegate void Apply_Event(Pattern_Comb_Item Sel_Pattern, But_class ButParam);

        public delegate void But_Click_Event(But_class ButParam);
    }
}
