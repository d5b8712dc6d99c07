namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    public class EDPEntryDTO
    {
    }
}
