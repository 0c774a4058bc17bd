/*
 * Holds one LED's Id and integer Color, with value equality on both fields, a copy through Clone
 * and a short text form.
 */
namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    using System;

    /// <summary>
    /// Represents a led that underlie a corsair USB-Device.
    /// </summary>
    public class CorsairV4Led : IEquatable<CorsairV4Led>
        , ICloneable
    {
        #region Constructors

        #region initialization
        public CorsairV4Led()
        {
            this.Id = 0;
        }
        #endregion initialization
        #endregion

        #region Properties & Fields

        public uint Id { get; set; }

        public int Color { get; set; }

        #endregion

        /// <summary>
        /// Two LEDs are equal only when both Id and Color match; a null argument gives false.
        /// </summary>
        public bool Equals(CorsairV4Led other)
        {
            bool dwResult = false;
            if (other == null)
            {
                return dwResult;
            }

            if (this.Id != other.Id)
            {
                return dwResult;
            }

            if (this.Color != other.Color)
            {
                return dwResult;
            }

            dwResult = true;

            return dwResult;
        }

        #region ICloneable

        /// <summary>
        /// Creates a copy of this LED.
        /// </summary>
        /// <returns>New CorsairV4Led with the same values.</returns>
        public virtual object Clone()
        {
            return new CorsairV4Led
            {
                Id = this.Id,
                Color = this.Color,
            };
        }
        #endregion ICloneable

        /// <summary>
        /// Prints Id and Color as decimal numbers separated by a space, for example "3 255".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1}", this.Id, this.Color);
        }
    }
}
