/*
 * Decodes the viewed-participant index at 20, the participant count at 24, and then 64 fixed
 * 100-byte records from 28. Record i starts at 28 + 100i, and the last one ends at 6428. Each
 * record holds an active flag, a 64-byte UTF-8 name, three position floats, lap distance, race
 * position, laps completed, current lap and sector.
 */
using System;
using System.Text;

namespace pcar2.Nodes
{
    /// <summary>
    /// Mutable holder for one parsed record; callers can change any of its fields.
    /// </summary>
    public class ParticipantInfoStruct
    {
        public bool mIsActive;

        public string mName = "";
        public float[] mWorldPosition = new float[3];

        public float mCurrentLapDistance;

        public uint mRacePosition;
        public uint mLapsCompleted;
        public uint mCurrentLap;
        public int mCurrentSector;
    }

    public class ParticipantInfo
    {
        public readonly int mViewedParticipantIndex;
        public readonly int mNumParticipants;

        public readonly ParticipantInfoStruct[] mParticipantInfo = new ParticipantInfoStruct[64];

        internal ParticipantInfo(byte[] _data)
        {
            int pos = 20;
            int nullCharacterPos;
            byte[] text = new byte[64];

            mViewedParticipantIndex = BitConverter.ToInt32(_data, pos);
            pos += 4;

            mNumParticipants = BitConverter.ToInt32(_data, pos);
            // Replaces the array from the field initializer, so the entries filled below are the
            // ones kept.
            mParticipantInfo = new ParticipantInfoStruct[64];
            pos += 4;

            // All 64 slots are parsed whatever mNumParticipants says, so callers must use that
            // count or mIsActive to pick live entries.
            for (int i = 0; i < 64; i++)
            {
                mParticipantInfo[i] = new ParticipantInfoStruct();
                // Only the first byte of the 4-byte active slot is read, and nonzero means true.
                mParticipantInfo[i].mIsActive = BitConverter.ToBoolean(_data, pos);
                pos += 4;

                Buffer.BlockCopy(_data, pos, text, 0, 64);
                if (text[0] == 0)
                    mParticipantInfo[i].mName = "";
                else
                    mParticipantInfo[i].mName = Encoding.UTF8.GetString(text, 0, 64).TrimEnd('\0');
                nullCharacterPos = mParticipantInfo[i].mName.IndexOf('\0');
                if (nullCharacterPos != -1)
                    mParticipantInfo[i].mName = mParticipantInfo[i].mName.Substring(0, nullCharacterPos);

                pos += 64;

                // In record i = 1 (start 128), the name is at 132, the position at 196, 200 and
                // 204, lap distance at 208, race position at 212, laps completed at 216, current
                // lap at 220 and sector at 224.
                mParticipantInfo[i].mWorldPosition[0] = BitConverter.ToSingle(_data, pos);
                pos += 4;
                mParticipantInfo[i].mWorldPosition[1] = BitConverter.ToSingle(_data, pos);
                pos += 4;
                mParticipantInfo[i].mWorldPosition[2] = BitConverter.ToSingle(_data, pos);
                pos += 4;

                mParticipantInfo[i].mCurrentLapDistance = BitConverter.ToSingle(_data, pos);
                pos += 4;

                mParticipantInfo[i].mRacePosition = BitConverter.ToUInt32(_data, pos);
                pos += 4;
                mParticipantInfo[i].mLapsCompleted = BitConverter.ToUInt32(_data, pos);
                pos += 4;
                mParticipantInfo[i].mCurrentLap = BitConverter.ToUInt32(_data, pos);
                pos += 4;
                mParticipantInfo[i].mCurrentSector = BitConverter.ToInt32(_data, pos);
                pos += 4;
            }

            nullCharacterPos = BitConverter.ToInt32(_data, pos);
        }
    }
}
