namespace Symfonia.Common.Defs
{
    /// <summary>Checks of an identifier written as calls on it.</summary>
    public static class IdentifierExtensions
    {
        /// <summary>True for no identifier or an empty one (no key, no Guid).</summary>
        public static bool IsNullOrEmpty(this IIdentifier id) => CIdentifier.IsNullOrEmpty(id);
    }
}
