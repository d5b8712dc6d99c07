namespace PrilaDex.Subjects.Interfaces.Contractors.DTO
{
    public class Address
    {
    }
}
