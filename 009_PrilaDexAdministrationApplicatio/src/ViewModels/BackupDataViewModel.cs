/*
 * Collects and checks the settings for creating a company database from a backup file on one
 * wizard page, writing into the shared AddCompanyData. Setting a field runs that field's check
 * through the POCO change hooks, and ValidateProperties runs every check again along with the
 * nested logging-parameters view model. When the user moves on, NextBackgroundOperation returns a
 * function that checks against the server: the database must not exist, the backup must verify and
 * the login parameters must pass. Only when all of these pass does it create the company from the
 * backup and broadcast a company-list refresh.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.Interfaces.Messages;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Administration.BusinessLayer.Models;
using Unity;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Validations;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
	[POCOViewModel(ImplementIDataErrorInfo = true)]
	public class BackupDataViewModel : WizardPageViewModel
	{
		private IUnityContainer container;

		public BackupDataViewModel(IUnityContainer container, ISageMessageBoxService sageMessageBoxService, AddCompanyData data) :
			base(sageMessageBoxService, false)
		{
			this.container = container;
			// A new backup model replaces any that is already on the shared data, so values from
			// an earlier pass through this page are dropped.
			data.DBackupDataModel = new BackupDataModel();
			Model = data;
			NextButtonText = Properties.Resources.SetCompany;
			// The nested view model works on the shared data's logging-parameter model;
			// Initialize, Save, validation and the background step all delegate to it.
			LPViewModel = ViewModelSource.Create(() => new LogParametersViewModel(Model.DLogParametersModel));
		}

		AddCompanyData Model { get; set; }

		public virtual LogParametersViewModel LPViewModel { get; set; }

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
				return Properties.Resources.Database;
			}
		}

		[ValidationByPropertyAttribute]
		public virtual string CopyName { get; set; }

		public virtual string CopyNameError { get; set; }

		[ValidationByPropertyAttribute]
		public virtual string DatabaseName { get; set; }

		public virtual string DatabaseNameError { get; set; }


		protected IOpenFileDialogService OpenFileDialogService { get { return this.GetService<IOpenFileDialogService>(); } }

		/// <summary>
		/// Returns true when the name is invalid. It checks only while IsCurrent is set, and each
		/// rule runs only if the earlier ones passed, so the error names the first rule broken: an
		/// empty name, then a character other than ASCII letters, digits, underscore or Polish
		/// letters, then more than 123 characters. For example, "Firma-1" stops at the character
		/// rule and gets DatabaseNameWrong.
		/// </summary>
		private bool DatabaseNameValidation()
		{
			bool flag = false;
			if (IsCurrent)
			{
				flag = string.IsNullOrEmpty(DatabaseName);
				DatabaseNameError = (flag) ? Properties.Resources.DatabaseNameEmpty : string.Empty;

				if (!flag)
				{
					var objAlphaPattern = new Regex("[^a-zA-Z0-9_ąćęłńóśźżĄĆĘŁŃÓŚŹŻ]");
					if (objAlphaPattern.IsMatch(DatabaseName))
					{
						flag = true;
						DatabaseNameError = Properties.Resources.DatabaseNameWrong;
					}
				}

				if (!flag)
				{
					if (DatabaseName.Length > 123)
					{
						flag = true;
						DatabaseNameError = Properties.Resources.DatabaseMaxLength;
					}
				}
			}
			this.RaisePropertyChanged(x => x.DatabaseName);

			return flag;
		}
		/// <summary>
		/// Also returns true on error: an empty path gives CopyNameEmpty, and a path with no
		/// existing file gives FilePathError.
		/// </summary>
		private bool CopyNameValidation()
		{
			bool flag = false;
			if (IsCurrent)
			{
				flag = string.IsNullOrEmpty(CopyName);
				CopyNameError = (flag) ? Properties.Resources.CopyNameEmpty : string.Empty;

				if (!flag)
				{
					flag = !File.Exists(CopyName);
					CopyNameError = (flag) ? Properties.Resources.FilePathError : string.Empty;
				}
			}

			this.RaisePropertyChanged(x => x.CopyName);
			return flag;
		}


		/// <summary>
		/// The DevExpress POCO proxy calls these hooks whenever the virtual property is set, so
		/// each edit is checked at once.
		/// </summary>
		protected void OnDatabaseNameChanged()
		{
			DatabaseNameValidation();
		}
		protected void OnCopyNameChanged()
		{
			CopyNameValidation();
		}

		protected override void Initialize()
		{
			if (LPViewModel != null)
			{
				LPViewModel.Initialize();
			}
			ValidationByPropertyAttribute.ClearAllErrors(this);
			base.Initialize();
		}

		protected override void Save()
		{
			Model.DServerDataModel.DatabaseName = DatabaseName;
			Model.DBackupDataModel.CopyName = CopyName;
			LPViewModel.Save();
			base.Save();
		}

		/// <summary>
		/// Both field errors are cleared before the base validation so that no stale message
		/// survives; each field is then checked again.
		/// </summary>
		public override void ValidateProperties()
		{
			CopyNameError = string.Empty;
			DatabaseNameError = string.Empty;
			base.Validate();


			DatabaseNameValidation();
			CopyNameValidation();
			LPViewModel.ValidateProperties();
		}

		protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
		{
			msg = Properties.Resources.CreateFromBackupData;
			// Every check runs without stopping at the first failure, so all the errors show at
			// once. DatabaseError returns true on a problem, but ValidateCopy returns true on
			// success.
			func = () =>
			{
				bool flag = false;

				if (DatabaseError())
				{
					DatabaseNameError = Properties.Resources.DatabaseNameExists;
					flag = true;
				}

				if (!ValidateCopy())
				{
					flag = true;
				}

				// Without AdmAndUsrChecked the server credentials from the shared model are passed
				// in; with it only the server name is passed. In both branches a true result
				// counts as a failure.
				if (!(LPViewModel.AdmAndUsrChecked))
				{
					if (LPViewModel.ValidateOperation(Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked, true))
					{
						flag = true;
					}
				}
				else
				{
					if (LPViewModel.ValidateOperation(Model.DServerDataModel.ServerName))
					{
						flag = true;
					}
				}


				if (flag)
				{
					Validate();
					return false;
				}

				// The function returns true whether or not the creation succeeds; the outcome is
				// kept only in IsOK.
				Model.DCompanySummaryModel.IsOK = CompanyCreatorService.CreateFromBackup(Model, container);

				if (Model.DCompanySummaryModel.IsOK)
				{
					RefreshCompanyList Mess = new RefreshCompanyList(Model);
					DevExpress.Mvvm.Messenger.Default.Send<RefreshCompanyList>(Mess);
				}
				return true;
			};
		}

		public void FileChoose()
		{
			IOpenFileDialogService dialogService = OpenFileDialogService;
			// The dialog opens at the server's default backup location. On cancel CopyName keeps
			// its value; otherwise setting it triggers the copy-name check.
			if (!dialogService.ShowDialog(DBAdministrator.GetDefaultBackupLocation(Model.DServerDataModel.ServerName)))
			{
				return;
			}
			CopyName = dialogService.GetFullFileName();
		}

		/// <summary>
		/// The server verifies the chosen backup against the target database name, and on failure
		/// the short form of the result becomes the CopyName error.
		/// </summary>
		private bool ValidateCopy()
		{
			var retValue = DBAdministrator.VerifyBackup(Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked, CopyName, DatabaseName);

			if (retValue.Success)
			{
				ValidationByPropertyAttribute.ClearError(this, el => el.CopyName);

				return true;
			}
			else
			{
				ValidationByPropertyAttribute.SetError(this, el => el.CopyName, retValue.ToStringShort());
				return false;
			}
		}
		private bool DatabaseError()
		{
			return DBAdministrator.CheckIfDatabaseExists(DatabaseName, Model.DServerDataModel.ServerName, Model.DServerDataModel.UserName, Model.DServerDataModel.UserPassword, Model.DServerDataModel.LoggingChecked);
		}
	}
}
