/*
 * Shows a grid of inventory item cards with checkbox multi-selection and lets the user open a
 * single card, print product labels for the selected rows, or change parameters for many cards at
 * once. The constructor resolves a script provider from the session's Unity container and wires
 * the load, selection, close and ribbon handlers. AfterLoad loads the user script and calls its
 * FormLoaded hook, and closing the form calls its FormClosed hook. Load, selection changes and
 * refresh all go through ControlsAccess, which keeps the details button in step with the
 * selection. Every data lookup goes through the inherited unit of work uow, keyed by each row's
 * HMID cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services.Label;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Modules.Forte.Manufacturing;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Widok przedstawia kartoteki towarów wraz z etykietami.
    /// </summary>
    public class UIListItemCards : UIDocList
    {
        /// <summary>
        /// Resolved once in the constructor and used only in AfterLoad to build the active script.
        /// </summary>
        private ScriptProvider<IListItemsCardsScript> _scriptProvider;
        /// <summary>
        /// Backing field for Script; while it is null the FormLoaded and FormClosed hooks are
        /// skipped through the null-conditional calls.
        /// </summary>
        private IListItemsCardsScript _script;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;

        #region Konstruktory

        /// <summary>
        /// The base receives a fixed list key, while objectID is stored in ID after the designer
        /// setup has run.
        /// </summary>
        public UIListItemCards(string objectID)
            : base("MANUFACTURE_ITEMLISTCARDS")
        {
            // The cast to SessionData throws an InvalidCastException if UISession holds another
            // type, so the form cannot be built outside such a session.
            _scriptProvider = ((SessionData)UIGlobals.UISession).ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListItemsCardsScript>>();

            InitializeComponent();
            ID = objectID;

            // Load and SelectionChanged both call ControlsAccess, so the details button is set
            // both on first display and after every checkbox click.
            this.FormClosed += new FormClosedEventHandler(UIListItemCards_FormClosed);
            this.OnOtherMenuButtonClick += UIListItemCards_MenuButtonClick;
            this.gvList.SelectionChanged += GvList_SelectionChanged;
            this.Load += new EventHandler(UIListItemCards_Load);
        }

        private void UIListItemCards_Load(object sender, EventArgs e)
        {
            ControlsAccess();
        }

        private void GvList_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            ControlsAccess();
        }

        /// <summary>
        /// Enables the ribbon item named ToolbarMG_ButtonDetails only when exactly one data row is
        /// selected and disables it otherwise; for example, selected handles {4} enable it and {4,
        /// 9} disable it. Any exception, such as a ribbon item without a Name member during dynamic
        /// binding, is swallowed, leaving the button as it was.
        /// </summary>
        private void ControlsAccess()
        {
            try
            {
                // Negative handles are dropped, since the grid uses them for non-data rows such as
                // group rows, so only real data rows are counted.
                if (this.gvList.GetSelectedRows().Where(x => x >= 0).Count() == 1)
                {
                    // Items are read as dynamic so that Name and Enabled can be used on any item
                    // type; the default branch skips every other item.
                    foreach (dynamic i in RibbonControlDoc.Items)
                    {
                        switch ((string)i.Name)
                        {
                            default: continue;
                            case "ToolbarMG_ButtonDetails":
                                i.Enabled = true;
                                break;
                        }
                    }
                }
                else
                {
                    foreach (dynamic i in RibbonControlDoc.Items)
                    {
                        switch ((string)i.Name)
                        {
                            default: continue;
                            case "ToolbarMG_ButtonDetails":
                                i.Enabled = false;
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
        /// Zamknięcie okna o wykonanie skryptu.
        /// </summary>
        private void UIListItemCards_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The script receives this form so it can inspect or change it while closing; any
                // script error is shown to the user instead of interrupting the close.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UI.UIErrorMessage message = new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        #endregion

        /// <summary>
        /// Skrypt do obsługi interfejsu użytkownika.
        /// </summary>
        public IListItemsCardsScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        /// <summary>
        /// Uruchomienie okna do edycji skryptów.
        /// </summary>
        private void ShowScriptingWindow()
        {
            // Context is set to List before ShowDialog so the script editor can work against the
            // current list. After the modal dialog closes, Script is replaced only when the editor
            // produced a compiled script; cancelling or a failed compile keeps the previous
            // script.
            var viewModel = new ScriptingViewModel<IListItemsCardsScript>(new ProductionListItemsCardsScriptBuilder());
            var view = new ScriptingView(viewModel);
            viewModel.Context = List;
            view.ShowDialog();

            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        #region Nadpisane metody

        /// <summary>
        /// Wykonywane jest przed załadowaniem danych do kontrolek.
        /// </summary>
        public override void BeforeDoLoadData()
        {
            // The base preparation runs first, and then checkbox row selection is switched on;
            // label printing and bulk parameter change both read the checked rows that this mode
            // produces.
            base.BeforeDoLoadData();
            try
            {
                gvList.OptionsSelection.MultiSelect = true;
                gvList.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            }
            catch (System.Exception)
            {
            }
        }


        /// <summary>
        /// Wczytanie skryptu i jego wykonanie po załadowaniu okna.
        /// </summary>
        public override void AfterLoad()
        {
            // The script is rebuilt on every AfterLoad call and stored before FormLoaded runs, so
            // a script from an earlier load is replaced.
            Script = _scriptProvider.GetScript(new ProductionListItemsCardsScriptBuilder(), true);
            try
            {
      
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UI.UIErrorMessage message = new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        /// <summary>
        /// Metoda ustawiająca menu wstążkowe.
        /// </summary>
        public override void ConfigureMenu()
        {
            // The ribbon buttons handled in UIListItemCards_MenuButtonClick are created here for
            // RibbonControlDoc.
            Navigation.Toolbars.MenuListItemCards(this.RibbonControlDoc, false);
        }

        /// <summary>
        /// Zaznaczenie i wczytanie danych.
        /// </summary>
        public override void SelectDataForm()
        {
            try
            {
                // A focused handle greater than -1 points at a data row. The item is looked up by
                // its HMID cell; when it is found, the item card form opens with the HMID as a
                // string and the grid's data source. When it is no longer found in the unit of
                // work, the grid handle is mapped to its data source index and that entry is
                // removed from the list's collection source. For example, a focused handle of 2
                // whose item was deleted drops that row instead of opening an empty card.
                if (this.gvList.FocusedRowHandle > -1)
                {
                    ProductionInventoryItem item = uow.GetObjectByKey<ProductionInventoryItem>(this.gvList.GetRowCellValue(gvList.FocusedRowHandle, "HMID"));

                    if (item != null)
                    {
                        UIGlobals.ManufactureMain.SwitchForm(typeof(frmItemCard), new object[] { item.HMID.ToString(), this.gvList.DataSource });
                    }
                    else
                    {
                        List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
                    }
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Wybierz produkt!");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Zaznaczenie i wczytanie danych z podwójnego kliknięcia na wybrany element.
        /// </summary>
        public override void SelectDataFormDoubleClick()
        {
            try
            {
                // Follows the same path as SelectDataForm, including removing a row whose item can
                // no longer be found.
                if (this.gvList.FocusedRowHandle > -1)
                {
                    ProductionInventoryItem item = uow.GetObjectByKey<ProductionInventoryItem>(this.gvList.GetRowCellValue(gvList.FocusedRowHandle, "HMID"));

                    if (item != null)
                    {
                        UIGlobals.ManufactureMain.SwitchForm(typeof(frmItemCard), new object[] { item.HMID.ToString(), this.gvList.DataSource });
                    }
                    else
                    {
                        List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
                    }
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Wybierz produkt!");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Otwarcie karty nowego towaru.
        /// </summary>
        public override void SelectNew()
        {
            // An array holding one empty string stands in for the item identifier, which opens the
            // card form without an existing item.
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmItemCard), new string[] { "" });
        }

        /// <summary>
        /// Odświeżenie danych.
        /// </summary>
        public override void SelectRefresh()
        {
            // After reloading, the selection may have changed, so the details button is
            // recomputed.
            base.SelectRefresh();
            ControlsAccess();
        }
        #endregion

        /// <summary>
        /// Metoda zawiera definicję zdarzeń dla menu głównego (wstążki).
        /// </summary>
        private void UIListItemCards_MenuButtonClick(ButtonID buttonID, object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Dispatches the ribbon buttons this form handles; any other ButtonID matches no case
            // and does nothing.
            switch (buttonID)
            {
                case ButtonID.Script:
                    this.ShowScriptingWindow();
                    break;
                case ButtonID.PrintProductLabel:
                    // Only data rows with non-negative handles are printed, in the order the grid
                    // returns them.
                    IEnumerable<int> selectedIndexesPrint = this.gvList.GetSelectedRows().Where(x => x >= 0);
                    if (selectedIndexesPrint.Count() > 0)
                    {
                        // Takes the first active label that is flagged as default for the group
                        // named in the literal; when none exists, a message is shown and nothing
                        // is printed.
                        var in_label = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Etykieta" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();
                        if (in_label != null)
                        {
                            // One stream over the stored layout bytes serves every row, which is
                            // why Position is reset to 0 before each LoadLayout.
                            using (MemoryStream stream = new MemoryStream(in_label.File))
                            {
                                XtraReport main_report = new XtraReport();
                                main_report.CreateDocument();
                                main_report.PrintingSystem.ContinuousPageNumbering = false;
                                // Each selected row gets its own report instance whose data source
                                // holds that one item, and its pages are appended to main_report.
                                // With three selected rows and a one-page layout, the preview
                                // shows three pages.
                                foreach (int selected_row in selectedIndexesPrint)
                                {
                                    XtraReport report = new XtraReport();
                                    stream.Position = 0;
                                    report.LoadLayout(stream);
                                    List<IProductLabelData> list = new List<IProductLabelData>();
                                    ProductLabelData data = new ProductLabelData();
                                    ProductionInventoryItem item = uow.GetObjectByKey<ProductionInventoryItem>(this.gvList.GetRowCellValue(selected_row, "HMID"));
                                    data.Firma = PrilaDex.Modules.Forte.Manufacturing.Session.CompanyName;
                                    // The quantity on every label is the fixed text 1.
                                    data.Ilosc = "1";
                                    data.KodPaskowy = item.Barcode;
                                    data.KodTowaru = item.ItemCode;
                                    data.NazwaTowaru = item.ItemName;
                                    data.Waga = item.Weight.ToString();
                                    data.Objetosc = item.Volume.ToString();
                                    data.Szerokosc = item.Width.ToString();
                                    data.Dlugosc = item.Length.ToString();
                                   data.Wysokosc = item.Height.ToString();
                            

                                    // The item group code and name are filled only when the item
                                    // has a group; otherwise these fields are not set.
                                    if (item.ItemGroup != null)
                                    {
                                        data.GrupaWyrobowKod = item.ItemGroup.Code.ToString();
                                        data.GrupaWyrobowNazwa = item.ItemGroup.Name.ToString();
                                    }

                                    // The list is created before AddRange, so if fetching the
                                    // classifications throws, the label still prints with an empty
                                    // list.
                                    try
                                    {
                                        data.WymiaryAnalityczne = new List<Common.Interfaces.IAdditionalField>();
                                        data.WymiaryAnalityczne.AddRange(PrilaDex.Manufacturing.Common.Services.AdditionalField.ProductClassification.GetClassifications(uow, item.HMID));
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    list.Add(data);

                                    report.DataSource = list;
                                    report.CreateDocument();
                                    main_report.ModifyDocument(x => x.AddPages(report.PrintingSystem.Pages));
                                }
                                // The combined report opens in a ribbon preview rather than
                                // printing directly, and the tool is disposed once the dialog
                                // closes.
                                using (ReportPrintTool tool = new ReportPrintTool(main_report, false))
                                {
                                    tool.ShowRibbonPreviewDialog();
                                }
                            }
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Brak definicji domyślnego wydruku dla productu.");
                        }
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Brak wybranych pozycji do wydruku.");
                    }

                    break;
                // Unlike single labels, the layout is loaded into one report whose data source
                // holds every selected item, so the layout itself lays out all items in one
                // document.
                case ButtonID.PrintProductLabelGroup:
                    IEnumerable<int> selectedIndexes = this.gvList.GetSelectedRows().Where(x => x >= 0);
                    if (selectedIndexes.Count() > 0)
                    {
                        // Looks for the default active label of the group named in this literal;
                        // when none is found, a message is shown instead.
                        var in_label = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Etykieta zbiorcza" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();
                        if (in_label != null)
                        {
                            using (MemoryStream stream = new MemoryStream(in_label.File))
                            {
                                XtraReport main_report = new XtraReport();
                                main_report.LoadLayout(stream);
                                List<IProductLabelData> list = new List<IProductLabelData>();
                                foreach (int selected_row in selectedIndexes)
                                {
                                    ProductLabelData data = new ProductLabelData();
                                    ProductionInventoryItem item = uow.GetObjectByKey<ProductionInventoryItem>(this.gvList.GetRowCellValue(selected_row, "HMID"));
                                    data.Firma = PrilaDex.Modules.Forte.Manufacturing.Session.CompanyName;
                                    data.Ilosc = "1";
                                    data.KodPaskowy = item.Barcode;
                                    data.KodTowaru = item.ItemCode;
                                    data.NazwaTowaru = item.ItemName;
                                    data.Waga = item.Weight.ToString();
                                    data.Objetosc = item.Volume.ToString();
                                    data.Szerokosc = item.Width.ToString();
                                    data.Dlugosc = item.Length.ToString();
                                    data.Wysokosc = item.Height.ToString();


                                    if (item.ItemGroup != null)
                                    {
                                        data.GrupaWyrobowKod = item.ItemGroup.Code.ToString();
                                        data.GrupaWyrobowNazwa = item.ItemGroup.Name.ToString();
                                    }

                                    try
                                    {
                                        data.WymiaryAnalityczne = new List<Common.Interfaces.IAdditionalField>();
                                        data.WymiaryAnalityczne.AddRange(PrilaDex.Manufacturing.Common.Services.AdditionalField.ProductClassification.GetClassifications(uow, item.HMID));
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    list.Add(data);
                                }

                                // The data source is assigned only after the loop, so the report
                                // sees the complete list of items.
                                main_report.DataSource = list;

                                using (ReportPrintTool tool = new ReportPrintTool(main_report, false))
                                {
                                    tool.ShowRibbonPreviewDialog();
                                }
                            }
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Brak definicji domyślnego wydruku dla productu.");
                        }
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Brak wybranych pozycji do wydruku.");
                    }

                    break;
                // With no checked data rows an error message box is shown; otherwise the handles
                // are passed on to the bulk change form.
                case ButtonID.GroupParameterChange:
                    IEnumerable<int> selectedCards = this.gvList.GetSelectedRows().Where(x => x >= 0);
                    if (selectedCards.Count() > 0)
                    {
                        ShowFormGroupParameterChange(selectedCards);
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Nie wybrano żadnych towarów.", "Zbiorcza zmiana parametrów",
                                                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    break;
            }
        }

        private void ShowFormGroupParameterChange(IEnumerable<int> selectedCards)
        {
            // Unboxing with (int) requires each HMID cell to hold a boxed int; any other value
            // type throws an InvalidCastException.
            var inventoryCards = selectedCards.Select(x => (int)this.gvList.GetRowCellValue(x, "HMID")).ToList();

            // The bulk change form receives every inventory item group from the unit of work
            // (passing null as the second argument) together with the selected HMIDs, and it is
            // shown modally.
            PrilaDex.Manufacturing.UI.UI.frmGroupParameterChange formGroupParameterChange =
                new UI.frmGroupParameterChange(Core.Services.Inventory.GetInventoryItemGroups(this.uow, null), inventoryCards);
            formGroupParameterChange.ShowDialog();
        }

        /// <summary>
        /// Dispose Metoda zwalnia wszystkie używane formy i komponenty oraz informuje system, że obiekt nie jest wymagany w przyszłości
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components are released only on an explicit dispose, and the base form is always
            // disposed afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIListItemCards
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 594);
            this.LookAndFeel.SkinName = "Black";
            this.Name = "UIListItemCards";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Lista towarów";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
