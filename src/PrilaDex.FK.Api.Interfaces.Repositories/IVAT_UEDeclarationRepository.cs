using System.Xml.Linq;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IVAT_UEDeclarationRepository
    {
        /// <summary>The saved part F rows (VAT_UEK_DeclarationPartF elements) of the VAT-UE declaration.</summary>
        XElement ReadVATUESectionFAsXML(int declarationId);
    }
}
