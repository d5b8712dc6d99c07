// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the KSeF related-parties window and the e-invoice services).
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public static class KsefConsts
    {
        /// <summary>The selector of the setting KsefBranchNameAccordingTo whose check box names a branch after the
        /// contractor (the box checked: 1).</summary>
        public const short CompanyNameForOddzialNazwaCheckBoxSelector = 1;
    }
}
