/*
 * Shows the production workers in an editable grid bound to an XPO collection on the form's unit
 * of work, and adds worker actions to the ribbon and context menu: RFID card assignment, import,
 * panel permissions, ID printouts, a script editor and licensed API actions. The constructor wires
 * the event handlers. The base class then calls DoLoadObject to load data and the script,
 * ConfigureMenu to build the ribbon, and SetBindings to define the columns and hand the collection
 * and grid to oManager. A compiled IWorkerScript held in Script is told when workers are added or
 * removed and when the form loads or closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using Prism;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using ApiAction = PrilaDex.Manufacturing.Api.Action;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Definiuje klasę okna "Słowniki" dodatkowe wykonawcy
    /// </summary>
    public class UIWorkers : UITemplates.UIBaseDictionary
    {
        /// <summary>
        /// Resolved from the session's Prism/Unity container during field initialization, before
        /// the constructor body runs. This requires UIGlobals.UISession to be a SessionData whose
        /// ServiceContainer is a PrismBootstrapperBase; otherwise the casts throw and the form
        /// cannot be constructed.
        /// </summary>
        private Core.Services.ScriptProvider<IWorkerScript> _scriptProvider = ((PrismBootstrapperBase)((SessionData)UIGlobals.UISession).ServiceContainer).Container.GetContainer().Resolve<Core.Services.ScriptProvider<IWorkerScript>>();
        /// <summary>
        /// Backing field of Script; assign through the property so that the GetWorkers callback is
        /// attached to the script.
        /// </summary>
        private IWorkerScript _script;

        /// <summary>
        /// Created in SetBindings only when a licensed API action targets the list view menu; in
        /// every other case it stays null and no context menu handler is attached.
        /// </summary>
        private PopupMenu gvWorkersPopupmenu;

        /// <summary>
        /// Standardowy konstruktor klasy
        /// </summary>
        public UIWorkers()
        {
            // Runs first so that the designer settings and the Load/FormClosed handlers are in
            // place before the data source and manager are built.
            InitializeComponent();

            // Must be set before the next lines, because both the collection and the manager are
            // created for this type.
            MainObjectType = typeof(ProductionWorker);

            // The collection is only created here; DoLoadObject loads it.
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            // Unsubscribed again in UIWorkers_FormClosed.
            DataSourceCollection.CollectionChanged += DataSourceCollection_CollectionChanged;

            // The manager gets its ribbon in ConfigureMenu and its grid and collection in
            // SetBindings, so those calls must run before it can drive the grid.
            oManager = new UITemplates.UIManagerDict(MainObjectType, mUnitOfWork);

            // The base form raises this for the fixed ribbon buttons, while the manager's
            // OtherMenuButtonClick below handles the custom API menu items.
            AfterMenuButtonClick += UIWorkers_AfterMenuButtonClick;

            DictView.CellValueChanged += DictView_CellValueChanged;

            oManager.OtherMenuButtonClick += UIWorkers_OtherMenuButtonClick;
            // Keeps the ribbon buttons' enabled state in step with the check-box selection.
            DictView.SelectionChanged += DictView_SelectionChanged;

            DictView.DoubleClick += DictView_DoubleClick;
        }

        /// <summary>
        /// Opens the same permissions dialog as the PanelWorkerPermissions button. With check-box
        /// selection it uses the first selected worker, which is not necessarily the row that was
        /// double-clicked.
        /// </summary>
        private void DictView_DoubleClick(object sender, System.EventArgs e)
        {
            // Negative handles such as group rows or the new-item row are not data rows and are
            // dropped.
            var selectedRows = DictView.GetSelectedRows().Where(x => x >= 0);
            if (!(selectedRows.Count() > 0))
            {
                XtraMessageBox.Show("Wybierz pracownika");
                return;
            }
            UIPanelWorkerPermissions uipwp = new UIPanelWorkerPermissions(mUnitOfWork, (ProductionWorker)DictView.GetRow(selectedRows.FirstOrDefault()));
            uipwp.ShowDialog();
        }

        private void DictView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            ControlsAccess();
        }

        /// <summary>
        /// Passes only AfterAdd and AfterRemove of ProductionWorker objects to the script and
        /// ignores every other change type. Nothing happens while Script is null.
        /// </summary>
        private void DataSourceCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            ProductionWorker changedObject = e.ChangedObject as ProductionWorker;
            if (changedObject != null)
            {
                if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd)
                {
                    Script?.WorkerAdded(changedObject);
                }
                else if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
                {
                    Script?.WorkerRemoved(changedObject);
                }
            }
        }

        /// <summary>
        /// Only ButtonID.CustomAPI is handled here. These clicks come from the context menu items
        /// built in SetBindings, and any other button ID is ignored.
        /// </summary>
        private void UIWorkers_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.CustomAPI:
                    try
                    {
                        ItemClickEventArgs clickArgs = itemKey as ItemClickEventArgs;
                        // The item's Tag holds the ApiAction that
                        // BarMenuManager.ContextMenuItemCreate attached in SetBindings.
                        if (clickArgs != null && clickArgs.Item.Tag is ApiAction)
                        {
                            // Parameters are positional: session, MainFormObject, unit of work,
                            // then the focused worker only when a data row has focus, then the
                            // selected-worker list. The list therefore sits at index 3 or 4. For
                            // example, with no focused row and two checked rows the list is at
                            // index 3 and holds 2 workers.
                            ArrayList parameters = new ArrayList();
                            parameters.Add(UIGlobals.UISession);
                            parameters.Add(MainFormObject);
                            parameters.Add(mUnitOfWork);
                            if (DictView.FocusedRowHandle >= 0)
                            {
                                // The row handle is mapped to a data source index, because sorting
                                // and filtering make the visible order differ from the collection
                                // order.
                                parameters.Add((ProductionWorker)((XPCollection)DictView.DataSource)[DictView.GetDataSourceRowIndex(DictView.FocusedRowHandle)]);
                            }

                            List<ProductionWorker> selectedWorkers = new List<ProductionWorker>();
                            if (DictView.GetSelectedRows().Where(x => x >= 0).Count() >= 1)
                            {
                                foreach (var row in DictView.GetSelectedRows().Where(x => x >= 0))
                                {
                                    selectedWorkers.Add((ProductionWorker)((XPCollection)DictView.DataSource)[DictView.GetDataSourceRowIndex(row)]);
                                }
                            }
                            // The list is added even when it is empty, so the last parameter is
                            // always a List<ProductionWorker>.
                            parameters.Add(selectedWorkers);

                            ApiAction apiAction = (ApiAction)clickArgs.Item.Tag;
                            // The API type is instantiated by calling the first constructor that
                            // reflection returns, with no arguments. This works only when that
                            // constructor takes no parameters; otherwise the reflection call
                            // throws and the catch below shows the error.
                            apiAction.Invoke(apiAction.ApiType.GetConstructors()[0].Invoke(new object[0]), new ApiContext(parameters, Core.Globals.BISession));
                        }
                    }
                    catch (Exception ex)
                    {
                        UIErrorMessage UIEM = new UIErrorMessage("Błąd podczas obsługi zdarzenia API.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                        UIEM.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Enables ToolbarMG_ButtonPanelPermissions only when exactly one data row is selected, and
        /// ToolbarMG_ButtonUserRights when at least one is. For example, two checked rows disable
        /// the first button and enable the second. Ribbon items are matched by their Name through
        /// dynamic dispatch. Any exception is swallowed, leaving the buttons as they were.
        /// </summary>
        private void ControlsAccess()
        {
            try
            {
                if (DictView.GetSelectedRows().Where(x => x >= 0).Count() == 1)
                {
                    foreach (dynamic item in RibbonControlDoc.Items)
                    {
                        switch (item.Name)
                        {
                            case "ToolbarMG_ButtonPanelPermissions":
                                item.Enabled = true;
                                break;
                        }
                    }
                }
                else
                {
                    foreach (dynamic item in RibbonControlDoc.Items)
                    {
                        switch (item.Name)
                        {
                            case "ToolbarMG_ButtonPanelPermissions":
                                item.Enabled = false;
                                break;
                        }
                    }
                }
                if (DictView.GetSelectedRows().Where(x => x >= 0).Count() >= 1)
                {
                    foreach (dynamic item in RibbonControlDoc.Items)
                    {
                        switch (item.Name)
                        {
                            case "ToolbarMG_ButtonUserRights":
                                item.Enabled = true;
                                break;
                        }
                    }
                }
                else
                {
                    foreach (dynamic item in RibbonControlDoc.Items)
                    {
                        switch (item.Name)
                        {
                            case "ToolbarMG_ButtonUserRights":
                                item.Enabled = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps ReportPasswordEncode in step with edits to ReportPassword. The grid has already
        /// stored the typed value, so only the encoded copy is written in the normal case. A value
        /// longer than 20 characters is cut to 20: a 25-character entry shows the warning and
        /// stores and encodes its first 20 characters.
        /// </summary>
        private void DictView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            try
            {
                // Edits on negative handles, such as a filter row, are ignored.
                if (sender is DevExpress.XtraGrid.Views.Grid.GridView GridView && e.RowHandle >= 0)
                {
                    if (e.Column.FieldName == "ReportPassword" && e.Value != null)
                    {
                        string strValue = e.Value.ToString();
                        object row = GridView.GetRow(e.RowHandle);
                        if (row is ProductionWorker productionWorker)
                        {
                            if (strValue.Length > 20)
                            {
                                XtraMessageBox.Show("Identyfikator nie może mieć więcej niż 20 znaków.");
                                // BeginUpdate/EndUpdate wrap the property writes and RefreshData
                                // so the grid repaints once with both values.
                                GridView.BeginUpdate();

                                productionWorker.ReportPassword = strValue.Substring(0, 20);
                                productionWorker.ReportPasswordEncode = Common.StringCipher.EncodeDecode(strValue.Substring(0, 20), true);
                                GridView.RefreshData();
                                GridView.EndUpdate();

                            }
                            else
                            {
                                GridView.BeginUpdate();

                                productionWorker.ReportPasswordEncode = Common.StringCipher.EncodeDecode(strValue, true);

                                GridView.RefreshData();
                                GridView.EndUpdate();
                            }
                        }
                    }
                }
                else return;
            }
            catch (Exception ex)
            {
                UIErrorMessage UIEM = new UIErrorMessage("Błąd podczas obsługi zdarzenia zmiany wartości.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                UIEM.ShowDialog();
            }
        }

        //metoda wykonująca programowane operacje na oknie
        private void UIWorkers_AfterMenuButtonClick(int buttonID, bool cancel, object itemKey)
        {
            // Used only by the PrintWorker case.
            XtraReport report;
            ProductionProductLabel label;

            switch ((ButtonID)buttonID)
            {

                // Reads the IDs of the checked rows and fetches those workers again as a new
                // collection on the same unit of work, which the RFID dialog then edits.
                case ButtonID.MagneticCard:
                    try
                    {
                        var selectedRows = DictView.GetSelectedRows().Where(x => x >= 0);

                        var IDs = new List<Int32>();

                        foreach (var item in selectedRows)
                        {
                            // The grid's ID cell must hold an int, or the cast throws and the
                            // catch reports it.
                            IDs.Add((int)DictView.GetRowCellValue(item, "ID"));
                        }
                        XPCollection<ProductionWorker> workers = new XPCollection<ProductionWorker>(mUnitOfWork, new InOperator("ID", IDs));
                        // If no worker matches, the message asking for at least one worker is
                        // shown instead of the dialog.
                        if (workers.Count() > 0)
                        {
                            var UIForm = new UIManageWorkerRfidForm(workers);
                            var result = UIForm.ShowDialog();
                            // On OK, only CardNumber is written to the database, with a direct
                            // parameterized UPDATE for each changed worker. The whole unit of work
                            // is then rolled back, so any other unsaved edits it held are
                            // discarded as well.
                            if (result == DialogResult.OK)
                            {
                                // Zapisanie zmian
                                var list = mUnitOfWork.GetObjectsToSave();
                                
                                foreach (var itemChanged in list)
                                {
                                    if (itemChanged is ProductionWorker worker)
                                        mUnitOfWork.ExecuteNonQuery("UPDATE [MF].[ProductionWorker] SET [CardNumber] = @p0 WHERE [ID]=@p1", new QueryParameterCollection(new OperandValue(worker.CardNumber), new OperandValue(worker.ID)));
                                }
                                // The pending objects are copied into an array before the rollback
                                // so that they can still be visited after it.
                                var items = new XPBaseObject[list.Count];
                                list.CopyTo(items, 0);
                                mUnitOfWork.RollbackTransaction();
                                // Wyczyszczenie obiektów roboczych
                                foreach (var item in items)
                                {
                                    // New objects are deleted. Existing ones are reloaded from the
                                    // database, which by now holds the card numbers written above.
                                    if (mUnitOfWork.IsNewObject(item))
                                        item.Delete();
                                    else
                                        item.Reload();
                                }
                            }
                            else if (result == DialogResult.Cancel)
                            {
                                // Odrzucenie zmian
                                var items = new XPBaseObject[mUnitOfWork.GetObjectsToSave().Count];
                                // Cancel performs the same rollback and cleanup without writing
                                // anything. Any other dialog result leaves the unit of work as it
                                // is and only reloads the grid below.
                                mUnitOfWork.GetObjectsToSave().CopyTo(items, 0);
                                mUnitOfWork.RollbackTransaction();
                                // Wyczyszczenie obiektów roboczych
                                foreach (var item in items)
                                {
                                    if (mUnitOfWork.IsNewObject(item))
                                        item.Delete();
                                    else
                                        item.Reload();
                                }
                            }
                            // Reloading the bound collection and refreshing the view makes the
                            // grid show the stored card numbers.
                            DataSourceCollection.Reload();
                            DictView.RefreshData();
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(@"Zaznacz co najmniej jednego pracownika");
                        }
                    }
                    catch (Exception ex)
                    {
                        UIErrorMessage UIEM = new UIErrorMessage("Błąd obsługi zdarzenia podczas mechanizmu przypisywania numerów kart RFID.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                        UIEM.ShowDialog();
                    }
                    break;

                case ButtonID.UIImport:

                    try
                    {
                        // The import dialog works on the same unit of work, so it is opened only
                        // when nothing is pending. A successful import then just reloads the
                        // collection.
                        if (mUnitOfWork.GetObjectsToSave().Count == 0)
                        {
                            var UIISW = new UIImportWorkersSettings(mUnitOfWork);
                            var result = UIISW.ShowDialog();

                            if (result == DialogResult.OK)
                            {
                                DataSourceCollection.Reload();
                            }
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(@"Przed importem zapisz wszystkie dotychczasowe zmiany.");
                        }
                    }
                    catch (Exception ex)
                    {
                        UIErrorMessage UIEM = new UIErrorMessage("Błąd obsługi zdarzenia podczas importu pracowników.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                        UIEM.ShowDialog();
                    }

                    break;

                case ButtonID.PanelWorkerPermissions:
                    try
                    {
                        var selectedRows = DictView.GetSelectedRows().Where(x => x >= 0);
                        // The break exits the switch from inside the try. Any exception from the
                        // dialog below is swallowed without a message, unlike the double-click
                        // path.
                        if (!(selectedRows.Count() > 0))
                        {
                            XtraMessageBox.Show("Wybierz pracownika");
                            break;
                        }
                        UIPanelWorkerPermissions uipwp = new UIPanelWorkerPermissions(mUnitOfWork, (ProductionWorker)DictView.GetRow(selectedRows.FirstOrDefault()));
                        uipwp.ShowDialog();
                    }
                    catch (Exception)
                    {
                    }
                    break;

                case ButtonID.PrintWorker:
                    try
                    {
                        var selectedRows = DictView.GetSelectedRows().Where(x => x >= 0);

                        // Printing needs at least one checked data row.
                        if (selectedRows.Count() > 0)
                        {
                            report = new global::Manufacturing.UIBase.PrintoutWorkerList();

                            // Uses the first active label marked as the default of the "Pracownik"
                            // group. When several match, the one returned first is used.
                            label = mUnitOfWork.Query<ProductionProductLabel>().Where(x => x.Group == "Pracownik" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();

                            if (label != null)
                            {
                                // label.File holds a saved report layout, which replaces the
                                // built-in layout of PrintoutWorkerList.
                                using (MemoryStream stream = new MemoryStream(label.File))
                                {
                                    report.LoadLayout(stream);
                                }
                            }
                            else
                            {
                                // When no default label exists, one is created whose File holds
                                // the built-in layout, so later printouts find it through the
                                // query above.
                                label = new ProductionProductLabel(mUnitOfWork);
                                label.Group = "Pracownik";
                                label.Name = "domyślny";
                                label.Code = "Pracownik";

                                using (MemoryStream stream = new MemoryStream())
                                {
                                    report.SaveLayout(stream);
                                    byte[] IOContent = stream.ToArray();
                                    label.File = IOContent;
                                }

                                label.IsDefaultForSelectedGroup = true;
                                label.Active = true;

                                // CommitChanges saves everything pending in mUnitOfWork, not just
                                // the new label, including any unsaved grid edits.
                                mUnitOfWork.CommitChanges();
                            }

                            List<Core.Business.ProductionWorker> workers = new List<Core.Business.ProductionWorker>();

                            foreach (var item in selectedRows)
                            {
                                // Workers are taken in the order of the selected row handles,
                                // mapped to collection indexes as in the API case.
                                workers.Add((Core.Business.ProductionWorker)((XPCollection)DictView.DataSource)[DictView.GetDataSourceRowIndex(item)]);
                            }

                            report.DataSource = workers;

                            // The preview gets the report, label, workers and unit of work. Its ID
                            // is set to the label code before UIGlobals.ManufactureMain shows it.
                            Printing.UIPrintoutPreview UIpup = new Printing.UIPrintoutPreview(report, label, workers, mUnitOfWork);
                            UIpup.ID = label.Code;
                            UIGlobals.ManufactureMain.SwitchFormInstance(UIpup);
                        }
                        else
                        {
                            XtraMessageBox.Show("Nie wybrano użytkowników dla których zostanie wydrukowany identyfikator");
                        }
                    }
                    catch (Exception ex)
                    {
                        UIErrorMessage UIEM = new UIErrorMessage("Błąd podczas obsługi zdarzenia.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                        UIEM.ShowDialog();
                    }
                    break;

                case ButtonID.UIWorkerScriptWindow:
                    ShowScriptingWindow();
                    break;
            }
        }

        /// <summary>
        /// Opens the script editor modally. A non-null compiled script replaces the current one
        /// through the Script setter. Closing without compiling keeps the previous script.
        /// </summary>
        private void ShowScriptingWindow()
        {
            var viewModel = new ScriptingViewModel<IWorkerScript>(new ProductionWorkerScriptBuilder());
            var view = new ScriptingView(viewModel);
            view.ShowDialog();
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        /// <summary>
        /// Both DoLoadObject and the script editor assign this. Assigning null clears the script
        /// without touching the old one.
        /// </summary>
        public IWorkerScript Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
                if (Script != null)
                {
                    // Gives the script a way to query workers through this form's unit of work.
                    Script.GetWorkers = GetWorkers;
                }
            }
        }

        /// <summary>
        /// Returns a new criteria-free collection of every ProductionWorker on the form's unit of
        /// work, not only the rows shown in the grid. XPO loads it when it is first enumerated.
        /// </summary>
        private IEnumerable<ProductionWorker> GetWorkers()
        {
            var workers = new XPCollection<ProductionWorker>(mUnitOfWork);
            return workers;
        }

        //metoda ładująca obiekty słownika
        public override void DoLoadObject()
        {
            // Loads the grid collection first, then fetches the script through the provider.
            // Check-box multi-select is switched on here, and the selection handlers and
            // ControlsAccess rely on it. Any failure is rethrown as a new exception that carries
            // only the original message.
            try
            {
                //główne źródło obiektów obsługujących okno->zbiór obiektów obsługiwanych,wszystkie pobierane będą obiekty
                DataSourceCollection.Load();
                Script = _scriptProvider.GetScript(new ProductionWorkerScriptBuilder(), true);
                DictView.OptionsSelection.MultiSelect = true;
                DictView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
                DictView.OptionsCustomization.AllowFilter = true;
            }
            catch (Exception ex)
            {
                throw new Exception("Szczegóły: " + ex.Message);
            }
        }

        //metoda konfigurująca menu okna słownika
        public override void ConfigureMenu()
        {
            //przejście do metody statycznej konfigurującej menu okna
            Manufacturing.UI.Menu.Worker.WorkerMenu.MenuWorkerInitialize(RibbonControlDoc, this.Name);

            //obiekt zarządzający obsługą
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        //metoda ustawiająca dane na oknie
        public override void SetBindings()
        {

            //dodawanie kolumny do obsługi na okien->dodawanie wykonawcy
            uiColumn = oManager.AddColumn("Code", "Kod wykonawcy");
            // In DictionaryMode the code, name, rate, efficiency, department, calendar and ERP
            // user columns become read-only. ReportActive, ReportPassword, IsActive and CardNumber
            // stay editable.
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;

            uiColumn.ColumnWidth = 120;

            uiColumn.VisibleIndex = 0;

            //typ sumy na kolumnie
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;

            //format danych na wyliczonej sumie na podstawie obsługi uiColumn.SumaryType 
            uiColumn.SumaryDisplayFormat = "{0}";

            //kolejny obszar definiowania kolumny
            uiColumn = oManager.AddColumn("Name", "Imię Nazwisko");
            //przypisanie szerokości kolumny
            uiColumn.ColumnWidth = 180;
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;
            //pozycja kolumny
            uiColumn.VisibleIndex = 1;

            //kolejny obszar definiowania kolumny
            uiColumn = oManager.AddColumn("HourRate", "Stawka godzinowa", UIColumnPresentationType.Decimal);
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;
            //pozycja kolumny
            uiColumn.VisibleIndex = 2;

            //kolejny obszar definiowania kolumny
            uiColumn = oManager.AddColumn("Efficiency", "Wydajność dzienna [rbg]", UIColumnPresentationType.Decimal);
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;
            //pozycja kolumny
            uiColumn.VisibleIndex = 3;

            // Lookup column bound to the department's ID that displays its Name. The combo's clear
            // button calls ChoiceClearGroupID.
            uiColumn = oManager.AddColumn("Department!Key", "Wydział", new XPCollection<ProductionDepartment>(mUnitOfWork), "ID", "Name");
            uiColumn.ColumnLookupShowDelete = true;
            uiColumn.ColComboClick += ChoiceClearGroupID;
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;
            //pozycja kolumny
            uiColumn.VisibleIndex = 4;

            // Calendar lookup that works the same way; its clear button calls ChoiceClearCalendar.
            uiColumn = oManager.AddColumn("Calendar!Key", "Kalendarz", new XPCollection<ProductionCalendarTypes>(mUnitOfWork), "ID", "Name");
            uiColumn.ColumnLookupShowDelete = true;
            uiColumn.ColComboClick += ChoiceClearCalendar;
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;
            //pozycja kolumny
            uiColumn.VisibleIndex = 5;

            uiColumn = oManager.AddColumn("ReportActive", "Panel meldunkowy");
            uiColumn.VisibleIndex = 6;

            // Edits here trigger DictView_CellValueChanged, which fills the hidden encoded column
            // below.
            uiColumn = oManager.AddColumn("ReportPassword", "Identyfikator");
            uiColumn.VisibleIndex = 7;

            // Hidden and read-only; only DictView_CellValueChanged writes it.
            uiColumn = oManager.AddColumn("ReportPasswordEncode", "Identyfikator liczbowy");
            uiColumn.ColumnReadOnly = true;
            uiColumn.ColumnVisible = false;
            uiColumn.VisibleIndex = 8;

            // The ERP user lookup offers only users that are not hidden and not disabled, and it
            // leaves out two named login names.
            CriteriaOperator criteria = CriteriaOperator.Parse("[Hidden] = 0 AND [LoginName] <> 'MZZSerwis' AND [LoginName] <> 'PMFSerwis' AND [Disabled] = 0");
            XPCollection<STUsers> users;

            try
            {
                users = new XPCollection<STUsers>(mUnitOfWork, criteria);
            }
            catch (Exception)
            {
                // If building the filtered collection throws, the lookup falls back to every
                // STUsers record.
                users = new XPCollection<STUsers>(mUnitOfWork);
            }

            uiColumn = oManager.AddColumn("ERPUserID!Key", "Użytkownik ERP", users, "ID", "LoginName");
            uiColumn.VisibleIndex = 9;
            uiColumn.ColumnLookupShowDelete = true;
            uiColumn.ColComboClick += ChoiceClearERPUser;
            if (DictionaryMode)
                uiColumn.ColumnReadOnly = true;

            uiColumn = oManager.AddColumn("IsActive", "Aktywny");
            uiColumn.VisibleIndex = 10;

            uiColumn = oManager.AddColumn("CardNumber", "Numer karty RFID");
            uiColumn.VisibleIndex = 11;

            try
            {
                // API menu items are added only when the licence flag is set and the current user
                // has the API_WindowControls permission for the module. Any exception in this
                // block is swallowed, so the menu simply lacks API items.
                if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (var apiAttribute in ApiCollection.GetApi(typeof(ProductionWorker)))
                    {
                        foreach (var action in apiAttribute.GetActions())
                        {
                            // Disabled or hidden actions get no menu item.
                            if (action.IsDisableOrHidden)
                            {
                                continue;
                            }
                            if (action.Target.HasFlag(ApiActionTarget.ListViewMenu))
                            {
                                DictView.PopupMenuShowing += gvWorkers_PopupMenuShowing;
                                this.gvWorkersPopupmenu = new DevExpress.XtraBars.PopupMenu(RibbonControlDoc.Container);
                                action.LookUpType = typeof(ProductionWorker);
                                // Each item is tagged with ButtonID.CustomAPI and carries its
                                // action, so a click reaches UIWorkers_OtherMenuButtonClick.
                                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.ContextMenuItemCreate(this.gvWorkersPopupmenu, action.Name, ButtonID.CustomAPI, true, false, false, null, false, action);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Gives the grid the ribbon's bar manager as its menu manager, then hands the
            // collection and grid to oManager.
            DictGrid.MenuManager = RibbonControlDoc;
            //manager obsługujący kolekcję danych na oknie
            oManager.GridDatasourceCollection = DataSourceCollection;//"przekazanie" obiektu obsługującego okno do obiektu obsługującego źródło danych dla okna
            oManager.Grid = DictGrid;//"przekazanie" obiektu obsługującego okno do obiektu obsługującego źródło danych dla okna

            // Turns on filtering for all columns of the grid.
            TornOnFilteringForAllColumns();

        }

        /// <summary>
        /// Acts only on the lookup's Close button. On a negative focused handle, such as the
        /// auto-filter row, it clears that column's filter. Otherwise it blanks the editor and sets
        /// the focused worker's Calendar to null.
        /// </summary>
        private void ChoiceClearCalendar(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind != ButtonPredefines.Close)
            {
                return;
            }

            if (DictView.FocusedRowHandle < 0)
            {
                DictView.FocusedColumn.ClearFilter();
                return;
            }

            //Operacja ręczna, czyszczenie wartości
            ((dynamic)sender).EditValue = "";

            // This overwrites the shared MainFormObject, which the CustomAPI handler later passes
            // to API actions.
            MainFormObject = DictView.GetFocusedRow() as ProductionWorker;

            if (MainFormObject != null)
            {
                MainFormObject.Calendar = null;
                DictView.RefreshEditor(true);
            }
        }

        /// <summary>
        /// Shows the API context menu only when the right-click lands on a row. That row is focused
        /// first, so the focused worker passed to the API action is the clicked one.
        /// </summary>
        private void gvWorkers_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view;
            view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = view.CalcHitInfo(e.Point);
            if (hi.InRow)
            {
                view.FocusedRowHandle = hi.RowHandle;
                gvWorkersPopupmenu.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// Follows the same steps as ChoiceClearCalendar, but clears ERPUserID of the focused
        /// worker.
        /// </summary>
        private void ChoiceClearERPUser(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind != ButtonPredefines.Close)
            {
                return;
            }

            if (DictView.FocusedRowHandle < 0)
            {
                DictView.FocusedColumn.ClearFilter();
                return;
            }

            //Operacja ręczna, czyszczenie wartości
            ((dynamic)sender).EditValue = "";

            MainFormObject = DictView.GetFocusedRow() as ProductionWorker;

            if (MainFormObject != null)
            {
                MainFormObject.ERPUserID = null;
                DictView.RefreshEditor(true);
            }
        }

        /// <summary>
        /// Follows the same steps as ChoiceClearCalendar, but clears Department of the focused
        /// worker.
        /// </summary>
        private void ChoiceClearGroupID(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind != ButtonPredefines.Close)
            {
                return;
            }

            if (DictView.FocusedRowHandle < 0)
            {
                DictView.FocusedColumn.ClearFilter();
                return;
            }

            //Operacja ręczna, czyszczenie wartości
            ((dynamic)sender).EditValue = "";

            MainFormObject = DictView.GetFocusedRow() as ProductionWorker;

            if (MainFormObject != null)
            {
                MainFormObject.Department = null;
                DictView.RefreshEditor(true);
            }
        }


        //metoda wykonująca operację przy zamknięciu okna
        private void UIWorkers_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaches the collection handler that the constructor attached.
            DataSourceCollection.CollectionChanged -= DataSourceCollection_CollectionChanged;
            try
            {
                // Script errors are shown but do not stop the form from closing.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage UIEM = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                UIEM.ShowDialog();
            }
        }
        //metoda wykonująca operację przy uruchomieniu okna
        private void UIWorkers_Load(object sender, EventArgs e)
        {
            try
            {
                // Script errors are reported without stopping the load.
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage UIEM = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                UIEM.ShowDialog();
            }
            // Runs after the script so the ribbon buttons start out matching the current
            // selection. With no checked rows, both buttons start disabled.
            ControlsAccess();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // Adds nothing; only delegates to the base form.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the
        /// property changes so they are applied together. It also attaches the Load and FormClosed
        /// handlers used above.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).BeginInit();
            this.UserPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DictGrid
            // 
            this.DictGrid.Size = new System.Drawing.Size(690, 353);
            // 
            // DictView
            // 
            this.DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.DictView.OptionsCustomization.AllowQuickHideColumns = false;
            this.DictView.OptionsDetail.EnableMasterViewMode = false;
            this.DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.DictView.OptionsMenu.EnableColumnMenu = false;
            this.DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.DictView.OptionsView.ColumnAutoWidth = false;
            this.DictView.OptionsView.EnableAppearanceEvenRow = true;
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(690, 353);
            // 
            // UIWorkers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 353);
            this.KeyPreview = true;
            this.Name = "UIWorkers";
            this.Text = "Pracownicy";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UIWorkers_FormClosed);
            this.Load += new System.EventHandler(this.UIWorkers_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
            this.UserPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
