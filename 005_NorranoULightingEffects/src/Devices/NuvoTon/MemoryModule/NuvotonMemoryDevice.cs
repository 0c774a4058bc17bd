/*
 * Drives LEDs on memory modules through NuvotonNativeMethods. The constructor calls the native
 * Init, and a zero result marks the device as supported with a block size of 8 colors.
 * SetLedEffect maps the common effect modes to NuvotonLedMode values, inverts the speed and sends
 * either a pinned block of per-LED colors or a single RGB-plus-speed call. DarkOff goes through
 * SetLedEffect with the Off mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.NuvoTon.MemoryModule
{
    /// <summary>
    /// Holds one LED color as three bytes in red, green, blue order; ListToIntPtr writes these in
    /// sequence to native memory.
    /// </summary>
    struct NuvotonLedColor
    {
        internal byte r;
        internal byte g;
        internal byte b;

        // Using functions easy don't play arrays directly.
        public NuvotonLedColor(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
        /// <summary>
        /// Takes only the RGB channels of the Color; the alpha channel is dropped.
        /// </summary>
        public NuvotonLedColor(System.Drawing.Color ledColor)
        {
            this.r = ledColor.R;
            this.g = ledColor.G;
            this.b = ledColor.B;
        }
    }
    /// <summary>
    /// Nuvoton DDR Led control.
    /// </summary>
    public class NuvotonMemoryDevice : IUleDevice
    {
        #region Public Variable
        /// <summary>
        /// Get/Set value of whether mothoerBoard is supported
        /// </summary>
        public bool IsSupported { get; set; }

        /// <summary>
        /// Get/Set value of MemoryModule's vendor
        /// </summary>
        public UleMemDeviceVendor Vendor { get; set; }

        /// <summary>
        /// Get/Set value of Program type.
        /// </summary>
        public UleDeviceTypes Type { get; set; }

        /// <summary>
        /// Get/Set value of MemoryModule's manufacturer
        /// </summary>
        public string Manufacturer { get; set; }
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor of Nuvoton class
        /// </summary>
        public NuvotonMemoryDevice()
        {
            this.IsSupported = false;
            // Support depends only on whether the native Init call reports success.
            this.IsSupported = IsNuvotonLedRamModule();

            if (this.IsSupported)
            {
                this.Vendor = UleMemDeviceVendor.NuvoTon;
                this.Type = UleDeviceTypes.MemoryModule;
                this.Manufacturer = "Nuvoton DDR";
                // Sets the number of color entries built and passed for the block-color call; it
                // is only set when the device is supported.
                this.iNumberofColors = 8;
            }
            else
            {
                this.Vendor = UleMemDeviceVendor.Unknown;
                this.IsSupported = false;
            }
        }
        #endregion

        #region Implement IUleDevice interface
        /// <summary>
        /// Implement IUleDevice interface function.
        /// </summary>
        /// <param name="effectMode">The memory lighting effect mode.</param>
        /// <param name="newColor">New lighting color with ARGB format ( Alpah--Red--Green--Blue ).</param>
        /// <param name="newBrightness">Brightness (0 ~ 100).</param>
        /// <param name="newSpeed">Speed (1 ~ 5).</param>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            UInt32 iStatus = 0;
            NuvotonLedMode iNtnLedMode = NuvotonLedMode.Unspecified;
            Color newLedColor = Color.FromArgb(newColor);
            IntPtr iLedColorPtr = new IntPtr();
            GCHandle hLedColor = new GCHandle();

            // Unsupported devices log the call and return the nonzero status 4317.
            if (!this.IsSupported)
            {
                LogFile.wrLog("NuvotonRamLedObject.SetPattern() - bCanControl is false.", true);
                iStatus = 4317u;
                return iStatus;
            }

            // Unknown effect modes come back as Static from this conversion.
            iNtnLedMode = ConvertToNuvoton_LedMode(effectMode);

            if (iStatus != 0)
            {
                return iStatus;
            }

            // Reverses the speed scale. For example, 1 becomes 4 and 5 becomes 0; the -1 passed by
            // DarkOff becomes 6, which the Off call does not use.
            newSpeed = 5 - newSpeed;

            LogFile.wrLog("NuvotonRamLedObject: " + ((int)iNtnLedMode).ToString() + " : " +
                            newLedColor.R.ToString() + " : " + newLedColor.G.ToString() + " : " + newLedColor.B.ToString() +
                            " : " + newSpeed.ToString(), true);

            // The color block is built only when the mode's numeric value is 0; otherwise the
            // pointer stays zero.
            if ((int)iNtnLedMode == 0)
            {
                int iLedColor = 0;
                List<int> lstLedColor = new List<int>();

                for (int i = 0; i < this.iNumberofColors; i++)
                {
                    iLedColor = 0;
                    // Swaps the red and blue bytes and drops alpha. For example, 0x00112233
                    // becomes 0x332211. The same value fills each of the 8 entries.
                    iLedColor = ((newColor >> 16) & 0xff);
                    iLedColor += (newColor & 0xff00);
                    iLedColor += ((newColor & 0xff) << 16);
                    lstLedColor.Add(iLedColor);
                }
                // The array is pinned until the native call below has read from it.
                hLedColor = GCHandle.Alloc(lstLedColor.ToArray(), GCHandleType.Pinned);
                iLedColorPtr = hLedColor.AddrOfPinnedObject();
            }

            switch (iNtnLedMode)
            {
                case NuvotonLedMode.Off:
                    NuvotonNativeMethods.SetOff();
                    break;
                case NuvotonLedMode.Static:
                    NuvotonNativeMethods.SetEffect_block_offset((int)iNtnLedMode, iLedColorPtr, this.iNumberofColors);
                    break;
                case NuvotonLedMode.Breathing:
                case NuvotonLedMode.Strobe:
                    NuvotonNativeMethods.SetEffect_RGB_SP((int)iNtnLedMode, newLedColor.R, newLedColor.G, newLedColor.B, (int)newSpeed);
                    break;
                case NuvotonLedMode.Cycling:
                    // Cycling, Rainbow, Double_Strobe and unmapped modes pass fixed mode numbers
                    // to the native call rather than the enum's own value.
                    NuvotonNativeMethods.SetEffect_RGB_SP(10, newLedColor.R, newLedColor.G, newLedColor.B, (int)newSpeed);
                    break;
                case NuvotonLedMode.Rainbow:
                    NuvotonNativeMethods.SetEffect_RGB_SP(5, newLedColor.R, newLedColor.G, newLedColor.B, (int)newSpeed);
                    break;
                case NuvotonLedMode.Double_Strobe:
                    NuvotonNativeMethods.SetEffect_RGB_SP(11, newLedColor.R, newLedColor.G, newLedColor.B, (int)newSpeed);
                    break;
                default:
                    NuvotonNativeMethods.SetEffect_RGB_SP(10, newLedColor.R, newLedColor.G, newLedColor.B, (int)newSpeed);
                    break;
            }

            // Releases the pin made above; the handle is only allocated on the block-color path.
            if (hLedColor.IsAllocated)
            {
                hLedColor.Free();
            }

            return iStatus;
        }
        /// <summary>
        /// Re-Initial for Memeory object.
        /// </summary>
        public void Reset()
        {
        }
        /// <summary>
        /// Turn off RGB in dark mode.
        /// </summary>
        /// <returns></returns>
        public uint DarkOff()
        {
            uint iStatus = 0;

            // Unsupported devices log the call and return status 0 here, unlike SetLedEffect,
            // which returns 4317.
            if (!this.IsSupported)
            {
                LogFile.wrLog("CorsairNuvoton.TurnOff() is false.", true);
                return iStatus;
            }

            // Color and brightness are 0, and -1 is passed as the speed; the Off path only calls
            // SetOff.
            iStatus = SetLedEffect(UleLightingEffectModes.Off, 0, 0, -1);

            return iStatus;
        }
        #endregion

        #region Private Utilities
        /// <summary>
        /// (Temporay solution) Find out if memory module is support Nuvoton device
        /// </summary>
        /// <returns>True: support / Falase: not support.</returns>
        private bool IsNuvotonLedRamModule()
        {
            bool isSupportMem = false;

            try
            {
                // A zero return from Init means the module was found; an exception from the native
                // call is logged and treated as unsupported.
                if (NuvotonNativeMethods.Init() == 0)
                {
                    isSupportMem = true;
                }
            }
            catch (Exception e)
            {
                isSupportMem = false;
                LogFile.wrLog("Nuvoton.ChkSpdCondition get exception:" + e.Message, true);
            }

            return isSupportMem;
        }
        private NuvotonLedMode curMode { get; set; }
        private int iNumberofColors { get; set; }

        /// <summary>
        /// Convert UleLightingEffectModes to NuvotonLedMode type.
        /// </summary>
        /// <param name="iPattern">UleLightingEffectModes.</param>
        /// <returns>NuvotonLedMode.</returns>
        private NuvotonLedMode ConvertToNuvoton_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return NuvotonLedMode.Off;
                case UleLightingEffectModes.Still:
                    return NuvotonLedMode.Static;
                case UleLightingEffectModes.Breath:
                    return NuvotonLedMode.Breathing;
                case UleLightingEffectModes.Cycle:
                    return NuvotonLedMode.Cycling;
                case UleLightingEffectModes.Rainbow:
                    return NuvotonLedMode.Rainbow;
                case UleLightingEffectModes.Flash:
                    return NuvotonLedMode.Strobe;
                case UleLightingEffectModes.DFlash:
                    return NuvotonLedMode.Double_Strobe;
                // Any effect without a matching case, such as Off's neighbours in the enum that
                // are not listed, falls back to a static color.
                default:
                    return NuvotonLedMode.Static;
            }
        }

        /// <summary>
        /// Copy list data to memory pointer.
        /// </summary>
        /// <param name="sourceValue">List source.</param>
        /// <param name="destincationValue">Move to destincationValue</param>
        private void ListToIntPtr(List<NuvotonLedColor> sourceValue, IntPtr destincationValue)
        {
            Int32 iCopyMountOfElements = 0;
            Int32 iElementSize = 0;
            Int64 iAddress = 0;

            // A null or empty list, or a zero destination pointer, makes this a no-op.
            if ((sourceValue == null) || (sourceValue.Count == 0))
            {
                return;
            }

            if (destincationValue == IntPtr.Zero)
            {
                return;
            }

            iCopyMountOfElements = sourceValue.Count;
            iElementSize = Marshal.SizeOf(typeof(NuvotonLedColor));
            iAddress = destincationValue.ToInt64();

            for (int i = 0; i < iCopyMountOfElements; i++)
            {
                IntPtr ledColorPtr = new IntPtr(iAddress);
                // Passing false means no old contents at the destination are released before
                // writing.
                Marshal.StructureToPtr(sourceValue[i], ledColorPtr, false);
                iAddress = iAddress + iElementSize;
            }
        }
        #endregion Private Utilities
    }
}
