/*
 * Keeps the receiver of a document next to the contractor data handled by the base view model, and
 * moves it between the document DTO and bound properties. OnLoadData and OnNewDocument detach the
 * class's own PropertyChanged handler while they fill fields, then attach it again. While
 * attached, that handler copies each changed contractor field onto the receiver when the receiver
 * is flagged as coming from the contractor and editing is allowed. Picking a receiver by id loads
 * its card-index data from ContractorRepository and applies its named default address. An
 * incidental receiver has no id and keeps typed-in data, and OnCollectData writes id, code and
 * address back to the DTO.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Core.ServerMode;
using Prism.Commands;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Wpf.Attributes;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Users.Interfaces.Services;

#endregion

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
	public class DocumentContractorAndDeliveryDataViewModel<T> : DocumentContractorDataViewModel<T>,
		IDocumentContractorAndDeliveryDataViewModel<T>
		where T : class, IDeliveryData, IContractorData
	{
		private readonly ICountryRepository countryRepository;
		/// <summary>
		/// One server-mode source is reused, and ReceiverAddressesViewSource points it at a fresh
		/// query on each read.
		/// </summary>
		private EntityServerModeDataSource serverDataSource = new EntityServerModeDataSource();

		private ICommand receiverAddCommand;
		private ICommand createNewReceiverCommand;
		private ICommand openReceiverDetailsCommand;

		private string receiverAddressName;
		private IDocumentContractorInfoDTO actualCardIndexReceiverInfo;

		private int? receiverId;
		private IDocumentContractorInfoDTO currentReceiverInfo;
		private string receiverName;
		private string receiverShortcut;
		private string receiverNip;
		private string receiverStreet;
		private string receiverStreetNumber;
		private string receiverFlatNumber;
		private string receiverPostalCode;
		private string receiverCity;
		private string receiverCountry = string.Empty;
		private bool isIncidentalReceiver;
		private bool isReceiverFromContractor;

		/// <summary>
		/// Snapshot of incidental receiver data, written by SetIncidentalReceiver and
		/// UpdateMemorizedReceiver and handed out by GetReceiverAddressData.
		/// </summary>
		private IContractorAddressDataDTO memorizedReceiverDto;

		/// <summary>
		/// Starts true, and BlockReceiverEditionPosibility is the only code here that lowers it
		/// without raising PropertyChanged.
		/// </summary>
		private bool allowEditReceiverData = true;

		#region constructor

		public DocumentContractorAndDeliveryDataViewModel(ICountryRepository countryRepository)
		{
			InitializeCommands();
			this.countryRepository = countryRepository;

			// Hands the base class a callback that re-marks the receiver as the contractor when
			// both ids still match.
			UpdateReceiverOnContractorChange = OnUpdateReceiverOnContractorChange;
		}

		private void OnUpdateReceiverOnContractorChange()
		{
			if (this.ReceiverId != null && this.ContractorId != null && this.ReceiverId == this.ContractorId) //  Jeżeli powiązany kontrahent jest ponownie zaciągany, a odbiorca wskazywał na niego wcześniej i nie został zmieniony
				this.IsReceiverFromContractor = true;
		}
		#endregion

		#region commands initialization

		private void InitializeCommands()
		{
			// Can execute only when PermissionsManager.SafeVerifyAccess accepts the given
			// permission string; the other two commands are always enabled.
			receiverAddCommand = new DelegateCommand(() => { AddReceiverFromCardIndex(); }, () => PermissionsManager.SafeVerifyAccess("{'Symfonia':'2303','SymfoniaERP':'d81460e9-d62b-46c3-af3a-b24b8e998166'}"));
			createNewReceiverCommand = new DelegateCommand(() => { CreateNewReceiver(); });
			openReceiverDetailsCommand = new DelegateCommand(() => { OpenReceiverDetails(); });
		}

		#endregion

		#region commands access

		public ICommand ReceiverAddCommand => receiverAddCommand;

		public ICommand CreateNewReceiverCommand => createNewReceiverCommand;

		public ICommand OpenReceiverDetailsCommand => openReceiverDetailsCommand;

		#endregion

		#region events

		/// <inheritdoc />
		public event ReceiverChanged ReceiverChanged;

		#endregion

		#region properties

		/// <summary>
		/// Filters the contractor address table by Khid against ReceiverId, so with no receiver id
		/// the query yields no rows, and with no MasterViewModel it returns null.
		/// </summary>
		public IQueryable<ContractorPostOfficeAddresses> ReceiverAddresses => MasterViewModel == null ? null : ContractorAddressRepository.GetQueryable(MasterViewModel.WorkingContext).Where(a => ReceiverId.HasValue && a.Khid == ReceiverId.Value);

		public IListSource ReceiverAddressesViewSource
		{
			get
			{
				// Without a working context there is nothing to query, so the grid gets null
				// instead of stale data from an earlier receiver.
				if (MasterViewModel?.WorkingContext != null)
				{
					serverDataSource.QueryableSource = ReceiverAddresses;
					return serverDataSource.Data;
				}

				return null;
			}
		}

		/// <summary>
		/// Queries the repository again on every read and keeps only active countries, sorted by
		/// Name.
		/// </summary>
		public IEnumerable<Country> ActiveCountriesSource => countryRepository.GetAll().Where(x => x.IsActive).OrderBy(x => x.Name);
		#endregion

		/// <summary>
		/// Listens to this view model's own PropertyChanged, so it also sees receiver changes,
		/// which simply fall through to the else branch.
		/// </summary>
		private void DocumentContractorAndDeliveryDataViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Contractor edits are mirrored only while the receiver follows the contractor and
			// editing is allowed. Fields are written directly so the receiver setters do not
			// re-run UpdateIsReceiverFromContractor while mirroring.
			if (isReceiverFromContractor && AllowEditReceiverData)
			{
				if (e.PropertyName == nameof(ContractorId))
					ReceiverId = ContractorId;
				else if (e.PropertyName == nameof(ContractorName))
				{
					receiverName = ContractorName;
					OnPropertyChanged(nameof(ReceiverName));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorStreet))
				{
					receiverStreet = ContractorStreet;
					OnPropertyChanged(nameof(ReceiverStreet));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorFlatNumber))
				{
					receiverFlatNumber = ContractorFlatNumber;
					OnPropertyChanged(nameof(ReceiverFlatNumber));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorStreetNumber))
				{
					receiverStreetNumber = ContractorStreetNumber;
					OnPropertyChanged(nameof(ReceiverStreetNumber));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorPostalCode))
				{
					receiverPostalCode = ContractorPostalCode;
					OnPropertyChanged(nameof(ReceiverPostalCode));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorCity))
				{
					receiverCity = ContractorCity;
					OnPropertyChanged(nameof(ReceiverCity));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorCountry))
				{
					receiverCountry = ContractorCountry;
					OnPropertyChanged(nameof(ReceiverCountry));
					OnPropertyChanged(nameof(ReceiverFullAddress));
				}
				else if (e.PropertyName == nameof(ContractorNip))
				{
					receiverNip = ContractorNip;
					OnPropertyChanged(nameof(ReceiverNip));
				}
				else if (e.PropertyName == nameof(IsIncidentalContractor))
				{
					isIncidentalReceiver = IsIncidentalContractor;
					OnPropertyChanged(nameof(IsIncidentalReceiver));
				}
			}
			else
				UpdateIsReceiverFromContractor();
		}

		protected override void OnNewDocument(NewDocumentParameters documentParameters)
		{
			// Detached so contractor values set by the base class are not copied into the receiver
			// before it is cleared.
			PropertyChanged -= DocumentContractorAndDeliveryDataViewModel_PropertyChanged;
			base.OnNewDocument(documentParameters);
			ClearReceiverData();

			// Set after clearing, because the setters in ClearReceiverData may have recomputed the
			// flag. A new document starts with the receiver following the contractor.
			IsReceiverFromContractor = true;

			PropertyChanged += DocumentContractorAndDeliveryDataViewModel_PropertyChanged;
		}

		protected override void OnLoadData(T dto)
		{
			// Detached for the whole load so that loading the contractor does not overwrite the
			// receiver stored in the DTO.
			PropertyChanged -= DocumentContractorAndDeliveryDataViewModel_PropertyChanged;
			base.OnLoadData(dto);

			isIncidentalReceiver = false;
			// Written to the field to skip the setter, which would fetch card data, apply the
			// default address and raise ReceiverChanged.
			receiverId = dto.ReceiverId;

			OnPropertyChanged(nameof(ReceiverId));
			
			if (receiverId != null)
			{
				// When receiver and contractor are the same entry, the contractor info already
				// loaded is reused instead of querying the repository.
				if (dto.ReceiverId == dto.ContractorId)
					this.CurrentReceiverInfo = dto.CurrentContractorInfo;
				else
				{
					DocumentContractorInfoDBO receiverInfo = this.ContractorRepository.GetDocumentContractorInfo((int)receiverId);

					if (receiverInfo != null)
						this.CurrentReceiverInfo = new DocumentContractorInfoDTO(receiverInfo);
				}
			};

			if (dto.ReceiverAddressData != null)
			{
				ReceiverName = dto.ReceiverAddressData.Name;
				ReceiverNip = dto.ReceiverAddressData.NIP;
				ReceiverStreet = dto.ReceiverAddressData.Street;
				ReceiverStreetNumber = dto.ReceiverAddressData.HouseNumber;
				ReceiverFlatNumber = dto.ReceiverAddressData.FlatNumber;
				ReceiverCity = dto.ReceiverAddressData.City;
				ReceiverPostalCode = dto.ReceiverAddressData.PostalCode;
				ReceiverCountry = dto.ReceiverAddressData.CountrySymbol;

				// Written to the field because the property setter would look up a stored address
				// and overwrite the street and city just loaded.
				receiverAddressName = dto.ReceiverAddressData.AddressName;

				OnPropertyChanged(nameof(ReceiverAddressName));
			}

			// No id but some address data marks the receiver as incidental. An id of null with
			// only Country "PL" counts as empty and stays non-incidental.
			if (ReceiverId == null && !IsReceiverAddressEmpty())
				this.isIncidentalReceiver = true;

			OnPropertyChanged(nameof(IsIncidentalReceiver));
			UpdateIsReceiverFromContractor();

			// Attached again only after every receiver value is in place.
			this.PropertyChanged += DocumentContractorAndDeliveryDataViewModel_PropertyChanged;

		}

		protected override void OnCollectData(T dto)
		{
			base.OnCollectData(dto);
			dto.ReceiverId = ReceiverId;
			
			// Without card-index info, for example for an incidental receiver, the code is written
			// as an empty string.
			if (ActualCardIndexReceiverInfo != null)
				dto.ReceiverCode = ActualCardIndexReceiverInfo.Code;
			else
				dto.ReceiverCode = "";
			
			dto.ReceiverAddressData = new ContractorAddressDataDTO
									  {
										  Name = ReceiverName,
										  NIP = ReceiverNip,
										  Street = ReceiverStreet,
										  HouseNumber = ReceiverStreetNumber,
										  FlatNumber = ReceiverFlatNumber,
										  City = ReceiverCity,
										  CountrySymbol = ReceiverCountry,
										  PostalCode = ReceiverPostalCode,
										  AddressName = ReceiverAddressName,
									  };
		}

		#region properties

		public string ReceiverAddressName
		{
			get => receiverAddressName;

			set
			{
				if (receiverAddressName != value)
				{
					receiverAddressName = value;

					OnPropertyChanged(nameof(ReceiverAddressName));

					// Picks the receiver's stored address whose name matches and copies its parts
					// into the receiver fields. When no address matches, the current fields stay
					// as they are.
					ContractorPostOfficeAddresses receiverAddress = ReceiverAddresses.Where(p => p.AddressName == receiverAddressName).FirstOrDefault();
					
					if (receiverAddress != null)
					{
						ReceiverStreet = receiverAddress.Street;
						ReceiverStreetNumber = receiverAddress.HouseNo;
						ReceiverFlatNumber = receiverAddress.ApartmentNo;
						ReceiverPostalCode = receiverAddress.PostCode;
						ReceiverCity = receiverAddress.Place;
						ReceiverCountry = receiverAddress.Country;
					}
				}
			}
		}

		public IDocumentContractorInfoDTO ActualCardIndexReceiverInfo
		{
			get => actualCardIndexReceiverInfo;
			set
			{
				if (actualCardIndexReceiverInfo != value)
				{
					actualCardIndexReceiverInfo = value;

					OnPropertyChanged(nameof(ActualCardIndexReceiverInfo));
				}
			}
		}

		public int? ReceiverId
		{
			get => receiverId;
			set
			{
				// Clearing the receiver is ignored on a read-only document, so callers that pass
				// null there, such as IsIncidentalReceiver, leave the id as it was.
				if (value == null && MasterViewModel != null && MasterViewModel.IsReadOnly) return;
				int? oldValue = receiverId;

				if (oldValue != value)
				{
					// Uses the new value: true only when the receiver already followed the
					// contractor and now points at the contractor's id. It is passed on in
					// ReceiverChanged.
					bool isReceiverFromContractorBefore = IsReceiverFromContractor && value == this.ContractorId;

					// Captured before UpdateCardIndexReceiverData replaces CurrentReceiverInfo, so
					// the event can carry both the old and the new info.
					IDocumentContractorInfoDTO oldReceiverInfo = this.CurrentReceiverInfo; //  Do zdarzenia ReceiverChanged

					receiverId = value;

					OnPropertyChanged(nameof(ReceiverId));

					UpdateCardIndexReceiverData();

					if (receiverId != null)
					{
						OnPropertyChanged(nameof(ReceiverAddresses));
						OnPropertyChanged(nameof(ReceiverAddressesViewSource));

						// Triggers the address lookup in ReceiverAddressName, which overwrites the
						// card-index address with the stored address of that name if there is one.
						// If the name is unchanged, the setter does nothing.
						ReceiverAddressName = "adres domyślny";
						// Has no effect when the flag is already false, because only setting it to
						// true clears the receiver.
						IsIncidentalReceiver = false;
					}

					if (!isReceiverFromContractorBefore) //  Jeżeli odbiorca nie wskazywał na kontrahenta, więc search repository nie wywołał aktualizacji
						UpdateIsReceiverFromContractor();

					if (ReceiverChanged != null)
						ReceiverChanged(new ReceiverChangedEventArgs(oldReceiverInfo, this.CurrentReceiverInfo, isReceiverFromContractorBefore));
				}
			}
		}

		public IDocumentContractorInfoDTO CurrentReceiverInfo
		{
			get => currentReceiverInfo;
			// Protected so that only this class and its subclasses replace the info, as OnLoadData
			// and UpdateCardIndexReceiverData do.
			protected set
			{
				if (currentReceiverInfo != value)
				{
					currentReceiverInfo = value;

					OnPropertyChanged(nameof(CurrentReceiverInfo));
				}
			}
		}

		[DirtyCheck]
		public string ReceiverName
		{
			get => receiverName;
			set
			{
				if (value != receiverName)
				{
					receiverName = value;
					OnPropertyChanged(nameof(ReceiverName));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverShortcut
		{
			get => receiverShortcut;
			set
			{
				if (value != receiverShortcut)
				{
					receiverShortcut = value;
					OnPropertyChanged(nameof(ReceiverShortcut));
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverNip
		{
			get => receiverNip;
			set
			{
				if (receiverNip != value)
				{
					receiverNip = value;
					OnPropertyChanged(nameof(ReceiverNip));
					// ReceiverFullAddress does not include the NIP, so this extra notification
					// only refreshes bindings.
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverStreet
		{
			get => receiverStreet;
			set
			{
				if (value != receiverStreet)
				{
					receiverStreet = value;
					OnPropertyChanged(nameof(ReceiverStreet));
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverStreetNumber
		{
			get => receiverStreetNumber;
			set
			{
				if (value != receiverStreetNumber)
				{
					receiverStreetNumber = value;
					OnPropertyChanged(nameof(ReceiverStreetNumber));
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverFlatNumber
		{
			get => receiverFlatNumber;
			set
			{
				if (value != receiverFlatNumber)
				{
					receiverFlatNumber = value;
					OnPropertyChanged(nameof(ReceiverFlatNumber));
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverPostalCode
		{
			get => receiverPostalCode;
			set
			{
				if (value != receiverPostalCode)
				{
					receiverPostalCode = value;
					OnPropertyChanged(nameof(ReceiverPostalCode));
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		[DirtyCheck]
		public string ReceiverCity
		{
			get => receiverCity;
			set
			{
				if (value != receiverCity)
				{
					receiverCity = value;
					OnPropertyChanged(nameof(ReceiverCity));
					OnPropertyChanged(nameof(ReceiverFullAddress));
					UpdateIsReceiverFromContractor();
				}
			}
		}

		public string ReceiverCountry
		{
			get => receiverCountry;
			set
			{
				if (value != receiverCountry)
				{
					receiverCountry = value;
					OnPropertyChanged(nameof(ReceiverCountry));
					// Does not notify ReceiverFullAddress, which leaves out the country.
					UpdateIsReceiverFromContractor();
				}
			}
		}

		/// <summary>
		/// Example: "Main", "5", "3", "00-001", "Town" gives "Main 5 / 3", a newline, then "00-001
		/// Town". An empty flat number drops the " / " part.
		/// </summary>
		public string ReceiverFullAddress => ReceiverStreet + " " + ReceiverStreetNumber + (!string.IsNullOrEmpty(ReceiverFlatNumber) ? " / " + ReceiverFlatNumber : string.Empty) + Environment.NewLine + ReceiverPostalCode + " " + ReceiverCity;

		public bool IsIncidentalReceiver
		{
			get => isIncidentalReceiver;
			set
			{
				if (isIncidentalReceiver != value)
				{
					isIncidentalReceiver = value;

					OnPropertyChanged(nameof(IsIncidentalReceiver));

					// Turning the flag on drops the card-index link and clears the fields; turning
					// it off changes nothing else.
					if (isIncidentalReceiver)
					{
						ReceiverId = null;
						ClearReceiverData();
					}
				}
			}
		}

		public bool IsReceiverFromContractor
		{
			get => isReceiverFromContractor;
			set
			{
				// Does not raise PropertyChanged, so bindings are not told of the new value.
				this.isReceiverFromContractor = value;
			}
		}

		/// <summary>
		/// Flaga decydująca, czy można edytować dane odbiorcy. 
		/// Jeżeli true, to zmiany na kontrahencie nie kopiowane są na odbiorcę, chyba że wskazuje na niego.
		/// </summary>
		public bool AllowEditReceiverData
		{
			get => allowEditReceiverData;
			set
			{
				allowEditReceiverData = value;

				OnPropertyChanged(nameof(AllowEditReceiverData));
			}
		}

		#endregion

		private void UpdateCardIndexReceiverData()
		{
			// Card data replaces every receiver field except the address name. A null id only
			// clears CurrentReceiverInfo and leaves the fields as they are.
			if (receiverId != null)
			{
				DocumentContractorInfoDBO receiverInfo = this.ContractorRepository.GetDocumentContractorInfo((int)receiverId);

				if (receiverInfo != null)
				{
					DocumentContractorInfoDTO receiverInfoDTO = new DocumentContractorInfoDTO(receiverInfo);

					this.CurrentReceiverInfo = receiverInfoDTO;
					this.ActualCardIndexReceiverInfo = receiverInfoDTO;

					ReceiverName = receiverInfoDTO.Name;
					ReceiverNip = receiverInfoDTO.Nip;
					// Takes CountryName from the card, while the DTO and stored addresses fill
					// ReceiverCountry from a country symbol or Country field.
					ReceiverCountry = receiverInfoDTO.CountryName;
					ReceiverCity = receiverInfoDTO.City;
					ReceiverStreet = receiverInfoDTO.Street;
					ReceiverPostalCode = receiverInfoDTO.PostCode;
					ReceiverStreetNumber = receiverInfoDTO.HouseNumber;
					ReceiverFlatNumber = receiverInfoDTO.FlatNumber;
				}
			}
			else
				this.CurrentReceiverInfo = null;
		}

		/// <summary>
		/// Leaves ReceiverCountry, ReceiverShortcut, ReceiverAddressName and ReceiverId unchanged.
		/// </summary>
		public void ClearReceiverData()
		{
			ActualCardIndexReceiverInfo = null;
			ReceiverName = "";
			ReceiverNip = "";
			ReceiverCity = "";
			ReceiverStreet = "";
			ReceiverPostalCode = "";
			ReceiverStreetNumber = "";
			ReceiverFlatNumber = "";
		}

		private void OpenReceiverDetails()
		{
			if (this.IsIncidentalReceiver)
			{
				// The dialog gets the memorized snapshot, which can be older than the current
				// fields if a receiver id was set after it was taken.
				IContractorAddressDataDTO receiverData = this.GetReceiverAddressData();
				this.IncidentalContractorNavigator.ShowDialogForIncidentalReceiver(true, receiverData, this);
			}
			else if (this.ReceiverId != null)
			{
				// A read-only document opens the contractor without an edit callback. An editable
				// one needs a LinkClient, and then ReceiverEdited runs when the contractor is
				// saved.
				if ((MasterViewModel as ILockAndReadOnlyCheck)?.IsReadOnly == true || this.MasterViewModel.IsReadOnly == true)
					HmfNavigator.OpenContractor((int)this.ReceiverId, false);
				else 
					if (MasterViewModel?.LinkClient != null) 
						HmfNavigator.OpenContractor((int)this.ReceiverId, this.MasterViewModel.LinkClient, ReceiverEdited, false);
			}
		}

		private void ReceiverEdited(UseLinkData data)
		{
			UpdateCardIndexReceiverData();

			// Contractor data changed at its source, so the contractor list is refreshed. If the
			// receiver is also the document contractor, RefreshContractorId(false) reloads it too.
			OnPropertyChanged(nameof(ContractorsSource));

			if (ReceiverId == ContractorId)
				RefreshContractorId(false);
		}

		private void CreateNewReceiver()
		{
			if (MasterViewModel?.LinkClient != null)
				HmfNavigator.NewContractor(MasterViewModel.LinkClient, data =>
													 {
														 if (data != null)
															 UseReceiver(data.Id);
													 });
		}

		private void UseReceiver(int id)
		{
			// Cleared before the id is set, because setting the flag to true later would wipe the
			// id again.
			IsIncidentalReceiver = false;
			OnPropertyChanged(nameof(ContractorsViewSource));

			ReceiverId = id;
			ContractorsShort contractor = ContractorsSource.FirstOrDefault(x => x.Id == id);
			
			// Looks the id up in ContractorsSource only to warn when the chosen contractor is
			// inactive.
			if (!contractor.Active)
				MasterViewModel.ShowMessageService.ShowWarning("Kontrahent o kodzie " +contractor.Shortcut + " jest nieaktywny.");

			OnPropertyChanged(nameof(ContractorsViewSource));
		}

		public void AddReceiverFromCardIndex()
		{
			if (MasterViewModel?.LinkClient != null)
				HmfNavigator.ChooseContractor(MasterViewModel.LinkClient,
													   data =>
													   {
														   if (data != null)
														   {
															   // Follows the same steps as UseReceiver, but
															   // refreshes ContractorsSource instead of
															   // ContractorsViewSource.
															   IsIncidentalReceiver = false;

															   OnPropertyChanged(nameof(ContractorsSource));

															   ReceiverId = data.Id;

															   ContractorsShort contractor = ContractorsSource.FirstOrDefault(x => x.Id == data.Id);
															   if (!contractor.Active)
															   {
																   MasterViewModel.ShowMessageService.ShowWarning("Kontrahent o kodzie " + contractor.Shortcut + " jest nieaktywny.");
															   }

															   OnPropertyChanged(nameof(ContractorsSource));
														   }
													   });
		}

		private bool IsIncidentalReceiverDataValid()
		{
			if (string.IsNullOrWhiteSpace(ReceiverName))
				return false;

			return true;
		}

		public void SetIncidentalReceiver(IContractorAddressDataDTO contractorData)
		{
			// Set first because turning incidental mode on clears the id and the fields, and only
			// then are the new values written.
			this.IsIncidentalReceiver = true;
			this.ReceiverName = contractorData.Name;
			this.ReceiverNip = contractorData.NIP;
			this.ReceiverStreet = contractorData.Street;
			this.ReceiverStreetNumber = contractorData.HouseNumber;
			this.ReceiverFlatNumber = contractorData.FlatNumber;
			this.ReceiverPostalCode = contractorData.PostalCode;
			this.ReceiverCity = contractorData.City;
			this.ReceiverCountry = contractorData.CountrySymbol;

			// Takes the snapshot after every field is set, so the dialog gets these values back.
			UpdateMemorizedReceiver();
		}

		public IContractorAddressDataDTO GetReceiverAddressData()
		{
			// A snapshot is taken here only when none exists and no card-index receiver is chosen.
			// Otherwise the stored one, or an empty DTO, is returned.
			if (memorizedReceiverDto == null && !receiverId.HasValue)
				UpdateMemorizedReceiver();

			if (memorizedReceiverDto == null)
				return new ContractorAddressDataDTO();

			return this.memorizedReceiverDto;
		}

		private void UpdateMemorizedReceiver()
		{
			this.memorizedReceiverDto = new ContractorAddressDataDTO
										{
											Name = ReceiverName,
											NIP = ReceiverNip,
											Street = ReceiverStreet,
											HouseNumber = ReceiverStreetNumber,
											FlatNumber = ReceiverFlatNumber,
											PostalCode = ReceiverPostalCode,
											City = ReceiverCity,
											CountrySymbol = ReceiverCountry,
											AddressName = ReceiverAddressName,
										};
		}

		/// <summary>
		/// Postal code is not checked, and Country "PL" counts as empty. For example, only
		/// PostalCode "00-001" with Country "PL" returns true.
		/// </summary>
		protected bool IsReceiverAddressEmpty()
		{
			if (string.IsNullOrWhiteSpace(ReceiverName) && string.IsNullOrWhiteSpace(ReceiverNip) &&
				string.IsNullOrWhiteSpace(ReceiverStreet) && string.IsNullOrWhiteSpace(ReceiverStreetNumber) &&
				string.IsNullOrWhiteSpace(ReceiverFlatNumber) && string.IsNullOrWhiteSpace(ReceiverCity) &&
				(string.IsNullOrWhiteSpace(ReceiverCountry) || ReceiverCountry == "PL"))
				return true;

			return false;
		}

		private void UpdateIsReceiverFromContractor()
		{
			// Runs only after BlockReceiverEditionPosibility has turned editing off.
			if (allowEditReceiverData)
				return;
			// Zależności typu << Jeżeli odbiorca wskazywał na kontrahenta przedtem, wystarczy zmieniono adres, by nie wskazywał i zapętlenie Contractor -> Receiver -> Contractor -> Receiver -> Contractor */
			if (ReceiverId != null || ContractorId != null)
				if (ReceiverId == ContractorId)
					this.isReceiverFromContractor = true;
				else
					this.isReceiverFromContractor = false;
			else
			{
				// With no ids on either side, an incidental receiver follows the contractor only
				// when the full address, name, NIP and country all match.
				if (ReceiverFullAddress == ContractorFullAddress && ReceiverName == ContractorName &&
					ReceiverNip == ContractorNip && ReceiverCountry == ContractorCountry)
					this.isReceiverFromContractor = true;
				else
					this.isReceiverFromContractor = false;
			}
		}

		public void BlockReceiverEditionPosibility()
		{
			// Writes the field without raising PropertyChanged. From then on the handler stops
			// mirroring contractor fields and UpdateIsReceiverFromContractor recomputes the flag.
			this.allowEditReceiverData = false;
		}
	}
}
