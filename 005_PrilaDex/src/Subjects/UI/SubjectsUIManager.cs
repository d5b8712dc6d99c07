/*
 * Shared UI entry points for contractors: a one-time initialization flag, a modal dialog that
 * shows one contractor's details, and two navigation groups built on first read. The dialog checks
 * the current user's view right before building anything and reports every failure through
 * Messenger instead of throwing. Both navigation properties create their object on first access,
 * keep it in a static field and return that same instance on later reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Defs;
using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Subjects.UI.Controls;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.UI.Controls;
using PrilaDex.UI.Forms;
using PrilaDex.UI.Resources;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Contractors;
using ImageResource = PrilaDex.UI.Resources.CoreImageResource;
using TextResource = PrilaDex.UI.Resources.CoreTextResource;

namespace PrilaDex.Subjects.UI
{
	#region SubjectUIManager

	public static class SubjectsUIManager
	{
		private static BoolLock _initialized = new BoolLock(false);
		private static bool _initializing = false;
		/// <summary>
		/// Returns an empty result on every call after the first, so callers cannot tell a first
		/// run from a repeat. Any exception is added to the result instead of being rethrown.
		/// </summary>
		public static IResult Initialize()
		{
			CResult m = new CResult("SubjectsUIManager.Initialize");
			
			try
			{
				// The lock on the flag object makes the check and the set one step, so two threads
				// cannot both get past the guard.
				lock (_initialized)
				{
					// sprawdzenie czy nie inicjalizowany lub już zainicjalizowany
					if (_initializing || _initialized)
						return m;

					try
					{
						_initializing = true;
						_initialized.State = true;
					}
					finally
					{
						_initializing = false;
					}
				}

			}
			catch (Exception e)
			{
				m.Add(e);
			}
			return m;
		}
		
		#region ShowContractorForm
		/// <summary>
		/// Returns DialogResult.None when the contractor is null or the view right is missing. In
		/// both cases an error message has been shown, so callers should not report it again.
		/// </summary>
		public static DialogResult ShowContractorForm(IWin32Window owner, IRepositoryContractor contractor)
		{
			DialogResult result = DialogResult.None;
			try
			{
				if (contractor == null) throw new Exception("Brak podmiotu w EDS");

				IResult res = SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.View));
				if (res.Error)
				{
					Messenger.ShowError(res);
					return result;
				}

				ContractorData data = new ContractorData(false);
				data.InitializeByContractor(contractor);
				data.Dock = DockStyle.Fill;

				FormWithHelpCtrl form = new FormWithHelpCtrl();
				// The maximum size is set before the client size, so a large details control is
				// capped to the screen's working area rather than growing past it.
				form.MaximumSize = Screen.GetWorkingArea(form).Size;
				form.ClientSize = data.Size;
				form.Controls.Add(data);
				form.Text = "Szczegóły kontrahenta";
				if (data != null)
					form.HelpProvider.SetHelpKeyword(form, data.HelpKeyWord);

				result = form.ShowDialog(owner);
			}
			catch (Exception exc)
			{
				Messenger.ShowError(exc);
			}

			return result;
		}
		#endregion

		#region ContractorsNavigation
		private static readonly Guid NAVID_CONTRACTORS = new Guid("bd7eabd4-24ef-4d9e-a414-6e4591e9f3bc");
		private static FilterNavigationGroup _cons = null;
		public static FilterNavigationGroup ContractorsNavigation
		{
			get
			{
				if (_cons == null)
				{
					// A value of 0 sets no right flags. eDokumenty is used only when the plugin
					// allows electronic documents alone.
					ApplicationFuncionality rightsFlags = 0;
					if (DocumentsSystemManager.DocumentsSystemPlugin != null && DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly)
						rightsFlags = ApplicationFuncionality.eDokumenty;

					_cons = new FilterNavigationGroup(NAVID_CONTRACTORS,
						PrilaDex.DocumentsSystem.Services.Resources.SubjectTextResource.Contractors,
						"150121",
						CoreImageResource.Customer_24,
						CoreImageResource.Customer_16,
						rightsFlags);

					List<IListedDetailedElementFeatureFilterSet> filters = null;
					// An error result or a null filter list raises BadResultException to whoever
					// reads the property.
					IResult res = ContractorService.GetPredefinedFilters(out filters);
					if (res.Error || filters == null)
						throw new BadResultException(res);

					List<INavigationDetails<IListedDetailedElementFeatureFilterSet>> filterElements = new List<INavigationDetails<IListedDetailedElementFeatureFilterSet>>();
					foreach (var filter in filters)
						filterElements.Add(new FilterConnectedDetail(filter, () => new ContractorData()));

					_cons.AddFixedFilterGroup(PrilaDex.Resources.PublicTextResource.PredefinedFilters, filterElements, true);
					_cons.RegisterUserFilterGroup(PrilaDex.Resources.PublicTextResource.UserFilters, new ContractorElementType(false), () => new ContractorData());
					// Perform is called only after the fixed and user filter groups are added, so
					// they are included in it.
					_cons.Perform();
				}

				return _cons;
			}
		}
		#endregion

		#region WhiteListArchivesNavigation
		private static readonly Guid NAVID_WLARCHIVES = new Guid("551EB47A-9249-4EB0-A0E6-16D5FD77E40B");
		private static ChangeableListedDetailedNavigation _wlArchives = null;
		public static ChangeableListedDetailedNavigation WhiteListArchivesNavigation
		{
			get
			{
				if (_wlArchives == null)
				{
					_wlArchives = new ChangeableListedDetailedNavigation(NAVID_WLARCHIVES,
						PrilaDex.DocumentsSystem.Services.Resources.SubjectTextResource.TaxPayerRegisterArchives,
						"150151",
						CoreImageResource.nominal_record_24,
						CoreImageResource.nominal_record_16,
						null);

					// The single element is added with Guid.Empty as its identifier.
					_wlArchives.AddElement(new CustomDetailedNavigationElement(Guid.Empty, new PrilaDex.DocumentsSystem.UI.temp.subjects.Contractor.WLArchivesListedDetailedElementType(), new PrilaDex.DocumentsSystem.UI.temp.subjects.Contractor.VerificationArchives()));
				}
				return _wlArchives;
			}
		}
		#endregion ;
	}
	#endregion;
}
