/*
 * Sets, clears and tests single bits in int and uint values, finds the lowest set bit, and renders
 * an int as a 32-character binary string; every method is pure and keeps no state.
 */
namespace LedLib2.H2Ram
{
    public static class BitWiseHelper
    {
        /// <summary>
        /// C# shift rules use only the low five bits of the shift count, so position 33 acts as
        /// position 1.
        /// </summary>
        public static int ZeroBit(int value, int position)
        {
            return value & ~(1 << position);
        }
        public static int BitSet(int value, int position)
        {
            return value | (1 << position);
        }

        public static bool IsBitSet(int value, int pos)
        {
            return (value & (1 << pos)) != 0;
        }
        /// <summary>
        /// Scans from bit 0 upward, so it returns the lowest set bit: 12 (binary 1100) gives 2, and
        /// zero gives -1.
        /// </summary>
        public static int IndexOfBitSet(int value)
        {
            int index = -1;
            for (int i = 0; i < 32; i++)
            {
                if (IsBitSet(value, i))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Fills the array from its end, so bit 0 lands in the last character: 5 yields 29 zeros
        /// then "101", and a negative value starts with '1'.
        /// </summary>
        public static string GetIntBinaryString(int n)
        {
            char[] b = new char[32];
            int pos = 31;
            int i = 0;

            while (i < 32)
            {
                if ((n & (1 << i)) != 0)
                {
                    b[pos] = '1';
                }
                else
                {
                    b[pos] = '0';
                }
                pos--;
                i++;
            }
            return new string(b);
        }
        public static uint ZeroBit(uint value, int position)
        {
            uint mask = (uint)(1 << position);
            return value & ~mask;
        }
        public static uint BitSet(uint value, int position)
        {
            uint mask = (uint)1 << position;
            return value | mask;
        }
        public static bool IsBitSet(uint value, int pos)
        {
            return (value & (1 << pos)) != 0;
        }
        public static int IndexOfBitSet(uint value)
        {
            int index = -1;
            for (int i = 0; i < 32; i++)
            {
                if (IsBitSet(value, i))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }


    }
}
