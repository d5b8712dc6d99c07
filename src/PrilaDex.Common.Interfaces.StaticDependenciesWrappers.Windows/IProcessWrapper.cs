namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    public interface IProcessWrapper
    {
    }
}
