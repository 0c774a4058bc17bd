/*
 * Decodes two 64-byte UTF-8 strings, the car name at 6444 and the class name at 6508. Each uses
 * the same empty, trim and cut-at-NUL steps as the track strings. The block ends at 6572, where
 * EventInformation begins.
 */
using System;
using System.Text;

namespace pcar2.Nodes
{
    public class VehicleInformation
    {
        public readonly string mCarName;
        public readonly string mCarClassName;

        /// <summary>
        /// Scratch buffer kept as a field; both BlockCopy calls overwrite all 64 of its bytes.
        /// </summary>
        private byte[] text;

        internal VehicleInformation(byte[] _data)
        {
            text = new byte[64];
            Buffer.BlockCopy(_data, 6444, text, 0, 64);
            if (text[0] == 0)
                mCarName = "";
            else
                mCarName = Encoding.UTF8.GetString(text, 0, 64).TrimEnd('\0');
            int nullCharacterPos = mCarName.IndexOf('\0');
            if (nullCharacterPos != -1)
                mCarName = mCarName.Substring(0, nullCharacterPos);

            Buffer.BlockCopy(_data, 6508, text, 0, 64);
            if (text[0] == 0)
                mCarClassName = "";
            else
                mCarClassName = Encoding.UTF8.GetString(text, 0, 64).TrimEnd('\0');
            nullCharacterPos = mCarClassName.IndexOf('\0');
            if (nullCharacterPos != -1)
                mCarClassName = mCarClassName.Substring(0, nullCharacterPos);
        }
    }
}
