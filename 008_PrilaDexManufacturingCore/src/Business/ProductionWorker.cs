/*
 * Persists workers with a unique code, a name, an hourly rate, efficiency, a calendar, a
 * department and an activity flag. The worker can also have access to the reporting panel through
 * a text identifier, a numeric identifier, an RFID card number and a linked ERP user. New workers
 * start active. OnSaving always requires a code and a name, and applies further checks only when
 * reporting panel access is switched on. The two collections are the worker ends of associations
 * from order jobs and planned jobs.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.DAL;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Klasa wykonawców i pracowników
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionWorker : XPCustomObject
    {
        public ProductionWorker(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            // Set in code for new objects. The ColumnDefaultValue on IsActive covers the database
            // column separately.
            IsActive = true;
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // Deleted workers skip all checks.
            if (!IsDeleted)
            {
                if (string.IsNullOrEmpty(Code))
                {
                    throw new RequiredPropertyValueMissing("Pracownicy", "Kod wykonawcy");
                }
                if (string.IsNullOrEmpty(Name))
                {
                    throw new RequiredPropertyValueMissing("Pracownicy", "Imię Nazwisko");
                }

                // Workers without reporting panel access may leave the identifier and the ERP user
                // empty.
                if (ReportActive)
                {
                    // An empty identifier is reported before its length is checked.
                    if (string.IsNullOrEmpty(ReportPassword))
                    {
                        throw new RequiredPropertyValueMissing("Pracownicy", "Identyfikator");
                    }
                    else if (ReportPassword.Length > 20)
                    {
                        // Code limits the identifier to 20 characters, even though the column
                        // allows 50. A 21-character identifier is rejected here.
                        throw new ValidationError("Identyfikator nie może mieć więcej niż 20 znaków.", "Identyfikator");
                    }
                    
                    // Both a missing ERP user and a linked user with an empty login name fail this
                    // check.
                    if (this.ERPUserID == null || string.IsNullOrEmpty(ERPUserID.LoginName))
                    {
                        throw new RequiredPropertyValueMissing("Pracownicy", "Użytkownik ERP");
                    }
                }
            }
        }

        #region DataBase

        /// <summary>
        /// Klucz główny - ID w bazie
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        int fID;

        /// <summary>
        /// Kod wykonawcy
        /// </summary>
        [Size(50)]
        [Indexed(Name = "iCode_ProductionWorker", Unique = true)]
        [DisplayName("Kod")]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }
        string fCode;

        /// <summary>
        /// Pełen opis wykonawcy
        /// </summary>
        [Size(200)]
        [DisplayName("Nazwa")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }
        string fName;

        /// <summary>
        /// Stawka godzinowa
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal HourRate
        {
            get { return fHourRate; }
            // Stored with five decimal places, like Efficiency. No range is enforced on it.
            set { SetPropertyValue<decimal>("HourRate", ref fHourRate, value); }
        }
        decimal fHourRate;

        /// <summary>
        /// Kalendarz wykonawcy
        /// </summary>
        [Persistent("CalendarID")]
        public ProductionCalendarTypes Calendar
        {
            get { return fCalendar; }
            set { SetPropertyValue<ProductionCalendarTypes>("Calendar", ref fCalendar, value); }
        }
        ProductionCalendarTypes fCalendar;

        /// <summary>
        /// Wydajność wykonawcy
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal Efficiency
        {
            get { return fEfficiency; }
            set { SetPropertyValue<decimal>("Efficiency", ref fEfficiency, value); }
        }
        decimal fEfficiency;

        /// <summary>
        /// Wydział/Dział/Cech
        /// </summary>
        [Persistent("DepartmentID")]
        public ProductionDepartment Department
        {
            get { return fDepartment; }
            set { SetPropertyValue<ProductionDepartment>("Department", ref fDepartment, value); }
        }
        ProductionDepartment fDepartment;

        /// <summary>
        /// Czy używany na panelu meldunkowym
        /// </summary>
        [DisplayName("Panel meldunkowy")]
        public bool ReportActive
        {
            get { return fReportActive; }
            set { SetPropertyValue<bool>("ReportActive", ref fReportActive, value); }
        }
        bool fReportActive;

        /// <summary>
        /// Hasło dostępu do panelu meldunkowego
        /// </summary>
        [Size(50)]
        [DisplayName("Identyfikator")]
        public string ReportPassword
        {
            get { return fReportPassword; }
            set { SetPropertyValue<string>("ReportPassword", ref fReportPassword, value); }
        }
        string fReportPassword;

        /// <summary>
        /// Hasło dostępu do panelu meldunkowego w formie liczbowej
        /// </summary>
        [DisplayName("Identyfikator liczbowy")]
        public string ReportPasswordEncode
        {
            // A separate string field. Nothing in this class derives it from ReportPassword or
            // checks it against ReportPassword.
            get { return fReportPasswordEncode; }
            set { SetPropertyValue<string>("ReportPasswordEncode", ref fReportPasswordEncode, value); }
        }
        string fReportPasswordEncode;

        /// <summary>
        /// Numer karty RFID pracownika
        /// </summary>
        [DisplayName("Numer karty RFID")]
        public string CardNumber
        {
            get { return fCardNumber; }
            set { SetPropertyValue<string>("CardNumber", ref fCardNumber, value); }
        }
        string fCardNumber;
        
        /// <summary>
        /// Użytkownik ERP
        /// </summary>
        [Association("ProductionWorkerReferencesSTUsers")]
        public STUsers ERPUserID
        {
            get { return fERPUserID; }
            set { SetPropertyValue<STUsers>("ERPUserID", ref fERPUserID, value); }
        }
        STUsers fERPUserID;

        /// <summary>
        /// Czy rekord jest aktywny?
        /// </summary>
        [ColumnDefaultValue(true)]
        public bool IsActive
        {
            // The database column defaults to true, so rows inserted without this value count as
            // active.
            get { return fIsActive; }
            set { SetPropertyValue<bool>("IsActive", ref fIsActive, value); }
        }
        bool fIsActive;

        #region Collections

        /// <summary>
        /// Z czynności zleceń produkcyjnych
        /// </summary>
        [Association("ProductionOrderJobReferencesProductionWorker")]
        [MemberDesignTimeVisibility(false)]
        public XPCollection<ProductionOrderJob> ProductionOrderJobs
        {
            // Hidden at design time. It lists order jobs that reference this worker.
            get { return GetCollection<ProductionOrderJob>("ProductionOrderJobs"); }
        }
        /// <summary>
        /// Z planowanych czynności zleceń produkcyjnych
        /// </summary>
        [Association("ProductionOrderPlannedJobReferencesProductionWorker")]
        [MemberDesignTimeVisibility(false)]
        public XPCollection<ProductionOrderPlannedJob> ProductionOrderPlannedJobs
        {
            get { return GetCollection<ProductionOrderPlannedJob>("ProductionOrderPlannedJobs"); }
        }

        #endregion
        #endregion
    }
}
