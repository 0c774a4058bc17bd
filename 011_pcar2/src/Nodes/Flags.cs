/*
 * Reads the highest flag colour and its reason as two 32-bit integers at 6800 and 6804, cast to
 * enums without validation.
 */
using System;

namespace pcar2.Nodes
{
    public class Flags
    {
        public readonly FlagColours mHighestFlagColour;
        public readonly FlagReason mHighestFlagReason;

        internal Flags(byte[] _data)
        {
            int pos = 6800;
            
            mHighestFlagColour = (FlagColours)BitConverter.ToInt32(_data, pos);
            mHighestFlagReason = (FlagReason)BitConverter.ToInt32(_data, pos + 4);
        }
    }
}
