/*
 * Declares a flat set of settable values for a product label. Nearly every member is a string,
 * even those whose names pair with Liczbowe or Data, so formatting is left to whoever fills them.
 * DataDokumentu and IdDostawy keep typed values, and the remaining members hold objects, lists or
 * a DTO. Nothing here requires a member to be set or fixes an order of assignment.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Common.Interfaces;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductLabelData
    {
        DateTime? DataDokumentu { get; set; }
        string Firma { get; set; }
        string Ilosc { get; set; }
        string IloscZleceona { get; set; }
        string IloscWyprodukowana { get; set; }
        string KodPaskowy { get; set; }
        string KodTowaru { get; set; }
        string NazwaTowaru { get; set; }
        string NumerDokumentu { get; set; }
        int IdDostawy { get; set; }
        string NumerDostawy { get; set; }
        string NazwaDostawy { get; set; }
        string NumerPlanu { get; set; }
        string NumerZamowienia { get; set; }
        string KodKontrahenta { get; set; }
        string KodObcy { get; set; }
        string Uwagi { get; set; }
        string Zlecenie { get; set; }
        string Waga { get; set; }
        string Objetosc { get; set; }
        string Szerokosc { get; set; }
        string Dlugosc { get; set; }
        string Wysokosc { get; set; }
        string DniDostawy { get; set; }
        string GrupaWyrobowKod { get; set; }
        string GrupaWyrobowNazwa { get; set; }
        string UwagiReceptura { get; set; }

        /// <summary>
        /// Typed as object, so any value can be stored and readers must cast it themselves.
        /// </summary>
        object ScriptingSource { get; set; }
        string PoleDodatkoweTekstowe1 { get; set; }
        string PoleDodatkoweTekstowe2 { get; set; }
        string PoleDodatkoweLiczbowe1 { get; set; }
        string PoleDodatkoweLiczbowe2 { get; set; }
        string PoleDodatkoweData1 { get; set; }
        string PoleDodatkoweData2 { get; set; }
        string PoleDodatkoweZaznaczenie1 { get; set; }
        string PoleDodatkoweZaznaczenie2 { get; set; }
        string PoleDodatkoweLista1 { get; set; }
        string PoleDodatkoweLista2 { get; set; }

        /// <summary>
        /// Both lists have setters and can be assigned null, so readers should check before
        /// enumerating.
        /// </summary>
        List<IAdditionalField> PolaDodatkowe { get; set;}
        List<IAdditionalField> WymiaryAnalityczne { get; set;}

        /// <summary>
        /// The fully qualified name ties the label data to the order DTO from the Services.Label
        /// namespace without a using directive.
        /// </summary>
        PrilaDex.Manufacturing.Core.Services.Label.ProductionOrderDTO ObiektZleceniaDTO { get; set; }
    }
}
