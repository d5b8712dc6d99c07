using System;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Marks a member as obsolete from the given program version on.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class ObsoleteFromAttribute : Attribute
    {
        public ObsoleteFromAttribute(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }
    }
}
