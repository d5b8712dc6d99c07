namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity
{
    public interface IDatabaseWrapper
    {
    }
}
