/*
 * Lets the user optionally register licences and then creates the company. The page wraps a
 * RegistrationDataViewModel resolved from the Unity container. Initialize feeds it the name and
 * tax number from the company data page, and Save writes the registration choice, the registration
 * data and any licence numbers back into the shared IAddCompanyData. NextBackgroundOperation
 * validates the registration data, then returns a function that runs company creation while cancel
 * and close are blocked and creation progress is forwarded.
 */
namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
	using System;
	using System.Linq;
	using System.Windows;

	using DevExpress.Mvvm;
	using DevExpress.Mvvm.DataAnnotations;
	using DevExpress.Mvvm.POCO;

	using PrilaDex.Administration.ApplicationLayer.Properties;
	using PrilaDex.Administration.Interfaces;
	using PrilaDex.Administration.Interfaces.Models;
	using PrilaDex.Common.Styles.Generic.Services;
	using PrilaDex.Common.Styles.Generic.Validations;
	using PrilaDex.Common.Styles.Generic.ViewModels;

	using PrilaDex.OnlineLicencing.Interfaces.Entities;
	using PrilaDex.OnlineLicencing.SQL.ApplicationLayer.ViewModels;

	using Symfonia.Common.BLL;
	using Symfonia.Common.Defs;
	using Symfonia.Common.LibInfrastructure;
	using Symfonia.Common.Users;

	using Unity;

	/// <summary>
	/// Rejestracja licencji w firmie.
	/// </summary>
	[POCOViewModel(ImplementIDataErrorInfo = true)]
	public class CompanyLicenseRegistrationViewModel : WizardPageViewModel
	{
		/// <summary>
		/// Fields backing CanClose and CanCancel. The creation function sets both to false while it
		/// runs and restores true and null afterwards.
		/// </summary>
		public bool? canClose;
		public bool canCancel = true;

		private IUnityContainer container;
		private IAddCompanyData Model { get; set; }

		public override bool CanCancel
		{
			get { return this.canCancel; }
		}

		public override bool? CanClose
		{
			get { return this.canClose; }
		}

		public virtual RegistrationDataViewModel RegistrationLicenceDataViewModel { get; set; }

		public virtual bool IsRegistrationEnabled { get; set; }

		public override string Title
		{
			get
			{
				return "Rejestracja licencji";
			}
		}

		public CompanyLicenseRegistrationViewModel(IUnityContainer container,
			ISageMessageBoxService sageMessageBoxService,
			IAddCompanyData data)
			: base(sageMessageBoxService, true)
		{
			this.Model = data;
			this.container = container;

			this.NextButtonText = Resources.SetCompany;
			this.IsRegistrationEnabled = false;
			this.RaisePropertyChanged(x => x.IsRegistrationEnabled);

			// The nested registration view model is created only when the container has it
			// registered. HideExternalLicenceOptions and ShowTargetID set its display mode.
			if (this.container.IsRegistered(typeof(RegistrationDataViewModel)))
			{
				this.RegistrationLicenceDataViewModel = this.container.Resolve<RegistrationDataViewModel>();
				this.RegistrationLicenceDataViewModel.HideExternalLicenceOptions = true;
				this.RegistrationLicenceDataViewModel.ShowTargetID = true;
			}
		}

		public void OnIsRegistrationEnabledChanged()
		{
			this.RegistrationLicenceDataViewModel.Enabled = this.IsRegistrationEnabled;
		}

		protected override void NextBackgroundOperation(ref Func<bool> func, Action<string> setProgress)
		{
			// When registration is on and its data fails validation, the returned function yields
			// false and no company is created.
			if (this.IsRegistrationEnabled && !this.RegistrationLicenceDataViewModel.Validate())
			{
				setProgress(string.Empty);
				func = () =>
				{
					return false;
				};

				return;
			}

			setProgress(string.Empty);
			setProgress(Resources.CompanyCreateMessage);
			func = () =>
			{
				this.canCancel = false;
				this.canClose = false;

				// The handler is attached to the static ProgressChanged event only for the
				// duration of CompanyCreate and detached afterwards, so later operations do not
				// update this page.
				EventHandler<ProgressChangedEventArgs> progressChanged = (sender, e) => this.OperationProgressScope_ProgressChanged(sender, e, setProgress);
				OperationProgressScope.ProgressChanged += progressChanged;

				ICreateCompany service = this.container.Resolve<ICreateCompany>();
				// The creation result is stored in DCompanySummaryModel.IsOK, and the company list
				// refresh message is sent only on success. The function itself returns true either
				// way.
				this.Model.DCompanySummaryModel.IsOK = service.CompanyCreate(this.Model, false);

				CompanyCreatorService.SetSummary(this.Model);

				if (this.Model.DCompanySummaryModel.IsOK)
				{
					var send = new PrilaDex.Administration.Interfaces.Messages.RefreshCompanyList(this.Model);
					DevExpress.Mvvm.Messenger.Default.Send<PrilaDex.Administration.Interfaces.Messages.RefreshCompanyList>(send);
				}

				OperationProgressScope.ProgressChanged -= progressChanged;
				this.canCancel = true;
				this.canClose = null;

				return true;
			};
		}

		private void OperationProgressScope_ProgressChanged(object sender, ProgressChangedEventArgs e, Action<string> setProgress)
		{
			// A progress value of 40 shows as the creation message followed by " 40 %".
			setProgress(Resources.CompanyCreateMessage + " " + e.Progress.ToString() + " %");
		}

		protected override void Initialize()
		{
			base.Initialize();

			// Name and tax number come from CompanyDataViewModel.Save, so the registration form
			// starts with what the user typed.
			this.RegistrationLicenceDataViewModel.Enabled = this.IsRegistrationEnabled;
			this.RegistrationLicenceDataViewModel.CompanyName = this.Model.DCompanyDataModel.CompanyName;
			this.RegistrationLicenceDataViewModel.TaxId = this.Model.DCompanyDataModel.NIP;

			this.RegistrationLicenceDataViewModel.InternetConnectionUpdate();
		}

		/// <summary>
		/// Registration data is kept only when registration is enabled; otherwise it is set to
		/// null. When enabled, the registered name and tax number replace the typed ones, and
		/// CompanyDataViewModel.Initialize reads them back on a revisit.
		/// </summary>
		protected override void Save()
		{
			base.Save();

			this.Model.LicenceRegistrationModel.IsRegistrationEnabled = this.IsRegistrationEnabled;
			this.Model.LicenceRegistrationModel.RegistrationData = this.IsRegistrationEnabled ? this.RegistrationLicenceDataViewModel.TempRegistrationData : null;

			if (this.IsRegistrationEnabled)
			{
				this.Model.DCompanyDataModel.CompanyName = this.Model.LicenceRegistrationModel.RegistrationData.CompanyData.Name;
				this.Model.DCompanyDataModel.NIP = this.Model.LicenceRegistrationModel.RegistrationData.CompanyData.NIP;

				if (this.RegistrationLicenceDataViewModel.TempRegistrationData.LicencesToRegister != null
					&& this.RegistrationLicenceDataViewModel.TempRegistrationData.LicencesToRegister.Items != null
					&& this.RegistrationLicenceDataViewModel.TempRegistrationData.LicencesToRegister.Items.Count > 0)
				{
					// Licence numbers are joined with ", ", so two licences "A" and "B" become "A,
					// B". With no licences, LicenceNumber is left unchanged.
					var licences = this.RegistrationLicenceDataViewModel.TempRegistrationData.LicencesToRegister.Items
						.Select(x => x.LicenceNumber);
					this.Model.DCompanyDataModel.LicenceNumber = string.Join(", ", licences);
				}
			}
		}
	}
}
