/*
 * Kinds of subject search: own, foreign, original tax mode and Rubic.
 */
namespace PrilaDex.DocumentsSystem.Services
{
    public enum SubjectSearchKind
    {
        Own,
        Foreign,
        OriginalTaxMode,
        Rubic
    }
}
