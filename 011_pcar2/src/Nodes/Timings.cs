/*
 * Decodes 23 consecutive 4-byte slots from 6708: a sector count, a lap-invalid flag, nine
 * lap-level times, then twelve sector times. The sector times are grouped as current, fastest,
 * personal fastest and world fastest, with three sectors each. Every read advances pos by 4, so
 * the order of the statements is the layout; inserting, removing or reordering one shifts every
 * later field.
 */
using System;

namespace pcar2.Nodes
{
    public class Timings {
        
        public readonly int mNumSectors;
        public readonly bool mLapInvalidated;
        public readonly float mBestLapTime;
        public readonly float mLastLapTime;
        public readonly float mCurrentTime;
        public readonly float mSplitTimeAhead;
        public readonly float mSplitTimeBehind;
        public readonly float mSplitTime;
        public readonly float mEventTimeRemaining;
        public readonly float mPersonalFastestLapTime;
        public readonly float mWorldFastestLapTime;

        public readonly float mCurrentSector1Time;
        public readonly float mCurrentSector2Time;
        public readonly float mCurrentSector3Time;
        public readonly float mFastestSector1Time;
        public readonly float mFastestSector2Time;
        public readonly float mFastestSector3Time;
        public readonly float mPersonalFastestSector1Time;
        public readonly float mPersonalFastestSector2Time;
        public readonly float mPersonalFastestSector3Time;
        public readonly float mWorldFastestSector1Time;
        public readonly float mWorldFastestSector2Time;
        public readonly float mWorldFastestSector3Time;
        
        internal Timings(byte[] _data)
        {
            // The block ends at 6800 (6708 + 23 × 4), exactly where Flags begins, so the two
            // layouts must stay in step.
            int pos = 6708;

            mNumSectors = BitConverter.ToInt32(_data, pos);
            pos += 4;
            // ToBoolean reads just the first byte of this slot, while pos still moves by 4 so the
            // next float stays aligned.
            mLapInvalidated = BitConverter.ToBoolean(_data, pos);
            pos += 4;
            mBestLapTime = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mLastLapTime = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mCurrentTime = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mSplitTimeAhead = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mSplitTimeBehind = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mSplitTime = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mEventTimeRemaining = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mPersonalFastestLapTime = BitConverter.ToSingle(_data, pos);
            pos += 4;
            // mWorldFastestLapTime sits at 6748 (slot 10), and the sector times follow from 6752.
            mWorldFastestLapTime = BitConverter.ToSingle(_data, pos);
            pos += 4;

            // Sector k of group g, both counted from 0, is at 6752 + 12g + 4k. For example,
            // mPersonalFastestSector2Time (g = 2, k = 1) is at 6780.
            mCurrentSector1Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mCurrentSector2Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mCurrentSector3Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mFastestSector1Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mFastestSector2Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mFastestSector3Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mPersonalFastestSector1Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mPersonalFastestSector2Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mPersonalFastestSector3Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mWorldFastestSector1Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mWorldFastestSector2Time = BitConverter.ToSingle(_data, pos);
            pos += 4;
            // The last read leaves pos unadvanced, and this value occupies 6796 to 6799.
            mWorldFastestSector3Time = BitConverter.ToSingle(_data, pos);
        }
    }
}
