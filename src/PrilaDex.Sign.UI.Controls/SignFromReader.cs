using System.Windows.Forms;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;

namespace PrilaDex.Sign.UI.Controls
{
    /// <summary>
    /// New sign or stamp read from a card reader: the name and default flag of the base panel under
    /// the reader group title. NewSignParams builds it but shows it at no panel index.
    /// </summary>
    public class SignFromReader : BaseSignFrom
    {
        public SignFromReader(bool stamp) : base(stamp)
        {
            Text = stamp ? TextResource.grpStampParamsReader : TextResource.grpSignParamsReader;
        }
    }
}
