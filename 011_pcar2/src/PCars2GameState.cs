/*
 * Polls a named, read-only shared-memory mapping and turns each consistent copy into a GameStates
 * snapshot. Start checks registry values, opens the 20576-byte view and starts a
 * System.Timers.Timer. Each tick keeps a copy only when the counter at 7320 is even and unchanged
 * across the copy. Assigning CurrentGameState raises NewGameState on change. When
 * EnableRaisingIntricateEvents is set, it also lets ProcessGameState raise edge-triggered
 * GameFinished, GameBraked and GameCrashed events from flags kept between ticks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Timers;
using System.Windows.Threading;
using pcar2.Events;
using pcar2.Nodes;
using Microsoft.Win32;
using Timer = System.Timers.Timer;

namespace pcar2
{
    public class PCars2GameState : IPCars2GameState
    {
        DispatcherTimer dt = new DispatcherTimer();
        /// <summary>
        /// No SynchronizingObject is set, so ticks and every event raise run on a thread-pool
        /// thread; RaiseEvent marshals only for ISynchronizeInvoke subscribers.
        /// </summary>
        Timer timer = new Timer();
        /// <summary>
        /// Every call here passes bShowMsg false, so only the log file is written, and only if its
        /// path exists.
        /// </summary>
        LogFile log = new LogFile("PCars2");

        /// <summary>
        /// Both are created in Start and disposed in Stop; Timer_Elapsed dereferences accessor, so
        /// the timer must not run before Start succeeds.
        /// </summary>
        private MemoryMappedFile mmf;
        private MemoryMappedViewAccessor accessor;

        /// <summary>
        /// OpenExisting only attaches to a mapping of this name that already exists.
        /// </summary>
        private string mmf_name = "$pcars2$";

        /// <summary>
        /// Holds the last failure reason; only failure paths set it, and a later successful Start
        /// leaves it unchanged.
        /// </summary>
        private ErrorState es;

        /// <summary>
        /// Allocated in Start at the view size, and the same array is refilled on every tick.
        /// </summary>
        private byte[] _data;

        private GameStates _currentGameState;

        private uint updateIndex;
        private uint indexChange;

        /// <summary>
        /// brakeState and crashState remember the last edge reported; gameFinished blocks repeat
        /// GameFinished events until it is rearmed.
        /// </summary>
        private bool brakeState;
        private bool crashState;
        private bool gameFinished;

        public event NewGameStateHandler NewGameState;

        public GameStates CurrentGameState
        {
            get { return _currentGameState; }
            // Equal values return early, so NewGameState and ProcessGameState run only when ==
            // reports a change.
            private set
            {
                if (_currentGameState == value) return;
                _currentGameState = value;
                RaiseEvent(NewGameState, _currentGameState);

                if (EnableRaisingIntricateEvents)
                    ProcessGameState(_currentGameState);
            }
        }

        public bool EnableRaisingIntricateEvents { get; set; }

        /// <summary>
        /// reportTime is the poll interval in milliseconds, and System.Timers.Timer rejects zero or
        /// less with ArgumentException. The timer is only configured here, not started.
        /// </summary>
        public PCars2GameState(int reportTime)
        {
            timer.Elapsed += Timer_Elapsed;
            timer.Interval = reportTime;
            timer.AutoReset = true;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (accessor.CanRead)
            {
                // The counter is read before copying; an odd value makes this tick skip, and the
                // next tick tries again.
                uint index = accessor.ReadUInt32(7320);
                if (index % 2 == 1)
                    return;

                Int64 capacity = accessor.Capacity;

                // Unsigned subtraction wraps: previous 10 and current 14 give 4, and previous
                // 4294967295 with current 1 gives 2.
                indexChange = index - updateIndex;
                updateIndex = index;

                // read the whole shared memory
                accessor.ReadArray(0, _data, 0, (int)accessor.Capacity);

                // check if updateindex is still the same
                if (accessor.ReadUInt32(7320) != updateIndex)
                    return;

                // The index was re-read after the copy and had not changed, so the snapshot came
                // from a single write.
                CurrentGameState = new GameStates(_data);
            }
        }

        public ErrorState GetErrorState()
        {
            return es;
        }

        public bool Start()
        {
            // Check game state first
            if (!CheckGameState())
                return false;

            try
            {
                // A missing mapping raises FileNotFoundException, which is reported as
                // FileNotExist; any other exception from these calls reaches the caller.
                mmf = MemoryMappedFile.OpenExisting(mmf_name, MemoryMappedFileRights.Read);
                // The view must reach every offset the parsers read; the highest is the handbrake
                // float, which ends at 7408.
                accessor = mmf.CreateViewAccessor(0, 20576, MemoryMappedFileAccess.Read);
                _data = new byte[20576];
            }
            catch (FileNotFoundException ex)
            {
                log.wrLog(ex.Message.ToString(), false);
                es = ErrorState.FileNotExist;
                return false;
            }

            timer.Start();

            return true;
        }

        public void Stop()
        {
            // Disposal depends on the timer running: after a failed Start nothing was opened, and
            // a second Stop does nothing.
            if (timer.Enabled)
            {
                timer.Stop();
                accessor.Dispose();
                mmf.Dispose();
            }
        }

        /// <summary>
        /// A running timer is stopped and restarted so the new interval counts from now; a stopped
        /// one just stores the interval for the next Start.
        /// </summary>
        public void ResetTimeTick(int msec)
        {
            if (timer.Enabled)
            {
                timer.Stop();
                timer.Interval = msec;
                timer.Start();
            }
            else
                timer.Interval = msec;
        }

        /// <summary>
        /// Uses the same snapshot logic as Timer_Elapsed, but compares the counter inside the
        /// copied bytes instead of re-reading the mapping after the copy.
        /// </summary>
        private void Dt_Tick(object sender, EventArgs e)
        {
            if (accessor.CanRead)
            {
                if (accessor.ReadUInt32(7320) % 2 == 1)
                    return;

                Int64 capacity = accessor.Capacity;

                indexChange = accessor.ReadUInt32(7320) - updateIndex;
                updateIndex = accessor.ReadUInt32(7320);

                // read the whole shared memory
                accessor.ReadArray(0, _data, 0, (int)accessor.Capacity);

                // check if updateindex is still the same
                if (BitConverter.ToUInt32(_data, 7320) != updateIndex)
                    return;

                CurrentGameState = new GameStates(_data);
            }
        }

        /// <summary>
        /// Checks three conditions in order, and each failure sets es and returns false: the
        /// per-user key must open, Installed must be nonzero, and Running must be nonzero.
        /// </summary>
        private bool CheckGameState()
        {
            RegistryKey rk = Registry.CurrentUser;
            String regPath = @"Software\valve\steam\apps\378860";

            try
            {
                rk = rk.OpenSubKey(regPath);
                if (null == rk)
                {
                    es = ErrorState.RegistryOpenKeyFail;
                    return false;
                }

                // GetValue falls back to 0 when Installed is missing; a value that is not a DWORD
                // fails the int cast and lands in the catch.
                if ((int)rk.GetValue("Installed", 0) == 0)
                {
                    es = ErrorState.GameNotInstall;
                    return false;
                }

                // With no default, a missing Running value is null, so the unboxing cast throws
                // and the catch reports RegistryOpenKeyFail.
                if ((int)rk.GetValue("Running") == 0)
                {
                    es = ErrorState.GameNotRunning;
                    return false;
                }
            }
            catch (Exception e)
            {
                log.wrLog("Error :" + e.Message.ToString(), false);
                es = ErrorState.RegistryOpenKeyFail;
                return false;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
            return true;
        }

        /// <summary>
        /// Runs after NewGameState for each changed snapshot. Each event block runs only when it
        /// has subscribers, so its edge flag does not move while nobody listens.
        /// </summary>
        private void ProcessGameState(GameStates cS)
        {
            if (EnableRaisingIntricateEvents == false)
                return;

            // Events
            // GameFinished
            if (GameFinished != null)
            {
                // A finish means a race session, a finished race, and the game in a menu with time
                // ticking; the flag makes GameFinished fire once per finish.
                if (cS.state.mSessionState == SessionState.SESSION_RACE &&
                    cS.state.mRaceState == RaceState.RACESTATE_FINISHED &&
                    cS.state.mGameState == GameState.GAME_INGAME_INMENU_TIME_TICKING)
                {
                    if (gameFinished == false)
                    {
                        RaiseEvent(GameFinished);
                        gameFinished = true;
                    }
                }
                else if ((cS.state.mGameState == GameState.GAME_INGAME_PLAYING)
                        && (cS.state.mSessionState == SessionState.SESSION_RACE)
                        && (cS.state.mRaceState == RaceState.RACESTATE_NOT_STARTED)
                        && (gameFinished == true))
                {
                    gameFinished = false;
                }
            }
            
            // GameBraked
            if (GameBraked != null)
            {
                // Brake edges are tracked while racing in a race session, and in practice sessions
                // whatever the race state.
                if (cS.state.mGameState == GameState.GAME_INGAME_PLAYING &&
                    cS.state.mSessionState == SessionState.SESSION_RACE &&
                    cS.state.mRaceState == RaceState.RACESTATE_RACING)
                {
                    // Both press and release raise GameBraked with the current CarState; mBrake
                    // going 0, 0.3, 0.8, 0 raises at 0.3 and again at the final 0 only. brakeState
                    // keeps its value when the game leaves these states.
                    if (cS.carState.mBrake != 0 && brakeState == false)
                    {
                        RaiseEvent(GameBraked, new GameBrakedEventArgs(cS.carState));
                        brakeState = true;
                    }
                    else if (cS.carState.mBrake == 0 && brakeState == true)
                    {
                        RaiseEvent(GameBraked, new GameBrakedEventArgs(cS.carState));
                        brakeState = false;
                    }
                }
                else if (cS.state.mGameState == GameState.GAME_INGAME_PLAYING &&
                    cS.state.mSessionState == SessionState.SESSION_PRACTICE)
                {
                    if (cS.carState.mBrake != 0 && brakeState == false)
                    {
                        RaiseEvent(GameBraked, new GameBrakedEventArgs(cS.carState));
                        brakeState = true;
                    }
                    else if (cS.carState.mBrake == 0 && brakeState == true)
                    {
                        RaiseEvent(GameBraked, new GameBrakedEventArgs(cS.carState));
                        brakeState = false;
                    }
                }
            }

            // GameCrashed
            if (GameCrashed != null)
            {
                if (cS.state.mGameState == GameState.GAME_INGAME_PLAYING &&
                    cS.state.mSessionState == SessionState.SESSION_RACE &&
                    cS.state.mRaceState == RaceState.RACESTATE_RACING)
                {
                    // Same press/release pattern on crash state: leaving CRASH_DAMAGE_NONE and
                    // returning to it each raise GameCrashed once, and the returns end the method.
                    if (cS.carDamage.mCrashState != CrashDamageState.CRASH_DAMAGE_NONE && crashState == false)
                    {
                        RaiseEvent(GameCrashed, new GameCrashedEventArgs(cS.carDamage));
                        crashState = true;
                        return;
                    }
                    else if (cS.carDamage.mCrashState == CrashDamageState.CRASH_DAMAGE_NONE && crashState == true)
                    {
                        RaiseEvent(GameCrashed, new GameCrashedEventArgs(cS.carDamage));
                        crashState = false;
                        return;
                    }
                }
                else if (cS.state.mGameState == GameState.GAME_INGAME_PLAYING &&
                    cS.state.mSessionState == SessionState.SESSION_PRACTICE)
                {
                    if (cS.carDamage.mCrashState != CrashDamageState.CRASH_DAMAGE_NONE && crashState == false)
                    {
                        RaiseEvent(GameCrashed, new GameCrashedEventArgs(cS.carDamage));
                        crashState = true;
                        return;
                    }
                    else if (cS.carDamage.mCrashState == CrashDamageState.CRASH_DAMAGE_NONE && crashState == true)
                    {
                        RaiseEvent(GameCrashed, new GameCrashedEventArgs(cS.carDamage));
                        crashState = false;
                        return;
                    }
                }
            }
        }

        public event GameFinishedHandler GameFinished;
        public event GameBrakedHandler	GameBraked;
        
        public event GameCrashedHandle GameCrashed;
        
        /// <summary>
        /// Each subscriber is called separately. ISynchronizeInvoke targets get an asynchronous
        /// BeginInvoke on their own thread, and others get a synchronous DynamicInvoke on the
        /// calling thread. An exception from a DynamicInvoke leaves the loop, so later subscribers
        /// of that raise are not called.
        /// </summary>
        private void RaiseEvent(MulticastDelegate handler, object data)
        {
            if (handler == null)
                return;
            foreach (Delegate subscriber in handler.GetInvocationList())
            {
                if (subscriber.Target is ISynchronizeInvoke)
                {
                    (subscriber.Target as ISynchronizeInvoke).BeginInvoke(subscriber, new object[] { data });
                }
                else
                {
                    subscriber.DynamicInvoke(new object[] { data });
                }
            }
        }

        /// <summary>
        /// Parameterless variant that calls GetInvocationList directly, so the handler must be
        /// non-null; ProcessGameState calls it only after checking GameFinished for null.
        /// </summary>
        private void RaiseEvent(MulticastDelegate handler)
        {
            foreach (Delegate subscriber in handler.GetInvocationList())
            {
                if (subscriber.Target is ISynchronizeInvoke)
                {
                    (subscriber.Target as ISynchronizeInvoke).BeginInvoke(subscriber, null);
                }
                else
                {
                    subscriber.DynamicInvoke(null);
                }
            }
        }
    }
}
