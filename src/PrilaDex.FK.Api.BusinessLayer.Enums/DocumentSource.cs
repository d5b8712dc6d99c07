namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    public enum DocumentSource
    {
    }
}
