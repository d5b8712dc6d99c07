namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.References
{
    public interface IScriptingReferencesService
    {
    }
}
