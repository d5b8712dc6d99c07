/*
 * Backs the company details page of a company-creation wizard. The user enters the company name,
 * short name, tax number, licence flag, administrator login and password, and an accident
 * insurance contribution rate. Save copies these into the DCompanyDataModel of the shared
 * IAddCompanyData object. Each validated property has a private validation method that writes an
 * ...Error text and returns true when it finds a problem. The POCO change callbacks run it on
 * every edit, and ValidateProperties runs all five together. On a revisit, Initialize refills the
 * name and tax number from licence registration data that the registration page stores on the same
 * shared object.
 */
namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
	using System;
	using System.Linq;
	using System.Windows;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.DataAnnotations;
	using DevExpress.Mvvm.POCO;
	using DevExpress.Xpf.Core.ServerMode;
	using PrilaDex.Administration.ApplicationLayer.Properties;
	using PrilaDex.Administration.BusinessLayer.Models;
	using PrilaDex.Administration.BusinessLayer.Services;
	using PrilaDex.Administration.Interfaces;
	using PrilaDex.Administration.Interfaces.Models;
	using PrilaDex.App.Interfaces;
	using PrilaDex.Common.Styles.Generic.Services;
	using PrilaDex.Common.Styles.Generic.Validations;
	using PrilaDex.Common.Styles.Generic.ViewModels;

	using Symfonia.Common.BLL;
	using Symfonia.Common.Defs;
	using Symfonia.Common.LibInfrastructure;
	using Symfonia.Common.Subjects.Persons;
	using Symfonia.Common.Users;

	using Unity;

	[POCOViewModel(ImplementIDataErrorInfo = true)]
	public class CompanyDataViewModel : WizardPageViewModel
	{
		private IAddCompanyConfiguration addCompanyConfiguration;
		private IApplicationInfo applicationInfo;
		private IUnityContainer container;

		/// <summary>
		/// Replaces data.DCompanyDataModel with a fresh model, so anything already on it is
		/// discarded. CompanyLicenced starts as true and AdminName starts at the Admin resource
		/// text.
		/// </summary>
		public CompanyDataViewModel(IUnityContainer container, ISageMessageBoxService sageMessageBoxService, IAddCompanyConfiguration addCompanyConfiguration, IAddCompanyData data, IApplicationInfo applicationInfo)
			: base(sageMessageBoxService, false)
		{
			this.container = container;
			this.CompanyLicenced = true;
			this.AdminName = Resources.Admin;
			this.addCompanyConfiguration = addCompanyConfiguration;
			this.applicationInfo = applicationInfo;

			// The two visibility flags are written both to the shared model and, below, to this
			// view model's own properties, so the view and the model carry the same values.
			data.DCompanyDataModel = new CompanyDataModel()
			{
				CompanyLicencedOptionVisible = addCompanyConfiguration.CompanyLicencedOptionVisible,
				AccidentInsuranceContributionVisible = applicationInfo.ModuleCode == "KIP",
			};

			this.Model = data;

			this.CompanyLicencedOptionVisible = addCompanyConfiguration.CompanyLicencedOptionVisible;
			this.AccidentInsuranceContributionVisible = applicationInfo.ModuleCode == "KIP";
			// Default rate shown when the page opens. It reaches the model only in Save.
			this.AccidentInsuranceContribution = 1.67;
		}

		private IAddCompanyData Model { get; set; }

		public override bool CanCancel
		{
			get
			{
				return true;
			}
		}

		public override string Title
		{
			get
			{
				return "Firma";
			}
		}

		public virtual int FixedFieldWidth
		{
			get
			{
				return 310;
			}
		}

		[ValidationByProperty]
		public virtual string CompanyName { get; set; }

		public virtual string CompanyNameError { get; set; }

		[ValidationByProperty]
		public virtual string ShortCompanyName { get; set; }

		public virtual string ShortCompanyNameError { get; set; }

		[ValidationByProperty]
		public virtual string NIP { get; set; }

		public virtual string NIPError { get; set; }

		public virtual bool CompanyLicenced { get; set; }

		public virtual bool CompanyLicencedOptionVisible { get; set; }

		public virtual bool IsAdminUser { get; set; }

		[ValidationByProperty]
		public virtual string AdminName { get; set; }

		public virtual string AdminNameError { get; set; }

		public virtual string AdminPassword { get; set; }

		[ValidationByProperty]
		public virtual string AdminPasswordRepeat { get; set; }

		public virtual string AdminPasswordRepeatError { get; set; }

		public virtual double AccidentInsuranceContribution { get; set; }

		public virtual bool AccidentInsuranceContributionVisible { get; set; }

		protected override void Save()
		{
			this.Model.DCompanyDataModel.CompanyName = this.CompanyName;
			this.Model.DCompanyDataModel.ShortCompanyName = this.ShortCompanyName;
			this.Model.DCompanyDataModel.NIP = this.NIP;
			this.Model.DCompanyDataModel.CompanyLicenced = this.CompanyLicenced;
			this.Model.DCompanyDataModel.AdminName = this.AdminName;
			this.Model.DCompanyDataModel.AdminPassword = this.AdminPassword;
			this.Model.DCompanyDataModel.AccidentInsuranceContribution = this.AccidentInsuranceContribution;
			base.Save();
		}

		/// <summary>
		/// Returns true when the name is missing or shorter than three characters: null or "" gives
		/// CompanyNameEmpty, "AB" gives CompanyNameTooShort, and "ABC" passes.
		/// </summary>
		private bool CompanyNameValidation()
		{
			bool errorNotExist = false;

			if (string.IsNullOrEmpty(this.CompanyName))
			{
				this.CompanyNameError = Resources.CompanyNameEmpty;
				errorNotExist = true;
			}
			else if (this.CompanyName.Length < 3)
			{
				this.CompanyNameError = Resources.CompanyNameTooShort;
				errorNotExist = true;
			}

			// Clears any earlier message once the name is valid, so a corrected value removes the
			// error.
			this.CompanyNameError = errorNotExist ? this.CompanyNameError : string.Empty;
			// Raising the change notification for CompanyName makes the binding re-read its error
			// state after the Error text changes.
			this.RaisePropertyChanged(x => x.CompanyName);
			return errorNotExist;
		}

		private bool ShortCompanyNameValidation()
		{
			bool errorNotExist = false;

			// The check only runs while this page is the current one. Otherwise it returns false
			// and leaves any existing ShortCompanyNameError as it is.
			if (this.IsCurrent)
			{
				errorNotExist = string.IsNullOrEmpty(this.ShortCompanyName);
				this.ShortCompanyNameError = errorNotExist ? Resources.ShortCompanyNameEmpty : string.Empty;
				this.RaisePropertyChanged(x => x.ShortCompanyName);
			}

			return errorNotExist;
		}

		private bool NIPValidation()
		{
			bool errorNotExist = false;

			// NIP nieobowiązkowy (także pusty).
			if (!string.IsNullOrEmpty(this.NIP))
			{
				int countNum = 0;
				// Counts every character except hyphens, so "123-456-78-90" counts 3+3+2+2 = 10
				// and passes, while "12-345" counts 5 and fails. Letters and spaces count too.
				this.NIP.Split('-').ToList().ForEach(l => countNum += l.Length);
				if (countNum < 9)
				{
					this.NIPError = Resources.NIPTooShort;
					errorNotExist = true;
				}
			}

			this.NIPError = errorNotExist ? this.NIPError : string.Empty;
			this.RaisePropertyChanged(x => x.NIP);
			return errorNotExist;
		}

		/// <summary>
		/// The login validator is always called, but its first message is reported only when
		/// IsAdminUser is set. Otherwise the error is cleared.
		/// </summary>
		private bool AdminNameValidation()
		{
			IResult result = FUsers.ValidateLoginAndDomain(this.AdminName);
			bool errorNotExist = this.IsAdminUser && result.Error;

			this.AdminNameError = errorNotExist ? result.UsersInfos[0] : string.Empty;
			this.RaisePropertyChanged(x => x.AdminName);
			return errorNotExist;
		}

		private bool AdminPasswordRepeatValidation()
		{
			// Null and empty passwords compare equal, so a blank password with a blank repeat
			// passes. A mismatch counts only when IsAdminUser is set.
			bool errorNotExist = this.IsAdminUser && !string.Equals(this.AdminPassword ?? string.Empty, this.AdminPasswordRepeat ?? string.Empty);

			this.AdminPasswordRepeatError = errorNotExist ? Resources.PasswordCheck : string.Empty;
			this.RaisePropertyChanged(x => x.AdminPasswordRepeat);
			return errorNotExist;
		}

		protected void OnCompanyNameChanged()
		{
			this.CompanyNameValidation();
		}

		protected void OnShortCompanyNameChanged()
		{
			this.ShortCompanyNameValidation();
		}

		protected void OnNIPChanged()
		{
			this.NIPValidation();
		}

		protected void OnAdminNameChanged()
		{
			this.AdminNameValidation();
		}

		protected void OnAdminPasswordChanged()
		{
			this.AdminPasswordRepeatValidation();
		}

		protected void OnAdminPasswordRepeatChanged()
		{
			this.AdminPasswordRepeatValidation();
		}

		/// <summary>
		/// Resets the login and both passwords. When these assignments change a value, the
		/// generated setters call the name and password change handlers, which re-run their
		/// validation.
		/// </summary>
		protected void OnIsAdminUserChanged()
		{
			this.AdminName = Resources.Admin;
			this.AdminPassword = string.Empty;
			this.AdminPasswordRepeat = string.Empty;
		}

		/// <summary>
		/// Errors are cleared first so leftovers from an earlier visit do not show before the user
		/// edits anything.
		/// </summary>
		protected override void Initialize()
		{
			ValidationByPropertyAttribute.ClearAllErrors(this);

			// On a revisit, when licence registration is enabled and has data, the registered
			// company name and tax number overwrite what the user typed, and their change handlers
			// validate the new values.
			if (this.IsVisited)
			{
				if (this.Model.LicenceRegistrationModel.IsRegistrationEnabled && this.Model.LicenceRegistrationModel.RegistrationData != null)
				{
					this.CompanyName = this.Model.LicenceRegistrationModel.RegistrationData.CompanyData.Name;
					this.NIP = this.Model.LicenceRegistrationModel.RegistrationData.CompanyData.NIP;
				}
			}
		}

		/// <summary>
		/// Return values are ignored; the results stay in the Error properties.
		/// </summary>
		public override void ValidateProperties()
		{
			this.CompanyNameValidation();
			this.ShortCompanyNameValidation();
			this.NIPValidation();
			this.AdminNameValidation();
			this.AdminPasswordRepeatValidation();
		}

		/// <summary>
		/// This page does no background work, and the operation always reports success.
		/// </summary>
		protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
		{
			func = () => { return true; };
		}

		private bool NIPCheckError()
		{
			bool result = true;
			FPersons.CheckNIP(this.NIP, out result);
			return !result;
		}
	}
}
