// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>Named by a using alias of the V2 e-invoice service; no first-commit line reads a member of it.</summary>
    public enum TypeOfLocation
    {
    }
}
