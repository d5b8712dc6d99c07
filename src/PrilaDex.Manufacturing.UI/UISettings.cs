/*
 * Grid of the visible ProductionSysSettings rows, sorted by group and then by display order; only
 * the value column is editable. Edited rows are remembered by SettingID as their cells change.
 * Save writes each remembered value through ApplicationParameters.SetParameterValue, discards the
 * window's own unit-of-work changes, reloads the rows and refreshes the session's parameters. The
 * manager's own save is cancelled, so values reach storage only through the parameter writer.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The system settings (SETTINGS_SYSTEM): the visible rows of ProductionSysSettings by group and
    /// order, whose values are edited in the grid. Save writes each changed value through
    /// ApplicationParameters.SetParameterValue and re-reads the session's parameters, so that
    /// UIGlobals.GetSystemParameters gives the new values at once.
    /// </summary>
    public class UISettings : UIBaseDictionary
    {
        /// <summary>
        /// Holds the SettingIDs edited since the last Save, Cancel or Refresh. Because it is a set,
        /// a row edited twice is written once.
        /// </summary>
        private readonly HashSet<string> changed = new HashSet<string>();

        public UISettings(string id)
        {
            ID = id;
            Name = "UISettings";
            Text = "Ustawienia systemowe";
            MainObjectType = typeof(ProductionSysSettings);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType, new BinaryOperator("Visible", true),
                new SortProperty("GroupID", DevExpress.Xpo.DB.SortingDirection.Ascending), new SortProperty("DisplaySequence", DevExpress.Xpo.DB.SortingDirection.Ascending));
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            oManager.BeforeMenuButtonClick += OManager_BeforeMenuButtonClick;
            // Any cell change records its row, but the value column is the only one that can be
            // edited.
            DictView.CellValueChanged += (s, e) =>
            {
                if (DictView.GetRow(e.RowHandle) is ProductionSysSettings setting)
                    changed.Add(setting.SettingID);
            };
        }

        public override void DoLoadObject()
        {
            DataSourceCollection.Load();
        }

        public override void ConfigureMenu()
        {
            var ribbon = RibbonControlDoc;
            var page = new RibbonPage("Ustawienia");
            var group = BarMenuManager.GetGroup(ref ribbon, "ToolbarMG");
            group.Text = "Ustawienia systemowe";
            BarMenuManager.MenuRibbonButtonCreate(ref group, "Odśwież", ButtonID.Refresh, tooltip: "Odśwież lub pobierz dane");
            BarMenuManager.MenuRibbonButtonCreate(ref group, "Zapisz", ButtonID.Save, beginGroup: true);
            BarMenuManager.MenuRibbonButtonCreate(ref group, "Anuluj", ButtonID.Cancel);
            page.Groups.Add(group);
            ribbon.Pages.Add(page);
            oManager.RibbonControlDoc = ribbon;
        }

        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("GroupID", "Grupa");
            uiColumn.ColumnReadOnly = true;
            uiColumn = oManager.AddColumn("Caption", "Ustawienie");
            uiColumn.ColumnReadOnly = true;
            uiColumn.ColumnWidth = 300;
            // The value is edited as plain text in the grid; the Type column is shown beside it
            // read-only.
            uiColumn = oManager.AddColumn("SettingValue", "Wartość");
            uiColumn.ColumnWidth = 300;
            uiColumn = oManager.AddColumn("Type", "Typ");
            uiColumn.ColumnReadOnly = true;
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        /// <summary>Save goes through the settings' own writer (one row at a time); Cancel and Refresh drop the list of changes.</summary>
        private void OManager_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.Save:
                    // Commits the open cell so its value reaches the row and CellValueChanged
                    // records it before the loop reads the set.
                    DictView.CloseEditor();
                    // Only changed rows are written, one call each. For example, edits to two
                    // settings lead to exactly two SetParameterValue calls.
                    foreach (ProductionSysSettings setting in DataSourceCollection.Cast<ProductionSysSettings>().Where(s => changed.Contains(s.SettingID)).ToList())
                        ApplicationParameters.SetParameterValue(setting.SettingID, setting.SettingValue);
                    changed.Clear();
                    // The values were already written by the parameter writer, so the grid's
                    // pending changes are discarded. Reload then shows the stored values.
                    mUnitOfWork.DropChanges();
                    DataSourceCollection.Reload();
                    // Re-reads the session's parameters so later reads give the new values; with
                    // no session or parameters, this step is skipped.
                    CommonFunctions.UISession?.Parameters?.RefreshSettings();
                    // Written above: the manager's own commit of this window's unit of work is not needed.
                    cancel = true;
                    break;
                case ButtonID.Cancel:
                case ButtonID.Refresh:
                    // Cancel and Refresh forget the recorded edits but leave cancel false, so the
                    // manager's own handling of these buttons still runs.
                    changed.Clear();
                    break;
            }
        }
    }
}
