/*
 * Reads the crash state and two damage values from three consecutive 4-byte slots at 7280, 7284
 * and 7288 of the snapshot.
 */
using System;

namespace pcar2.Nodes
{
    public enum CrashDamageState
    {
        CRASH_DAMAGE_NONE = 0,
        CRASH_DAMAGE_OFFTRACK = 1,
        CRASH_DAMAGE_LARGE_PROP = 2,
        CRASH_DAMAGE_SPINNING = 3,
        CRASH_DAMAGE_ROLLING = 4,

        /// <summary>
        /// CRASH_MAX equals the count of the five states above it.
        /// </summary>
        CRASH_MAX = 5
    }

    public class CarDamage
    {
        public readonly CrashDamageState mCrashState;

        public readonly float mAeroDamage;
        public readonly float mEngineDamage;

        internal CarDamage(byte[] _data)
        {
            // The cast does not validate, so a raw value outside 0 to 5 still yields an unnamed
            // CrashDamageState.
            mCrashState = (CrashDamageState)BitConverter.ToUInt32(_data, 7280);

            mAeroDamage = BitConverter.ToSingle(_data, 7284);
            mEngineDamage = BitConverter.ToSingle(_data, 7288);
        }
    }
}
