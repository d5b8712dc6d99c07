using System;

namespace PrilaDex.Users.Interfaces.Interceptors
{
    /// <summary>
    /// Marks a method that the user may call only with the permissions given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class RequiredUserPermissionsAttribute : Attribute
    {
        public RequiredUserPermissionsAttribute(params string[] permissions)
        {
            Permissions = permissions ?? new string[0];
        }

        public string[] Permissions { get; }
    }
}
