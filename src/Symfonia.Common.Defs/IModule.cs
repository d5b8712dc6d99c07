namespace Symfonia.Common.Defs
{
    /// <summary>A module of the core, loaded from an assembly named in the modules to load.</summary>
    public interface IModule
    {
    }
}
