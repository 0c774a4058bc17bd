using System;
using System.Collections.Generic;
using System.Drawing;
using Norrano.ULightingEffects.Metadata.SPD;

namespace Norrano.ULightingEffects.Devices.ENE.MemoryModule
{
    /// <summary>
    /// ENE memory lighting for DDR4 and DDR5 (both go through the same ENE library as
    /// EneMemoryDeviceV5), plus colours chosen per module.
    /// </summary>
    public class EneMemoryDevice : EneMemoryDeviceV5
    {
        private UleLightingEffectModes lastMode = UleLightingEffectModes.Unknown;
        private int lastColor = -1, lastBrightness = -1, lastSpeed = -1;

        public EneMemoryDevice() : base(null)
        {
        }

        public EneMemoryDevice(MemorySPDDumpFile spdDumpInfos, bool isDdr5) : base(spdDumpInfos)
        {
        }

        /// <summary>
        /// Sets one module's effect; the library takes one colour per call, so the module's first
        /// colour is sent.
        /// </summary>
        public uint SetSingleLedEffect(UleLightingEffectModes effectMode, int dimmIdx, List<Color> colors, int newBrightness, int newSpeed)
        {
            lastMode = effectMode;
            lastColor = (colors != null && colors.Count > 0) ? colors[0].ToArgb() : -1;
            lastBrightness = newBrightness;
            lastSpeed = newSpeed;
            return SetLedEffect(effectMode, lastColor, newBrightness, newSpeed);
        }

        /// <summary>
        /// Restarts the last effect on every module at once.
        /// </summary>
        public uint SetSynchronize()
        {
            if (lastMode == UleLightingEffectModes.Unknown)
                return 0;
            return SetLedEffect(lastMode, lastColor, lastBrightness, lastSpeed);
        }
    }
}
