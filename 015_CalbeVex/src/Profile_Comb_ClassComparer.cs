/*
 * Sorts profiles by the absolute value of Profile_Index in ascending order, so names without the
 * "Profile " prefix (999) come after numbered ones.
 */
using System;
using System.Collections.Generic;

namespace CalbeVex
{
    class Profile_Comb_ClassComparer : IComparer<Profile_Comb_Class>
    {
        public int Compare(Profile_Comb_Class x, Profile_Comb_Class y)
        {
            var T1 = Math.Abs(x.Profile_Index);
            var T2 = Math.Abs(y.Profile_Index);
            return T1 - T2;
        }
    }
}
