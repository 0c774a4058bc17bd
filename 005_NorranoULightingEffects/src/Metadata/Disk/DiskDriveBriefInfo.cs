/*
 * Describes one supported-drive entry (model text, media type and MCU vendor) that is read from a
 * lookup list and matched against drives reported by the system. The class also supplies a
 * substring lookup over such lists, a field-by-field copy and a field-by-field equality check.
 */
using System;
using System.Collections.Generic;

namespace Norrano.ULightingEffects.Metadata.Disk
{
    public class DiskDriveBriefInfo : IEquatable<DiskDriveBriefInfo>,
                                    ICloneable
    {
        #region Constructor/Destructor
        public DiskDriveBriefInfo()
        {
            Model = string.Empty;
            MediaType = DiskDriveTypes.None;
            MCUVendor = McuVendors.Unknown;
        }
        #endregion

        #region Method

        /// <summary>
        /// Returns the index of the first entry whose Model appears anywhere inside targetModel,
        /// ignoring case, or -1 if none does. For example, targetModel "PLEXTOR PX-512M10PY NVMe"
        /// matches an entry with Model "PLEXTOR PX-512M10PY". An entry with an empty Model matches
        /// any target, because IndexOf of an empty string returns 0.
        /// </summary>
        public static int IndexOf(string targetModel, List<DiskDriveBriefInfo> targetDiskInfos)
        {
            int index = -1;

            for (int i = 0; i < targetDiskInfos.Count; i++)
            {
                if (targetModel.IndexOf(targetDiskInfos[i].Model, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        #endregion

        #region Properties
        public string Model
        {
            get;
            set;
        }

        public DiskDriveTypes MediaType
        {
            get;
            set;
        }

        public McuVendors MCUVendor
        {
            get;
            set;
        }
        #endregion

        #region ICloneable Member
        public virtual object Clone()
        {
            return new DiskDriveBriefInfo 
            {
                Model = this.Model,
                MediaType = this.MediaType,
                MCUVendor = this.MCUVendor
            };
        }
        #endregion

        #region ICloneable<DiskDriveInfo> Members

        /// <summary>
        /// Two entries are equal only when media type, vendor and model all match, with the model
        /// compared case-insensitively. other must not be null.
        /// </summary>
        public bool Equals(DiskDriveBriefInfo other)
        {
            bool pResult = false;

            if (this.MediaType != other.MediaType)
                return pResult;

            if (this.MCUVendor != other.MCUVendor)
                return pResult;

            if (string.Compare(this.Model, other.Model, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                return pResult;

            pResult = true;

            return pResult;
        }

        #endregion
    }
}
