namespace Symfonia.Common.Defs
{
    public static class ObjectExtensions
    {
        /// <summary>Whether the reference is null.</summary>
        public static bool IsNull(this object value) => value == null;
    }
}
