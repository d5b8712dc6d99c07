namespace PrilaDex.Common.Business.Interfaces.MDns.Dtos
{
    public class ServiceInstanceDetails
    {
    }
}
