using System;
using System.Data;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Users
{
    /// <summary>How a user logs on: with the program's password, as the Windows user, or as the system user.</summary>
    public enum UserAuthenticationMode { NetLogon = 0, Windows = 1, System = 2 }

    /// <summary>A user of the application (a row of SSCommon.STUsers).</summary>
    public interface IUser : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string LoginName { get; set; }
        string Login { get; }
        string Name { get; set; }
        string Description { get; set; }
        bool Disabled { get; set; }
        bool Hidden { get; set; }
        UserAuthenticationMode Authentication { get; set; }
        /// <summary>The period the account may be used in; null: not bounded on that side.</summary>
        DateTime? ActiveFrom { get; set; }
        DateTime? ActiveTo { get; set; }

        /// <summary>A new password to store when the user is saved; null keeps the stored one.</summary>
        string Password { get; set; }
    }

    public class CUser : IUser
    {
        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        public string LoginName { get; set; }
        public string Login => LoginName;
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Disabled { get; set; }
        public bool Hidden { get; set; }
        public UserAuthenticationMode Authentication { get; set; }
        public DateTime? ActiveFrom { get; set; }
        public DateTime? ActiveTo { get; set; }
        public string Password { get; set; }

        internal static CUser Read(IDataRecord r) => new CUser
        {
            Id = new CIdentifier(Convert.ToInt32(r["Id"])),
            LoginName = r["LoginName"] as string,
            Name = r["LoginName"] as string,
            Description = r["Description"] as string,
            Disabled = IsSet(r["Disabled"]),
            Hidden = IsSet(r["Hidden"]),
            Authentication = r["UserType"] is DBNull ? UserAuthenticationMode.NetLogon : (UserAuthenticationMode)Convert.ToInt32(r["UserType"]),
            ActiveFrom = r["ActiveFrom"] as DateTime?,
            ActiveTo = r["ActiveTo"] as DateTime?
        };

        private static bool IsSet(object v) => v != null && !(v is DBNull) && (v is bool b ? b : v.ToString() == "1" || v.ToString().Equals("true", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A password, as typed (not encrypted) or as kept encrypted; an encrypted one compares itself.</summary>
    public interface IUserPassword
    {
        bool Encrypted { get; }
        DateTime LastChanged { get; }
        string Password { get; }
        bool CompareWith(IUserPassword passwordToCompare);
    }

    /// <summary>A password as the user typed it; only its salted hash is ever stored.</summary>
    public class CUserPassword : IUserPassword
    {
        public CUserPassword(string password) { Password = password ?? string.Empty; }

        public string Password { get; }

        public bool Encrypted => false;

        public DateTime LastChanged => SCTDateTime.Now;

        public bool CompareWith(IUserPassword passwordToCompare)
            => passwordToCompare.Encrypted ? passwordToCompare.CompareWith(this) : Password == passwordToCompare.Password;

        internal byte[] Hash(byte[] salt)
        {
            using (var kdf = new System.Security.Cryptography.Rfc2898DeriveBytes(Password, salt, 10000))
                return kdf.GetBytes(32);
        }
    }

    /// <summary>The rules a new password must meet.</summary>
    public interface IPasswordPolicy
    {
        /// <summary>An error when the password does not meet the rules.</summary>
        IResult Validate(IUserPassword password, IUser user);
    }

    public class CPasswordPolicy : IPasswordPolicy
    {
        public int MinLength { get; set; }
        public bool RequireDigit { get; set; }

        public bool IsMet(string password)
            => (password ?? string.Empty).Length >= MinLength && (!RequireDigit || (password ?? string.Empty).IndexOfAny("0123456789".ToCharArray()) >= 0);

        public IResult Validate(IUserPassword password, IUser user)
        {
            var result = new CResult("CPasswordPolicy.Validate");
            if (!IsMet(password?.Password))
                result.Add(new ArgumentException("Hasło nie spełnia wymagań polityki haseł."));
            return result;
        }
    }

    /// <summary>An operation that may be permitted to users; it belongs to an element kind.</summary>
    public interface IOperation : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string Shortcut { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        IIdentifier ElementKindId { get; set; }
    }

    public class COperation : IOperation
    {
        public COperation() { }

        public COperation(string shortcut, string name, string description)
        {
            Shortcut = shortcut;
            Name = name;
            Description = description;
        }

        public COperation(Guid identifier, string shortcut, string name) : this(shortcut, name, null)
        {
            Id = new CIdentifier(identifier);
        }

        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public IIdentifier ElementKindId { get; set; } = CIdentifier.Empty;

        internal static COperation Read(IDataRecord r) => new COperation
        {
            Id = new CIdentifier(Convert.ToInt32(r["Id"]), r["Guid"] is Guid g ? g : Guid.Empty),
            Shortcut = r["Shortcut"] as string,
            Name = r["Name"] as string,
            Description = r["Description"] as string,
            ElementKindId = new CIdentifier(r["ElementKindId"] is DBNull ? 0 : Convert.ToInt32(r["ElementKindId"]))
        };
    }
}
