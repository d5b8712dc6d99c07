/*
 * Builds the data object used to print a product label for a production order. Order header, item,
 * optional delivery and recipe values are copied straight into a new ProductLabelData. The
 * matching sales order number and customer code are then looked up. Configured extra fields and
 * item classifications are added in two guarded blocks whose errors are ignored, so a failure
 * there still returns a label with partly filled lists. Finally the order itself is attached
 * through a DTO for templates that need more than the copied strings.
 */
using DevExpress.Mvvm.Internal;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.UI.DataUI;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI;
using Symfonia.Common.SF;
namespace PrilaDex.Manufacturing.UI

{
    /// <summary>
    /// Dokument zlecenia produkcyjnego
    /// </summary>
    public partial class frmOrder : UITemplates.UIBaseDoc
    {

        /// <summary>
        /// Zwraca obiekt danych do etykiety/wydruku produktu 
        /// </summary>
        /// <param name="order">Zlecenie</param>
        /// <param name="delivery">Towarzysząca dostawa (może być pusta)</param>
        /// <returns></returns>
        public static Core.Business.IProductLabelData LabelRepixData(DevExpress.Xpo.UnitOfWork UoW,Core.Business.ProductionOrder order, frmOrder formOrder, Core.Business.ProductionDeliveryReservation delivery)
        {
            var data = new Core.Services.Label.ProductLabelData();
            data.DataDokumentu = order.CreateDate;
            data.Firma = Modules.Forte.Manufacturing.Session.CompanyName;
            // The label quantity is always the literal "1". Planned and produced amounts go
            // separately into IloscZleceona and IloscWyprodukowana.
            data.Ilosc = "1";
            // order and order.Item are dereferenced without checks, so both must be non-null. An
            // exception here is outside the later try blocks and reaches the caller.
            data.KodPaskowy = order.Item.Barcode;
            data.KodTowaru = order.ItemCode;
            data.NazwaTowaru = order.ItemName;
            data.NumerDokumentu = order.DocNumber;
            // delivery may be null. The null-conditional then leaves both delivery fields null
            // instead of throwing, and both receive the same DeliveryName when a delivery is
            // given.
            data.NumerDostawy = delivery?.DeliveryName;
            data.NazwaDostawy = delivery?.DeliveryName;
            data.NumerPlanu = order.PlanNumber;
            data.Zlecenie = order.DocNumber;
            data.IloscZleceona = order.QTYPlanned.ToString();
            data.IloscWyprodukowana = order.QTYProduced.ToString();

            string numerZamowienia = "";
            string kodKontrahenta = "";
            string kodObcy2 = "";
            // The service returns its results through out parameters, and only the order number
            // and customer code are copied to the label.
            PrilaDex.Manufacturing.Core.Services.Orders.GetSalesOrdersForProductionOrder(order, out numerZamowienia, out kodKontrahenta, out kodObcy2);
            data.NumerZamowienia = numerZamowienia;
            data.KodKontrahenta = kodKontrahenta; 

            // The delivery ID is rendered as a string here, or left null when no delivery is
            // passed.
            data.KodObcy = delivery?.ID.ToString();
            data.Uwagi = order.Comments;

            data.Waga = order.Item.Weight.ToString();
            data.Objetosc = order.Item.Volume.ToString();
            data.Szerokosc = order.Item.Width.ToString();
            data.Dlugosc = order.Item.Length.ToString();
            data.Wysokosc = order.Item.Height.ToString();
            data.DniDostawy = order.Item.DeliveryDays.ToString();

            // Without an item group, both group fields are set to "" rather than null, so
            // templates always get a string.
            if (order.Item.ItemGroup != null)
            {
                data.GrupaWyrobowKod = order.Item.ItemGroup.Code.ToString();
                data.GrupaWyrobowNazwa = order.Item.ItemGroup.Name.ToString();
            }
            else
            {
                data.GrupaWyrobowKod = "";
                data.GrupaWyrobowNazwa = "";
            }
            

            // Only Comments is null-checked, so order.Receipt itself must be non-null or this line
            // throws.
            if(order.Receipt.Comments != null)
            {
                data.UwagiReceptura = order.Receipt.Comments.ToString();
            } else
            {
                data.UwagiReceptura = "";
            }
            // Any exception in this block stops further extra fields from being added. Entries
            // already in PolaDodatkowe stay, and the label is still returned.
            try
            {
                //Pola dodatkowe przypisanie

                data.PolaDodatkowe = new List<PrilaDex.Manufacturing.Common.Interfaces.IAdditionalField>();


                // Each fixed extra field is included only when a system parameter holding its
                // display name exists. That name becomes Nazwa, the order value becomes Wartosc,
                // and the same value also fills the dedicated property. For example, if only
                // NAMEADDBOOL1 and NAMEADDNUM2 are set, the list gets two entries in that order,
                // followed by the per-order fields.
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL1) != null)
                {
                    data.PoleDodatkoweZaznaczenie1 = order.AdditionalBool1.ToString();
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL1).ToString(), Wartosc = order.AdditionalBool1.ToString() });
                }
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL2) != null)
                {
                    data.PoleDodatkoweZaznaczenie2 = order.AdditionalBool2.ToString();
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDBOOL2).ToString(), Wartosc = order.AdditionalBool2.ToString() });
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1) != null)
                {
                    // A null combo value is turned into "" for both the dedicated property and the
                    // list entry, so the two always agree.
                    data.PoleDodatkoweLista1 = order.AdditionalCmbValue1 != null ? order.AdditionalCmbValue1.ToString() : "";
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1).ToString(), Wartosc = order.AdditionalCmbValue1 != null ? order.AdditionalCmbValue1.ToString() : "" });
                }
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2) != null)
                {
                    data.PoleDodatkoweLista2 = order.AdditionalCmbValue2 != null ? order.AdditionalCmbValue2.ToString() : "";
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2).ToString(), Wartosc = order.AdditionalCmbValue2 != null ? order.AdditionalCmbValue2.ToString() : "" });
                }

                // Dates are converted with plain ToString, so their printed format follows the
                // current culture.
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE1) != null)
                {
                    data.PoleDodatkoweData1 = order.AdditionalDate.ToString();
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE1).ToString(), Wartosc = order.AdditionalDate.ToString() });
                }
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE2) != null)
                {
                    data.PoleDodatkoweData2 = order.AdditionalDate2.ToString();
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDDATE2).ToString(), Wartosc = order.AdditionalDate2.ToString() });
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM1) != null)
                {
                    data.PoleDodatkoweLiczbowe1 = order.AdditionalNum1.ToString();
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM1).ToString(), Wartosc = order.AdditionalNum1.ToString() });
                }
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM2) != null)
                {
                    data.PoleDodatkoweLiczbowe2 = order.AdditionalNum2.ToString();
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDNUM2).ToString(), Wartosc = order.AdditionalNum2.ToString() });
                }

                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1) != null)
                {
                    // A null string field becomes "", matching the combo fields above.
                    data.PoleDodatkoweTekstowe1 = order?.AdditionalString1 != null ? order?.AdditionalString1.ToString() : "";
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1).ToString(), Wartosc = order?.AdditionalString1 != null ? order?.AdditionalString1.ToString() : "" });
                }
                if (UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2) != null)
                {
                    data.PoleDodatkoweTekstowe2 = order?.AdditionalString2 != null ? order?.AdditionalString2.ToString() : "";
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2).ToString(), Wartosc = order?.AdditionalString2 != null ? order?.AdditionalString2.ToString() : "" });
                }

                // Per-order additional fields are appended after all fixed ones, keeping their
                // collection order. A null caption or value becomes "", but a null
                // AdditionalFieldsID throws and ends the block.
                foreach (var item in order.ProductionOrderAdditionalFieldsCollection)
                {
                    data.PolaDodatkowe.Add(new PrilaDex.Manufacturing.Common.Services.AdditionalField.AdditionalFieldData() { Nazwa = item.AdditionalFieldsID.Caption != null ? item.AdditionalFieldsID.Caption : "", Wartosc = item.Value != null ? item.Value.ToString() : "" });
                }
            }
            catch (Exception ec)
            {
                //ignore...
            }


            //Wymiary analityczne przypisanie
            try
            {
                // The list is created before the lookup. If GetClassifications fails,
                // WymiaryAnalityczne stays an empty list instead of null.
                data.WymiaryAnalityczne = new List<PrilaDex.Manufacturing.Common.Interfaces.IAdditionalField>();
                // Classifications are read through the passed UnitOfWork, keyed by the item's
                // HMID.
                data.WymiaryAnalityczne.AddRange(PrilaDex.Manufacturing.Common.Services.AdditionalField.ProductClassification.GetClassifications(UoW, order.Item.HMID));
            }
            catch(Exception ec)
            {
                //ignore...
            }
            // The DTO holds a reference to the order object, giving templates access to order
            // properties that were not copied above.
            var ProductionOrderDTO = new Core.Services.Label.ProductionOrderDTO();
            ProductionOrderDTO.ObiektZlecenia = order;
            data.ObiektZleceniaDTO = ProductionOrderDTO;
            return data;
        }

    }
}
