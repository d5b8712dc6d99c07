using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI.Helpers
{
    /// <summary>
    /// The toolbar of the substitutes of a technology card's material, as the card's designer declares
    /// it (frmReceipt.substitutesRepToolbar); no file places or calls it, so it holds no members of its own.
    /// </summary>
    public class SubstitutesRepToolbar : UserControl
    {
    }
}
