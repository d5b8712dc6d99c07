namespace PrilaDex.ElectronicTaxDeclarations.Documents
{
    public class TaxDeclaration
    {
    }
}
