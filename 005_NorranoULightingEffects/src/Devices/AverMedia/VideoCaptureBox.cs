/*
 * Controls the lighting of a video capture box through native ENE calls. Construction writes a
 * threading model value under a COM class key and then asks the native layer whether the box
 * exists; a result of -1 or an exception leaves it unsupported. SetLedEffect unpacks the color,
 * turns the speed index into a signed step, maps the effect to an ENE mode and issues the matching
 * native call, twice for Off. DarkOff clears the LEDs with one call, and nothing is cached between
 * calls.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace Norrano.ULightingEffects.Devices.AverMedia
{
    public class VideoCaptureBox : IUleDevice
    {
        public VideoCaptureBox()
        {
            // The unsupported default stays in place unless the probe below returns something
            // other than -1.
            IsSupported = false;
            sp_level = 6;

            try
            {
                // Because this call sits inside the try, a registry failure, for example from
                // missing write rights, ends construction with IsSupported false.
                SetCOMRegister();    // temp solution.

                int index = EneNativeMethods.CheckVideoCaptureBoxExist(0);
                if (index != -1)
                {
                    IsSupported = true;
                    Vendor = UleMemDeviceVendor.ENE;
                    // AvDeviceType is set only when the probe returns 1. Other non -1 results keep
                    // the enum default while still counting as supported.
                    if (index == 1)
                    {
                        AvDeviceType = UleAverMediaDevice.Video_Capture_Box;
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
        /// Returns 4317 at once when unsupported and otherwise 0, whatever the native calls do.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint ret = 0;
            // Unpacks the packed int as 0xAARRGGBB; for example, 0x000080FF gives R 0, G 128 and B
            // 255, and alpha is ignored.
            Color ledBaseColor = Color.FromArgb(newColor);
            EneLedMode eLedMode = EneLedMode.Unspecified;
            int eSpeed = 0;

            if (!IsSupported)
            {
                ret = 4317;
                return ret;
            }

            // With -1, eSpeed stays 0. Speed indices 0 through 5 become 2, 1, 0, 0, -1 and -2, and
            // any other value becomes 0.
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
                // Off writes mode 0 and then mode 1 with black and zero speed, but passes the
                // caller's brightness through.
                case EneLedMode.OFF:
                    EneNativeMethods.VideoCaptureBoxSetMode(0, 0, 0, 0, 0, newBrightness);
                    EneNativeMethods.VideoCaptureBoxSetMode(1, 0, 0, 0, 0, newBrightness);
                    break;
                case EneLedMode.Still:
                case EneLedMode.Breath:
                case EneLedMode.Flash:
                case EneLedMode.DoubleFlash:
                case EneLedMode.Auto:
                    // The ENE mode's enum value is used directly as the native mode number.
                    EneNativeMethods.VideoCaptureBoxSetMode((int)eLedMode, ledBaseColor.R, ledBaseColor.G, ledBaseColor.B, eSpeed, newBrightness);
                    break;
                // Every mode ConvertToEne_LedMode can return except Wave is listed above, so only
                // Wave reaches this branch and is sent as mode 5.
                default:
                    EneNativeMethods.VideoCaptureBoxSetMode(5, ledBaseColor.R, ledBaseColor.G, ledBaseColor.B, eSpeed, newBrightness);
                    break;
            }

            return ret;
        }

        public void Reset()
        {

        }

        /// <summary>
        /// A single mode 0 call with zero color, speed and brightness; the result is always 0.
        /// </summary>
        public uint DarkOff()
        {
            int ret = 0;
            EneNativeMethods.VideoCaptureBoxSetMode(0, 0, 0, 0, 0, 0);
            return (uint)ret;
        }

        private int sp_level { get; set; }

        /// <summary>
        /// Grants itself full control on the key and writes ThreadingModel as Both, flushing before
        /// close. A missing key is skipped.
        /// </summary>
        private void SetCOMRegister()
        {
            RegistryKey keySubSK = null;

            keySubSK = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{08AB2783-9741-4F2E-88A0-7250094B84F0}\InprocServer32", RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (null != keySubSK)
            {
                keySubSK.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                keySubSK.Flush();
                keySubSK.Close();
                keySubSK = null;
            }
        }

        /// <summary>
        /// Unknown effect modes fall back to Still; Rainbow maps to Wave and Cycle maps to Auto.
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
