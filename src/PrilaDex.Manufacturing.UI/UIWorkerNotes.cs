using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Dictionary of the notes shown to workers on their work cards (CARDS_WORKERNOTES): the notes are
    /// edited in the grid, and "Operacje" opens the operations the focused note is attached to
    /// (frmProductionNotesOperation, which stores the links at once).
    /// </summary>
    public class UIWorkerNotes : UIBaseDictionary
    {
        public UIWorkerNotes()
        {
            Name = "UIWorkerNotes";
            Text = "Notatki";
            MainObjectType = typeof(ProductionNotes);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            oManager.OtherMenuButtonClick += OManager_OtherMenuButtonClick;
        }

        public override void DoLoadObject()
        {
            DataSourceCollection.Load();
        }

        public override void ConfigureMenu()
        {
            Navigation.Toolbars.MenuWorkerNotes(RibbonControlDoc, true, true, false, DictionaryMode);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("Note", "Notatka", Enums.UIColumnPresentationType.Memo);
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        private void OManager_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            if ((ButtonID)buttonID != ButtonID.BulkInventoryItemoParametersEdit) return;
            if (!(itemKey is ProductionNotes note)) return;
            // The links are kept by the note's key: a note not saved yet has none.
            if (note.Id <= 0 || mUnitOfWork.IsNewObject(note))
            {
                XtraMessageBox.Show("Zapisz notatkę przed przypisaniem operacji.", "Notatki", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (var form = new frmProductionNotesOperation(note, mUnitOfWork))
                form.ShowDialog(this);
        }
    }
}
