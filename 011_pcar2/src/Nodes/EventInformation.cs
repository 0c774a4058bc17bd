/*
 * Reads a lap count, two fixed 64-byte UTF-8 track strings and a track length laid back to back
 * from 6572: laps at 6572, location at 6576, variation at 6640 and length at 6704. Both strings
 * share one scratch buffer, which each BlockCopy fully overwrites.
 */
using System;
using System.Text;

namespace pcar2.Nodes
{
    public class EventInformation
    {
        public readonly uint mLapsInEvent;
        public readonly string mTrackLocation;
        public readonly string mTrackVariation;
        public readonly float mTrackLength;

        internal EventInformation(byte[] _data)
        {
            int pos = 6572;
            int nullCharacterPos;
            byte[] text = new byte[64];
            
            mLapsInEvent = BitConverter.ToUInt32(_data, pos);
            pos += 4;

            Buffer.BlockCopy(_data, pos, text, 0, 64);
            // A leading zero byte means an empty string. Otherwise all 64 bytes are decoded,
            // trailing NULs are trimmed, and the result is cut at the first remaining NUL, so
            // bytes "Ab", NUL, "xy" followed by zeros give "Ab".
            if (text[0] == 0)
                mTrackLocation = "";
            else
                mTrackLocation = Encoding.UTF8.GetString(text, 0, 64).TrimEnd('\0');
            nullCharacterPos = mTrackLocation.IndexOf('\0');
            if (nullCharacterPos != -1)
                mTrackLocation = mTrackLocation.Substring(0, nullCharacterPos);

            pos += 64;

            Buffer.BlockCopy(_data, pos, text, 0, 64);
            if (text[0] == 0)
                mTrackVariation = "";
            else
                mTrackVariation = Encoding.UTF8.GetString(text, 0, 64).TrimEnd('\0');
            nullCharacterPos = mTrackVariation.IndexOf('\0');
            if (nullCharacterPos != -1)
                mTrackVariation = mTrackVariation.Substring(0, nullCharacterPos);

            pos += 64;

            mTrackLength = BitConverter.ToSingle(_data, pos);
        }
    }
}
