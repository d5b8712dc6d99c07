/*
 * Supplies values for the delivery-reservation grid's unbound columns and keeps row selection in
 * step with the quantity entered for income. Row numbers come from the list index. The two
 * inventory columns are computed by SQL run through uow each time the grid requests a cell for a
 * ProductionDeliveryReservation row. Editing the quantity column selects or unselects that row.
 */
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmOrder : UIBaseDoc
    {

        private void gvDeliveryNumber_CustomColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            // Lp is 1-based, so list-source row 0 shows 1 and row 4 shows 5.
            if (e.Column.FieldName == "Lp" && e.IsGetData)
            {
                e.Value = e.ListSourceRowIndex + 1;
            }

            // Both SQL-backed columns apply only to ProductionDeliveryReservation rows, and their
            // query runs again on every request for the cell.
            if (e.IsGetData && e.Row is ProductionDeliveryReservation ProductionDeliveryReservation)
            {
                if (e.Column.FieldName == "QtyIncomeMaked")
                {
                    // Sums quantities from hm.mz rows that share the superkoryg of each linked
                    // inventory document, skipping headers with anulowany other than 0, and
                    // returns the absolute value. With no matches, Isnull turns the empty sum into
                    // 0.
                    e.Value = uow.ExecuteScalar(
                        $@"SELECT abs(Isnull(sum(mz.ilosc),0)) FROM MF.ProductionDeliveryReservation r
                                              left join mf.ProductionDeliveryPwRelation d on r.id=d.DeliveryReservationId  
                                              left join hm.mz mz on mz.superkoryg =(select top 1 fff.superkoryg from hm.mz fff where fff.id =d.InventoryDocumentId)
                                              left join hm.mg mg on mg.id = mz.super
											  where mg.anulowany=0 and r.ID={ProductionDeliveryReservation.ID}");      
                }
                if (e.Column.FieldName == "DocNumbersInventory")
                {
                    // Groups the linked documents by superkoryg and joins each group to hm.mg. It
                    // builds a list like "kod(qty), kod(qty)" for groups with a positive total and
                    // a non-cancelled header. COALESCE keeps a separator off the front, and with
                    // no match the result is NULL.
                    e.Value = uow.ExecuteScalar(
                        $@"declare @result varchar(MAX)
                                                            select @result = COALESCE(@result+', '+ isnull(result.code,''), result.code)
                                                            from (
                                                            select mg.kod +'('+ cast(r.qty as varchar)+')' as code from 
                                                            (
                                                            select superkoryg, abs(sum(ilosc)) as qty from hm.MZ where superkoryg in(
                                                            select distinct superkoryg from hm.MZ 
                                                            where id in(select InventoryDocumentId from mf.ProductionDeliveryPwRelation where DeliveryReservationId={ProductionDeliveryReservation.ID})
                                                            ) 
                                                            group by superkoryg
                                                            ) as r
                                                            left join hm.mg on mg.id=r.superkoryg
                                                            where mg.anulowany=0 and r.qty>0
                                                            ) as result
                                                            select @result");      

                    }		  
            }
        }

        private void gvDeliveryNumber_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // A null or non-numeric value leaves the selection unchanged.
            if (e.Column.Name == "colQuantityToIncome" && e.Value != null && decimal.TryParse(e.Value.ToString(), out decimal ilosc))
            {
                // A quantity of 3 selects the row, while 0 or a negative quantity unselects it.
                if (ilosc > 0)
                    gvDeliveryNumber.SelectRow(e.RowHandle);
                else
                {
                    gvDeliveryNumber.UnselectRow(e.RowHandle);

                }
            }
        }
    }
}
