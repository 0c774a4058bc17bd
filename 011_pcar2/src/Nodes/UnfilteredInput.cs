/*
 * Reads the raw throttle, brake, steering and clutch floats from 6428, 6432, 6436 and 6440, right
 * after the last participant record and before the car name at 6444.
 */
using System;

namespace pcar2.Nodes
{
    public class UnfilteredInput
    {
        public readonly float mUnfilteredThrottle;
        public readonly float mUnfilteredBrake;
        public readonly float mUnfilteredSteering;
        public readonly float mUnfilteredClutch;

        internal UnfilteredInput(byte[] _data)
        {
            int pos = 6428;

            mUnfilteredThrottle = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mUnfilteredBrake = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mUnfilteredSteering = BitConverter.ToSingle(_data, pos);
            pos += 4;
            mUnfilteredClutch = BitConverter.ToSingle(_data, pos);
        }
    }
}
