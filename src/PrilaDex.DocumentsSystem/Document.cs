using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Base of the specialised documents (agreements, invoices ...): a stored document read under its type, whose own
    /// values are kept among the document's properties and whose contents are its attachments of given kinds.
    /// </summary>
    public class Document : DBDocument
    {
        /// <summary>A new document of the type.</summary>
        public Document(IIdentifier typeId) : base(new CIdentifier(Guid.NewGuid()), typeId)
        {
        }

        /// <summary>The specialised view of a stored document (same identifier, values, subjects and attachments).</summary>
        public Document(IDocument source) : base(source.Id, source.TypeId)
        {
            Number = source.Number;
            IssueDate = source.IssueDate;
            Description = source.Description;
            PoohDocumentUUID = source.PoohDocumentUUID;
            foreach (IAttachment attachment in source.Attachments)
                AddAttachment(attachment);
            foreach (IDocumentSubject subject in source.Subjects)
                AddSubject(subject);
            if (source is DBDocument stored)
                foreach (var pair in stored.Properties)
                    Properties[pair.Key] = pair.Value;
        }

        protected string GetString(string name) => Properties.TryGetValue(name, out string value) ? value : null;

        protected void SetString(string name, string value)
        {
            if (value == null) Properties.Remove(name);
            else Properties[name] = value;
        }

        protected bool GetBool(string name) => GetString(name) == bool.TrueString;

        protected void SetBool(string name, bool value) => SetString(name, value ? bool.TrueString : bool.FalseString);

        protected DateTime? GetDate(string name)
        {
            string value = GetString(name);
            return value == null ? (DateTime?)null : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        protected void SetDate(string name, DateTime? value) => SetString(name, value?.ToString("o", CultureInfo.InvariantCulture));

        private readonly Dictionary<string, IIdentifier> identifiers = new Dictionary<string, IIdentifier>();

        /// <summary>
        /// An identifier kept as "key;guid". The document holds the object it hands out, so a change made through it
        /// (agreement.AgreementDirectionId.GuidId = ...) is stored with the document.
        /// </summary>
        protected IIdentifier GetIdentifier(string name)
        {
            if (identifiers.TryGetValue(name, out IIdentifier held))
                return held;
            string value = GetString(name);
            if (value == null) return null;
            string[] parts = value.Split(';');
            return identifiers[name] = new CIdentifier(int.Parse(parts[0], CultureInfo.InvariantCulture), new Guid(parts[1]));
        }

        protected void SetIdentifier(string name, IIdentifier value)
        {
            if (value == null) identifiers.Remove(name);
            else identifiers[name] = value;
            SetString(name, FormatIdentifier(value));
        }

        private static string FormatIdentifier(IIdentifier value)
            => value == null ? null : value.IntId.ToString(CultureInfo.InvariantCulture) + ";" + value.GuidId;

        internal override void StoreValues()
        {
            foreach (var pair in identifiers)
                SetString(pair.Key, FormatIdentifier(pair.Value));
        }

        /// <summary>The contractor among the subjects; setting it replaces the previous one.</summary>
        protected IDocumentSubject ContractorSubject
        {
            get => Subjects.Find(s => s.Kind == SubjectKind.Contractor || s.Kind == SubjectKind.ContractorSubject);
            set
            {
                IDocumentSubject old = ContractorSubject;
                if (old != null)
                    Subjects.Remove(old);
                if (value != null)
                    AddSubject(value);
            }
        }

        /// <summary>The attachment of the kind (the first one).</summary>
        protected IAttachment GetAttachment(AttachmentType type) => Attachments.FirstOrDefault(a => a.Type == type);

        /// <summary>Puts the attachment in place of the one of the kind.</summary>
        protected void SetAttachment(AttachmentType type, IAttachment value)
        {
            IAttachment old = GetAttachment(type);
            if (old != null && !ReferenceEquals(old, value))
                RemoveAttachment(old);
            if (value != null)
            {
                value.Type = type;
                AddAttachment(value);
            }
        }

        /// <summary>The user who issued the document (kept by identifier); null when none is recorded or known.</summary>
        public Symfonia.Common.Users.IUser IssuedBy
        {
            get
            {
                IIdentifier id = GetIdentifier("IssuedById");
                Symfonia.Common.Users.IUser user = null;
                if (id != null)
                    Symfonia.Common.Users.FUsers.GetUser(id, out user);
                return user;
            }
            set => SetIdentifier("IssuedById", value?.Id);
        }
    }
}
