/*
 * Decodes the snapshot bytes from offset 7324 up to 7408 into per-wheel arrays and single engine,
 * wing and handbrake values. Each value is a float read with BitConverter in the machine's byte
 * order.
 */
using System;

namespace pcar2.Nodes
{
    public class AdditionalCarVariables
    {
        public readonly float mEngineSpeed;
        public readonly float mEngineTorque;
        public readonly float mHandBrake;

        /// <summary>
        /// readonly fixes only the array references; callers can still overwrite the elements.
        /// </summary>
        public readonly float[] mWheelLocalPositionY = new float[4];
        public readonly float[] mSuspensionTravel = new float[4];
        public readonly float[] mSuspensionVelocity = new float[4];
        public readonly float[] mAirPressure = new float[4];

        public readonly float[] mWings = new float[2];

        internal AdditionalCarVariables(byte[] _data)
        {
            int pos = 7324;
            // Four blocks of four floats sit side by side. For wheel i = 2, position Y is at 7332,
            // travel at 7348, velocity at 7364 and air pressure at 7380. The last block ends at
            // 7388, where mEngineSpeed starts.
            for (int i = 0; i < 4; i++)
            {
                mWheelLocalPositionY[i] = BitConverter.ToSingle(_data, pos + (i * 4));
                mSuspensionTravel[i] = BitConverter.ToSingle(_data, pos + 16 + (i * 4));
                mSuspensionVelocity[i] = BitConverter.ToSingle(_data, pos + 32 + (i * 4));
                mAirPressure[i] = BitConverter.ToSingle(_data, pos + 48 + (i * 4));
            }

            mEngineSpeed = BitConverter.ToSingle(_data, 7388);
            mEngineTorque = BitConverter.ToSingle(_data, 7392);

            mWings[0] = BitConverter.ToSingle(_data, 7396);
            mWings[1] = BitConverter.ToSingle(_data, 7400);

            mHandBrake = BitConverter.ToSingle(_data, 7404);
        }
    }
}
