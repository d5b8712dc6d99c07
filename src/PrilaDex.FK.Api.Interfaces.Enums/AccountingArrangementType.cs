namespace PrilaDex.FK.Api.Interfaces.Enums
{
    public enum AccountingArrangementType
    {
    }
}
