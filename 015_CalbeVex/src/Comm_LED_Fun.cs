using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using LedLib2;
using Microsoft.Win32;
using Color = System.Windows.Media.Color;

namespace CalbeVex
{
    /// <summary>
    /// The LED facade both lighting UIs and the shared-memory server drive: it holds the lighting
    /// state they edit (mode, pattern, colour, speed, brightness, settings) and hands each job to
    /// the LedLib2.LedObject call that does it. Saved state goes through CommUI's registry helpers.
    /// </summary>
    public class Comm_LED_Fun
    {
        public delegate void ApplyEZ_Success_delegate();
        public delegate void ApplyADv_Success_delegate();
        public delegate void Apply_ScanPeriphera_Scuuess_delegate();
        /// <summary>Raised when an Easy_mode_Apply has reached the devices.</summary>
        public event ApplyEZ_Success_delegate ApplyEZ_Success;
        /// <summary>
        /// Raised when the current easy setting (Set_Current_Ezmode, Set_Current_SP_Bri), an advanced
        /// (per-zone) or an array apply has reached the devices: both windows clear their wait message
        /// and refresh the easy view (Current_Mode 0) from this event.
        /// </summary>
        public event ApplyADv_Success_delegate ApplyAdv_Success;
        /// <summary>Raised when the engine's device scan is done and LEd_Layout lists what it found.</summary>
        public event Apply_ScanPeriphera_Scuuess_delegate Apply_ScanPeriphera_Scuuess;

        /// <summary>One division of an external LED device found by the scan, with the area the UI edits for it.</summary>
        public class Ext_Led_class
        {
            public ExtLedDev extLDev;
            public ExtLedDevCategory extLDevCate;
            public int DivsNum;
            public CommUI.Area_class Ext_Area;
        }

        /// <summary>What the board and the scan offer: ids, supported effects and the external devices.</summary>
        public class LED_Layout_class
        {
            public List<Ext_Led_class> Ext_Led_Array = new List<Ext_Led_class>();
            /// <summary>Controller family: 0 none, 1 IT7236, 2-3 IT8295, 4 and up IT8297/IT5702.</summary>
            public int Platform_ID;
            public MBIdentify MB_ID = MBIdentify.UnknownMB;
            public uint LED_ID;
            public uint LedFuncType;
            public int MB_Layout;
            public int White_Support;
            public int EWhite;
            public int WF_Check_1;
            public int WF_Check_2;
            public int Support_Flag;
            public bool VGA_Support;
            public bool bBreathSupport, bBeatSupport, bAutoSupport, bFlashSupport, bRandomSupport, bWaveSupport,
                        bDFlashSupport, bWave1Support, bWave2Support, bStaticSupport, bGameSupport;

            /// <summary>
            /// With a board found, the supported-effect flags are packed into Support_Flag (one bit each, saved
            /// with the settings); without one (a settings file, no engine), the flags are taken from the saved
            /// Support_Flag.
            /// </summary>
            public void Set_Support_Flag()
            {
                bool[] flags = { bBreathSupport, bBeatSupport, bAutoSupport, bFlashSupport, bRandomSupport, bWaveSupport,
                                 bDFlashSupport, bWave1Support, bWave2Support, bStaticSupport, bGameSupport };
                if (LedFuncType != 0)
                {
                    Support_Flag = 0;
                    for (int i = 0; i < flags.Length; i++)
                        if (flags[i]) Support_Flag |= 1 << i;
                    return;
                }
                Func<int, bool> bit = i => (Support_Flag & (1 << i)) != 0;
                bBreathSupport = bit(0); bBeatSupport = bit(1); bAutoSupport = bit(2); bFlashSupport = bit(3);
                bRandomSupport = bit(4); bWaveSupport = bit(5); bDFlashSupport = bit(6); bWave1Support = bit(7);
                bWave2Support = bit(8); bStaticSupport = bit(9); bGameSupport = bit(10);
            }
        }

        public LedObject LedObj;
        public LED_Layout_class LEd_Layout = new LED_Layout_class();
        public CommUI.RGBConfig_class Config_Obj = new CommUI.RGBConfig_class();
        public Array_info LED_array_Obj = new Array_info();
        public LED_Ezsetup_Class Led_Ezsetup_Obj = new LED_Ezsetup_Class(null, -1, -1, 1);

        /// <summary>0 easy, 1 advanced, 2 LED array.</summary>
        public int Current_Mode;
        /// <summary>A CommUI.PatternType_* value.</summary>
        public int Current_Pattern;
        public Color Current_Easy_Color = Color.FromRgb(255, 0, 0);
        public int Current_Profile = 1;
        public int Other_Mode;
        public int Speed = 5;
        public int Brightness = 5;
        public bool Set_Speed_Flag;
        public bool Set_Brightness_Flag;
        public DateTime S_Date = DateTime.Today.AddHours(7);
        public DateTime E_Date = DateTime.Today.AddHours(17);
        public string Password_Str = "";
        public int Restart_Pattern = 1;
        public int Reset_Mode;
        public int noShow_adv_msg;
        public int noShow_cus_msg;
        public int MCU_FW;
        public int Current_game_sel;
        public string Product_Name = "";
        public string Audio_info_text = "";

        /// <summary>Board layout number: the zone canvases are named Area{Area_ID}_Canvsa.</summary>
        public int Area_ID;
        public int Step_Index = 1;
        public int Calibration_Zone;

        /// <summary>First division of each device the UI places by index; -1 when absent.</summary>
        public int VGA_N30_index = -1, VGA_N30_index2 = -1;
        public int VGA_N3070_index = -1, VGA_N3070_index2 = -1, VGA_N3070_index3 = -1, VGA_N3070_index4 = -1;
        public int Fanbox_index = -1;
        public int ATC800_index = -1;
        public bool Have_VGA;
        public bool VGA_Monitor_Flag;
        public int Card_1Panel_mode, Card_2Panel_mode;
        public int DDR_Count, LED_Count;
        public bool K9_test, M5_test;

        readonly object Apply_Lock = new object();
        uint AIO_C1, AIO_C2;
        // GPU temperature, usage and fan speed of up to four cards, as last read.
        readonly int[,] VGA_HW_Value = new int[4, 3];

        /// <summary>true starts the engine at once (the shared-memory server, a settings file); false leaves
        /// that to Ini_LED_Fun, which the UIs call on their start thread.</summary>
        public Comm_LED_Fun(bool Ini_Now)
        {
            if (Ini_Now)
                Ini_LED_Fun();
        }

        #region Start
        /// <summary>
        /// Creates the engine, which reads the board's identity and starts the device scan; LEd_Layout is
        /// built from what it found, and again, with Apply_ScanPeriphera_Scuuess, when the scan is done.
        /// </summary>
        public void Ini_LED_Fun()
        {
            LedObj = new LedObject();
            LedObj.ScanPeripheralNotify += (s, e) =>
            {
                if (e.bScanDone)
                {
                    Build_Layout();
                    Apply_ScanPeriphera_Scuuess?.Invoke();
                }
            };
            Build_Layout();
            // Without the BIOS's power-on setting the LEDs count as on at power-on.
            Led_Ezsetup_Obj = new LED_Ezsetup_Class(LedObj.sLedModeSetupData, LedObj.GetBiosColorSetting(), LedObj.GetLedModeCurrentSetting(),
                                                    string.IsNullOrEmpty(LedObj.sLedPwrOnStaSetupData) ? 1 : LedObj.GetLedPwrOnStateInBios());
            try
            {
                Product_Name = new WMI().Product ?? "";
            }
            catch (Exception)
            {
            }
        }

        void Build_Layout()
        {
            LEd_Layout.Platform_ID = (int)LedObj.siv_Pid;
            LEd_Layout.MB_ID = LedObj.MB_Id;
            LEd_Layout.LED_ID = LedObj.LedIdv4;
            LEd_Layout.LedFuncType = LedObj.LedFuncType;
            LEd_Layout.MB_Layout = (int)LedObj.ModelType;
            LEd_Layout.bBreathSupport = LedObj.bBreathSupport;
            LEd_Layout.bBeatSupport = LedObj.bBeatSupport;
            LEd_Layout.bAutoSupport = LedObj.bAutoSupport;
            LEd_Layout.bFlashSupport = LedObj.bFlashSupport;
            LEd_Layout.bRandomSupport = LedObj.bRandomSupport;
            LEd_Layout.bWaveSupport = LedObj.bWaveSupport;
            LEd_Layout.bDFlashSupport = LedObj.bDFlashSupport;
            LEd_Layout.bWave1Support = LedObj.bWave1Support;
            LEd_Layout.bWave2Support = LedObj.bWave2Support;
            MCU_FW = (int)LedObj.McuFwVer;
            LED_array_Obj.Array_Support = LedObj.bArrayCtrlSupport;

            var Old = LEd_Layout.Ext_Led_Array;
            var Ext = new List<Ext_Led_class>();
            var Devs = LedObj.lstExtLedDev.ToList();
            for (int d = 0; d < Devs.Count; d++)
            {
                ExtLedDevInfo info = Devs[d];
                // One entry per division the engine reserved for the device (up to the next device's first, or
                // the end of the range; at least one): the UI's areas, zone counts and strides count them.
                int End = d + 1 < Devs.Count ? Devs[d + 1].DivsNum : LedObj.iMaxDivis;
                for (int Div = info.DivsNum; Div == info.DivsNum || Div < End; Div++)
                {
                    // A device still present keeps the areas the UI has edited for it.
                    var Same = Old.FirstOrDefault(o => o.extLDev == info.extLDev && o.DivsNum == Div);
                    Ext.Add(Same ?? new Ext_Led_class { extLDev = info.extLDev, extLDevCate = info.extLDevCate, DivsNum = Div });
                }
            }
            LEd_Layout.Ext_Led_Array = Ext;
            LEd_Layout.bStaticSupport = LEd_Layout.Platform_ID != 0 || Ext.Count > 0;
            LEd_Layout.bGameSupport = LEd_Layout.bStaticSupport;
            LEd_Layout.VGA_Support = Have_VGA = Ext.Any(Is_VGA);
            LEd_Layout.Set_Support_Flag();

            Area_ID = Get_MB_Area_number();
            // The 9-zone N30 cards (not N30_GAMING/_WO/_WC) and the N3070 cards, by their first division.
            var N30 = Devs.Where(x => Regex.IsMatch(x.extLDev.ToString(), "^VGA_N30(_[2-4])?$")).Select(x => x.DivsNum).ToList();
            var N3070 = Devs.Where(x => x.extLDev.ToString().StartsWith("VGA_N307")).Select(x => x.DivsNum).ToList();
            Func<List<int>, int, int> at = (l, i) => i < l.Count ? l[i] : -1;
            VGA_N30_index = at(N30, 0); VGA_N30_index2 = at(N30, 1);
            VGA_N3070_index = at(N3070, 0); VGA_N3070_index2 = at(N3070, 1);
            VGA_N3070_index3 = at(N3070, 2); VGA_N3070_index4 = at(N3070, 3);
            Fanbox_index = LedObj.FanBox_StartIdx;
            ATC800_index = LedObj.AOR_X_ATC800_StartIdx;
            K9_test = LedObj.AOR_K_K9_104K_StartIdx != -1 || LedObj.AOR_K_K9_105K_StartIdx != -1;
            M5_test = LedObj.AOR_M_M5_StartIdx != -1;
            LedObj.GetEneRamLedInfo(ref DDR_Count, ref LED_Count);
            int Disp = 0;
            LedObj.GetVgaN30PanelMode(0, ref Card_1Panel_mode, ref Disp);
            LedObj.GetVgaN30PanelMode(1, ref Card_2Panel_mode, ref Disp);
        }

        static bool Is_VGA(Ext_Led_class x)
        {
            return x.extLDevCate == ExtLedDevCategory.VgaCard || x.extLDevCate == ExtLedDevCategory.VgaCard2Fan;
        }
        #endregion

        #region Easy mode
        /// <summary>The engine's mode for a CommUI.PatternType_* pattern.</summary>
        public static LedMode Pattern_To_Mode(int Pattern)
        {
            switch (Pattern)
            {
                case CommUI.PatternType_Breath: return LedMode.BreathMode;
                case CommUI.PatternType_Beat: return LedMode.BeatMode;
                case CommUI.PatternType_MixColor: return LedMode.AutoMode;
                case CommUI.PatternType_Flash: return LedMode.FlashMode;
                case CommUI.PatternType_Random: return LedMode.RandomMode;
                case CommUI.PatternType_Wave: return LedMode.WaveMode;
                case CommUI.PatternType_off: return LedMode.Off;
                case CommUI.PatternType_auto: return LedMode.AutoMode;
                case CommUI.PatternType_other: return LedMode.ConditionMode;
                case CommUI.PatternType_DFlash: return LedMode.DFlashMode;
                case CommUI.PatternType_MCURandom: return LedMode.RandomByIT8297;
                case CommUI.PatternType_Wave1: return LedMode.Wave1;
                case CommUI.PatternType_Wave2: return LedMode.Wave2;
                default: return LedMode.StillMode;
            }
        }

        static int To_RGB(Color c)
        {
            return (c.R << 16) | (c.G << 8) | c.B;
        }

        /// <summary>
        /// Applies one mode and colour to the whole system at the current speed and brightness (the "other"
        /// mode runs the condition chosen in Other_Mode, with the day window S_Date..E_Date); Set_to_Mcu also
        /// stores it in the board MCU. Runs off the caller's thread and raises ApplyEZ_Success when done.
        /// </summary>
        public void Easy_mode_Apply(LedMode Mode, Color c, bool Set_to_Mcu)
        {
            Run(() => Apply_Easy(Mode, c, Set_to_Mcu), () => ApplyEZ_Success?.Invoke());
        }

        void Apply_Easy(LedMode Mode, Color c, bool Set_to_Mcu)
        {
            if (Mode == LedMode.ConditionMode)
            {
                LedObj.SetDayLightTime(S_Date, E_Date);
                LedObj.SetConditionMode(Other_Mode);
            }
            else
            {
                Set_Effect(Mode, To_RGB(c), Speed, Brightness);
            }
            if (Set_to_Mcu)
                LedObj.SaveSettingToMcu();
        }

        /// <summary>
        /// The whole-system effect: SetLedEffect_v1 has no IT7236 path, so there the colour goes to every MCU
        /// and the mode to all of them, which then start (the engine's own IT7236 path), at Sp's speed.
        /// </summary>
        void Set_Effect(LedMode Mode, int Rgb, int Sp, int Bri)
        {
            if (!LedObj.bUseIT7236)
            {
                LedObj.SetLedEffect_v1(Mode, Rgb, Sp, Bri);
                return;
            }
            Send_Speed(Sp);
            LedObj.esy_SetColor_v4(System.Drawing.Color.FromArgb(Rgb | unchecked((int)0xFF000000)));
            LedObj.SetLedMode_v4(true, 0, 0, Mode);
            if (Mode != LedMode.Off)
                LedObj.ApplyAll_v4();
        }

        /// <summary>IT7236 boards take three speeds (LedSpeed; set again only when it changes), the others SetSpeed's levels.</summary>
        void Send_Speed(int Sp)
        {
            LED_SPEED Level = Sp < 4 ? LED_SPEED.Slow : Sp < 7 ? LED_SPEED.Normal : LED_SPEED.Fast;
            if (!LedObj.bUseIT7236)
                LedObj.SetSpeed(Sp);
            else if (LedObj.LedSpeed != Level)
                LedObj.LedSpeed = Level;
        }

        /// <summary>Applies Current_Pattern in Current_Easy_Color as Easy_mode_Apply does, then raises ApplyAdv_Success.</summary>
        public void Set_Current_Ezmode(bool Set_to_Mcu)
        {
            LedMode Mode = Pattern_To_Mode(Current_Pattern);
            Color c = Current_Easy_Color;
            Run(() => Apply_Easy(Mode, c, Set_to_Mcu), () => ApplyAdv_Success?.Invoke());
        }

        /// <summary>Re-applies the current easy pattern.</summary>
        public void Reset_Current_Mode()
        {
            Set_Current_Ezmode(false);
        }

        /// <summary>Sets mode and colour at once, with no event: used for animation frames and by the shared-memory server.</summary>
        public void Set_Ezmode_Direct(LedMode Mode, Color c)
        {
            lock (Apply_Lock)
                Set_Effect(Mode, To_RGB(c), Speed, Brightness);
        }

        /// <summary>
        /// Sends Speed (Set_Ctrl.Speed, 1) or Brightness (Set_Ctrl.Bri, 0) to the devices, then raises
        /// ApplyAdv_Success. The engine's SetSpeed reaches only the pulse effect on IT8297, and its effect
        /// threads keep their starting brightness, so a new speed, and on IT8297 a new brightness, goes out
        /// with the current easy effect again.
        /// </summary>
        public void Set_Current_SP_Bri(int Sel)
        {
            LedMode Mode = Pattern_To_Mode(Current_Pattern);
            bool Resend = Mode != LedMode.ConditionMode && Current_Pattern != CommUI.PatternType_Demo && Current_Pattern != CommUI.PatternType_Game;
            Color c = Current_Easy_Color;
            bool Bri_Resend = Resend && Check_Mcu(2);
            Run(() =>
            {
                if (Sel != (int)Set_Ctrl.Speed && !Bri_Resend)
                    LedObj.SetLedBrightness(Brightness);
                else if (Resend)
                    Set_Effect(Mode, To_RGB(c), Speed, Brightness);
                else
                    Send_Speed(Speed);
            }, () => ApplyAdv_Success?.Invoke());
        }

        public void Set_Speed(int Value)
        {
            Speed = Value;
            lock (Apply_Lock)
                Send_Speed(Value);
        }

        public void Set_Brightness(int Value)
        {
            Brightness = Value;
            lock (Apply_Lock)
                LedObj.SetLedBrightness(Value);
        }

        /// <summary>Takes the pattern and colour the BIOS holds as the current easy setting.</summary>
        public void Set_Current_Pattern_from_BIOS()
        {
            Current_Pattern = Led_Ezsetup_Obj.Bmode_Convert((int)LEd_Layout.LedFuncType);
            Current_Easy_Color = Led_Ezsetup_Obj.BColor;
        }

        /// <summary>Syncs (or not) the external LED devices with the board.</summary>
        public void Set_Sync(bool Sync)
        {
            LedObj.SyncAllExtLedDevs(Sync);
        }

        public void Stop_music_mode()
        {
            LedObj.BeatCtrl(0);
        }

        /// <summary>Game effect: pattern Sel in R,G,B at Sp and Bri on the whole system.</summary>
        public void Set_CS_Effect(int Sel, int Bri, int Sp, byte R, byte G, byte B)
        {
            lock (Apply_Lock)
                Set_Effect(Pattern_To_Mode(Sel), (R << 16) | (G << 8) | B, Sp, Bri);
        }

        /// <summary>As Set_CS_Effect, with the peripherals in the second colour dR,dG,dB.</summary>
        public void Set_PCS_Effect(int Sel, int Bri, int Sp, byte R, byte G, byte B, byte dR, byte dG, byte dB)
        {
            Set_CS_Effect(Sel, Bri, Sp, R, G, B);
            lock (Apply_Lock)
                LedObj.SetPeripheralsColor((dR << 16) | (dG << 8) | dB, Bri);
        }
        #endregion

        #region Advanced and array modes
        /// <summary>
        /// Applies a whole profile: the board's areas and the external devices' areas, stores it in the MCU,
        /// then raises ApplyAdv_Success.
        /// </summary>
        public void Adv_mode_Apply(List<CommUI.Area_class> Area_info, List<CommUI.Area_class> Ext_Area_info = null)
        {
            var All = new List<CommUI.Area_class>();
            if (Area_info != null) All.AddRange(Area_info);
            if (Ext_Area_info != null) All.AddRange(Ext_Area_info);
            Run(() =>
            {
                Apply_Areas(All, true);
                LedObj.SaveSettingToMcu();
                LedObj.SaveToFanbox();
            }, () => ApplyAdv_Success?.Invoke());
        }

        /// <summary>
        /// Previews the given areas now. Each area's Area_index is its division in the engine's numbering
        /// (board zones first, then the external devices); All restarts every MCU, else only the selected one.
        /// </summary>
        public void Set_Adv_mode(List<CommUI.Area_class> Areas, bool All = false)
        {
            lock (Apply_Lock)
                Apply_Areas(Areas, All);
        }

        /// <summary>
        /// The engine takes a division's colour and mode per MCU on IT7236 boards (two divisions an MCU), and
        /// one division at once on IT8295 and IT8297 boards; the fan box takes its first area's effect on all
        /// its zones; any other division's colour goes to the graphics card, so beside these only a graphics
        /// card's areas are coloured. A scene list without an IT7236 MCU shows its first colour.
        /// </summary>
        void Apply_Areas(List<CommUI.Area_class> Areas, bool All)
        {
            bool By_Mcu = LedObj.bUseIT7236;
            int MB_Divs = Get_MB_Area_number();
            bool Fanbox_Set = false;
            foreach (var Area in Areas)
            {
                var Pat = Area.Pattern_info;
                int Div = Area.Area_index;
                if (Pat.Type == CommUI.PatternType_Scenes && Pat.But_Args.Count > 0 && By_Mcu && Div < MB_Divs)
                {
                    var Scenes = Pat.But_Args.Select(s => new LedLib2.LED_V4.Color_Sceenes_class(s.Color, s.Scenes_type, s.Showtime, s.TransitionsTeime)).ToList();
                    LedObj.SetLedCustomMix(Div / 2, Div % 2, Scenes, (uint)Pat.But_Args[0].Showtime);
                    continue;
                }
                uint Argb = Pat.But_Args.Count > 0 ? Pat.But_Args[0].Color : CommUI.Color_To_Int(Pat.Bg_Brush_Solid.Color);
                bool On_Mcu = By_Mcu && Div < MB_Divs;
                if (!By_Mcu && Div < MB_Divs && !Check_No_Mcu_LED())
                    LedObj.SetDivLedEffect(Div, Pattern_To_Mode(Pat.Type), (int)(Argb & 0xFFFFFF), Pat.Speed, Pat.Bri);
                else if (Area.Ext_Area_id == ExtLedDev.GB_FanBox && !Fanbox_Set)
                    Fanbox_Set = LedObj.SetFanbox(Pattern_To_Mode(Pat.Type), (int)(Argb & 0xFFFFFF), Pat.Speed, Pat.Bri) == 0;
                else if (On_Mcu || LEd_Layout.Ext_Led_Array.Any(x => Is_VGA(x) && x.extLDev == Area.Ext_Area_id))
                    LedObj.SetDivColor(Div, System.Drawing.Color.FromArgb((int)(Argb | 0xFF000000)));
                // On IT7236 the engine indexes the board's MCUs by Div / 2: an external device's division has none.
                if (On_Mcu)
                    LedObj.SetLedMode_v4(false, Div / 2, Div % 2, Pattern_To_Mode(Pat.Type));
                if (Pat.Enabled_White != -1)
                    LedObj.WhiteLightSwitch(Div, Pat.Enabled_White == 1);
                // ApplyDivs_v4 restarts the MCU of the last division set: each area's own MCU.
                if (!All)
                    LedObj.ApplyDivs_v4();
            }
            if (All)
                LedObj.ApplyAll_v4();
        }

        /// <summary>Shows LED_array_Obj's picture on the LED array, then raises ApplyAdv_Success.</summary>
        public void Array_mode_Apply()
        {
            Run(() =>
            {
                LED_array_Obj.Convert_To_Lib();
                LedObj.SetLedArray(LED_array_Obj.LedArrayMode, LED_array_Obj.ArrayPattern, LED_array_Obj.ForeGround,
                                   LED_array_Obj.BackGround, LED_array_Obj.Timer);
            }, () => ApplyAdv_Success?.Invoke());
        }

        /// <summary>Board zones: the engine's divisions before the first external device, else by the board's function type.</summary>
        public int Get_MB_Area_number()
        {
            if (LEd_Layout.Ext_Led_Array.Count > 0)
                return LEd_Layout.Ext_Led_Array.Min(x => x.DivsNum);
            // With none, the scan's end is the board's own divisions (IT8295: 8 or 9 by firmware).
            if (!Check_No_Mcu_LED() && LedObj.iMaxDivis >= 0)
                return LedObj.iMaxDivis;
            switch ((LED_FUNC_TYPE_1)LEd_Layout.LedFuncType)
            {
                case LED_FUNC_TYPE_1.Division_1: return 1;
                case LED_FUNC_TYPE_1.Division_2: return 2;
                case LED_FUNC_TYPE_1.Division_4: return 4;
                case LED_FUNC_TYPE_1.Division_6: return 6;
                case LED_FUNC_TYPE_1.Division_10: return 10;
                default: return 0;
            }
        }

        /// <summary>Which graphics card (1..4) a device model is; 0 when none.</summary>
        public int Get_Card_Number(int Model)
        {
            var Cards = LEd_Layout.Ext_Led_Array.Where(Is_VGA).Select(x => x.extLDev).Distinct().ToList();
            return Cards.FindIndex(x => (int)x == Model) + 1;
        }

        public string Get_Ext_Led_Tip(ExtLedDev Dev)
        {
            return Dev.ToString().Replace('_', ' ');
        }

        /// <summary>The engine's own query about the graphics card (e.g. a series check): 1 when it holds.</summary>
        public int Check_VGA_Info2(VGAUI.VGA_Fan.VGA_Check_enum Info_Type)
        {
            int Info = 0;
            LedObj.GetVgaInfo2((int)Info_Type, ref Info);
            return Info;
        }

        /// <summary>Stops the graphics card's own lighting tool, which would fight over the card's LEDs.</summary>
        public void Check_VGA_Status()
        {
            CommUI.Kill_Process("XTREMEENGINE");
        }
        #endregion

        #region Board and controller
        /// <summary>1: the board's LEDs are on an IT8295; 2: on an IT8297/IT5702.</summary>
        public bool Check_Mcu(int Type)
        {
            if (LedObj == null) return false;
            return Type == 1 ? LedObj.bUseIT8295 : Type == 2 && (LedObj.bUseIT8297 || LedObj.bUseIT5702);
        }

        /// <summary>True when the board has no LED controller (only external devices light).</summary>
        public bool Check_No_Mcu_LED()
        {
            return LedObj == null || !(LedObj.bUseIT7236 || LedObj.bUseIT8295 || LedObj.bUseIT8297 || LedObj.bUseIT5702);
        }

        /// <summary>True when there is no board zone to show.</summary>
        public bool Check_No_Show_MB()
        {
            return Check_No_Mcu_LED() || Get_MB_Area_number() == 0;
        }

        public uint Get_Current_MCU_Color()
        {
            return 0xFF000000 | (uint)LedObj.CurrentColor;
        }

        /// <summary>White LED of one board zone on or off.</summary>
        public void Set_White_X299(int Area, bool On)
        {
            lock (Apply_Lock)
                LedObj.WhiteLightSwitch(Area, On);
        }

        /// <summary>White LED of every board zone on or off.</summary>
        public void Enabled_White(bool On)
        {
            lock (Apply_Lock)
                for (int i = 0; i < Get_MB_Area_number(); i++)
                    LedObj.WhiteLightSwitch(i, On);
        }

        public void Off_Digital_Strip(int Off)
        {
            LedObj.Disable_DLED_Strip(Off != 0);
        }

        /// <summary>Runs the calibration step Step_Index on Calibration_Zone: 1 red, 2 green, 3 blue, 4 white.</summary>
        public void Calibration_LED()
        {
            switch (Step_Index)
            {
                case 1: LedObj.RGB_Calibration_Step_1(Calibration_Zone); break;
                case 2: LedObj.RGB_Calibration_Step_2(); break;
                case 3: LedObj.RGB_Calibration_Step_3(); break;
                case 4: LedObj.RGB_Calibration_Step_4(); break;
            }
        }

        /// <summary>The colour the user saw at step Step_Index (1 red, 2 green, 3 blue); at step 4, 4 = white seen, 5 = not, which ends the calibration.</summary>
        public void Set_Calibration_Value(int Value)
        {
            switch (Step_Index)
            {
                case 1: LedObj.GetStep1Value(Value); break;
                case 2: LedObj.GetStep2Value(Value); break;
                case 3: LedObj.GetStep3Value(Value); break;
                case 4: LedObj.Calibration_Finish(Value == 4); break;
            }
        }
        #endregion

        #region Power, BIOS and start settings
        /// <summary>System suspend: the LEDs go dark.</summary>
        public void Off_LED()
        {
            lock (Apply_Lock)
                Turn_Off();
        }

        /// <summary>TurnOffAll darkens the IT7236 MCUs only; the other boards go dark through the whole-system Off.</summary>
        void Turn_Off()
        {
            if (LedObj.bUseIT7236)
                LedObj.TurnOffAll();
            else
                LedObj.SetLedEffect_v1(LedMode.Off, 0, Speed, Brightness);
        }

        /// <summary>Resume: the board's SMBus devices are read again (the host then re-applies the mode).</summary>
        public void Resume_S3()
        {
            lock (Apply_Lock)
            {
                LedObj.RefreshSMBInfo();
                LedObj.RestoreNCT5945();
            }
        }

        /// <summary>Session end: Off darkens the LEDs; Save keeps the settings and stores them in the MCU and BIOS.</summary>
        public void Reboot_Setting(bool Off = false, bool Save = true)
        {
            lock (Apply_Lock)
            {
                if (Off)
                    Turn_Off();
                if (Save)
                {
                    CommUI.Set_Easy_Pattern_color_Key(this);
                    LedObj.SaveSettingToMcu();
                    LedObj.SaveSettingToBios();
                }
            }
        }

        /// <summary>1: LEDs off in S3/S4/S5, stored in the BIOS.</summary>
        public void Set_BIOS_OFF_Check(int Check)
        {
            lock (Apply_Lock)
            {
                LedObj.Set_IT8295_LedPwrStateToBios(Check == 1 ? 0 : 1);
                LedObj.SaveSettingToBios();
            }
        }

        /// <summary>1: LEDs off in S3/S4/S5; -1 when the BIOS has no such setting (the dialog then offers none).</summary>
        public int Get_BIOS_OFF_Check()
        {
            if (string.IsNullOrEmpty(LedObj.sLedPwrStaSetupData))
                return -1;
            return LedObj.GetLedPwrStateInBios() == 0 ? 1 : 0;
        }

        /// <summary>Start_Check 0 ("Yes") starts the suite's launcher with Windows, else it doesn't.</summary>
        public void Set_Run(CommUI.RGBConfig_class Config)
        {
            try
            {
                using (var Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run"))
                {
                    if (Config.Start_Check == 0)
                        Key.SetValue("RGBFusion", "\"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RunLed.exe") + "\"");
                    else
                        Key.DeleteValue("RGBFusion", false);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Peripherals and hardware monitor
        /// <summary>AIO cooler panel (first version): mode, speed, brightness and two colours.</summary>
        public void Set_to_AIO_Panel(int Mode, int Sp, int Bri, uint C1, uint C2)
        {
            LedObj.SetAIOPanel(0, Mode, Sp, Bri, C1, C2);
        }

        /// <summary>AIO cooler panel (second version): mode and two colours.</summary>
        public void Set_to_AIO_Panel_V2(int Mode, uint C1, uint C2)
        {
            AIO_C1 = C1; AIO_C2 = C2;
            LedObj.SetAIOV2Panel(0, Mode, C1, C2);
        }

        /// <summary>Number of fans on the AIO cooler, then its panel in that mode with the last colours.</summary>
        public void Set_fan_count(int Count, int Mode)
        {
            LedObj.AIOV2LedFanCountSet(0, Count);
            LedObj.SetAIOV2Panel(0, Mode, AIO_C1, AIO_C2);
        }

        /// <summary>Which lighting source the AC700 case follows.</summary>
        public void Set_Atc700_Connected(int Source)
        {
            LedObj.GvAC700GSetLedSource(Source);
        }

        public int Check_Atc700_Connected()
        {
            int Connected = 0;
            LedObj.GvAC700GCheckMBLed(ref Connected);
            return Connected;
        }

        public int Get_Atc700_Mode()
        {
            int Source = 0;
            LedObj.GvAC700GGetLedSource(ref Source);
            return Source;
        }

        /// <summary>
        /// Hardware monitor: reads the graphics cards' temperature, usage and fan (VGA_Monitor_Flag tells
        /// whether they answered) and, with HW_Check on and an ATC800 cooler, shows CPU temperature and fan
        /// on it from the hardware monitor program's report.
        /// </summary>
        public void Set_HW_Status()
        {
            VGA_Monitor_Flag = Read_VGA_HW(0) | Read_VGA_HW(1);
            if (ATC800_index == -1)
                return;
            if (Config_Obj.HW_Check != 0)
            {
                var Hw = new HW_Monitor_Class();
                Hw.Run_Hw_Monitor();
                LedObj.Call_GvATC800Monitor(1, Hw.Range, Hw.Count);
            }
            else
            {
                LedObj.Call_GvATC800Monitor(0, 0, 0);
            }
        }

        bool Read_VGA_HW(int Card)
        {
            int Temp = 0, Usage = 0, Fan = 0;
            uint r = Card == 0 ? LedObj.GetVgaInfo(ref Temp, ref Usage, ref Fan) : LedObj.GetVgaInfoCard2(ref Temp, ref Usage, ref Fan);
            VGA_HW_Value[Card, 0] = Temp;
            VGA_HW_Value[Card, 1] = Usage;
            VGA_HW_Value[Card, 2] = Fan;
            return r == 0;
        }

        /// <summary>
        /// Colour of card n's monitored value (item VGA_HW_Check{n}: 0 temperature, 1 usage, 2 fan):
        /// green low, yellow middle, red high. Refresh reads the card first (the engine reads cards 1 and 2).
        /// </summary>
        Color VGA_HW_Color(int Card, int Item, bool Refresh)
        {
            if (Refresh && Card < 2)
                Read_VGA_HW(Card);
            Item = Item < 0 || Item > 2 ? 0 : Item;
            int[][] Level = { new[] { 50, 70 }, new[] { 40, 80 }, new[] { 1500, 2500 } };
            int v = VGA_HW_Value[Card, Item];
            return v < Level[Item][0] ? Color.FromRgb(0, 255, 0) : v < Level[Item][1] ? Color.FromRgb(255, 255, 0) : Color.FromRgb(255, 0, 0);
        }

        public Color Get_VGA_HW_Color(bool Refresh) { return VGA_HW_Color(0, Config_Obj.VGA_HW_Check, Refresh); }
        public Color Get_VGA_HW_Color2(bool Refresh) { return VGA_HW_Color(1, Config_Obj.VGA_HW_Check2, Refresh); }
        public Color Get_VGA_HW_Color3(bool Refresh) { return VGA_HW_Color(2, Config_Obj.VGA_HW_Check3, Refresh); }
        public Color Get_VGA_HW_Color4(bool Refresh) { return VGA_HW_Color(3, Config_Obj.VGA_HW_Check4, Refresh); }
        #endregion

        /// <summary>Runs an apply off the caller's thread, one at a time, then its completion.</summary>
        void Run(Action Job, Action Done)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    lock (Apply_Lock)
                        Job();
                }
                catch (Exception e)
                {
                    CommUI.Log_to_File(e.Message, "Comm_LED_Fun");
                }
                Done();
            });
        }
    }
}
