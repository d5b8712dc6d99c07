namespace PrilaDex.Common.Interfaces
{
    public interface IModulesContainer
    {
    }
}
