namespace Norrano.ULightingEffects.Drawing
{
    /// <summary>
    /// The HSL colour stepper of LedUsbDongle, under the name this library uses.
    /// </summary>
    public class HSLObject : global::LedUsbDongle.HSLObject
    {
    }
}
