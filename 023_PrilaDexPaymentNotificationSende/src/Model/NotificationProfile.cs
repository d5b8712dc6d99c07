using PrilaDex.PaymentNotificationSender.ViewModel;
using System;
using System.ComponentModel;
using System.Net.Mail;

namespace PrilaDex.PaymentNotificationSender.Model
{
    /// <summary>
    /// Editable settings for one kind of payment notification: name, active flag, due days, HTML
    /// template, dependant text, invoice flag, and CC and BCC address lists. Setters raise a change
    /// event only when the value actually differs. Validation runs through IDataErrorInfo: the
    /// indexer returns per-field messages, and Error combines the same checks into one generic
    /// message. Clone returns a memberwise copy of the profile.
    /// </summary>
    public class NotificationProfile : BasePropertyChanged, IDataErrorInfo, ICloneable
    {
        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (value != isActive)
                {
                    isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        private int dueDays;
        public int DueDays
        {
            get { return dueDays; }
            set
            {
                if (value != dueDays)
                {
                    dueDays = value;
                    OnPropertyChanged("DueDays");
                }
            }
        }

        private string templateHtml;

        public string TemplateHtml
        {
            get { return templateHtml; }
            set
            {
                if (value != templateHtml)
                {
                    templateHtml = value;
                    OnPropertyChanged("TemplateHtml");
                    // HasTemplate is computed from TemplateHtml, so its change is raised here as
                    // well.
                    OnPropertyChanged("HasTemplate");
                }
            }
        }

        private string dependency;

        /// <summary>
        /// Exposed as Dependant but stored in the dependency field; the change event uses the
        /// property name.
        /// </summary>
        public string Dependant
        {
            get { return dependency; }
            set
            {
                if (value != dependency)
                {
                    dependency = value;
                    OnPropertyChanged("Dependant");
                }
            }
        }

        private bool sendInvoice;
        public bool SendInvoice
        {
            get { return sendInvoice; }
            set
            {
                if (value != sendInvoice)
                {
                    sendInvoice = value;
                    OnPropertyChanged("SendInvoice");
                }
            }
        }

        private string emailCC;
        public string EmailCC
        {
            get { return emailCC; }
            set
            {
                if (value != emailCC)
                {
                    emailCC = value;
                    OnPropertyChanged("EmailCC");
                }
            }
        }

        private string emailBCC;
        public string EmailBCC
        {
            get { return emailBCC; }
            set
            {
                if (value != emailBCC)
                {
                    emailBCC = value;
                    OnPropertyChanged("EmailBCC");
                }
            }
        }


        public NotificationProfile()
        {
            Id = 0;
            // Strings start as empty rather than null, so HasTemplate is false and the email
            // checks pass on an empty list. ValidateEmail calls Split on the value, so EmailCC and
            // EmailBCC must not be set to null before validation.
            Dependant = EmailBCC = EmailCC = TemplateHtml = Name = "";
            SendInvoice = false;
        }

        public bool HasTemplate => !string.IsNullOrEmpty(TemplateHtml);

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public const string ERROR_TEXT = "Dane profilu są nieprawidłowe.";
        /// <summary>
        /// Returns null only when the name is valid, a template is set, and both address lists are
        /// valid; any failure yields ERROR_TEXT. DueDays is not checked here or in the indexer.
        /// </summary>
        public string Error => string.IsNullOrEmpty(ValidateName()) && HasTemplate && ValidateEmail(EmailCC) && ValidateEmail(EmailBCC) ? null : ERROR_TEXT;


        /// <summary>
        /// Per-field messages for WPF validation. Any column without a case, such as DueDays or
        /// IsActive, returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        var message = ValidateName();
                        // ValidateName signals success with an empty string, which is mapped to
                        // null here.
                        return string.IsNullOrEmpty(message) ? null : message;
                    case "TemplateHtml":
                        return (HasTemplate) ? null : "Brak ustawionego szablonu.";
                    case "EmailCC":
                        return ValidateEmail(EmailCC) ? null : "Adresy DW zawiera nieprawidłowe adresy email.";
                    case "EmailBCC":
                        return ValidateEmail(EmailBCC) ? null : "Adresy UDW zawiera nieprawidłowe adresy email.";
                    default:
                        return null;
                }
            }
        }

        private bool ValidateEmail(string fieldVal)
        {
            foreach (var str in fieldVal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!IsValidEmail(str.Trim()))
                {
                    return false;
                }
            }
            return true;
        }

        private string ValidateName()
        {
            string error = "";

            if (string.IsNullOrEmpty(Name))
                error = "Nazwa jest wymagana.";
            else if (Name.Length > 100)
                error = "Nazwa może mieć maks. 100 znaków.";
            return error;
        }

        private bool IsValidEmail(string email)
        {
            // A trailing dot is rejected before any parsing is attempted.
            if (email.Trim().EndsWith("."))
            {
                return false;
            }

            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        public object Clone()
        {
            // Shallow copy of every field. The fields here are value types or immutable strings,
            // so later edits to one copy's properties do not change the other.
            return MemberwiseClone();
        }
    }
}
