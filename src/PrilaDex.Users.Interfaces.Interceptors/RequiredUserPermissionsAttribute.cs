using System;

namespace PrilaDex.Users.Interfaces.Interceptors
{
    public class RequiredUserPermissionsAttribute : Attribute
    {
    }
}
