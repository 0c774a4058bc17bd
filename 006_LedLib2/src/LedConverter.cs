using System.Collections.Generic;
using Norrano.ULightingEffects.Devices;

namespace LedLib2
{
    static class LedConverter
    {
        /// <summary>
        /// Clears the destination and refills it in source order; a null destination is left
        /// untouched.
        /// </summary>
        public static void To(List<RamModuleInfo> sourceInfo, ref List<UleRamModuleInformation> destinationInfo)
        {
            if (destinationInfo == null)
            {
                return;
            }

            if (destinationInfo.Count > 0)
            {
                destinationInfo.Clear();
            }

            // A null source throws here, after the destination was already cleared.
            if (sourceInfo.Count == 0)
            {
                return;
            }

            // Note: Add the same info to ledlib's inforamtion structure
            for (int i = 0; i < sourceInfo.Count; ++i)
            {
                destinationInfo.Add(new UleRamModuleInformation(sourceInfo[i].mManufacture, sourceInfo[i].mPartNumber));
            }
        }

        /// <summary>
        /// The same MCU under 005's name; one 005 has no name for is Mcu_Unknown.
        /// </summary>
        public static UleMcuTypes To(McuOnMB mcu)
        {
            UleMcuTypes ule;
            return System.Enum.TryParse(mcu.ToString(), out ule) ? ule : UleMcuTypes.Mcu_Unknown;
        }

        /// <summary>
        /// The same board family under 005's name; one 005 has no name for is Unknown.
        /// </summary>
        public static UleMBIdentifyNumber To(MBIdentify mb)
        {
            UleMBIdentifyNumber ule;
            return System.Enum.TryParse(mb.ToString(), out ule) ? ule : UleMBIdentifyNumber.Unknown;
        }
    }
}
