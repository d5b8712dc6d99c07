namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// Holds which licence functionality gives which operation permission.
    /// </summary>
    public interface IFunctionalityPermissionsProvider
    {
        void RegisterRelation(FunctionalityPermission functionalityPermission);
    }
}
