namespace PrilaDex.Database.Interfaces
{
    public class JoinedCompanyRecord
    {
    }
}
