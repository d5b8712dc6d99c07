using System;

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>Summary fields of CIT/WZ that disagree with the year's EDP entries (bit mask).</summary>
    [Flags]
    public enum CITWZSections
    {
        None = 0,
        Section_E1_E2 = 1,
        Section_FG_HIJ1 = 2,
        Section_C_and_E1_E2_old = 4,
        Section_Z_and_FG_HIJ1_old = 8
    }
}
