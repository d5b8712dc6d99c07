using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Choice of the trade module's warehouses (HM.KH) that are not production sites yet (the sites
    /// dictionary's "Magazyn nowy"): on OK each checked warehouse becomes a new production site in the
    /// caller's unit of work (warehouseSite), keyed by the warehouse's id, for the caller to add and save.
    /// </summary>
    public class frmInventoryChoiceDialog : XtraForm
    {
        private readonly UnitOfWork uow;
        private readonly CheckedListBox warehouses = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        /// <summary>The sites made from the checked warehouses (filled on OK).</summary>
        public List<ProductionSites> warehouseSite { get; } = new List<ProductionSites>();

        public frmInventoryChoiceDialog(UnitOfWork uow)
        {
            this.uow = uow;
            Text = "Wybierz magazyny";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 420);
            var buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new SimpleButton { Text = "OK", Size = new Size(90, 26), Location = new Point(220, 7) };
            var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Size = new Size(90, 26), Location = new Point(320, 7) };
            ok.Click += (s, e) => Accept();
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            CancelButton = cancel;
            Controls.Add(warehouses);
            Controls.Add(buttons);

            var siteIds = new XPCollection<ProductionSites>(uow).Select(s => s.ID).ToList();
            foreach (var kh in new XPCollection<HM_KH>(uow).Where(k => k.Active && !siteIds.Contains(k.ID)).OrderBy(k => k.Code))
                warehouses.Items.Add(new Choice(kh));
        }

        private void Accept()
        {
            foreach (Choice choice in warehouses.CheckedItems)
                warehouseSite.Add(new ProductionSites(uow) { ID = choice.Warehouse.ID, ExtSiteID = choice.Warehouse, Description = choice.Warehouse.Name, UseInProduction = true });
            DialogResult = DialogResult.OK;
        }

        private class Choice
        {
            public Choice(HM_KH warehouse) { Warehouse = warehouse; }
            public HM_KH Warehouse { get; }
            public override string ToString() => Warehouse.Code + " - " + Warehouse.Name;
        }
    }
}
