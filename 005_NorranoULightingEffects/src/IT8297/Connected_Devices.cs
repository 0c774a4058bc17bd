/*
 * Pairs a device number with its McuOnDevice kind; marked Serializable.
 */
using System;

namespace Norrano.ULightingEffects.IT8297
{
    [Serializable]
    public struct Connected_Devices
    {
        public int devNum;
        public McuOnDevice device;
    }
}
