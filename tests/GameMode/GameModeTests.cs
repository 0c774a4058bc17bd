using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Gamemode;
using pcar2.Nodes;
using Xunit;

namespace Tests.GameMode
{
    // The tests play the games: CS:GO posts its state to the listener; Project CARS 2 writes $pcars2$ (and its Steam keys).
    [Collection("pcars2")]
    public class GameModeTests : IDisposable
    {
        readonly Game_GSI gsi = new Game_GSI();
        readonly BlockingCollection<string> effects = new BlockingCollection<string>();
        readonly Tests.Pcar2.Pcars2Game game = new Tests.Pcar2.Pcars2Game();

        string Next()
        {
            string e;
            Assert.True(effects.TryTake(out e, 5000));
            return e;
        }

        [Fact]
        public void CsgoStatePostsBecomeEffects()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            gsi.CSGO_Uri = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            gsi.CSGO_Fun += (sel, bri, sp, r, g, b) => effects.Add($"{sel} {r},{g},{b}");
            gsi.Game_Select = Game_GSI.Game_Sel.CS_GO;
            gsi.Start_Game_mode();
            using (var web = new WebClient())
            {
                web.UploadString(gsi.CSGO_Uri, "{\"player\":{\"team\":\"CT\",\"state\":{\"health\":100,\"flashed\":0}}}");
                Assert.Equal("0 0,100,255", Next());
                web.UploadString(gsi.CSGO_Uri, "{\"player\":{\"team\":\"CT\",\"state\":{\"health\":20}},\"round\":{\"bomb\":\"planted\"}}");
                Assert.Equal("4 255,0,0", Next());
                web.UploadString(gsi.CSGO_Uri, "{\"player\":{\"team\":\"T\",\"state\":{\"health\":20}}}");
                Assert.Equal("1 255,0,0", Next());
            }
        }

        void Write(float brake, uint crash) => game.Run(GameState.GAME_INGAME_PLAYING, SessionState.SESSION_RACE, RaceState.RACESTATE_RACING, brake, crash);

        [Fact]
        public void ProjectCarsBrakeAndCrashBecomeEffects()
        {
            Tests.Pcar2.Pcars2Game.Steam(1);
            Write(0, 0);
            gsi.PCS_Report_Time = 20;
            gsi.PCS_Fun += (sel, bri, sp, r, g, b, dr, dg, db) => effects.Add($"{sel} {r},{g},{b} {dr},{dg},{db}");
            gsi.Game_Select = Game_GSI.Game_Sel.Project_C;
            gsi.Start_Game_mode();
            Write(0.5f, 0);
            Assert.Equal("0 255,0,0 255,255,255", Next());
            Write(0, 0);
            Assert.Equal("0 255,255,255 255,255,255", Next());
            Write(0, 1);
            Assert.Equal("4 255,128,0 255,255,255", Next());
        }

        public void Dispose()
        {
            gsi.Stop_Game_mode();
            game.Dispose();
        }
    }
}
