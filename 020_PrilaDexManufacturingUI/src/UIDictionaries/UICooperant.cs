/*
 * Shows and edits the list of cooperant settings tied to one production operation, where each row
 * links a contractor to that operation. The constructor builds a private unit of work, a
 * collection limited to the operation's rows and a dictionary manager, then hooks two menu events.
 * When the New button is clicked, the handler registered with the manager cancels New, and the
 * form's own handler instead opens a contractor picker and adds and commits a row if that
 * contractor is not yet listed. ConfigureMenu builds the ribbon page, and SetBindings defines
 * three read-only columns and then gives the manager the collection and the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UILists;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI.UIDictionaries
{
    public partial class UICooperant : UIBaseDictionary
    {
        /// <summary>
        /// The operation passed to the constructor; only its ID is used after construction, to
        /// reload it in this form's unit of work.
        /// </summary>
        private ProductionOperation _operation;
        public UICooperant(ProductionOperation operation)
        {
            InitializeComponent();
            _operation = operation;
            mUnitOfWork = new DevExpress.Xpo.UnitOfWork();
            MainObjectType = typeof(ProductionCooperantSettings);
            // For an operation with code OP10 and name Cutting the title reads "Kooperacje dla
            // operacji: OP10|Cutting".
            Text = "Kooperacje dla operacji: " + operation.OperationCode + "|" + operation.OperationName;
            // Filters the settings to this operation by ID, so the collection built over this
            // query holds only rows for the operation.
            var locker = mUnitOfWork.Query<ProductionCooperantSettings>().Where(x=>x.Operation.ID==operation.ID);
            
            DevExpress.Xpo.Metadata.XPClassInfo classMaster = mUnitOfWork.GetClassInfo(typeof(ProductionCooperantSettings));
            DataSourceCollection = new DevExpress.Xpo.XPCollection(mUnitOfWork, classMaster, locker);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            MenuButtonClick += UICooperant_MenuButtonClick;
            oManager.BeforeMenuButtonClick += OManager_BeforeMenuButtonClick;
        }

        private void OManager_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            switch ((PrilaDex.Manufacturing.Resources.ButtonID)buttonID)
            {
                case PrilaDex.Manufacturing.Resources.ButtonID.New:
                    {
                        // Only New is flagged as cancelled for the manager, because the form's own
                        // MenuButtonClick handler adds New rows; cancel is left unchanged for
                        // every other button ID.
                        cancel = true;
                        break;
                    }
            }
        }

        private void UICooperant_MenuButtonClick(ref string menuName, BarItem Button)
        {
            switch ((PrilaDex.Manufacturing.Resources.ButtonID)Button.Tag)
            {
                case PrilaDex.Manufacturing.Resources.ButtonID.New:
                    {
                        // The operation is loaded again through this unit of work so that the new
                        // row refers to objects from the same session it is created and committed
                        // in.
                        ProductionOperation o = mUnitOfWork.Query<ProductionOperation>().FirstOrDefault(x=>x.ID==_operation.ID);

                        UIListContractors uILocker = new UIListContractors();
                        // The dialog is modal, so the selection is read only after the picker
                        // closes.
                        uILocker.ShowDialog();

                        var c = uILocker.SelectedContracotrs;
                        // When no contractor is selected the click does nothing.
                        if(c != null)
                        {
                            HmContractors cooperant = mUnitOfWork.Query<HmContractors>().FirstOrDefault(x=>x.Id==c.Id);
                            // Checks the collection for a row that already uses this contractor
                            // ID, so picking the same contractor twice adds only one row.
                            bool body = ((System.Collections.IEnumerable)DataSourceCollection).Cast<ProductionCooperantSettings>().Any(x => x.Cooperant.Id == c.Id);
                            if (body == false)
                            {
                                DataSourceCollection.Add(new ProductionCooperantSettings(mUnitOfWork) { Cooperant = cooperant, Operation = o });
                                // The change is committed at once, so each added cooperant is
                                // saved as soon as it is added.
                                mUnitOfWork.CommitChanges();
                            }
                        }
                            
                        break;
                    }
            }
        }

        public override void ConfigureMenu()
        {
            DevExpress.XtraBars.Ribbon.RibbonControl cPage1 = RibbonControlDoc;
            // This flag is set to true just above, so both buttons are always created.
            bool blockRibbon1 = true;
            DevExpress.XtraBars.Ribbon.RibbonPage cPage5
                = new DevExpress.XtraBars.Ribbon.RibbonPage(
                "Ustawienia");
            DevExpress.XtraBars.Ribbon.RibbonPageGroup mGroup8
                = (DevExpress.XtraBars.Ribbon.RibbonPageGroup)
                BarMenuManager.GetGroup(ref cPage1, "ToolbarMG", true);
            if (blockRibbon1 == true)
            {
                BarMenuManager.MenuRibbonButtonCreate(
                    ref mGroup8,
                    "Dodaj",
                    ButtonID.New,
                    true,
                    true,
                    false,
                    null,
                    "",
                    false,
                    false,
                    "Nowy",
                    ButtonID.New,
                    "",
                    "",
                    "",
                    true);

                BarMenuManager.MenuRibbonButtonCreate(
                        ref mGroup8,
                        "Usuń",
                        ButtonID.Delete,
                        true,
                        false,
                        false,
                        null,
                        "",
                        false,
                        false, "",
                        ButtonID.Delete,
                        "",
                        "",
                        "",
                        true);
            }

            cPage5.Groups.Add(mGroup8);

            // Adds a second group from the shared menu manager after the group that holds the Add
            // and Delete buttons, so the page shows them in that order.
            mGroup8 = (DevExpress.XtraBars.Ribbon.RibbonPageGroup)BarMenuManager.GetGroup(ref cPage1, "ToolbarFI", false);

            cPage5.Groups.Add(mGroup8);
            cPage1.Pages.Add(cPage5);



            this.oManager.RibbonControlDoc = cPage1;

            DevExpress.XtraBars.BarItem p1 = cPage1.Items.FirstOrDefault(x => x.Name == "buttonItemScripting");
            // Hides the scripting button on this form.
            p1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        public override void SetBindings()
        {

            try
            {
                // Columns use property paths through the Cooperant reference, so they show the
                // linked contractor's data rather than fields of the settings row.
                uiColumn = oManager.AddColumn("Cooperant.Shortcut", "Kod",
                    UIColumnPresentationType.TextEdit);
                // A Count summary with format "{0}" shows the number of rows, for example 3 when
                // three contractors are linked.
                uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
                uiColumn.SumaryDisplayFormat = "{0}";
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 0;
                uiColumn = oManager.AddColumn("Cooperant.Name", "Nazwa",
                    UIColumnPresentationType.TextEdit);
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 1;
                uiColumn = oManager.AddColumn("Cooperant.Nip", "Nip",
                    UIColumnPresentationType.TextEdit);
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 2;
                // The collection and grid are given to the manager only after all columns are
                // defined.
                oManager.GridDatasourceCollection = DataSourceCollection;
                oManager.Grid = DictGrid;
            }
            catch (Exception ex)
            {
                // Any failure is thrown again as a new exception whose message ends with the
                // original message.
                throw new Exception("Błąd podczas pobierania dancyh. Szczegóły: " + ex.Message);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, and the base class then
            // disposes its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
