/*
 * Decodes 23 consecutive 4-byte slots starting at 6816 into the car's flags and its temperature,
 * pressure, fuel, speed, pedal, gear, odometer, collision and boost values. Slot k sits at 6816 +
 * 4k, so mBoostAmount (k = 22) is at 6904 and the block ends at 6908. PCars2GameState compares
 * mBrake with zero to detect brake presses and releases.
 */
using System;

namespace pcar2.Nodes
{
    /// <summary>
    /// These are bit values meant to be combined, and without a Flags attribute they are tested
    /// with &amp;. For example, a raw 18 is CAR_ENGINE_ACTIVE (2) plus CAR_ABS (16).
    /// </summary>
    public enum CarFlags
    {
        CAR_HEADLIGHT = (1 << 0),
        CAR_ENGINE_ACTIVE = (1 << 1),
        CAR_ENGINE_WARNING = (1 << 2),
        CAR_SPEED_LIMITER = (1 << 3),
        CAR_ABS = (1 << 4),
        CAR_HANDBRAKE = (1 << 5),
    }

    public class CarState
    {
        public readonly CarFlags mCarFlags;
        public readonly float mOilTempCelsius;
        public readonly float mOilPressureKPa;
        public readonly float mWaterTempCelsius;
        public readonly float mWaterPressureKPa;
        public readonly float mFuelPressureKPa;
        public readonly float mFuelLevel;
        public readonly float mFuelCapacity;
        public readonly float mSpeed;

        public readonly float mRpm;
        public readonly float mMaxRPM;

        public readonly float mBrake;
        public readonly float mThrottle;
        public readonly float mClutch;
        public readonly float mSteering;

        public readonly int mGear;
        public readonly int mNumGears;
        public readonly float mOdometerKM;
        public readonly bool mAntiLockActive;
        public readonly int mLastOpponentCollisionIndex;
        public readonly float mLastOpponentCollisionMagnitude;
        public readonly bool mBoostActive;
        public readonly float mBoostAmount;

        internal CarState(byte[] _data)
        {
            mCarFlags = (CarFlags)BitConverter.ToUInt32(_data, 6816);
            mOilTempCelsius = BitConverter.ToSingle(_data, 6820);
            mOilPressureKPa = BitConverter.ToSingle(_data, 6824);
            mWaterTempCelsius = BitConverter.ToSingle(_data, 6828);
            mWaterPressureKPa = BitConverter.ToSingle(_data, 6832);
            mFuelPressureKPa = BitConverter.ToSingle(_data, 6836);
            mFuelLevel = BitConverter.ToSingle(_data, 6840);
            mFuelCapacity = BitConverter.ToSingle(_data, 6844);
            mSpeed = BitConverter.ToSingle(_data, 6848);

            mRpm = BitConverter.ToSingle(_data, 6852);
            mMaxRPM = BitConverter.ToSingle(_data, 6856);

            // This is the value ProcessGameState tests: exactly 0 counts as released, anything
            // else as pressed.
            mBrake = BitConverter.ToSingle(_data, 6860);
            mThrottle = BitConverter.ToSingle(_data, 6864);
            mClutch = BitConverter.ToSingle(_data, 6868);
            mSteering = BitConverter.ToSingle(_data, 6872);

            mGear = BitConverter.ToInt32(_data, 6876);
            mNumGears = BitConverter.ToInt32(_data, 6880);
            mOdometerKM = BitConverter.ToSingle(_data, 6884);
            // ToBoolean looks only at the first byte of the 4-byte slot, and any nonzero byte
            // gives true; mBoostActive at 6900 is read the same way.
            mAntiLockActive = BitConverter.ToBoolean(_data, 6888);
            mLastOpponentCollisionIndex = BitConverter.ToInt32(_data, 6892);
            mLastOpponentCollisionMagnitude = BitConverter.ToSingle(_data, 6896);
            mBoostActive = BitConverter.ToBoolean(_data, 6900);
            mBoostAmount = BitConverter.ToSingle(_data, 6904);
        }
    }
}
