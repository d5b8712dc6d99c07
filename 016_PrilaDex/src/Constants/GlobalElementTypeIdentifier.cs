/*
 * Exposes a fixed element-type identifier for contractors, set once in the static constructor.
 */
using System;

namespace PrilaDex.Constants
{
    public static class GlobalElementTypeIdentifier
    {
        public static Guid Contractor { get; }

        static GlobalElementTypeIdentifier()
        {
            Contractor = new Guid("{76155E59-DD4E-4554-8A54-0DEFBB964CE4}");
        }
    }
}
