namespace PrilaDex.FK.Api.Interfaces
{
    public interface IFkEvidenceNumbers
    {
    }
}
