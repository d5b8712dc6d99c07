using System.ComponentModel;

namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>Pattern (kind) of an accounting document.</summary>
    public enum DocumentPattern
    {
        [Description("VAT RC")]
        VATRC
    }
}
