/*
 * Runs the backup flow for one company by switching a single displayed view model. It starts on a
 * configuration view model, and when that reports a finished backup it swaps in a summary view
 * model filled from the configuration's results. Callers pass two callbacks, one run after a
 * regular backup and one after an online backup. Requests to close the window go through CanClose,
 * which asks whichever view model is shown at the time.
 */
using System;

using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{

	public class BackupNavigationViewModel
	{
		#region backup views
		BackupConfigViewModel bckpConfigviewModel;
		BackupSummaryViewModel bckpSummaryViewModel;
		#endregion

		private Action runOnBackupSucceded;
		private Action runOnBackupOnlineSucceded;

		#region Ctor
		/// <summary>
		/// Metoda konstruktora klasy BackupNavigationViewModel
		/// </summary>
		public BackupNavigationViewModel(IDBAdministrator dbAdmin, IOnlineBackupService onlineService, IHelpOnline helpService, IBackupSettingsService settingsService, string shortCompanyName, string companyNIP,
			string currentUser, string backupDirectory, string productName, Action runOnBackupSucceded, Action runOnBackupOnlineSucceded)
		{
			try
			{
// Creating it through ViewModelSource gives the POCO proxy. The three subscriptions below tie the
// configuration's completion events and close request to this class.
bckpConfigviewModel = ViewModelSource.Create(() => new BackupConfigViewModel(dbAdmin,
																  onlineService,
																  helpService,
																  settingsService,
																  shortCompanyName,
																  companyNIP,
																  currentUser,
																  backupDirectory,
																  productName));   
				bckpConfigviewModel.AfterBackupFinished += new Action(AfterBackupFinished);
				bckpConfigviewModel.AfterBackupOnlineFinished += new Action(AfterBackupOnlineFinished);
				bckpConfigviewModel.CanCloseWindow += new Func<Boolean>(CanClose);
				SelectedViewModel = bckpConfigviewModel;
				IsSummaryView = false;
				this.runOnBackupSucceded = runOnBackupSucceded;
				this.runOnBackupOnlineSucceded = runOnBackupOnlineSucceded;
			}
			catch (Exception)
			{
			}
		}

		#endregion
		#region Callback Actions
		/// <summary>
		/// Results are copied at the moment the backup finishes. The StringBuilder logs are shared
		/// references, not copies, and the summary reads them on demand, so later appends on the
		/// configuration side also show in the summary. The view switches before the caller's
		/// callback runs.
		/// </summary>
		private void AfterBackupFinished()
		{
			try
			{
				bckpSummaryViewModel = ViewModelSource.Create(() => new BackupSummaryViewModel());
				
				bckpSummaryViewModel.ShortCompanyName = bckpConfigviewModel.ShortCompanyName;
				bckpSummaryViewModel.BackupName = bckpConfigviewModel.BackupName;
				bckpSummaryViewModel.BackupSQLFolder = bckpConfigviewModel.BackupSQLFolder;
				bckpSummaryViewModel.BackupServerFolder = bckpConfigviewModel.BackupServerFolder;
				bckpSummaryViewModel.BackupLocalFolder = bckpConfigviewModel.BackupLocalFolder;
				bckpSummaryViewModel.IsBackupFileOnServer = bckpConfigviewModel.IsBackupFileOnServer;
				bckpSummaryViewModel.IsBackupFileLocally = bckpConfigviewModel.IsBackupFileLocally;
				bckpSummaryViewModel.OperationsLog = bckpConfigviewModel.OperationLog;
				bckpSummaryViewModel.SuccedeedOperations = bckpConfigviewModel.SuccedeedOperations;
				bckpSummaryViewModel.FailedOperations = bckpConfigviewModel.FailedOperations;
				bckpSummaryViewModel.FileRemovedFromServer = bckpConfigviewModel.ServerFileRemoved;
				IsSummaryView = true;
				SelectedViewModel = bckpSummaryViewModel;
				runOnBackupSucceded?.Invoke();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// When an online backup finishes, the configuration view stays shown and only the caller's
		/// callback runs.
		/// </summary>
		private void AfterBackupOnlineFinished()
		{
			
			try
			{
				runOnBackupOnlineSucceded?.Invoke();
			}
			catch (Exception)
			{
			}
		}
		#endregion
		#region Props
		protected virtual IMessageBoxService MessageBoxService { get { return null; } }
		public virtual Boolean IsSummaryView { get; set; }
		public virtual Object SelectedViewModel { get; set; }
		#endregion


		/// <summary>
		/// A shown view model that does not implement IAskBeforeClose never blocks closing, and the
		/// summary always allows it.
		/// </summary>
		public bool CanClose()
		{
			var service = SelectedViewModel as IAskBeforeClose;
			return service == null || service.CanClose();
		}
	}
}
