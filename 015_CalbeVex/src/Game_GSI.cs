using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using pcar2;

namespace Gamemode
{
    /// <summary>
    /// Game mode: turns what happens in a running game into LED effects. CS:GO posts its game
    /// state (its game state integration config points at CSGO_Uri) to a loopback HTTP listener;
    /// Project CARS 2 is read from its shared memory through pcar2.PCars2GameState. The effect
    /// number (Sel) is a pattern type the LED engine knows: 0 still, 1 breath, 4 flash; brightness
    /// and speed are on the sliders' 0..9 scale.
    /// </summary>
    public class Game_GSI
    {
        public enum Game_Sel { Game_None, CS_GO, Project_C }

        public delegate void CSGO_delegate(int Sel, int Bri, int Sp, byte R, byte G, byte B);
        public delegate void PCS_delegate(int Sel, int Bri, int Sp, byte R, byte G, byte B, byte dR, byte dG, byte dB);
        public delegate void Game_status_delegate(Game_Sel Game_Sel, string Game_string);

        public event CSGO_delegate CSGO_Fun;
        public event PCS_delegate PCS_Fun;
        public event Game_status_delegate Game_status_Fun;

        public const int Effect_Still = 0;
        public const int Effect_Breath = 1;
        public const int Effect_Flash = 4;
        const int Bri = 9;
        const int Sp = 5;

        /// <summary>The game followed; choosing another while game mode runs follows that one from then on.</summary>
        public Game_Sel Game_Select
        {
            get { return Selected; }
            set
            {
                Selected = value;
                if (Listener != null || PCars != null)
                {
                    Start_Game_mode();
                }
            }
        }
        public string CSGO_Uri = "http://127.0.0.1:3000/";
        public int PCS_Report_Time = 50;

        Game_Sel Selected = Game_Sel.CS_GO;
        HttpListener Listener;
        PCars2GameState PCars;
        string Last_CS_Effect = "";

        /// <summary>Starts following the selected game; the previous one is stopped first.</summary>
        public void Start_Game_mode()
        {
            Stop_Game_mode();
            switch (Game_Select)
            {
                case Game_Sel.CS_GO:
                    Listener = new HttpListener();
                    Listener.Prefixes.Add(CSGO_Uri);
                    Listener.Start();
                    Listener.BeginGetContext(On_Post, Listener);
                    Status(Game_Sel.CS_GO, "waiting for the game");
                    break;
                case Game_Sel.Project_C:
                    PCars = new PCars2GameState(PCS_Report_Time) { EnableRaisingIntricateEvents = true };
                    PCars.GameBraked += e => { if (e.CarState.mBrake != 0) PCS(Effect_Still, "brake", 255, 0, 0); else PCS(Effect_Still, "racing", 255, 255, 255); };
                    PCars.GameCrashed += e => { if (e.cd.mCrashState != 0) PCS(Effect_Flash, "crash", 255, 128, 0); else PCS(Effect_Still, "racing", 255, 255, 255); };
                    PCars.GameFinished += () => PCS(Effect_Breath, "finished", 0, 255, 0);
                    if (PCars.Start())
                    {
                        Status(Game_Sel.Project_C, "racing");
                    }
                    else
                    {
                        Status(Game_Sel.Project_C, PCars.GetErrorState().ToString());
                    }
                    break;
            }
        }

        public void Stop_Game_mode()
        {
            if (Listener != null)
            {
                Listener.Close();
                Listener = null;
            }
            if (PCars != null)
            {
                PCars.Stop();
                PCars = null;
            }
            Last_CS_Effect = "";
        }

        /// <summary>The effect of a Project CARS event; the second colour is the racing colour (white) it returns to.</summary>
        void PCS(int Sel, string Event, byte R, byte G, byte B)
        {
            PCS_Fun?.Invoke(Sel, Bri, Sp, R, G, B, 255, 255, 255);
            Status(Game_Sel.Project_C, Event);
        }

        /// <summary>One post of the game: answered at once, then turned into an effect; the next post is awaited.</summary>
        void On_Post(IAsyncResult Result)
        {
            HttpListener Current = (HttpListener)Result.AsyncState;
            try
            {
                HttpListenerContext Ctx = Current.EndGetContext(Result);
                Current.BeginGetContext(On_Post, Current);
                string Body;
                using (StreamReader Reader = new StreamReader(Ctx.Request.InputStream, Ctx.Request.ContentEncoding))
                {
                    Body = Reader.ReadToEnd();
                }
                Ctx.Response.StatusCode = 200;
                Ctx.Response.Close();
                CSGO_State(Body);
            }
            catch (Exception)
            {
                // Closing the listener ends the wait with an exception; a bad post is skipped.
            }
        }

        /// <summary>
        /// One posted game state: a planted bomb flashes red, a flashed player is white, a burning
        /// one flashes orange, low health (25 or less) breathes red, otherwise the team's colour
        /// (CT blue, T orange) stays still. Only a change of effect is sent.
        /// </summary>
        void CSGO_State(string Json)
        {
            Dictionary<string, object> State = new JavaScriptSerializer().DeserializeObject(Json) as Dictionary<string, object>;
            if (State == null)
            {
                return;
            }
            Dictionary<string, object> Player = Node(State, "player");
            Dictionary<string, object> Player_State = Node(Player, "state");
            string Team = Value(Player, "team") as string;
            int Health = Convert.ToInt32(Value(Player_State, "health") ?? 100);
            int Flashed = Convert.ToInt32(Value(Player_State, "flashed") ?? 0);
            int Burning = Convert.ToInt32(Value(Player_State, "burning") ?? 0);
            string Bomb = Value(Node(State, "round"), "bomb") as string;

            int Sel = Effect_Still;
            byte R, G, B;
            string Text;
            if (Bomb == "planted")
            {
                Sel = Effect_Flash; R = 255; G = 0; B = 0; Text = "bomb planted";
            }
            else if (Flashed > 0)
            {
                R = 255; G = 255; B = 255; Text = "flashed";
            }
            else if (Burning > 0)
            {
                Sel = Effect_Flash; R = 255; G = 128; B = 0; Text = "burning";
            }
            else if (Health <= 25)
            {
                Sel = Effect_Breath; R = 255; G = 0; B = 0; Text = "health " + Health;
            }
            else if (Team == "CT")
            {
                R = 0; G = 100; B = 255; Text = "CT";
            }
            else if (Team == "T")
            {
                R = 255; G = 160; B = 0; Text = "T";
            }
            else
            {
                R = 255; G = 255; B = 255; Text = "playing";
            }

            string Effect = string.Format("{0}:{1}:{2}:{3}", Sel, R, G, B);
            if (Effect == Last_CS_Effect)
            {
                return;
            }
            Last_CS_Effect = Effect;
            CSGO_Fun?.Invoke(Sel, Bri, Sp, R, G, B);
            Status(Game_Sel.CS_GO, Text);
        }

        static Dictionary<string, object> Node(Dictionary<string, object> Parent, string Name)
        {
            return Value(Parent, Name) as Dictionary<string, object>;
        }

        static object Value(Dictionary<string, object> Parent, string Name)
        {
            object Result = null;
            if (Parent != null)
            {
                Parent.TryGetValue(Name, out Result);
            }
            return Result;
        }

        void Status(Game_Sel Game, string Text)
        {
            Game_status_Fun?.Invoke(Game, Text);
        }
    }
}
