using System;
using System.IO.MemoryMappedFiles;
using System.Threading;
using Microsoft.Win32;
using pcar2;
using pcar2.Nodes;
using Xunit;

namespace Tests.Pcar2
{
    // The test plays the game: the Steam keys (Mono keeps the registry in files) and the shared memory $pcars2$.
    [Collection("pcars2")]
    public class Pcar2Tests : IDisposable
    {
        const string Key = @"Software\valve\steam\apps\378860";
        MemoryMappedFile game;
        MemoryMappedViewAccessor view;
        uint index;

        static void Steam(int running)
        {
            using (var k = Registry.CurrentUser.CreateSubKey(Key))
            {
                k.SetValue("Installed", 1);
                k.SetValue("Running", running);
            }
        }

        void Write(GameState g, SessionState s, RaceState r, float brake)
        {
            view.Write(7320, ++index); // odd while the game writes
            view.Write(8, (uint)g);
            view.Write(12, (uint)s);
            view.Write(16, (uint)r);
            view.Write(6860, brake);
            view.Write(7320, ++index);
        }

        // The brake (and crash) events are followed through the game mode (tests/GameMode).
        [Fact]
        public void FinishedRaceRaisesEvent()
        {
            Steam(1);
            game = MemoryMappedFile.CreateNew("$pcars2$", 20576);
            view = game.CreateViewAccessor();
            Write(GameState.GAME_INGAME_PLAYING, SessionState.SESSION_RACE, RaceState.RACESTATE_RACING, 0);
            var pc = new PCars2GameState(20) { EnableRaisingIntricateEvents = true };
            var finished = new ManualResetEventSlim();
            pc.GameFinished += () => finished.Set();
            Assert.True(pc.Start());
            try
            {
                Write(GameState.GAME_INGAME_INMENU_TIME_TICKING, SessionState.SESSION_RACE, RaceState.RACESTATE_FINISHED, 0);
                Assert.True(finished.Wait(5000));
            }
            finally { pc.Stop(); }
        }

        [Fact]
        public void StartSaysWhyTheGameIsNotReady()
        {
            var pc = new PCars2GameState(20);
            Steam(0);
            Assert.False(pc.Start());
            Assert.Equal(ErrorState.GameNotRunning, pc.GetErrorState());
        }

        public void Dispose()
        {
            view?.Dispose();
            game?.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }
    }
}
