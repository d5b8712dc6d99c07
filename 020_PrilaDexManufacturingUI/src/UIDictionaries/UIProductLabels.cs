/*
 * Lets users maintain a grid dictionary of printout templates (ProductionProductLabel records),
 * each with a code, name, group, comment, active flag, default-for-group flag and a stored report
 * layout. The constructor wires grid, ribbon and UIManagerDict events, and DoLoadObject then loads
 * the XPO collection and the compiled template script, whose FormLoaded and FormClosed hooks run
 * from AfterLoad and on closing. Edits are checked per row in DictView_ValidateRow and again over
 * the whole collection before a save in OManager_BeforeMenuButtonClick, which also guards deletion
 * and fills in missing layouts. The group name string chooses the printout class, the designer
 * data source and the lookup value, so those three lists are kept in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Modules.Forte.Manufacturing;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using KS.Extensions.Currency;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.Core.Scripting;
using System.Linq;
using Prism.Ioc;
using Unity;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.Application;

namespace PrilaDex.Manufacturing.UI.UIDictionaries
{
    /// <summary>
    /// Dictionary form for printout templates; the grid, unit of work and ribbon come from
    /// UIBaseDictionary and are configured here.
    /// </summary>
    public class UIProductLabels : UIBaseDictionary
    {
        /// <summary>
        /// Resolved from the session's service container in the constructor and used by
        /// DoLoadObject to fetch the compiled template script.
        /// </summary>
        ScriptProvider<IProductLabelsScript> _scriptProvider;
        /// <summary>
        /// Current compiled script; null until DoLoadObject or the scripting window supplies one,
        /// and every call on it is null-guarded.
        /// </summary>
        IProductLabelsScript _script;
        /// <summary>
        /// Ribbon header button that opens the common scripting window; created and wired in
        /// InitializeComponent.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItemScriptingPrint;
        /// <summary>
        /// Container disposed in Dispose; InitializeComponent never assigns it, so it stays null
        /// unless set elsewhere.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Setup order matters: the script provider is resolved before the ribbon exists, and
        /// MainObjectType is set before the XPCollection and UIManagerDict are built, since both
        /// take it as an argument. The collection is only created here; its rows are fetched later
        /// in DoLoadObject.
        /// </summary>
        public UIProductLabels()
        {
            _scriptProvider = ((SessionData)UIGlobals.UISession).ServiceContainer.Container.Resolve<ScriptProvider<IProductLabelsScript>>();

            InitializeComponent();

            // Ribbon clicks reach MenuItem_Click, which handles only the scripting command; the
            // standard dictionary buttons go through oManager's events below.
            RibbonControlDoc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(MenuItem_Click);
            // Saves the window size and runs the script's close hook.
            this.FormClosed += new FormClosedEventHandler(UIProductLabels_FormClosed);

            MainObjectType = typeof(ProductionProductLabel);
            DataSourceCollection = new DevExpress.Xpo.XPCollection(mUnitOfWork, MainObjectType);

            this.oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            // Lets save and delete be vetoed by setting cancel before oManager acts.
            this.oManager.BeforeMenuButtonClick += new UIManagerDict.BeforeMenuButtonClickEventHandler(OManager_BeforeMenuButtonClick);
            // Permission checks are re-run after each menu state change reported by oManager.
            oManager.StateChangeForMenu += new UIManagerDict.StateChangeForMenuEventHandler(OManager_StateChangeForMenu);
            oManager.AfterGridViewColumnsConfigured += OManager_AfterGridViewColumnsConfigured;

            // Row-level checks; InvalidRowException then suppresses the grid's own error dialog so
            // only the column error markers show.
            this.DictView.ValidateRow += DictView_ValidateRow;
            DictView.InvalidRowException += DictView_InvalidRowException;
        }

        /// <summary>
        /// Caps input length for the three text columns once oManager has built the grid columns:
        /// Code to 40, Name to 100, Comment to 200 characters. Columns with any other field name
        /// are left unchanged.
        /// </summary>
        private void OManager_AfterGridViewColumnsConfigured(object sender, DevExpress.XtraGrid.Views.Grid.GridView e)
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in e.Columns)
            {
                switch (c.FieldName)
                {
                    case "Code":
                        SetLengthMaskToTextGridColumn(c, 40);
                        break;

                    case "Name":
                        SetLengthMaskToTextGridColumn(c, 100);
                        break;

                    case "Comment":
                        SetLengthMaskToTextGridColumn(c, 200);
                        break;


                }
            }
        }

        /// <summary>
        /// NoAction stops the grid from showing its default message box for a row rejected in
        /// DictView_ValidateRow; the per-column errors set there remain the visible feedback.
        /// </summary>
        private void DictView_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// Checks the row being committed: Code must be non-empty and unique, Name non-empty, and a
        /// row may be marked inactive only if no inventory item group uses it as its default label.
        /// Each failing check sets e.Valid false and marks that column; each passing check clears
        /// the column's error with an empty string. Any exception, such as a null Active cell
        /// failing the bool cast, is discarded and leaves e.Valid as already set.
        /// </summary>
        private void DictView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                // Uniqueness is judged against the whole loaded collection, not just the rows
                // visible in the grid.
                var Saved_List_New = DataSourceCollection.Cast<ProductionProductLabel>();
                List<ProductionProductLabel> T_List_new = Saved_List_New.ToList();
                //Kod
                DevExpress.XtraGrid.Columns.GridColumn coObj = view.Columns["Code"];
                string CodeNew = view.GetRowCellValue(e.RowHandle, coObj)?.ToString();
                if (string.IsNullOrEmpty(CodeNew))
                {
                    e.Valid = false;
                    view.SetColumnError(coObj, "Kolumna 'Kod' nie może myć pusta");
                }
                else
                {
                    // Counts collection rows whose stored Code equals the cell value; a count
                    // above 1 is rejected, so when the edited row is itself in the collection its
                    // own single match still passes. Example: codes A, A, B and the cell holds A,
                    // so the count is 2 and the row is invalid.
                    int SortNumberCounter = T_List_new.Where(x => x.Code == CodeNew).Count();
                    if (SortNumberCounter > 1)
                    {
                        e.Valid = false;
                        view.SetColumnError(coObj, "Kolumna 'Kod' nie może się powtarzać");
                    }
                    else
                    {
                        view.SetColumnError(coObj, "");
                    }
                }
                //Nazwa
                DevExpress.XtraGrid.Columns.GridColumn CompNameObj = view.Columns["Name"];
                string NameNew = view.GetRowCellValue(e.RowHandle, CompNameObj)?.ToString();
                if (string.IsNullOrEmpty(NameNew))
                {
                    e.Valid = false;
                    view.SetColumnError(CompNameObj, "Kolumna 'Nazwa' nie może myć pusta");
                }
                else
                {
                    view.SetColumnError(CompNameObj, "");
                }
                //Aktywna
                DevExpress.XtraGrid.Columns.GridColumn ActiveObj = view.Columns["Active"];
                // Direct cast: a null cell throws here and ends validation through the empty
                // catch.
                bool Active = (bool)view.GetRowCellValue(e.RowHandle, ActiveObj);
                if (Active == false)
                {
                    // Queries every ProductionInventoryItemGroup through the form's unit of work,
                    // matching by label code rather than by object reference.
                    var IGrList = new DevExpress.Xpo.XPCollection<ProductionInventoryItemGroup>(mUnitOfWork); // Session
                    var IGr = IGrList.FirstOrDefault(x => x.DefaultProductLabel != null && x.DefaultProductLabel.Code == CodeNew);
                    if (IGr != null)
                    {
                        e.Valid = false;
                        view.SetColumnError(ActiveObj, "Szablon został powiązany z grupą towarową.");
                    }
                    else
                    {
                        view.SetColumnError(ActiveObj, "");
                    }
                }
                else
                {
                    view.SetColumnError(ActiveObj, "");
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles the ribbon's own item clicks; the item's Tag holds a ButtonID, and only
        /// AddPrintLabelCmd is acted on. Items with no Tag are ignored, and a Tag of another type
        /// throws on the cast and is swallowed by the empty catch.
        /// </summary>
        private void MenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if ((e.Item != null) && (e.Item.Tag != null))
                {
                    ButtonID Button = (ButtonID)e.Item.Tag;
                    switch (Button)
                    {
                        case ButtonID.AddPrintLabelCmd:
                            ShowScriptingWindow();
                            break;

                        default:
                            break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Set by DoLoadObject and by ShowScriptingWindow; read by AfterLoad and the close handler
        /// to invoke the script hooks.
        /// </summary>
        public IProductLabelsScript Script
        {
            get { return _script; }
            set
            {
                _script = value;
            }
        }

        /// <summary>
        /// Restores the size saved by UIProductLabels_FormClosed, reading "&lt;form name&gt;Width"
        /// and "&lt;form name&gt;Height" from the program key under HKEY_CURRENT_USER. Both values
        /// must exist; the form is then placed at 5,5 with that size. The int casts rely on the
        /// values having been written as integers by SetValue.
        /// </summary>
        public void RestoreSize()
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Globals.GetProgramRegistryKey());
            if (rk != null && rk.GetValue(string.Format("{0}Width", this.Name)) != null && rk.GetValue(string.Format("{0}Height", this.Name)) != null)
                this.SetDesktopBounds(5, 5, (int)rk.GetValue(this.Name + "Width"), (int)rk.GetValue(this.Name + "Height"));
        }

        /// <summary>
        /// Persists the desktop size first, discarding registry errors, then runs the script's
        /// FormClosed hook in a separate try so a registry failure cannot skip the script and a
        /// script failure is reported in an error dialog.
        /// </summary>
        void UIProductLabels_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Globals.GetProgramRegistryKey());
                rk.SetValue(this.Name + "Width", this.DesktopBounds.Size.Width);
                rk.SetValue(this.Name + "Height", this.DesktopBounds.Size.Height);
            }
            catch { }
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage MsgDialog = new UIErrorMessage("Błąd podczas wykonywania skryptu." , ex.Message, "Błąd", MessageBoxIcon.Error);
                MsgDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the modal scripting window for template scripts with the label collection as its
        /// context. After it closes, a non-null CompiledScript replaces Script; closing without
        /// compiling keeps the previous script.
        /// </summary>
        private void ShowScriptingWindow()
        {
            var vm = new ScriptingViewModel<IProductLabelsScript>(new ProductionProductLabelsScriptBuilder());
            var wnd = new Manufacturing.WPF.Views.ScriptingView(vm);

            vm.Context = DataSourceCollection;
            wnd.ShowDialog();

            if (vm.CompiledScript != null)
            {
                Script = vm.CompiledScript;
            }
        }

        /// <summary>
        /// Runs after loading; a script exception is shown in an error dialog instead of
        /// propagating, so the form still opens.
        /// </summary>
        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage MsgDialog = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                MsgDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Vetoes dictionary menu actions by setting cancel. For Zapisz it checks the whole
        /// collection, and for UsunWybrane it protects templates still in use. Unexpected
        /// exceptions are shown with their stack trace; they do not set cancel.
        /// </summary>
        private void OManager_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            try
            {
                switch ((ButtonID)buttonID)
                {

                    case (ButtonID.Zapisz):                        
                        {
                            // Any column error left by DictView_ValidateRow blocks the save
                            // silently; the red markers are the only feedback.
                            if (DictView.HasColumnErrors)
                            {
                                cancel = true;
                                return;
                            }
                            var Saved_List_New = DataSourceCollection.Cast<ProductionProductLabel>();
                            List<ProductionProductLabel> T_List_new = Saved_List_New.ToList();
                            //Wydruk domyslny dla grupy?
                            var gpL = T_List_new.GroupBy(c => c.Group);
                            foreach (var group in gpL)
                            {
                                // Counts over the full list rather than the group's members, which
                                // gives the same number.
                                int cnt = T_List_new.Where(c => c.IsDefaultForSelectedGroup == true && c.Group == group.Key).Count();
                                if (cnt > 1)
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show("Problem z zapisem danych.\nDla grupy " + group.Key + " wybrano więcej niż jeden domyślny wydruk.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    cancel = true;
                                    return;
                                }
                                else if (cnt == 0)
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show("Problem z zapisem danych.\nDla grupy " + group.Key + " nie wybrano domyślnego wydruku.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    cancel = true;
                                    return;
                                }
                            }
                            //Kody nie są powtarzane? Kod nie jest pusty ?
                            var gp = T_List_new.GroupBy(c => c.Code);
                            foreach (var group in gp)
                            {
                                // The duplicate test runs first, so two empty codes are reported
                                // as a repeated code; the empty-code message only appears when a
                                // single row has an empty code.
                                int cnt = group.Count();
                                if (cnt > 1)
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show("Problem z zapisem danych.\nKod: " + group.Key + " nie może się powtarzać.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    cancel = true;
                                    return;
                                }
                                else if (string.IsNullOrEmpty(group.Key))
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show("Problem z zapisem danych.\nKod nie może być pusty.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    cancel = true;
                                    return;
                                }
                            }
                            //Nazwy nie są puste?
                            ProductionProductLabel? ProductionProductLabelWitnNullName = T_List_new.FirstOrDefault(x => string.IsNullOrEmpty(x.Name));
                            if(ProductionProductLabelWitnNullName != null)
                            {
                                string CodeProductionProductLabelWitnNullName = ProductionProductLabelWitnNullName.Code == null ? string.Empty : ProductionProductLabelWitnNullName.Code;
                                DevExpress.XtraEditors.XtraMessageBox.Show("Problem z zapisem danych.\nNie podano nazwy wydruku. Kod wydruku: " + CodeProductionProductLabelWitnNullName, "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                cancel = true;
                            }
                            //Czy nie ma wydruków które były kopiowane i nie mają pliku xml
                            var ProductionProductLabel_OnlyNullFiles = T_List_new.Where(c => c.File == null);
                            foreach (var labelWithNullFile in ProductionProductLabel_OnlyNullFiles)
                            {
                                DevExpress.XtraReports.UI.XtraReport repStd = GetReportLayout(labelWithNullFile);
                                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                                {
                                    repStd.SaveLayout(ms);
                                    byte[] repSVBinary = ms.ToArray();
                                    labelWithNullFile.File = repSVBinary;
                                }
                                labelWithNullFile.Save();
                            }
                            break;
                        }

                    // Deletion is refused for the default template of a group and for any template
                    // that an inventory item group uses as its default label, matched by the
                    // focused row's Code. With no focused row (negative handle) the user is
                    // prompted and the handler returns.
                    case ButtonID.UsunWybrane:
                        {
                            if (DictView.FocusedRowHandle < 0)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Wibierz wiersz do usunięcia.", "Informacja",
                                   MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }

                            object row = DictView.GetRow(DictView.FocusedRowHandle);
                            ProductionProductLabel? SelectedPL = row as ProductionProductLabel;

                            if (SelectedPL != null)
                            {
                                if (SelectedPL.IsDefaultForSelectedGroup == true)
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show("Wybrana etykieta jest domyślna i nie może być usunięta.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    cancel = true;
                                    return;
                                }
                            }

                            var IGrList = new DevExpress.Xpo.XPCollection<ProductionInventoryItemGroup>(mUnitOfWork); // Session
                            var IGr = IGrList.FirstOrDefault(x => x.DefaultProductLabel != null && x.DefaultProductLabel.Code == DictView.GetRowCellValue(DictView.FocusedRowHandle, "Code")?.ToString());

                            if (IGr != null)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Szablon został powiązany z grupą towarową i nie może być usunięty.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                cancel = true;        
                                return;
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                UIErrorMessage MsgDialog = new UIErrorMessage("Wystąpił błąd.", e.Message + "\n\n" + e.StackTrace, "Błąd", MessageBoxIcon.Error);
                MsgDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Maps the template's group name to a new instance of its built-in printout class, used as
        /// the starting layout for saves and for the designer. The two label groups share one
        /// class; any other value, including null, gets DefaultReport. These cases match the Group
        /// lookup list in SetBindings.
        /// </summary>
        private static DevExpress.XtraReports.UI.XtraReport GetReportLayout(ProductionProductLabel labelWithNullFile)
        {
            DevExpress.XtraReports.UI.XtraReport repStd = null;

            switch (labelWithNullFile.Group)
            {
                case "Etykieta zbiorcza":
                case "Etykieta":
                    repStd = new Manufacture.UI.PrintoutLabel();
                    break;

                case "Zlecenie":
                    repStd = new Manufacture.UI.PrintoutOrder();
                    break;

                case "Karta technologiczna":
                    repStd = new Manufacture.UI.PrintoutReceipt();
                    break;

                case "Plan":
                    repStd = new Manufacture.UI.PrintoutPlanning();
                    break;
                case "Plan pozycje magazynowe":
                    repStd = new Manufacture.UI.PrintoutPlanningMaterials();
                    break;
                case "Plan operacje":
                    repStd = new Manufacture.UI.PrintoutPlanningOperations();
                    break;
                case "Plan półprodukty bilans":
                    repStd = new Manufacture.UI.PrintoutPlanningSemiproductsGrouped();
                    break;
                case "Pracownik":
                    repStd = new global::Manufacturing.UIBase.PrintoutWorker();
                    break;
                case "Kooperant":
                    repStd = new Manufacture.UI.PrintoutCooperant();
                    break;
                default:
                    repStd = new Printouts.DefaultReport();
                    break;
            }
            return repStd;
        }

        /// <summary>
        /// Adds a copy of the template to the grid as a new object: Code gets "_*" appended (A1
        /// becomes A1_*), while Name, File, Group, Comment and Active are copied.
        /// IsDefaultForSelectedGroup is not copied. The new object is created in mUnitOfWork before
        /// the null check, and the manager's state is switched to New so the copy is handled as an
        /// unsaved record.
        /// </summary>
        private void ClonePrintLabel(ProductionProductLabel? sourceProductLabel)
        {
            string strCodeNew = "";
            ProductionProductLabel newDict = new ProductionProductLabel(mUnitOfWork);
            try
            {
                if (sourceProductLabel != null)
                {
                    strCodeNew = sourceProductLabel.Code + "_*";

                    newDict.Code = strCodeNew;
                    newDict.Name = sourceProductLabel.Name;
                    newDict.File = sourceProductLabel.File;
                    newDict.Group = sourceProductLabel.Group;
                    newDict.Comment = sourceProductLabel.Comment;
                    newDict.Active = sourceProductLabel.Active;

                    oManager.GridDatasourceCollection.Add(newDict);
                    oManager.ObjectState = ObjectState.New;
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage MsgDialog = new UIErrorMessage("Wystąpił błąd podczas kopiowania.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                MsgDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Re-applies the ribbon permission state; the cancel flag is never changed.
        /// </summary>
        void OManager_StateChangeForMenu(ObjectState State, ref bool cancel)
        {
            VerifyPermissions();
        }

        /// <summary>
        /// Fetches the label rows, then asks the script provider for the compiled template script.
        /// Any failure is rethrown as a plain Exception whose message is the original prefixed with
        /// "Szczegóły: ".
        /// </summary>
        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();

                Script = _scriptProvider.GetScript(new ProductionProductLabelsScriptBuilder(), true);
            }
            catch (Exception ex)
            {
                throw new Exception("Szczegóły: "  + ex.Message);
            }
        }

        /// <summary>
        /// Runs after oManager has processed a menu button. Drukuj opens the report designer for
        /// the focused template; CopyGridRow clones it through ClonePrintLabel.
        /// </summary>
        private void UIProducts_AfterMenuButtonClick(int buttonID, bool cancel, object itemKey)
        {
            try
            {
                switch ((ButtonID)buttonID)
                {
                    case ButtonID.Drukuj:
                        try
                        {
                            object row = DictView.GetRow(DictView.FocusedRowHandle);
                            ProductionProductLabel? SelectedPL = row as ProductionProductLabel;
                            if (SelectedPL != null)
                            {
                                // Starts from the group's built-in printout and replaces its
                                // layout with the stored bytes when File is present; the report is
                                // disposed once the designer closes.
                                using (DevExpress.XtraReports.UI.XtraReport report = GetReportLayout(SelectedPL))
                                {
                                    if (SelectedPL.File != null)
                                    {
                                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(SelectedPL.File))
                                        {
                                            report.LoadLayout(ms);
                                        }
                                    }
                                    // An empty typed list per group gives the designer the data
                                    // fields for that group; all four Plan groups use
                                    // ProductionPlan. A group outside these cases leaves the data
                                    // source null.
                                    object dataSource = null;

                                    switch (SelectedPL.Group)
                                    {

                                        case "Etykieta zbiorcza":
                                        case "Etykieta":
                                            dataSource = new List<IProductLabelData>();
                                            break;

                                        case "Zlecenie":
                                            dataSource = new List<ProductionOrder>();
                                            break;

                                        case "Karta technologiczna":
                                            dataSource = new List<ProductionReceipt>();
                                            break;

                                        case "Plan":
                                        case "Plan pozycje magazynowe":
                                        case "Plan operacje":
                                        case "Plan półprodukty bilans":
                                            dataSource = new List<ProductionPlan>();
                                            break;

                                        case "Pracownik":
                                            dataSource = new List<ProductionWorker>();
                                            break;

                                        case "Kooperant":
                                            dataSource = new List<PrilaDex.Manufacturing.Core.Models.CooperantPrintoutData>();
                                            break;
                                    }

                                    report.DataSource = dataSource;
                                    using (Printing.frmPrintoutDesign PD = new Printing.frmPrintoutDesign())
                                    {
                                        // The designer receives the unit of work and the template
                                        // itself as well as the report.
                                        PD.oReport = report;
                                        PD.UnitOfWork = mUnitOfWork;
                                        PD.ProductionProductLabel = SelectedPL;
                                        try
                                        {
                                            PD.ReportDesigner.OpenReport(report);
                                            // Names the design panel after the report's display
                                            // name.
                                            if (PD.ReportDesigner.ActiveDesignPanel != null)
                                                PD.ReportDesigner.ActiveDesignPanel.FileName = report.DisplayName;

                                            PD.ShowDialog();
                                        }
                                        catch (Exception ex)
                                        {
                                            UIErrorMessage MsgDialog = new UIErrorMessage("Błąd podczas otwierania edytora wydruków.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                                            MsgDialog.ShowDialog();
                                        }
                                    }
                                }

                            }
                            else
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Wybierz rekord");
                            }
                        }
                        catch (Exception e)
                        {
                            UIErrorMessage MsgDialog = new UIErrorMessage("Wystąpił błąd.", e.Message + "\n\n" + e.StackTrace, "Błąd", MessageBoxIcon.Error);
                            MsgDialog.ShowDialog();
                        }

                        break;

                    // Clones only when the focused row is a ProductionProductLabel; otherwise the
                    // user is asked to pick a template.
                    case ButtonID.CopyGridRow:
                        object row2 = DictView.GetRow(DictView.FocusedRowHandle);
                        ProductionProductLabel? SelectedProductLabel = row2 as ProductionProductLabel;
                        if (SelectedProductLabel != null)
                        {
                            ClonePrintLabel((ProductionProductLabel)row2);
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Wybierz szablon !");
                        }
                        break;
                }
            }
            catch (Exception e)
            { 
                UIErrorMessage MsgDialog = new UIErrorMessage("Wystąpił błąd.", e.Message + "\n\n" + e.StackTrace, "Błąd", MessageBoxIcon.Error);
                MsgDialog.ShowDialog();
            }
        }
        
        /// <summary>
        /// Builds the print-management ribbon, hands it to oManager, and subscribes the after-click
        /// handler that serves Drukuj and CopyGridRow.
        /// </summary>
        public override void ConfigureMenu()
        {
            Navigation.Menu.MenuPrintsMenage(this.RibbonControlDoc);
            this.oManager.RibbonControlDoc = RibbonControlDoc;
            this.AfterMenuButtonClick += new UIBaseDictionary.AfterMenuButtonClickEventHandler(this.UIProducts_AfterMenuButtonClick);
        }

        /// <summary>
        /// Registers the grid columns with oManager in display order 0 to 5. In DictionaryMode
        /// every column is read-only except Group, which is always editable. The grid and data
        /// source are handed to oManager only after the columns are defined.
        /// </summary>
        public override void SetBindings()
        {
            uiColumn = this.oManager.AddColumn("Active", "Aktywny");
            if (this.DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }
            uiColumn.VisibleIndex = 0;
            uiColumn = this.oManager.AddColumn("Code", "Kod");
            if (this.DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }
            uiColumn.VisibleIndex = 1;
            uiColumn = this.oManager.AddColumn("Name", "Nazwa");
            if (this.DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }
            uiColumn.VisibleIndex = 2;
            uiColumn = this.oManager.AddColumn("Group", "Grupa", UIColumnPresentationType.LookupEdit);
			// These ten group names match the cases in GetReportLayout and the designer data
			// source switch; a name added here without matching cases falls back to DefaultReport
			// and a null data source.
			uiColumn.ColumnLookupData = new List<string>(
                new string[] { "Etykieta" , "Etykieta zbiorcza", "Zlecenie", "Karta technologiczna", "Plan", "Plan pozycje magazynowe", "Plan operacje", "Plan półprodukty bilans", "Pracownik", "Kooperant" });
            uiColumn.ColumnReadOnly = false;
            uiColumn.VisibleIndex = 3;
            uiColumn = this.oManager.AddColumn("IsDefaultForSelectedGroup", "Domyślna dla grupy");
            if (this.DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }
            uiColumn.VisibleIndex = 4;
            uiColumn = this.oManager.AddColumn("Comment", "Opis");
            if (this.DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }
            uiColumn.VisibleIndex = 5;
            

            this.oManager.GridDatasourceCollection = DataSourceCollection;
            this.oManager.Grid = DictGrid;
        }

        /// <summary>
        /// Applies permission-based button states and restores the saved window size when the form
        /// loads.
        /// </summary>
        private void UIProductLabels_Load(object sender, EventArgs e)
        {
            VerifyPermissions();
            RestoreSize();
        }

        /// <summary>
        /// Administrators skip every check. For other users, each of the three operations
        /// (PrintsAdd, PrintsRemove, PrintsEdit) is looked up under the module code; when it exists
        /// and access is denied, the matching ribbon items are disabled: Nowy and Kopiuj, then
        /// Usuń, then Edytuj. Items are found by caption, so renamed captions are not affected. An
        /// operation that cannot be found leaves its buttons as they are. The method only disables
        /// items and never re-enables them.
        /// </summary>
        private void VerifyPermissions()
        {
            bool v = false;
            if (!((SessionData)UIGlobals.UISession).UserInfo.CurrentUserData.IsAdmin)
            {
                IOperation o;
                FEKOperations.GetOperation(Manufacturing.Module.Defs.ModuleCode + "PrintsAdd", out o);
                if (o != null)
                {
                    FOPermissions.VerifyAccess(Session.UserId, out v, o.Id);
                    if (!v)
                    {
                        var ribbon = this.RibbonControlDoc;
                        if (ribbon != null)
                        {
                            var itemNew = ribbon.Items.FirstOrDefault(c => c.Caption == "Nowy");
                            if (itemNew != null)
                            {
                                itemNew.Enabled = false;
                            }
                            var itemCopy = ribbon.Items.FirstOrDefault(c => c.Caption == "Kopiuj");
                            if (itemCopy != null)
                            {
                                itemCopy.Enabled = false;
                            }
                        }
                    }
                }
                FEKOperations.GetOperation(Manufacturing.Module.Defs.ModuleCode + "PrintsRemove", out o);
                if (o != null)
                {
                    FOPermissions.VerifyAccess(Session.UserId, out v, o.Id);
                    if (!v)
                    {
                        var ribbon = this.RibbonControlDoc;
                        if (ribbon != null)
                        {
                            var itemRemove = ribbon.Items.FirstOrDefault(c => c.Caption == "Usuń");
                            if (itemRemove != null)
                            {
                                itemRemove.Enabled = false;
                            }
                        }
                    }
                }
                FEKOperations.GetOperation(Manufacturing.Module.Defs.ModuleCode + "PrintsEdit", out o);
                if (o != null)
                {
                    FOPermissions.VerifyAccess(Session.UserId, out v, o.Id);
                    if (!v)
                    {
                        var ribbon = this.RibbonControlDoc;
                        if (ribbon != null)
                        {
                            var itemEdit = ribbon.Items.FirstOrDefault(c => c.Caption == "Edytuj");
                            if (itemEdit != null)
                            {
                                itemEdit.Enabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Click handler for the ribbon header button defined in InitializeComponent.
        /// </summary>
        private void BarButtonItemScriptingPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowCommonScriptingWindow();
        }

        /// <summary>
        /// Opens the modal scripting window for common scripts with no context; its compiled result
        /// is not kept by this form.
        /// </summary>
        private void ShowCommonScriptingWindow()
        {
            var vm = new ScriptingViewModel<ICommonScript>(new ProductionCommonScriptBuilder());
            var wnd = new Manufacturing.WPF.Views.ScriptingView(vm);

            wnd.ShowDialog();
        }

        /// <summary>
        /// Disposes the components container when it exists, then lets the base form release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the grid view options, the sizes and the scripting button. The button is added
        /// both to the ribbon's items and to its page header with Id 4, and MaxItemId 5 keeps new
        /// item ids above it. The Load handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            FormResourceManager resources = new FormResourceManager(typeof(UIProductLabels));
            this.barButtonItemScriptingPrint = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // DictGrid
            // 
            this.DictGrid.Size = new System.Drawing.Size(800, 401);
            // 
            // DictView
            // 
            this.DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.DictView.OptionsCustomization.AllowQuickHideColumns = false;
            this.DictView.OptionsDetail.EnableMasterViewMode = false;
            this.DictView.OptionsFilter.AllowFilterEditor = false;
            this.DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.DictView.OptionsMenu.EnableColumnMenu = false;
            this.DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.DictView.OptionsView.ColumnAutoWidth = false;
            this.DictView.OptionsView.EnableAppearanceEvenRow = true;
            this.DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.Button;
            this.DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(800, 401);
            // 
            // RibbonControlDoc
            // 
            this.RibbonControlDoc.ExpandCollapseItem.Id = 0;
            this.RibbonControlDoc.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemScriptingPrint});
            this.RibbonControlDoc.MaxItemId = 5;
            this.RibbonControlDoc.PageHeaderItemLinks.Add(this.barButtonItemScriptingPrint);
            this.RibbonControlDoc.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.RibbonControlDoc.SearchEditItem.EditWidth = 150;
            this.RibbonControlDoc.SearchEditItem.Id = -5000;
            this.RibbonControlDoc.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControlDoc.Size = new System.Drawing.Size(800, 49);
            // 
            // barButtonItemScriptingPrint
            // 
            this.barButtonItemScriptingPrint.Caption = "Scripting wydruki";
            this.barButtonItemScriptingPrint.Id = 4;
            this.barButtonItemScriptingPrint.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItemScriptingPrint.Name = "barButtonItemScriptingPrint";
            this.barButtonItemScriptingPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemScriptingPrint_ItemClick);
            // 
            // UIProductLabels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.IconOptions.ShowIcon = false;
            this.Name = "UIProductLabels";
            this.Text = "Wydruki";
            this.Load += new System.EventHandler(this.UIProductLabels_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControlDoc)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
