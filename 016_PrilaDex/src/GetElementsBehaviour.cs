/*
 * Flag set for element retrieval in which the bits combine; for example WithUI | MultiSelect is 3,
 * and WithoutUI is zero, so it sets no bit.
 */
using System;

namespace PrilaDex
{
    [Flags]
    public enum GetElementsBehaviour : short
    {
        WithoutUI = 0,
        WithUI = 1,
        MultiSelect = 2,
        UIOnlyIfGreaterThan1 = 4,

        ShowOnly = 8,
        PreviewFilter = 16,
        ImportedFilterEnabled = 32,
        DontShowUserFilters = 64,
        DontAllowEditUserFilter = 128,

        ImportedFilter = 256
    }
}
