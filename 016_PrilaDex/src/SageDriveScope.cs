using System;

namespace PrilaDex
{
    /// <summary>
    /// Scope required for opening contractor without Sage Drive id in params
    /// </summary>
    public class SageDriveScope : IDisposable
    {
        /// <summary>
        /// ThreadStatic, so each thread sees its own contractor id and flag; a scope opened on one
        /// thread is invisible to others.
        /// </summary>
        [ThreadStatic]
        static Guid guid;

        [ThreadStatic]
        static bool fromSD;

        public static Guid Guid
        {
            get
            {
                return guid;
            }
            private set
            {
                guid = value;
            }
        }

        /// <summary>
        /// Info whether the contractor is opened from Sage Drive (true) or not (false)
        /// </summary>
        public static bool FromSd
        {
            get
            {
                return fromSD;
            }
            private set
            {
                fromSD = value;
            }
        }

        /// <param name="contractorId"></param>
        /// <param name="fromSD">info whether the contractor was opened from Sage Drive (true) or not (false)</param>
        public SageDriveScope(Guid contractorId, bool fromSD)
        {
            Guid = contractorId;
            FromSd = fromSD;
        }


        /// <summary>
        /// Resets both values to defaults, so nested scopes do not restore the outer values.
        /// </summary>
        public void Dispose()
        {
            Guid = default;
            fromSD = false;
        }
    }
}
