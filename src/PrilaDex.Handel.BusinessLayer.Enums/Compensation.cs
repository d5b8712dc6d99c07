// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds; written from
// its callers: the Compensation flag of a correction line (BasePosition.Compensation), 1 on the line that
// restates the corrected state and 0 on the others, as 001's BonusCorrectionService sets it.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum Compensation
    {
        Off = 0,
        On = 1
    }
}
