namespace PrilaDex.Common.Interfaces
{
    public class ModuleName
    {
    }
}
