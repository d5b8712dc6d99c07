/*
 * Keeps the contractor part of a document editor: either a contractor chosen from the card index
 * or the typed-in data of an incidental one, plus the name, NIP and address shown on the document.
 * OnLoadData fills the fields from the document DTO, mostly by writing backing fields directly.
 * OnCollectData writes them back, and OnNewDocument clears them. Choosing a contractor goes
 * through HmfNavigator callbacks into UseContractor, which sets ContractorId; its setter reloads
 * card-index data from ContractorRepository and raises ContractorChanged. Server-mode data sources
 * feed the grids with contractors and the chosen contractor's post-office addresses, and a
 * registered policy reports a missing contractor at an adjustable severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Grid;
using Prism.Commands;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Wpf.Attributes;
using PrilaDex.Common.Wpf.Services;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using PrilaDex.Handel.ApplicationLayer.Ports;
using PrilaDex.Handel.ApplicationLayer.Validation.Attributes;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
	/// <summary>
	/// Defines a contractor data viewmodel for document.
	/// </summary>
	/// <typeparam name="T">Document type.</typeparam>
	public class DocumentContractorDataViewModel<T> : DocumentPartViewModel<T>, IDocumentContractorDataViewModel<T>
		where T : class, IContractorData
	{
		/// <summary>
		/// Created once in InitializeCommands and exposed through read-only properties, so bindings
		/// always see the same command instances.
		/// </summary>
		private ICommand contractorAddCommand;
		private ICommand createContractorCommand;
		private ICommand newContractorAddCommand;
		private ICommand openContractorDetailsCommand;

		/// <summary>
		/// OnLoadData writes this field directly instead of going through ContractorId, which skips
		/// the setter's guards, the repository reload and ContractorChanged.
		/// </summary>
		private int? contractorId;
		private string contractorName;
		private string contractorShortcut;
		private string contractorNip;
		private string contractorStreet;
		private string contractorStreetNumber;
		private string contractorFlatNumber;
		private string contractorPostalCode;
		private string contractorCity;
		private string contractorCountry = string.Empty;
		/// <summary>
		/// Card-index snapshot of the chosen contractor; it is set together with
		/// currentContractorInfo in UpdateCardIndexCotractorData, but ClearContractorData resets
		/// only this one.
		/// </summary>
		private IDocumentContractorInfoDTO actualCardIndexContractorInfo;
		private bool isIncidentalContractor;
		private bool contractorCanNegotiatePrice;
		/// <summary>
		/// Passed as old and new value in ContractorChanged and ContractorDataChanged; it is
		/// replaced by the repository on selection and taken from the DTO on load.
		/// </summary>
		private IDocumentContractorInfoDTO currentContractorInfo = null;
		private string contractorAddressName;
		/// <summary>
		/// Severity of the "no contractor" error; it is only read by ContractorRequiredPolicy.
		/// </summary>
		private ErrorSeverity missingContractorSeverity;
		/// <summary>
		/// Snapshot of incidental contractor data handed to the incidental contractor dialog; it is
		/// refreshed by SetIncidentalContractor or lazily by GetContractorAddressData.
		/// </summary>
		private ContractorAddressDataDTO memorizedContractorDto;
		/// <summary>
		/// Reused across reads; each getter of the matching view source reassigns QueryableSource,
		/// so the grid data follows the current ContractorId.
		/// </summary>
		private EntityServerModeDataSource serverDataSource = new EntityServerModeDataSource();
		private EntityServerModeDataSource serverDataSourceAddresses = new EntityServerModeDataSource();

		/// <summary>
		/// Initializes instance of contractor data viewmodel.
		/// </summary>
		public DocumentContractorDataViewModel()
		{
			// The can-execute lambdas read PermissionsManager only when invoked, so the commands
			// can be built here before property injection fills that dependency.
			InitializeCommands();

			// Set before the policy is registered; the setter re-notifies ContractorId only when
			// errors already exist.
			MissingContractorSeverity = ErrorSeverity.MandatoryButMakesNoSense;
			RegisterValidationPolicy(ContractorRequiredPolicy);
			// With this true, ContractorRequiredPolicy reports an error whenever no contractor is
			// chosen and the contractor is not incidental.
			ContractorIsMandatory = true;
		}

		/// <summary>
		/// Akcja wywoływana przy odświeżaniu kontrahenta, aktualizująca dane odbiorcy.
		/// </summary>
		protected Action UpdateReceiverOnContractorChange { get; set; }

		/// <summary>
		/// Metoda pozwalająca na wprowadzenie dodatkowych danych z kontrahenta.
		/// </summary>
		public Action<IDocumentContractorInfoDTO> AssignAdditionalDataFromContractor { get; set; }

		/// <summary>
		/// Event called when a contractor changes.
		/// </summary>
		public event ContractorChanged ContractorChanged;

		/// <summary>
		/// Event called when other data of contractor change.
		/// </summary>
		public event ContractorChanged ContractorDataChanged;

		/// <summary>
		/// Pełny adres kontrahenta.
		/// </summary>
		public string ContractorFullAddress => ContractorStreet + " " + ContractorStreetNumber + (!string.IsNullOrEmpty(ContractorFlatNumber) ? " / " + ContractorFlatNumber : string.Empty) + Environment.NewLine + ContractorPostalCode + " " + ContractorCity;

		/// <summary>
		/// Zależność do repozytorium służącego do pobrania danych adresowych kontrahenta
		/// </summary>
		[Unity.Dependency]
		public IContractorPostOfficeAddressesRepository ContractorAddressRepository { get; set; }

		/// <summary>
		/// Zależność do interfejsu zarządzania uprawnieniami
		/// </summary>
		[Unity.Dependency]
		public IPermissionsManager PermissionsManager { get; set; }

		/// <summary>
		/// Zależność do repozytorium służącego do pobrania danych kontahenta.
		/// </summary>
		[Unity.Dependency]
		public IContractorRepository ContractorRepository { get; set; }


		/// <summary>
		/// Navigator HMF.
		/// </summary>
		[Unity.Dependency]
		public IHmfNavigator HmfNavigator { get; set; }

		/// <summary>
		/// Navigator okna dialogowego z podaniem danych kontrahenta.
		/// </summary>
		[Unity.Dependency]
		public IIncidentalContractorNavigator IncidentalContractorNavigator { get; set; }

		/// <summary>
		/// Zależność do interfejsu zarządzania użytkownikami
		/// </summary>
		[Unity.Dependency]
		public ILoginService LoginService { get; set; }


		private void InitializeCommands()
		{
			// Picking from the card index is enabled only if SafeVerifyAccess accepts this fixed
			// permission descriptor.
			contractorAddCommand = new DelegateCommand(() => { AddContractorFromCardIndex(); },
				()=>PermissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2303','LorvomexERP':'d81460e9-d62b-46c3-af3a-b24b8e998166'}" }));

			// Passes false, so the new contractor is created without being attached to the
			// document, and no permission check is made.
			createContractorCommand = new DelegateCommand(() => { CreateNewContractor(false); });

			newContractorAddCommand = new DelegateCommand(() => { CreateNewContractor(true); }, 
				()=> PermissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2070','LorvomexERP':'0c33b1fb-24dc-4f78-a3af-5b241f21d3a7'}" }));

			openContractorDetailsCommand = new DelegateCommand(() => { OpenContractorDetails(); });
		}

		/// <summary>
		/// Komenda służąca do wybrania kontrahenta z kartoteki i dodania go do dokumentu.
		/// </summary>
		public ICommand ContractorAddCommand => contractorAddCommand;

		/// <summary>
		/// Komenda służąca do utworzenia nowego kontrahenta.
		/// </summary>
		public ICommand CreateContractorCommand => createContractorCommand;

		/// <summary>
		/// Komenda służąca do utworzenia nowego kontrahenta i dodania go do dokumentu.
		/// </summary>
		public ICommand NewContractorAddCommand => newContractorAddCommand;

		/// <summary>
		/// Komenda służąca do otwarcia szczegółów kontrahenta.
		/// </summary>
		public ICommand OpenContractorDetailsCommand => openContractorDetailsCommand;


		/// <summary>
		/// Source of contractors.
		/// </summary>
		public IQueryable<ContractorsShort> ContractorsSource
		{
			get
			{
				if (MasterViewModel?.WorkingContext != null)
				{
					// Keeps the current contractor even when it is inactive. For example, with
					// ContractorId 7 inactive, rows are all active ones plus id 7, so the chosen
					// row still resolves in the lookup and in UseContractor.
					return ContractorRepository.GetContractorsShortIQueryable(MasterViewModel.WorkingContext).Where(c => c.Active == true || c.Id == ContractorId);
				}
				return null;
			}
		}

		/// <summary>
		/// ViewModel's source of contractors.
		/// </summary>
		public System.ComponentModel.IListSource ContractorsViewSource
		{
			get
			{
				if (MasterViewModel?.WorkingContext != null)
				{
					// Reassigned on every read, so raising PropertyChanged for
					// ContractorsViewSource rebuilds the grid data from the current filter.
					serverDataSource.QueryableSource = ContractorsSource;
					return serverDataSource.Data;
				}
				return null;
			}
		}

		/// <summary>
		/// Source of contractors adresses.
		/// </summary>
		public IQueryable<ContractorPostOfficeAddresses> ContractorAddresses
		{
			get
			{
				if (MasterViewModel == null)
					return null;
				// ContractorId is captured in the query, so with no contractor the filter matches
				// nothing and the address list is empty rather than unfiltered.
				return ContractorAddressRepository.GetQueryable(MasterViewModel.WorkingContext).Where(a => ContractorId.HasValue && a.Khid == ContractorId.Value);
			}
		}

		/// <summary>
		/// ViewModel's source of contractors.
		/// </summary>
		public System.ComponentModel.IListSource ContractorAddressesViewSource
		{
			get
			{
				if (MasterViewModel?.WorkingContext != null)
				{
					serverDataSourceAddresses.QueryableSource = ContractorAddresses;
					return serverDataSourceAddresses.Data;
				}
				return null;
			}
		}

		/// <inheritdoc cref="ViewModelBase.OnInitialize"/>
		protected override void OnInitialize(IDocumentBaseViewModel<T> masterViewModel)
		{
			base.OnInitialize(masterViewModel);
			// Raised after base initialization so that bindings re-query now that MasterViewModel
			// and its WorkingContext are available.
			OnPropertyChanged(nameof(ContractorsSource));
			OnPropertyChanged(nameof(ContractorAddresses));
		}

		/// <inheritdoc cref="IModelBasedViewModel{T}.OnCollectData"/>
		protected override void OnCollectData(T dto)
		{
			base.OnCollectData(dto);

			dto.ContractorId = ContractorId;

			// An empty code is written when no card-index contractor backs the document, such as
			// an incidental or missing one.
			if (ActualCardIndexContractorInfo != null)
				dto.ContractorCode = ActualCardIndexContractorInfo.Code;
			else
				dto.ContractorCode = "";

			// A fresh address DTO is always assigned; it is filled only for a chosen or incidental
			// contractor, otherwise it stays empty.
			dto.ContractorAddressData = new ContractorAddressDataDTO();
			if (contractorId.HasValue || IsIncidentalContractor)
			{
				dto.ContractorAddressData.Name = ContractorName;
				dto.ContractorAddressData.NIP = ContractorNip;
				dto.ContractorAddressData.Street = ContractorStreet;
				dto.ContractorAddressData.HouseNumber = ContractorStreetNumber;
				dto.ContractorAddressData.FlatNumber = ContractorFlatNumber;
				dto.ContractorAddressData.City = ContractorCity;
				dto.ContractorAddressData.PostalCode = ContractorPostalCode;
				dto.ContractorAddressData.CountrySymbol = ContractorCountry;
				dto.ContractorAddressData.AddressName = ContractorAddressName;
			}
		}

		/// <inheritdoc cref="IModelBasedViewModel{T}.OnLoadData"/>
		protected override void OnLoadData(T dto)
		{
			try
			{
				base.OnLoadData(dto);

				// Fields are written directly so the IsIncidentalContractor setter does not clear
				// data and the ContractorId setter neither ignores a null id nor reloads from the
				// repository.
				isIncidentalContractor = false;

				contractorId = dto.ContractorId;
				OnPropertyChanged(nameof(ContractorId));

				if (dto.ContractorAddressData != null)
				{
					ContractorName = dto.ContractorAddressData.Name;
					ContractorNip = dto.ContractorAddressData.NIP;
					ContractorStreet = dto.ContractorAddressData.Street;
					ContractorStreetNumber = dto.ContractorAddressData.HouseNumber;
					ContractorFlatNumber = dto.ContractorAddressData.FlatNumber;
					ContractorCity = dto.ContractorAddressData.City;
					ContractorPostalCode = dto.ContractorAddressData.PostalCode;
					ContractorCountry = dto.ContractorAddressData.CountrySymbol;
					// Set via the field so the ContractorAddressName setter does not look up a
					// stored address and overwrite the address just loaded.
					contractorAddressName = dto.ContractorAddressData.AddressName;
					OnPropertyChanged(nameof(ContractorAddressName));
				}

				// Contractor info comes from the document itself here, not from the repository as
				// on a new selection.
				CurrentContractorInfo = dto.CurrentContractorInfo;

				// No id but some address data means the document carries an incidental contractor;
				// for example, a null id with a name set gives true, and all fields blank gives
				// false.
				if (!ContractorId.HasValue && !IsContractorAddressEmpty())
				{
					isIncidentalContractor = true;
				}

				OnPropertyChanged(nameof(IsIncidentalContractor));
			}
			finally
			{
				// Raised in finally so listeners hear about the load even if copying fails; the
				// old value is passed as null.
				ContractorDataChanged?.Invoke(new ContractorChangedEventArgs(null, currentContractorInfo));
			}
		}

		/// <inheritdoc cref="IModelBasedViewModel{T}.OnNewDocument"/>
		protected override void OnNewDocument(NewDocumentParameters documentParameters)
		{
			base.OnNewDocument(documentParameters);
			// A new document starts with blank contractor fields; ContractorId and the incidental
			// flag are not reset here.
			ClearContractorData();
		}

		/// <summary>
		/// Id of contractor.
		/// </summary>
		public int? ContractorId
		{
			get => contractorId;
			set
			{
				// Blokada zmiany kontrahenta dla dokumentu z kombi.
				if (!value.HasValue && (MasterViewModel?.IsReadOnly ?? false)) return;

				// A null value cannot replace a chosen contractor, so a cleared lookup editor
				// leaves the current contractor in place.
				if (!value.HasValue && contractorId.HasValue)
					return;

				if (value != contractorId)
				{
					// Captured before UpdateCardIndexCotractorData replaces currentContractorInfo,
					// so ContractorChanged carries both the previous and the new info.
					var oldCurrentContractorInfo = currentContractorInfo;

					contractorId = value;
					OnPropertyChanged(nameof(ContractorId));
					if (contractorId.HasValue)
					{
						OnPropertyChanged(nameof(ContractorAddresses));
						OnPropertyChanged(nameof(ContractorAddressesViewSource));
						// Setting the fixed default address name makes its setter copy a stored
						// address with that name, if one exists. UpdateCardIndexCotractorData then
						// overwrites most of those fields with card data, but not the country.
						ContractorAddressName = "adres domyślny";
						// The setter only clears data when switching to true, so this just drops
						// the incidental flag and keeps the fields.
						IsIncidentalContractor = false;
					}
					UpdateCardIndexCotractorData();

					ContractorChanged?.Invoke(new ContractorChangedEventArgs(oldCurrentContractorInfo, currentContractorInfo));
				}
			}
		}

		/// <summary>
		/// Name of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorName
		{
			get => contractorName;
			set
			{
				// Like the other address setters, this notifies only on a real change and also
				// re-notifies ContractorFullAddress.
				if (value != contractorName)
				{
					contractorName = value;
					OnPropertyChanged(nameof(ContractorName));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Shortcut of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorShortcut
		{
			get => contractorShortcut;
			set
			{
				if (value != contractorShortcut)
				{
					contractorShortcut = value;
					OnPropertyChanged(nameof(ContractorShortcut));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Number of NIP.
		/// </summary>
		[DocumentRequired(ErrorMessageFormatKey = "Validation_MissingContractorNip", Severity = ErrorSeverity.WithoutSenseButMandatoryServicePurpose)]
		public string ContractorNip
		{
			get => contractorNip;
			set
			{
				if (contractorNip != value)
				{
					contractorNip = value;
					OnPropertyChanged(nameof(ContractorNip));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Name of street of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorStreet
		{
			get => contractorStreet;
			set
			{
				if (value != contractorStreet)
				{
					contractorStreet = value;
					OnPropertyChanged(nameof(ContractorStreet));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Number of street of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorStreetNumber
		{
			get => contractorStreetNumber;
			set
			{
				if (value != contractorStreetNumber)
				{
					contractorStreetNumber = value;
					OnPropertyChanged(nameof(ContractorStreetNumber));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Number of flat of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorFlatNumber
		{
			get => contractorFlatNumber;
			set
			{
				if (value != contractorFlatNumber)
				{
					contractorFlatNumber = value;
					OnPropertyChanged(nameof(ContractorFlatNumber));
					// ContractorFullAddress is street, number and " / flat" when a flat is set,
					// then a new line with postal code and city. For example, "A", "5", "3", "P",
					// "C" give "A 5 / 3" and "P C", and with an empty flat the first line is "A
					// 5".
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Postal code of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorPostalCode
		{
			get => contractorPostalCode;
			set
			{
				if (value != contractorPostalCode)
				{
					contractorPostalCode = value;
					OnPropertyChanged(nameof(ContractorPostalCode));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// City of contractor.
		/// </summary>
		[DirtyCheck]
		public string ContractorCity
		{
			get => contractorCity;
			set
			{
				if (value != contractorCity)
				{
					contractorCity = value;
					OnPropertyChanged(nameof(ContractorCity));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Country of contractor.
		/// </summary>
		public string ContractorCountry
		{
			get => contractorCountry;
			set
			{
				if (value != contractorCountry)
				{
					contractorCountry = value;
					OnPropertyChanged(nameof(ContractorCountry));
					OnPropertyChanged(nameof(ContractorFullAddress));
				}
			}
		}

		/// <summary>
		/// Contractor's card index data.
		/// </summary>
		public IDocumentContractorInfoDTO ActualCardIndexContractorInfo
		{
			get => 	actualCardIndexContractorInfo;
			set
			{
				// Compares references, so assigning an equal but distinct DTO still raises a
				// change.
				if (actualCardIndexContractorInfo != value)
				{
					actualCardIndexContractorInfo = value;
					OnPropertyChanged(nameof(ActualCardIndexContractorInfo));
				}
			}
		}

		/// <summary>
		/// Obtain true if contractor is incidental.
		/// </summary>
		public bool IsIncidentalContractor
		{
			get => isIncidentalContractor;
			set
			{
				if (isIncidentalContractor != value)
				{
					isIncidentalContractor = value;
					OnPropertyChanged(nameof(IsIncidentalContractor));
					// Switching to incidental blanks the card-index fields and then offers null to
					// ContractorId, whose setter ignores null while a contractor is chosen.
					if (isIncidentalContractor)
					{
						ClearContractorData();
						ContractorId = null;
					}
				}
			}
		}

		/// <summary>
		/// Obtain true if contractor can negotiate price.
		/// </summary>
		public bool ContractorCanNegotiatePrice
		{
			get => contractorCanNegotiatePrice;
			set
			{
				if (contractorCanNegotiatePrice != value)
				{
					contractorCanNegotiatePrice = value;
					OnPropertyChanged(nameof(ContractorCanNegotiatePrice));
				}
			}
		}

		/// <summary>
		/// Obtain current contractor information.
		/// </summary>
		public IDocumentContractorInfoDTO CurrentContractorInfo
		{
			get => currentContractorInfo;
			protected set
			{
				if (currentContractorInfo != value)
				{
					currentContractorInfo = value;
					OnPropertyChanged(nameof(CurrentContractorInfo));
				}
			}
		}

		/// <summary>
		/// Nazwa adresu kontrahenta.
		/// </summary>
		public string ContractorAddressName
		{
			get => contractorAddressName;
			set
			{
				if (contractorAddressName != value)
				{
					contractorAddressName = value;
					OnPropertyChanged(nameof(ContractorAddressName));

					// Runs a query against the chosen contractor's addresses; when no address has
					// this name, including when no contractor is chosen, the current address
					// fields stay as they are.
					if ((ContractorAddresses?.FirstOrDefault(p => p.AddressName == contractorAddressName)) is ContractorPostOfficeAddresses address)
					{
						ContractorStreet = address.Street;
						ContractorStreetNumber = address.HouseNo;
						ContractorFlatNumber = address.ApartmentNo;
						ContractorPostalCode = address.PostCode;
						ContractorCity = address.Place;
						ContractorCountry = address.Country;
					}
				}
			}
		}

		/// <summary>
		/// Indicates if contractor is mandatory.
		/// </summary>
		public bool ContractorIsMandatory { get; set; }

		/// <summary>
		/// Ustawia wagę błędu braku kontrahenta.
		/// </summary>
		public ErrorSeverity MissingContractorSeverity
		{
			// Write-only; re-notifying ContractorId while errors exist lets the validation for
			// that property pick up the new severity.
			set
			{
				if (value != missingContractorSeverity)
				{
					missingContractorSeverity = value;
					if (HasErrors) OnPropertyChanged(nameof(ContractorId));
				}
			}
		}

		private List<ValidationErrorInfo> ContractorRequiredPolicy(ViewModelBase viewModel, string propertyName)
		{
			var result = new List<ValidationErrorInfo>();

			// Runs only for ContractorId or IsIncidentalContractor, and for every other property
			// it returns an empty list.
			if (propertyName == nameof(ContractorId) || propertyName == nameof(IsIncidentalContractor))
			{
				// One error, attached to ContractorId, when there is neither a contractor id nor
				// an incidental contractor and a contractor is mandatory.
				if (!ContractorId.HasValue && !IsIncidentalContractor && ContractorIsMandatory)
				{
					var error = new ValidationErrorInfo
					{
						Message = "Nie wybrano kontrahenta.",
						PropertyName = nameof(ContractorId),
						Severity = missingContractorSeverity
					};
					result.Add(error);
				}
			}

			return result;
		}

		/// <summary>
		/// With an id, loads the contractor from the repository and copies name, NIP and address
		/// into the fields. Shortcut, country and address name are not touched. A null result or no
		/// id clears only CurrentContractorInfo, so ActualCardIndexContractorInfo and the fields
		/// keep their previous values.
		/// </summary>
		private void UpdateCardIndexCotractorData()
		{			
			if (contractorId.HasValue)
			{
				var documentContractorInfo = ContractorRepository.GetDocumentContractorInfo(contractorId.Value);
				if (documentContractorInfo != null)
				{
					var contractorInfo = new DocumentContractorInfoDTO(documentContractorInfo);
					CurrentContractorInfo = contractorInfo;
					ActualCardIndexContractorInfo = contractorInfo;
					ContractorName = contractorInfo.Name;
					ContractorNip = contractorInfo.Nip;
					ContractorCity = contractorInfo.City;
					ContractorStreet = contractorInfo.Street;
					ContractorPostalCode = contractorInfo.PostCode;
					ContractorStreetNumber = contractorInfo.HouseNumber;
					ContractorFlatNumber = contractorInfo.FlatNumber;
					ContractorCanNegotiatePrice = contractorInfo.CanNegotiatePrice;
					// Gives subscribers a chance to copy further contractor data once the standard
					// fields are set.
					AssignAdditionalDataFromContractor?.Invoke(contractorInfo);
				}
				else
				{
					CurrentContractorInfo = null;
				}
			}
			else
			{
				CurrentContractorInfo = null;
			}
		}

		/// <summary>
		/// Clear contractor data propeties.
		/// </summary>
		public void ClearContractorData()
		{
			// Country, address name, ContractorCanNegotiatePrice and CurrentContractorInfo are not
			// reset here.
			ActualCardIndexContractorInfo = null;
			ContractorName = "";
			ContractorNip = "";
			ContractorCity = "";
			ContractorStreet = "";
			ContractorPostalCode = "";
			ContractorStreetNumber = "";
			ContractorFlatNumber = "";
		}

		private void OpenContractorDetails()
		{
			if (IsIncidentalContractor)
			{
				// The dialog is locked when the master view model is read-only or forbids a
				// contractor change; a master without ILockAndReadOnlyCheck never locks it.
				var viewModel = MasterViewModel as ILockAndReadOnlyCheck;
				var isLocked = viewModel != null && (viewModel.IsReadOnly || viewModel.IsContractorChangeNotAllowed);

				IncidentalContractorNavigator.ShowDialog(isLocked, GetContractorAddressData(), this);
			}
			else
			{
				// Read-only if either the lock interface or the master view model itself reports
				// it.
				var isReadonly = (MasterViewModel as ILockAndReadOnlyCheck)?.IsReadOnly==true
				                 || MasterViewModel.IsReadOnly;

                // A read-only document opens the contractor without an edit callback.
                if (ContractorId.HasValue && isReadonly)
				{
					HmfNavigator.OpenContractor(ContractorId.Value, false);
				}
				else if (ContractorId.HasValue)
				{
					// The editable path needs a LinkClient; without one the command does nothing.
					if (MasterViewModel?.LinkClient != null)
					{
						HmfNavigator.OpenContractor(ContractorId.Value, MasterViewModel.LinkClient, ContractorEdited, false);
					}
				}
			}
		}

		/// <summary>
		/// Method, which is called after contractor editing.
		/// </summary>
		/// <param name="data">Edited contractor data.</param>
		protected virtual void ContractorEdited(UseLinkData data)
		{
			// After editing, the same contractor is reloaded from the card index and the
			// contractor list is re-queried so changed names show up.
			IsIncidentalContractor = false;
			RefreshContractorId();
			OnPropertyChanged(nameof(ContractorsSource));
		}

        /// <summary>
        /// Method forces to refresh <see cref="ContractorId"/> with all bindings.
        /// </summary>
        /// <param name="updateReceiverOnContractorChange">For setting receiver values.</param>
        protected virtual void RefreshContractorId(bool updateReceiverOnContractorChange = true)
		{
			// The receiver update runs first, before the address and card data are refreshed.
			if (updateReceiverOnContractorChange) { UpdateReceiverOnContractorChange?.Invoke(); }
			OnPropertyChanged(nameof(ContractorId));
			OnPropertyChanged(nameof(ContractorAddresses));
			OnPropertyChanged(nameof(ContractorAddressesViewSource));
			ContractorAddressName = "adres domyślny";
			IsIncidentalContractor = false;
			UpdateCardIndexCotractorData();

			// Old and new info are the same object here, so listeners only learn that the current
			// contractor's data was refreshed.
			ContractorChanged?.Invoke(new ContractorChangedEventArgs(currentContractorInfo, currentContractorInfo));
		}

		/// <summary>
		/// With use true, a new contractor is created through the LinkClient and attached to the
		/// document through the callback. With false, NewContractor(0, 0) opens creation without
		/// any callback.
		/// </summary>
		private void CreateNewContractor(bool use)
		{
			if(use)
			{
				if (MasterViewModel?.LinkClient != null)
				{
					HmfNavigator.NewContractor(MasterViewModel.LinkClient, new Action<UseLinkData>(data =>
					{
						if (data != null)
							UseContractor(data.Id);
					}));
				}
				return;
			}
			HmfNavigator.NewContractor(0, 0);
		}

		/// <summary>
		/// Adds clicked contractor from card index to document.
		/// </summary>
		public void AddContractorFromCardIndex()
		{

			// Without a LinkClient nothing opens, and a callback with null data, such as a
			// cancelled choice, changes nothing.
			if (MasterViewModel?.LinkClient != null)
			{
				HmfNavigator.ChooseContractor(MasterViewModel.LinkClient, new Action<UseLinkData>(data =>
				{
					if (data != null)
						UseContractor(data.Id);
				}));
			}
			return;
		}

		private void UseContractor(int id)
		{
			// The incidental flag is dropped before the id is set, so the contractor-required
			// check and the address reload see a card-index contractor.
			IsIncidentalContractor = false;
			OnPropertyChanged(nameof(ContractorsViewSource));
			ContractorId = id;
			// ContractorsSource always includes the current id, so an inactive contractor is found
			// here and triggers the warning with its shortcut.
			var contractor = ContractorsSource.FirstOrDefault(x => x.Id == id);
			if (!contractor.Active)
			{
				MasterViewModel.ShowMessageService.ShowWarning($"Kontrahent o kodzie {contractor.Shortcut } jest nieaktywny.", null);
			}
			OnPropertyChanged(nameof(ContractorsViewSource));
		}

		private bool IsIncidentalContractorDataValid()
		{
			// Only the name is required; every other incidental field may be blank.
			if (string.IsNullOrWhiteSpace(ContractorName))
			{
				return false;
			}

			return true;
		}

		/// <inheritdoc cref="IDocumentContractorDataViewModel{T}.SetIncidentalContractor"/>
		public void SetIncidentalContractor(IContractorAddressDataDTO contractorData)
		{
			// The flag is set first because switching to incidental clears the fields that are
			// filled in below.
			IsIncidentalContractor = true;
			ContractorName = contractorData.Name;
			ContractorNip = contractorData.NIP;
			ContractorStreet = contractorData.Street;
			ContractorStreetNumber = contractorData.HouseNumber;
			ContractorFlatNumber = contractorData.FlatNumber;
			ContractorPostalCode = contractorData.PostalCode;
			ContractorCity = contractorData.City;
			ContractorCountry = contractorData.CountrySymbol;

			// Snapshots the new values for the next GetContractorAddressData call; the address
			// name is not part of it.
			UpdateMemorizedContractor();
		}

		/// <inheritdoc cref="IDocumentContractorDataViewModel{T}.GetContractorAddressData()"/>
		public IContractorAddressDataDTO GetContractorAddressData()
		{
			// A snapshot is built lazily only when none exists and no card-index contractor is
			// chosen. For example, with ContractorId 5 and no snapshot, the result is a new empty
			// DTO.
			if (memorizedContractorDto == null && !contractorId.HasValue)
			{
				UpdateMemorizedContractor();
			}

			return memorizedContractorDto ?? new ContractorAddressDataDTO();
		}

		private void UpdateMemorizedContractor()
		{
			memorizedContractorDto = new ContractorAddressDataDTO
			{
				Name = ContractorName,
				NIP = ContractorNip,
				Street = ContractorStreet,
				HouseNumber = ContractorStreetNumber,
				FlatNumber = ContractorFlatNumber,
				PostalCode = ContractorPostalCode,
				City = ContractorCity,
				CountrySymbol = ContractorCountry
			};
		}

		/// <summary>
		/// Checks if incidental contractor is empty.
		/// </summary>
		protected bool IsContractorAddressEmpty()
		{
			// Counts as empty when all text fields are blank and the country is blank or "PL", so
			// a default country alone does not make a contractor incidental; shortcut and address
			// name are not checked.
			return string.IsNullOrWhiteSpace(ContractorName) 
			       && string.IsNullOrWhiteSpace(ContractorNip) 
			       && string.IsNullOrWhiteSpace(ContractorStreet) 
			       && string.IsNullOrWhiteSpace(ContractorStreetNumber) 
			       && string.IsNullOrWhiteSpace(ContractorFlatNumber) 
			       && string.IsNullOrWhiteSpace(ContractorCity) 
			       && (string.IsNullOrWhiteSpace(ContractorCountry) || ContractorCountry == "PL"); //Polska.
		}
	}
}
