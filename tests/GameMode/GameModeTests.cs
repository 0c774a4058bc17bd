using System;
using System.Collections.Concurrent;
using System.IO.MemoryMappedFiles;
using System.Net;
using System.Net.Sockets;
using Gamemode;
using Microsoft.Win32;
using pcar2.Nodes;
using Xunit;

namespace Tests.GameMode
{
    // The tests play the games: CS:GO posts its state to the listener; Project CARS 2 writes $pcars2$ (and its Steam keys).
    [Collection("pcars2")]
    public class GameModeTests : IDisposable
    {
        const string Key = @"Software\valve\steam\apps\378860";
        readonly Game_GSI gsi = new Game_GSI();
        readonly BlockingCollection<string> effects = new BlockingCollection<string>();
        MemoryMappedFile game;
        MemoryMappedViewAccessor view;
        uint index;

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

        void Write(float brake, uint crash)
        {
            view.Write(7320, ++index);
            view.Write(8, (uint)GameState.GAME_INGAME_PLAYING);
            view.Write(12, (uint)SessionState.SESSION_RACE);
            view.Write(16, (uint)RaceState.RACESTATE_RACING);
            view.Write(6860, brake);
            view.Write(7280, crash);
            view.Write(7320, ++index);
        }

        [Fact]
        public void ProjectCarsBrakeAndCrashBecomeEffects()
        {
            using (var k = Registry.CurrentUser.CreateSubKey(Key))
            {
                k.SetValue("Installed", 1);
                k.SetValue("Running", 1);
            }
            game = MemoryMappedFile.CreateNew("$pcars2$", 20576);
            view = game.CreateViewAccessor();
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
            view?.Dispose();
            game?.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }
    }
}
