/*
 * Edits the attachment folder rows in a dictionary grid. The constructor binds a collection of
 * ProductionAttachmentsGroup to the window's unit of work and gives the type and unit of work to a
 * UIManagerDict. DoLoadObject fills that collection, ConfigureMenu gives the manager the ribbon,
 * and SetBindings defines the two columns before passing the collection and the grid to the
 * manager.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The attachment folders (SETTINGS_ATTACHMENTS): the ProductionAttachmentsGroup rows, each a
    /// folder ("Katalog") under one group type (technology, main operations, ...), whose folders the
    /// attachments panels show in their navigation bar.
    /// </summary>
    public class frmAttachmentsSettings : UIBaseDictionary
    {
        public frmAttachmentsSettings()
        {
            Name = "frmAttachmentsSettings";
            Text = "Ustawienia załączników";
            MainObjectType = typeof(ProductionAttachmentsGroup);
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
        }

        public override void DoLoadObject()
        {
            DataSourceCollection.Load();
        }

        public override void ConfigureMenu()
        {
            Navigation.Menu.MenuStandardInit(RibbonControlDoc, true, true, false, false, false, "Katalogi załączników", true, true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            // The group column is a lookup over every ProductionGroupType in the same unit of
            // work. It is keyed by the object itself (Methods.This) and shows GroupTypName.
            uiColumn = oManager.AddColumn("GroupTypID", "Grupa", new XPCollection<ProductionGroupType>(mUnitOfWork), Methods.This, "GroupTypName");
            uiColumn.ColumnWidth = 200;
            uiColumn = oManager.AddColumn("GroupDescription", "Katalog");
            uiColumn.ColumnWidth = 300;
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }
    }
}
