using System;

namespace PrilaDex.Common.Tools
{
    /// <summary>Small computations shared by the views (sizes kept in settings ...).</summary>
    public static class CommonMath
    {
        /// <summary>
        /// By how many percent the new value differs from the reference value (always positive):
        /// 750 against 765 gives 2. Against a reference of 0 any other value differs by 100 percent.
        /// </summary>
        public static double GetPercentageDifference(double reference, double value)
        {
            if (reference == value)
            {
                return 0;
            }

            if (reference == 0)
            {
                return 100;
            }

            return Math.Abs(value - reference) / Math.Abs(reference) * 100;
        }
    }
}
