/*
 * Reads pit mode and pit schedule as two 32-bit integers at 6808 and 6812, cast to enums without
 * validation.
 */
using System;

namespace pcar2.Nodes
{
    public class PitInfo
    {
        public readonly PitMode mPitMode;
        public readonly PitStopSchedule mPitSchedule;

        internal PitInfo(byte[] _data)
        {
            int pos = 6808;
            
            mPitMode = (PitMode)BitConverter.ToInt32(_data, pos);
            mPitSchedule = (PitStopSchedule)BitConverter.ToInt32(_data, pos + 4);
        }
    }
}
