/*
 * Reads two 32-bit integers from the very start of the snapshot, at offsets 0 and 4.
 */
using System;

namespace pcar2.Nodes
{
    public class VersionNumber
    {
        public readonly int Version;
        public readonly int BuildVersionNumber;

        internal VersionNumber(byte[] _data)
        {
            Version = BitConverter.ToInt32(_data, 0);
            BuildVersionNumber = BitConverter.ToInt32(_data, 4);
        }
    }
}
