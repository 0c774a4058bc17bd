/*
 * Reads game, session and race state as unsigned integers at 8, 12 and 16 of the snapshot;
 * ProcessGameState bases every event decision on these three.
 */
using System;

namespace pcar2.Nodes
{
    public class State
    {
        public readonly GameState mGameState;
        public readonly SessionState mSessionState;
        public readonly RaceState mRaceState;

        internal State(byte[] _data)
        {
            mGameState = (GameState)BitConverter.ToUInt32(_data, 8);
            mSessionState = (SessionState)BitConverter.ToUInt32(_data, 12);
            mRaceState = (RaceState)BitConverter.ToUInt32(_data, 16);
        }
    }
}
