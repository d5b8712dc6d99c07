using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Licencing
{
    public enum LicenceEventType
    {
        Unknown, Success, Correct, StatusOk,
        UnknownLicence, InvalidKey, NoRightToLicence, LicenceIsNotActive, LicenceInvalidated,
        Expired, LicenceExpired, Expiring, LicenceTimeOut, LicenceTimeOutRevert,
        TemporaryLicence, MainTemporaryLicence,
        TooManyUsersForLicence, TooManyUsersLoggedOn, NoOperatorsExceeded,
        KeyConnected, KeyDisconnected, KeyIsAlternate, HKeyAccessError, DriverError, LockingError,
        MakeLicenceChangeReverted, MakeLicenceExpiringReminder, MakeLicenceReleaseReverted, MakeLicenceWorkRevert
    }

    /// <summary>
    /// The kind of a licence. 016 names the kinds Licence*, 008 by the short names that stand
    /// beside them for the same kinds; Trial and Proforma only 008 names.
    /// </summary>
    public enum KindOfLicence
    {
        LicenceNotSpecified = 0,
        LicenceDemo = 1,
        LicenceEducation = 2,
        LicenceBeta = 3,
        LicenceDeveloper = 4,
        LicenceFinal = 5,
        Proforma = 6,
        LicenceFinalOld = 7,
        Trial = 8,
        Demo = LicenceDemo,
        Educational = LicenceEducation,
        Beta = LicenceBeta,
        Developer = LicenceDeveloper,
        Full = LicenceFinal
    }

    public enum UserVerificationType
    {
        None,
        CheckUsersPermissions,
        CheckUsersPermissionsWithoutLogRegisterRequest
    }

    /// <summary>A licence of a module.</summary>
    public interface ILicence
    {
        IIdentifier ID { get; set; }
        string Prefix { get; }
        string LicenceNumber { get; set; }
        string ActivationCode { get; set; }
        /// <summary>Whether the licence is held on a hardware key.</summary>
        bool HardKey { get; }
        KindOfLicence Kind { get; }
        int UsersLimit { get; }
        /// <summary>The licence's limit of the application's measure (0 or less: none).</summary>
        int AppLimit { get; }
        /// <summary>The end of the licence's time (SCTDateTime.MaxValue: unlimited).</summary>
        DateTime TimeOut { get; }
        string DataCode { get; }
        /// <summary>The licence's switches of optional functions.</summary>
        bool Przelacznik1 { get; }
        bool Przelacznik2 { get; }
        bool Przelacznik3 { get; }
        bool Przelacznik4 { get; }
        bool Expired { get; }
        DateTime? ValidTo { get; }
        string ErrorInfo { get; }
    }

    /// <summary>What a licence entitles to, for the licence dialogs.</summary>
    public class CLicenceDecorate
    {
        public CLicenceDecorate(string components, string description) : this(components, description, string.Empty) { }

        public CLicenceDecorate(string components, string description, string limits)
        {
            Components = components;
            Description = description;
            Limits = limits;
        }

        public string Components { get; }
        public string Description { get; }
        public string Limits { get; }
    }

    public class LicenceChangedEventArgs : EventArgs
    {
        public LicenceChangedEventArgs(ILicence licence, LicenceEventType eventType)
        {
            Licence = licence;
            EventType = eventType;
        }

        public ILicence Licence { get; }
        public LicenceEventType EventType { get; }
    }

    public delegate IResult LicenceEventDelegate(string prefix, LicenceEventType eventType, IResult result);

    /// <summary>A module's request to be licensed under a prefix, with the operation that grants its use.</summary>
    public class CLicenceRegistration
    {
        public CLicenceRegistration(string prefix, IIdentifier rightOperation)
            : this(prefix, rightOperation, null, UserVerificationType.None, false) { }

        public CLicenceRegistration(string prefix, IIdentifier rightOperation, LicenceEventDelegate onProblem, UserVerificationType verification, bool logUsers)
            : this(prefix, rightOperation, onProblem, verification, logUsers, new List<string>()) { }

        public CLicenceRegistration(string prefix, IIdentifier rightOperation, LicenceEventDelegate onProblem, UserVerificationType verification, bool logUsers, List<string> components)
        {
            Prefix = prefix;
            RightOperation = rightOperation;
            OnProblem = onProblem;
            Verification = verification;
            LogUsers = logUsers;
            Components = components ?? new List<string>();
        }

        public string Prefix { get; }
        public IIdentifier RightOperation { get; }
        public LicenceEventDelegate OnProblem { get; }
        public UserVerificationType Verification { get; }
        public bool LogUsers { get; }
        public List<string> Components { get; }
    }

    /// <summary>Filter of a licence list (no filter when null).</summary>
    public class FilterItems : List<ICondition> { }

    /// <summary>
    /// Licences of the modules. Modules register under their prefixes; a licence is held only when
    /// a verified licence is registered for the prefix. This installation has no licence key
    /// verifier, so no licence is held: every check reports the module as not licensed, and no
    /// licence can be saved.
    /// </summary>
    public static class FLicencing
    {
        public delegate CLicenceDecorate LicenceDecoratorDelegate(ILicence licence);

        private static readonly Dictionary<string, CLicenceRegistration> _registrations = new Dictionary<string, CLicenceRegistration>();
        private static readonly Dictionary<string, LicenceDecoratorDelegate> _decorators = new Dictionary<string, LicenceDecoratorDelegate>();
        private static readonly List<ILicence> _licences = new List<ILicence>();

        public static event ResultEventHandler<LicenceChangedEventArgs> LicenceChanged;

        private static IResult NotVerifiable(string name)
            => new CResult("FLicencing." + name).Add(new UnauthorizedAccessException("Nie można zweryfikować licencji: brak usługi weryfikacji kluczy licencyjnych."));

        public static IResult RegisterLicence(CLicenceRegistration registration)
        {
            lock (_registrations) _registrations[registration.Prefix] = registration;
            return new CResult("FLicencing.RegisterLicence");
        }

        public static IResult UnregisterLicencedModule(string prefix)
        {
            lock (_registrations) _registrations.Remove(prefix);
            return new CResult("FLicencing.UnregisterLicencedModule");
        }

        public static IResult RegisterLicenceDecorator(string id, LicenceDecoratorDelegate decorator)
        {
            lock (_decorators) _decorators[id] = decorator;
            return new CResult("FLicencing.RegisterLicenceDecorator");
        }

        public static IResult UnregisterLicenceDecorator(string id)
        {
            lock (_decorators) _decorators.Remove(id);
            return new CResult("FLicencing.UnregisterLicenceDecorator");
        }

        /// <summary>The licence held for the prefix, or null when none is.</summary>
        public static IResult GetRegisteredLicenceByPrefix(string prefix, out ILicence licence)
        {
            lock (_licences) licence = _licences.FirstOrDefault(l => prefix != null && prefix.StartsWith(l.Prefix, StringComparison.OrdinalIgnoreCase));
            return new CResult("FLicencing.GetRegisteredLicenceByPrefix");
        }

        /// <summary>The state of the licence of a module: <see cref="LicenceEventType.UnknownLicence"/> when none is held.</summary>
        public static IResult GetRegisteredModuleStatus(string prefix, out LicenceEventType status)
        {
            var result = GetRegisteredLicenceByPrefix(prefix, out ILicence licence);
            status = licence == null ? LicenceEventType.UnknownLicence
                   : licence.Expired ? LicenceEventType.LicenceExpired
                   : licence.ValidTo.HasValue && licence.ValidTo.Value < DateTime.Today.AddDays(14) ? LicenceEventType.Expiring
                   : LicenceEventType.Correct;
            return result;
        }

        public static IResult GetLicences(bool onlyRegistered, ICondition[] conditions, out List<ILicence> licences)
        {
            lock (_licences) licences = _licences.ToList();
            return new CResult("FLicencing.GetLicences");
        }

        public static IResult GetLicences(bool onlyRegistered, FilterItems filter, out List<ILicence> licences)
            => GetLicences(onlyRegistered, filter?.ToArray(), out licences);

        public static IResult GetLicenceExpiringReminderText(ILicence licence, string moduleName, out string text)
        {
            text = licence?.ValidTo == null ? string.Empty
                : SCTUtility.FormatString("Licencja modułu {0} (numer {1}) wygasa {2:d}.", moduleName, licence.LicenceNumber, licence.ValidTo.Value);
            return new CResult("FLicencing.GetLicenceExpiringReminderText");
        }

        /// <summary>Refused: a licence key cannot be verified here.</summary>
        public static IResult SaveLicence(ILicence licence) => NotVerifiable(nameof(SaveLicence));

        /// <summary>Refused: a licence key cannot be verified here.</summary>
        public static IResult SaveLicences(object licences) => NotVerifiable(nameof(SaveLicences));

        /// <summary>Refused: an application code is only made for a verified licence.</summary>
        public static IResult GenerateAppCode(string licence, out string code)
        {
            code = null;
            return NotVerifiable(nameof(GenerateAppCode));
        }

        /// <summary>Refused: an application code is only made for a verified licence.</summary>
        public static IResult GenerateAppCode(string licence, out Guid code)
        {
            code = Guid.Empty;
            return NotVerifiable(nameof(GenerateAppCode));
        }
    }
}
