/*
 * Drives the LEDs of an add-on card through native ENE calls. The constructor first sets the
 * threading model of a COM registration in the registry and then probes for the card: any result
 * other than -1 marks it supported, and any exception marks it unsupported. SetLedEffect turns a
 * packed color, a speed index and an effect mode into one native mode call, or two calls for Off.
 * DarkOff sends a single all-zero call. No thread or cached state is kept between calls.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace Norrano.ULightingEffects.Devices.AverMedia
{
    public class AddonCard : IUleDevice
    {
        public AddonCard()
        {
            // Starts unsupported, so a failed probe and an exception both leave SetLedEffect
            // refusing to touch the hardware.
            IsSupported = false;
            sp_level = 6;

            try
            {
                // Runs inside the try, so a registry error, such as lacking write rights to the
                // machine hive, is caught below and the card is reported as unsupported.
                SetCOMRegister();    // temp solution.

                int index = EneNativeMethods.CheckAddonCardExist(0);
                if (index != -1)
                {
                    IsSupported = true;
                    Vendor = UleMemDeviceVendor.ENE;
                    // Only an index of 1 sets AvDeviceType. Any other index that is not -1 still
                    // marks the card supported but leaves AvDeviceType at the enum's default.
                    if (index == 1)
                    {
                        AvDeviceType = UleAverMediaDevice.Addon_Card;
                    }

                    Type = UleDeviceTypes.AverMedia;
                }
                else
                {
                    IsSupported = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                IsSupported = false;
            }
        }

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }
        public UleAverMediaDevice AvDeviceType { get; set; }

        /// <summary>
        /// Returns 4317 without touching hardware when unsupported, and 0 otherwise. The results of
        /// the native calls are not checked.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint ret = 0;
            // Color.FromArgb(int) unpacks 0xAARRGGBB, so 0x00FF8000 gives R 255, G 128 and B 0.
            // The alpha byte is never sent.
            Color ledBaseColor = Color.FromArgb(newColor);
            EneLedMode eLedMode = EneLedMode.Unspecified;
            int eSpeed = 0;

            if (!IsSupported)
            {
                ret = 4317;
                return ret;
            }

            // A speed of -1 leaves eSpeed at 0. Indices 0 to 5 map to 2, 1, 0, 0, -1 and -2, so
            // index 0 sends the largest value, and any other index also sends 0.
            if (newSpeed != -1)
            {
                switch (newSpeed)
                {
                    case 0: { eSpeed = 2; } break;
                    case 1: { eSpeed = 1; } break;
                    case 2: { eSpeed = 0; } break;
                    case 3: { eSpeed = 0; } break;
                    case 4: { eSpeed = -1; } break;
                    case 5: { eSpeed = -2; } break;
                    default: { eSpeed = 0; } break;
                }
            }

            eLedMode = ConvertToEne_LedMode(effectMode);
            switch (eLedMode)
            {
                // Off sends mode 0 and then mode 1, both with zero color and zero speed, but keeps
                // the caller's brightness.
                case EneLedMode.OFF:
                    EneNativeMethods.AddonCardSetMode(0, 0, 0, 0, 0, newBrightness);
                    EneNativeMethods.AddonCardSetMode(1, 0, 0, 0, 0, newBrightness);
                    break;
                case EneLedMode.Still:
                case EneLedMode.Breath:
                case EneLedMode.Flash:
                case EneLedMode.DoubleFlash:
                case EneLedMode.Auto:
                    // The enum's numeric value is sent as the mode number.
                    EneNativeMethods.AddonCardSetMode((int)eLedMode, ledBaseColor.R, ledBaseColor.G, ledBaseColor.B, eSpeed, newBrightness);
                    break;
                // ConvertToEne_LedMode returns only the seven modes handled here, so this branch
                // is reached only for Wave, which goes out as mode 5.
                default:
                    EneNativeMethods.AddonCardSetMode(5, ledBaseColor.R, ledBaseColor.G, ledBaseColor.B, eSpeed, newBrightness);
                    break;
            }

            return ret;
        }

        public void Reset()
        {

        }

        /// <summary>
        /// Sends mode 0 with zero color, speed and brightness, and always returns 0.
        /// </summary>
        public uint DarkOff()
        {
            int ret = 0;
            EneNativeMethods.AddonCardSetMode(0, 0, 0, 0, 0, 0);
            return (uint)ret;
        }

        private int sp_level { get; set; }

        /// <summary>
        /// Opens the key with full control and sets ThreadingModel to Both. If the key does not
        /// exist, nothing is written.
        /// </summary>
        private void SetCOMRegister()
        {
            RegistryKey keySubSK = null;

            keySubSK = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{2FDB11F0-F1B9-47FE-A96F-1620D200F834}\InprocServer32", RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (null != keySubSK)
            {
                keySubSK.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                keySubSK.Flush();
                keySubSK.Close();
                keySubSK = null;
            }
        }

        /// <summary>
        /// Maps the shared effect names onto ENE modes: Rainbow becomes Wave, Cycle becomes Auto,
        /// and any unlisted mode becomes Still.
        /// </summary>
        private EneLedMode ConvertToEne_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return EneLedMode.OFF;
                case UleLightingEffectModes.Still:
                    return EneLedMode.Still;
                case UleLightingEffectModes.Breath:
                    return EneLedMode.Breath;
                case UleLightingEffectModes.Flash:
                    return EneLedMode.Flash;
                case UleLightingEffectModes.DFlash:
                    return EneLedMode.DoubleFlash;
                case UleLightingEffectModes.Cycle:
                    return EneLedMode.Auto;
                case UleLightingEffectModes.Rainbow:
                    return EneLedMode.Wave;
                default:
                    return EneLedMode.Still;
            }
        }
    }
}
