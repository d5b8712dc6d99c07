/*
 * Keeps the line items (positions) of a document form: the observable position collection, the
 * current and selected positions, and commands that add products through the navigator, open a
 * product and remove the selected positions. Products chosen in the navigator return through
 * OnUseProduct, which fills the current position or appends new ones from the subclass's
 * CreatePositionViewModel. Each single-item add goes through Positions_CollectionChanged, which
 * initializes the position and gives it the next ordinal number. When a set (or a kit, with
 * DecomposeSetWithPrice) lands on a position, the PositionProductSetEvent subscribed in
 * OnInitialize asks for a count and replaces that position with the product's elements.
 * Additional-field definitions are reloaded on load and on a new document, and each position
 * carries an ExpandoObject with one entry per field.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using Prism.Commands;
using Prism.Events;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Dimensioning.ApplicationLayer;
using PrilaDex.Dimensioning.DataTransferObject;
using PrilaDex.Handel.ApplicationLayer.Events;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.ApplicationLayer.Forms.Validation;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Mapping;
using PrilaDex.Handel.ApplicationLayer.Models;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.EventPubSubEvents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Symfonia.Common.Clasifications;
using Unity;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Services.Inventories;
using PrilaDex.Handel.Interfaces.Services.Reservations;
using PrilaDex.Handel.Interfaces.Repositories.Settlements;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Generic base for document position lists; the position type must support dirty checking so
    /// the collection can be tracked, and subclasses supply concrete positions by overriding
    /// CreatePositionViewModel.
    /// </summary>
    public class DocumentPositionsViewModel<TDocumentDto, TPositionViewModel> : DocumentPartViewModel<TDocumentDto>,
        IDocumentPositionsViewModel<TDocumentDto, TPositionViewModel>
        where TPositionViewModel : class, IDocumentPartViewModel<TDocumentDto>, IDocumentPositionViewModel, IDirtyChecking
        where TDocumentDto : class
    {
        #region constructor

        /// <summary>
        /// Commands are built here so the ICommand properties are non-null before any binding reads
        /// them; injected properties are set after construction, and the CanExecute delegates only
        /// touch them when queried.
        /// </summary>
        public DocumentPositionsViewModel()
        {
            InitializeCommands();
        }
        #endregion

        #region injected dependencies

        [Dependency] public IAdditionalFieldsRepository AdditionalFieldsRepository { get; set; }

        /// <summary>
        /// Can be left null by injection; UpdatePositionsAdditionalFields then resolves it from the
        /// container on first use.
        /// </summary>
        [Dependency] public IHMFCardIndexFeaturesSwitch iHMFCardIndexFeaturesSwitch { get; set; }

        [Dependency] public IUnityContainer container { get; set; }

        [Dependency] public IUoMRepository UoMRepository { get; set; }

        [Dependency] public IDocumentPositionPermissionsProvider DocumentPositionPermissionsProvider { get; set; }
        
        [Dependency] public IProductRepository ProductRepository { get; set; }

        [Dependency] public IProductSetCountViewNavigator ProductSetCountViewNavigator { get; set; }

        [Dependency] public IHmfPositionManager HmfPositionManager { get; set; }

        [Dependency] public IHmfNavigator HmfNavigator { get; set; }

        [Dependency] public IInventorySettlementsService InventorySettlementsService { get; set; }

        [Dependency] public IDocumentReservationManager ReservationManager { get; set; }

        #endregion

        /// <summary>
        /// When true, kit products are decomposed like sets on PositionProductSetEvent, and the
        /// same flag is passed to GetProductSetElements.
        /// </summary>
        protected bool DecomposeSetWithPrice { get; set; }

        #region Positions

        private TPositionViewModel currentPosition;

        public TPositionViewModel CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                OnPropertyChanged(nameof(CurrentPosition));
            }
        }

        private ObservableCollection<TPositionViewModel> positions = new ObservableCollection<TPositionViewModel>();

        public ObservableCollection<TPositionViewModel> Positions
        {
            get { return positions; }
            // Order matters: dirty tracking and the CollectionChanged handler are taken off the
            // old collection before the swap and put on the new one after, so only one collection
            // ever feeds IsDirty; null is allowed on either side and simply skips the handler
            // step.
            set
            {
                if (positions != value)
                {
                    UntrackIsObservableCollectionDirty(positions);

                    ObservableCollection<TPositionViewModel> oldPositionsCollection = positions;
                    if (positions != null)
                    {
                        positions.CollectionChanged -= Positions_CollectionChanged;
                    }

                    positions = value;
                    if (positions != null)
                    {
                        positions.CollectionChanged += Positions_CollectionChanged;
                    }

                    TrackIsObservableCollectionDirty(positions);

                    OnPropertyChanged(nameof(Positions));
                    // Raised last, with both collections, so listeners can move their own
                    // subscriptions from the old collection to the new one.
                    RaisePositionsCollectionReplaced(oldPositionsCollection, positions);
                }
            }
        }

        public event PositionsCollectionReplaced<TPositionViewModel> PositionsCollectionReplaced;

        private void RaisePositionsCollectionReplaced(ObservableCollection<TPositionViewModel> oldCollection, ObservableCollection<TPositionViewModel> newCollection)
        {
            PositionsCollectionReplaced?.Invoke(oldCollection, newCollection);
        }

        /// <summary>
        /// The remove command works only on the contents of this collection, and its CanExecute is
        /// false while it is empty; the reference itself is never replaced until Dispose.
        /// </summary>
        private ObservableCollection<TPositionViewModel> selectedPositions = new ObservableCollection<TPositionViewModel>();

        public ObservableCollection<TPositionViewModel> SelectedPositions
        {
            get { return selectedPositions; }
        }

        private void InitializeCommands()
        {
            // komendy dodawania i usuwania pozycji
            removeSelectedPositionsCommand = new DelegateCommand(RemoveSelectedPositionsCommandExecuted, CanExecuteRemoveSelectedPositionCommand);
            addNewProductCommand = new DelegateCommand(AddNewProductCommandExecuted, CanExecuteAddNewProductCommand);
            openProductsCardIndexCommand = new DelegateCommand(OpenProductsCardIndexCommandExecuted, CanExecuteOpenProductsCardIndexCommand);
            // Unlike the other commands this one is the DevExpress generic variant, taking the
            // product id as a nullable int parameter.
            openProductCommand = new DevExpress.Mvvm.DelegateCommand<int?>(OpenProductCommandExecuted, CanExecuteOpenProductCommand);
        }

        public ICommand AddNewProductCommand
        {
            get { return addNewProductCommand;  }
        }

        private bool CanExecuteOpenProductCommand(int? productId)
        {
            return productId != null;
        }

        private void OpenProductCommandExecuted(int? productId)
        {
            // A null id does nothing, matching CanExecuteOpenProductCommand.
            if (productId != null)
            {
                // A read-only document opens the product without the link client or a save
                // callback; otherwise the callback lets a saved product be pushed back into this
                // view model.
                if (MasterViewModel.IsReadOnly)
                {
                    HmfNavigator.OpenProduct((int)productId, false);
                }
                else
                {
                    HmfNavigator.OpenProduct((int)productId, LinkClient, OnProductSavedByLinkClient, false);
                }
            }
        }

        private void OnProductSavedByLinkClient(UseLinkData data)
        {
            // Null data means nothing was saved; otherwise the product info is re-read by id and
            // handed to the virtual hook below.
            if(data != null)
            {
                DocumentProductInfoDBO productDto = ProductRepository.GetDocumentProductInfo(data.Id);
                OnProductSavedByLinkClient(productDto);
            }
        }

        /// <summary>
        /// Empty in the base; subclasses override it to refresh positions that use the saved
        /// product.
        /// </summary>
        protected virtual void OnProductSavedByLinkClient(DocumentProductInfoDBO productDto)
        {

        }

        private bool CanExecuteAddNewProductCommand()
        {
            return true;
        }

        private void AddNewProductCommandExecuted()
        {
            // A newly created product comes back through OnUseProduct, so it is placed on
            // positions exactly like one chosen from the card index.
            HmfNavigator.NewProduct(MasterViewModel.LinkClient, OnUseProduct);
        }

        public ICommand OpenProductsCardIndexCommand
        {
            get { return openProductsCardIndexCommand; }
        }


        private bool CanExecuteOpenProductsCardIndexCommand()
        {
            // Read from the permissions provider every time the command's CanExecute is queried.
            return DocumentPositionPermissionsProvider.CanOpenProductsCardIndex;
        }

        private void OpenProductsCardIndexCommandExecuted()
        {
            HmfNavigator.ChooseProducts(MasterViewModel.LinkClient, OnUseProduct);
        }

        private TPositionViewModel AddPosition()
        {
            // Relies on the subclass override; the base CreatePositionViewModel returns default,
            // which is null for this class-constrained type.
            TPositionViewModel position = CreatePositionViewModel();

            AssignEmptyValuesToDynamicPositions(position);

            // Adding raises Positions_CollectionChanged, which initializes the position and
            // assigns its ordinal number.
            Positions.Add(position);

            return position;
        }

        private void RemovePosition(TPositionViewModel position)
        {
            Positions.Remove(position);
        }

        private bool UseProductOnPosition(TPositionViewModel position, int productId, out string errorMessage)
        {
            // The position may veto the product; then ProductId stays unchanged and errorMessage
            // carries the position's reason.
            if (!position.MayUseProduct(productId, out errorMessage))
            {
                return false;
            }

            position.ProductId = productId;

            return true;
        }

        /// <summary>
        /// Callback from the product navigator; data.Items takes precedence, and when it is null
        /// the single data.Id is used instead.
        /// </summary>
        private void OnUseProduct(UseLinkData data)
        {
            if (data == null)
            {
                return;
            }

            IEnumerable<int> useProductsIds = data.Items;
            // No item list and an Id of 0 means nothing was chosen, so no position is touched.
            if (useProductsIds == null && data.Id == 0)
            {
                return;
            }

            if (useProductsIds == null)
            {
                useProductsIds = new int[] { data.Id };
            }

            // Only a single chosen product with a current position reuses that position; otherwise
            // every product gets a new appended position. Example: Items null, Id 42 and a current
            // row selected puts product 42 on that row; Items {5, 7} appends two rows.
            bool useCurrentPosition = useProductsIds.Count() == 1 && CurrentPosition != null;
            bool displayedNoProductMessage = false;
            foreach (int productId in useProductsIds)
            {
                TPositionViewModel position;
                if (useCurrentPosition)
                {
                    position = CurrentPosition;
                }
                else
                {
                    position = AddPosition();
                }

                string errorMessage;
                if (!UseProductOnPosition(position, productId, out errorMessage))
                {
                    // The message is shown once per call even if several products are rejected, so
                    // choosing many unusable products does not produce a stream of dialogs.
                    if (!displayedNoProductMessage)
                    {
                        string messageText = $"{errorMessage} i zostanie pominięty.";
                        // With more than one id the text adds a note that the remaining items of
                        // this kind are skipped as well.
                        if (useProductsIds.Count() > 1)
                        {
                            messageText += "\nPozostałe elementy tego typu również zostaną pominięte.";
                        }

                        MasterViewModel.ShowMessageService.ShowMessage(messageText);
                        displayedNoProductMessage = true;
                    }

                    // Only a row created in this loop is removed again; a rejected product on the
                    // current position leaves that row as it was.
                    if (!useCurrentPosition)
                    {
                        RemovePosition(position);
                    }
                }
                else
                {
                    // After the first success no further product may reuse the current position.
                    useCurrentPosition = false;
                }
            }
        }
        

        public ICommand RemoveSelectedPositionsCommand
        {
            get { return removeSelectedPositionsCommand;  }
        }

        protected virtual bool CanExecuteRemoveSelectedPositionCommand()
        {
            // Requires a master, an editable document and at least one selected row.
            return MasterViewModel != null && !MasterViewModel.IsReadOnly && SelectedPositions.Any();
        }

        private void RemoveSelectedPositionsCommandExecuted()
        {
            if (this.MasterViewModel == null || !this.SelectedPositions.Any())
            {
                return;
            }

            // Copied before removal so the hook below still receives the removed items, whatever
            // happens to the selection while rows leave the collection.
            List<TPositionViewModel> removedPositions = SelectedPositions.ToList();

            // The question text is singular or plural by selection size; only a Yes answer removes
            // anything.
            string message = SelectedPositions.Count() > 1 ? "Czy na pewno chcesz usunąć wybrane pozycje?" : "Czy na pewno chcesz usunąć wybraną pozycję?";
            if (this.MasterViewModel.ShowMessageService.ShowQuestion(message, "Usuwanie pozycji") == MessageResult.Yes)
            {
                List<int> removedPositionsIndexes = new List<int>();

                // Indexes are looked up in the current collection and passed together to
                // RemoveAtIndexes.
                foreach (var position in SelectedPositions)
                {
                    int index = positions.IndexOf(position);
                    removedPositionsIndexes.Add(index);
                }

                positions.RemoveAtIndexes(removedPositionsIndexes);

                // Called only after a confirmed removal, with the rows taken out of the
                // collection.
                OnPositionsRemoved(removedPositions);
            }
        }

        /// <summary>
        /// Przechwytuje operację kasaowania pozycji
        /// </summary>
        /// <param name="removedPositions"></param>
        protected virtual void OnPositionsRemoved(List<TPositionViewModel> removedPositions) { }

        #endregion

        #region open a product

        private ICommand addNewProductCommand, openProductsCardIndexCommand;
        protected DelegateCommand removeSelectedPositionsCommand;
        private DevExpress.Mvvm.ICommand<int?> openProductCommand;

        #endregion

        public DevExpress.Mvvm.ICommand<int?> OpenProductCommand
        {
            get { return openProductCommand; }
        }

        #region Event Handlers


        /// <summary>
        /// Only the first new or old item is read, so this handler assumes one item per Add or
        /// Remove notification; every action, including reset and move, marks the part dirty.
        /// </summary>
        protected virtual void Positions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add) //dodawana jest pozycja
            {
                TPositionViewModel position = (TPositionViewModel)e.NewItems[0];

                InitializePosition(position);

                // Zero means not yet numbered; the new row is already in the collection with 0, so
                // Max covers the other rows. Example: rows 1, 2, 3 plus the new one give 4; an
                // otherwise empty list gives 0 + 1 = 1.
                if (position.OrdinalNumber == 0)
                {
                    position.OrdinalNumber = Positions.Max(x => x.OrdinalNumber) + 1; 
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // After any removal the rows are renumbered 1..n in collection order, so numbering
                // never has gaps.
                RemoveGapsInPositionsNumeration();

                TPositionViewModel position = (TPositionViewModel)e.OldItems[0];
            }

            IsDirty = true;
        }

        /// <summary>
        /// Reacts when a product is placed on a position; anything other than a set, or a kit with
        /// DecomposeSetWithPrice, is ignored.
        /// </summary>
        private void OnProductSetEvent(PositionProductSetEvent arg)
        {
            IDocumentPositionViewModel positionViewModel = arg.Position;
            if (positionViewModel.ProductInfo is null)
                return;

            if (!(positionViewModel.ProductInfo.ProductType == ProductType.Set || (positionViewModel.ProductInfo.ProductType == ProductType.Kit && DecomposeSetWithPrice)))
                return;

            ProductSetCountViewModel viewModel = new ProductSetCountViewModel()
            {
                ProductName = positionViewModel.ProductInfo.Name,
                DocumentType = MasterViewModel.DocumentType,
                DocumentBaseType = MasterViewModel.DocumentBaseType
            };

            bool isKit = positionViewModel.ProductInfo.ProductType == ProductType.Kit;
            List<TPositionViewModel> decomposedPositions = new List<TPositionViewModel>();
            // The ordinal number is captured before the dialog and is the only key later used to
            // find the row again.
            int ordinalNumber = positionViewModel.OrdinalNumber;
            viewModel.ProductTypeName = isKit ? "kompletem" : "zestawem";
            bool? showProductSetCountViewResult = ProductSetCountViewNavigator.ShowProductSetCountDialog(viewModel);

            // A cancelled dialog (null or false) removes the row that received the set.
            if (!showProductSetCountViewResult.HasValue || (showProductSetCountViewResult.HasValue && !showProductSetCountViewResult.Value))
            {
                TPositionViewModel positionViewModelToRemove = Positions.FirstOrDefault(x => x.OrdinalNumber == ordinalNumber);
                int index = Positions.IndexOf(positionViewModelToRemove);
                Positions.RemoveAt(index);
            }

            if (showProductSetCountViewResult.HasValue && showProductSetCountViewResult.Value)
            {
                // The previous InProgress value is restored afterwards instead of forcing false,
                // so an outer busy state survives.
                bool oldInProgress = MasterViewModel.InProgress;
                MasterViewModel.InProgress = true;

                // Elements are requested for the count entered in the dialog, honouring the
                // DecomposeSetWithPrice flag.
                List<ProductElement> productElements = ProductRepository.GetProductSetElements(positionViewModel.ProductId.Value, DecomposeSetWithPrice, viewModel.ProductSetCount).ToList();

                if (productElements.Any())
                {
                    foreach (ProductElement productElement in productElements)
                    {
                        TPositionViewModel newPosition = CreatePositionViewModel();
                        // These rows never pass through the collection's Add notification, because
                        // ReplacePositions builds a new collection, so they are initialized here
                        // explicitly.
                        InitializePosition(newPosition);

                        newPosition.ProductId = productElement.ElementId;
                        newPosition.Quantity = (decimal)productElement.Count;
                        newPosition.UnitOfMeasurement = productElement.UnitOfMeasurment;
                        decomposedPositions.Add(newPosition);
                    }
                }

                // With no elements the decomposed list is empty and the set row is simply dropped
                // and the rest renumbered.
                ReplacePositions(ordinalNumber, decomposedPositions);

                RecalculateVatHeaderInfo();

                MasterViewModel.InProgress = oldInProgress;
            }
        }

        /// <summary>
        /// Works on a copy: the row with the given ordinal number is removed, the new rows are
        /// inserted at its index in their order, and all rows are renumbered from 1. Example: rows
        /// 1, 2, 3 with the set at 2 decomposed into A, B give 1, A=2, B=3, old 3=4.
        /// </summary>
        private void ReplacePositions(int ordinalNumber, List<TPositionViewModel> decomposedPositions)
        {
            List<TPositionViewModel> positionViewModels = new List<TPositionViewModel>();

            foreach (var position in Positions)
            {
                positionViewModels.Add(position);
            }


            TPositionViewModel changePositionViewModel = positionViewModels.FirstOrDefault(x => x.OrdinalNumber == ordinalNumber);

            int index = positionViewModels.IndexOf(changePositionViewModel);

            positionViewModels.RemoveAt(index);

            foreach (var item in decomposedPositions)
            {
                positionViewModels.Insert(index, item);
                index++;
            }

            int lastOrdinalNumber = 1;
            foreach (var item in positionViewModels)
            {
                item.OrdinalNumber = lastOrdinalNumber;
                lastOrdinalNumber++;
            }

            //pozycje nie są odświeżane na formularzu - > tylko zastąpienie kolekcji robi coś w tym temacie
            Positions = new ObservableCollection<TPositionViewModel>(positionViewModels);

            OnPropertyChanged(nameof(Positions));
        }

        /// <summary>
        /// Base returns default (null for this class type); AddPosition and set decomposition
        /// depend on an override.
        /// </summary>
        protected virtual TPositionViewModel CreatePositionViewModel()
        {
            return default(TPositionViewModel);
        }

        /// <summary>
        /// Empty hook, called after set decomposition so subclasses can refresh VAT totals in the
        /// header.
        /// </summary>
        protected virtual void RecalculateVatHeaderInfo()
        {
        }

        /// <summary>
        /// Base returns default; subclasses may override it to build a position for a product and
        /// count.
        /// </summary>
        protected virtual TPositionViewModel CreatePositionViewModel(int productId, double count)
        {
            return default(TPositionViewModel);
        }

        /// <summary>
        /// Numbers rows 1..n in current collection order, overwriting existing numbers; run on
        /// every Remove notification.
        /// </summary>
        public void RemoveGapsInPositionsNumeration()
        {
            int positionNumber = 1;

            foreach(var pos in Positions)
            {
                pos.OrdinalNumber = positionNumber;
                positionNumber++;
            }
        }

        /// <summary>
        /// Returns 0 for an empty list because Max throws on an empty sequence.
        /// </summary>
        public int MaxPositionNumber()
        {
            if (0 < Positions.Count)
                return Positions.Max(e => e.OrdinalNumber);
                
            else return 0;
        }

        #endregion

        #region additional fields

        /// <summary>
        /// Null in the base, which makes UpdatePositionsAdditionalFields return without loading
        /// field definitions.
        /// </summary>
        public virtual Guid? PositionsAdditionalFieldsClasificationGuid
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Field definitions keyed by DimensionSymbol; null until the first successful update.
        /// </summary>
        private IDictionary<string, AdditionalField> positionsAdditionalFieldsDictionary;

        public IDictionary<string, AdditionalField> PositionsAdditionalFieldsDictionary
        {
            get
            {
                return positionsAdditionalFieldsDictionary;
            }
        }

        public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsAdded;
        public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsRemoved;

        /// <summary>
        /// Does nothing when the feature switch is off or no classification is defined, leaving the
        /// previous definitions in place.
        /// </summary>
        public void UpdatePositionsAdditionalFields()
        {
            if (iHMFCardIndexFeaturesSwitch == null)
            {
                iHMFCardIndexFeaturesSwitch = container.Resolve<IHMFCardIndexFeaturesSwitch>();
            }

            if (iHMFCardIndexFeaturesSwitch.AdditionalPositionDocumentsFieldsAvailable)
            {
                if (!PositionsAdditionalFieldsClasificationGuid.HasValue)
                {
                    return;
                }
                var oldDictionary = positionsAdditionalFieldsDictionary;
                // Fields come ordered by Order and are keyed by DimensionSymbol; ToDictionary
                // throws if two fields share a symbol.
                var additionalFieldsList = AdditionalFieldsRepository.GetFields(PositionsAdditionalFieldsClasificationGuid.Value, true).OrderBy(f => f.Order);
                var newDictionary = additionalFieldsList.ToDictionary(af => af.DimensionSymbol);
                positionsAdditionalFieldsDictionary = newDictionary;

                // On the first update the old set is treated as empty, so every field is reported
                // as added.
                if (oldDictionary == null)
                {
                    oldDictionary = new Dictionary<string, AdditionalField>();
                }

                if (newDictionary == null)
                {
                    newDictionary = new Dictionary<string, AdditionalField>();
                }

                // Differences are by key. Example: old {A, B} and new {B, C} raise Added with C
                // and Removed with A; each event fires only when its list is non-empty and has
                // subscribers.
                var addedFields = newDictionary.Where(kvp => !oldDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
                if (addedFields is
                    { Count: > 0 } &&
                    PositionsAdditionalFieldsAdded != null)
                {
                    PositionsAdditionalFieldsAdded(addedFields);
                }

                var removedFields = oldDictionary.Where(kvp => !newDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
                if (removedFields is
                    { Count: > 0 } &&
                    PositionsAdditionalFieldsRemoved != null)
                {
                    PositionsAdditionalFieldsRemoved(removedFields);
                }
            }
        }

        protected void AssignEmptyValuesToDynamicPositions(TPositionViewModel positionViewModel)
        {
            // Any previous dynamic values are discarded; each defined field then gets a null
            // entry.
            positionViewModel.DynamicFields = new System.Dynamic.ExpandoObject();
            IDictionary<string, object> resultAdditionalFieldsDictionary = positionViewModel.DynamicFields as System.Collections.Generic.IDictionary<string, object>;
            if (positionsAdditionalFieldsDictionary != null)
            {
                foreach (var item in positionsAdditionalFieldsDictionary)
                {
                    if (!resultAdditionalFieldsDictionary.ContainsKey(item.Key))
                    {
                        resultAdditionalFieldsDictionary.Add(item.Key, null);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the position's dynamic fields from the current definitions: each defined key
        /// takes its value from the given dictionary, or null when absent or when that dictionary
        /// is null; keys without a definition are dropped.
        /// </summary>
        protected void AssignAdditionalValuesToPosition(IDictionary<string, object> positionAdditionalFieldsValues, TPositionViewModel position)
        {
            position.DynamicFields = new System.Dynamic.ExpandoObject();
            IDictionary<string, object> resultAdditionalFieldsDictionary = position.DynamicFields as System.Collections.Generic.IDictionary<string, object>;
            if (PositionsAdditionalFieldsDictionary != null)
            {
                foreach (var item in PositionsAdditionalFieldsDictionary)
                {
                    string sKey = item.Key;

                    object value = null;
                    if (positionAdditionalFieldsValues != null && positionAdditionalFieldsValues.ContainsKey(sKey))
                    {
                        value = positionAdditionalFieldsValues[sKey];
                    }

                    // Add cannot collide here because the target is a fresh ExpandoObject and the
                    // definition keys are unique.
                    resultAdditionalFieldsDictionary.Add(sKey, value);
                }
            }

        }
        #endregion

        #region IInitialize implementation

        protected override void OnInitialize(IDocumentBaseViewModel<TDocumentDto> masterViewModel)
        {
            base.OnInitialize(masterViewModel);

            // Subscribed on the publisher thread, so the set-count dialog and decomposition run
            // inside the publishing call.
            SignalManager.Subscribe<PositionProductSetEvent>(OnProductSetEvent, default(EventPubSubScope), ThreadOption.PublisherThread, false);
        }

        /// <summary>
        /// Positions are initialized separately so we need a separate method for each position
        /// </summary>
        /// <param name="positionViewModel"></param>
        public virtual void InitializePosition(TPositionViewModel positionViewModel)
        {
            // Dynamic fields are reset before Initialize; called for every row added through the
            // collection and for each decomposed set element.
            AssignEmptyValuesToDynamicPositions(positionViewModel);

            positionViewModel.Initialize(MasterViewModel);
        }

        #endregion

        #region eindoc loading

        protected override void OnCollectData(TDocumentDto dto)
        {
            base.OnCollectData(dto);

            // The base writes its part first, then each position writes into the same dto in
            // collection order.
            foreach (var pos in Positions)
            {
                pos.CollectData(dto);
            }
        }

        protected override void OnLoadData(TDocumentDto dto)
        {
            base.OnLoadData(dto);

            // Field definitions are refreshed after the base has loaded the document.
            UpdatePositionsAdditionalFields();
        }

        protected override void OnNewDocument(NewDocumentParameters documentParameters)
        {
            base.OnNewDocument(documentParameters);

            // Going through the setter unhooks the old collection and raises the replacement event
            // before definitions are reloaded.
            this.Positions = new ObservableCollection<TPositionViewModel>();

            UpdatePositionsAdditionalFields();
        }


        #endregion

        #region IDisposable implementation

        private bool disposed = false;

        /// <summary>
        /// The base is disposed first; the disposed flag makes later calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {

                    // Clearing the events drops every subscriber so they are not kept alive by
                    // this view model.
                    PositionsAdditionalFieldsAdded = null;
                    PositionsAdditionalFieldsRemoved = null;

                    PositionsCollectionReplaced = null;

                    selectedPositions?.Clear();

                    if (positions != null)
                    {
                        // Positions that implement IDisposable are disposed before the collection
                        // is cleared.
                        foreach (var position in positions)
                            (position as IDisposable)?.Dispose();

                        positions.Clear();
                    }
                }

                // References are dropped whether or not disposing is true.
                selectedPositions = null;
                positions = null;

                AdditionalFieldsRepository = null;
                iHMFCardIndexFeaturesSwitch = null;
                container = null;
                UoMRepository = null;

                DocumentPositionPermissionsProvider = null;
                ProductRepository = null;
                ProductSetCountViewNavigator = null;
                HmfPositionManager = null;
                HmfNavigator = null;
                InventorySettlementsService = null;
                ReservationManager = null;

                removeSelectedPositionsCommand = null;
                addNewProductCommand = null;
                openProductsCardIndexCommand = null;
                openProductCommand = null;

                // Note disposing has been done.
                disposed = true;
            }
        } 

        #endregion
    }
}
