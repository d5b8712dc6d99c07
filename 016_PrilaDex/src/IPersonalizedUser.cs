/*
 * A user account that combines an identifier and the linked user and person with an editable
 * login, password, names, Pesel and active flag.
 */
using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Users;

namespace PrilaDex
{
    public interface IPersonalizedUser
    {
        IIdentifier Id { get; set; }
        IUser User { get; }
        IPerson Person { get; }
        string Login { get; set; }
        string Password { get; set; }
        string UserName { get; set; }
        string LastName { get; set; }
        string Pesel { get; set; }
        bool Active { get; set; }
    }
}
