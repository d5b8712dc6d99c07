/*
 * Combines a user account and a person record behind one IPersonalizedUser view. Id, Login,
 * Password and Active read and write the user, while UserName, LastName and Pesel go to the
 * person. When the backing object is null, getters return null, an empty string or false and
 * setters do nothing, so a default-constructed instance ignores every write.
 */
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Users;

namespace PrilaDex
{
    public class PersonalizedUser : IPersonalizedUser
    {
        /// <summary>
        /// Both fields are set only by the two-argument constructor, and either may be null there
        /// too.
        /// </summary>
        private IUser user;
        private IPerson person;

        public PersonalizedUser()
        { }

        public PersonalizedUser(IUser user, IPerson person)
        {
            this.user = user;
            this.person = person;
        }

        public IUser User
        {
            get
            {
                return this.user;
            }
        }

        public IPerson Person
        {
            get
            {
                return this.person;
            }
        }

        /// <summary>
        /// Returns null rather than throwing when no user is attached.
        /// </summary>
        public IIdentifier Id
        {
            get
            {
                return this.user == null ? null : this.user.Id;
            }
            set
            {
                if (this.user != null)
                {
                    this.user.Id = value;
                }
            }
        }

        public string Login
        {
            get
            {
                // Login maps to the account's LoginName.
                return this.user == null ? string.Empty : this.user.LoginName;
            }
            set
            {
                if (this.user != null)
                {
                    this.user.LoginName = value;
                }
            }
        }

        public string Password
        {
            get
            {
                return this.user == null ? string.Empty : this.user.Password;
            }
            set
            {
                if (this.user != null)
                {
                    this.user.Password = value;
                }
            }
        }

        /// <summary>
        /// UserName maps to the person's first name, not to the login.
        /// </summary>
        public string UserName
        {
            get
            {
                return this.person == null ? string.Empty : this.person.Firstname;
            }
            set
            {
                if (this.person != null)
                {
                    this.person.Firstname = value;
                }
            }
        }

        public string LastName
        {
            get
            {
                return this.person == null ? string.Empty : this.person.Surname;
            }
            set
            {
                if (this.person != null)
                {
                    this.person.Surname = value;
                }
            }
        }

        public string Pesel
        {
            get
            {
                return this.person == null ? string.Empty : this.person.Pesel;
            }
            set
            {
                if (this.person != null)
                {
                    this.person.Pesel = value;
                }
            }
        }

        /// <summary>
        /// Active is the inverse of the user's Disabled flag: Disabled true reads as Active false,
        /// and setting Active true stores Disabled false. With no user it reads false.
        /// </summary>
        public bool Active
        {
            get
            {
                return this.user != null && !this.user.Disabled;
            }
            set
            {
                if (this.user != null)
                {
                    this.user.Disabled = !value;
                }
            }
        }
    }
}
