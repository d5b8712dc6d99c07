using System.Linq;
using System.Text;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Interfaces.Globalization
{
    /// <summary>
    /// Brings the text of form data to one Unicode form, so that the same letters typed in
    /// composed or decomposed form are saved and compared alike.
    /// </summary>
    public static class TextNormalizationExtensions
    {
        /// <summary>Every text value of the DTO's data, nested fields included, in normalization form C.</summary>
        public static void Normalize(this TypeWrapper dto)
        {
            var element = dto.GetElement(false);
            if (element == null)
            {
                return;
            }

            foreach (var text in element.DescendantNodes().OfType<XText>())
            {
                text.Value = text.Value.Normalize(NormalizationForm.FormC);
            }
        }
    }
}
