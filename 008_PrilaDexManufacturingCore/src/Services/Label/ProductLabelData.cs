/*
 * Holds the values for one product label as settable properties, most with an explicit backing
 * field, and implements IProductLabelData. There is no logic: every getter returns what was last
 * assigned. Several string properties start with literal text instead of null, while the lists,
 * the order wrapper and ScriptingSource start null. Whatever fills the object has to set each
 * value, and whatever reads it has to handle the nulls and the literal text that remain.
 */
using PrilaDex.Manufacturing.Common.Interfaces;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.GU;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Services.Label
{
    public  class ProductLabelData : IProductLabelData
    {
        string _kodTowaru;
        public string KodTowaru { get => _kodTowaru; set => _kodTowaru = value; }
        string _firma;
        public string Firma { get => _firma; set => _firma = value; }
        string _nazwaTowaru;
        public string NazwaTowaru { get => _nazwaTowaru; set => _nazwaTowaru = value; }
        string _zlecenie;
        public string Zlecenie { get => _zlecenie; set => _zlecenie = value; }
        /// <summary>
        /// Waga, Objetosc, Szerokosc, Dlugosc and Wysokosc start as literal text rather than null,
        /// so any of them that is read before being assigned yields that text.
        /// </summary>
        public string Waga  { get; set; } = "Waga";
        public string Objetosc { get; set; } = "Objetosc";
        public string Szerokosc { get; set; } = "Szerokosc";
        public string Dlugosc { get; set; } = "Dlugosc";
        public string Wysokosc { get; set; } = "Wysokosc";
        /// <summary>
        /// Both additional-field lists default to null, not to empty lists, so a reader must check
        /// for null before iterating.
        /// </summary>
        List<IAdditionalField> _polaDodatkowe;
        public List<IAdditionalField> PolaDodatkowe { get => _polaDodatkowe; set => _polaDodatkowe = value; }

        List<IAdditionalField> _wymiaryAnalityczne;
        public List<IAdditionalField> WymiaryAnalityczne { get => _wymiaryAnalityczne; set => _wymiaryAnalityczne = value; }
        /// <summary>
        /// _idDostawy is exposed further down through IdDostawy and reads 0 until it is set.
        /// </summary>
        int _idDostawy;
        string _numerDostawy;
        public string NumerDostawy { get => _numerDostawy; set => _numerDostawy = value; }
        
        /// <summary>
        /// NazwaDostawy has no initializer and starts null, unlike DniDostawy just below, which
        /// starts with literal text.
        /// </summary>
        public string NazwaDostawy { get; set; }
        public string DniDostawy { get; set; } = "Dni dostawy";
        string _kodPaskowy;
        public string KodPaskowy { get => _kodPaskowy; set => _kodPaskowy = value; }


        string _numerDokumentu;
        public string NumerDokumentu { get => _numerDokumentu; set => _numerDokumentu = value; }

        string _numerPlanu;
        public string NumerPlanu { get => _numerPlanu; set => _numerPlanu = value; }
        string _numerZamowienia;
        public string NumerZamowienia { get => _numerZamowienia; set => _numerZamowienia = value; }
        string _iloscDokumentu;
        /// <summary>
        /// Ilosc reads and writes the _iloscDokumentu field; the quantity is held as a string, so
        /// any parsing is left to the caller.
        /// </summary>
        public string Ilosc { get => _iloscDokumentu; set => _iloscDokumentu = value; }
        /// <summary>
        /// The nullable type lets a missing document date be null rather than DateTime.MinValue.
        /// </summary>
        DateTime? _dataDokumentu;
        public DateTime? DataDokumentu { get => _dataDokumentu; set => _dataDokumentu = value; }
        public string GrupaWyrobowKod { get; set; } = "Grupa wyrobow kod";
        public string GrupaWyrobowNazwa { get; set; } = "Grupa wyrobow nazwa";

        public int IdDostawy { get => _idDostawy; set => _idDostawy = value; }

        /// <summary>
        /// All ten PoleDodatkowe properties are strings, including those whose names contain
        /// Liczbowe, Data, Zaznaczenie and Lista, so no value is checked or converted here.
        /// </summary>
        string _poleDodatkoweTekstowe1;
        public string PoleDodatkoweTekstowe1 { get => _poleDodatkoweTekstowe1; set => _poleDodatkoweTekstowe1 = value; }

        string _poleDodatkoweTekstowe2;
        public string PoleDodatkoweTekstowe2 { get => _poleDodatkoweTekstowe2; set => _poleDodatkoweTekstowe2 = value; }

        string _poleDodatkoweLiczbowe1;
        public string PoleDodatkoweLiczbowe1 { get => _poleDodatkoweLiczbowe1; set => _poleDodatkoweLiczbowe1 = value; }

        string _poleDodatkoweLiczbowe2;
        public string PoleDodatkoweLiczbowe2 { get => _poleDodatkoweLiczbowe2; set => _poleDodatkoweLiczbowe2 = value; }

        string _poleDodatkoweData1;
        public string PoleDodatkoweData1 { get => _poleDodatkoweData1; set => _poleDodatkoweData1 = value; }

        string _poleDodatkoweData2;
        public string PoleDodatkoweData2 { get => _poleDodatkoweData2; set => _poleDodatkoweData2 = value; }

        string _poleDodatkoweZaznaczenie1;
        public string PoleDodatkoweZaznaczenie1 { get => _poleDodatkoweZaznaczenie1; set => _poleDodatkoweZaznaczenie1 = value; }

        string _poleDodatkoweZaznaczenie2;
        public string PoleDodatkoweZaznaczenie2 { get => _poleDodatkoweZaznaczenie2; set => _poleDodatkoweZaznaczenie2 = value; }

        string _poleDodatkoweLista1;
        public string PoleDodatkoweLista1 { get => _poleDodatkoweLista1; set => _poleDodatkoweLista1 = value; }

        string _poleDodatkoweLista2;
        public string PoleDodatkoweLista2 { get => _poleDodatkoweLista2; set => _poleDodatkoweLista2 = value; }
        string _iloscZleceona;
        public string IloscZleceona { get => _iloscZleceona; set => _iloscZleceona = value; }
        string _iloscWyprodukowana;
        public string IloscWyprodukowana { get => _iloscWyprodukowana; set => _iloscWyprodukowana = value; }
        string _kodKontrahenta;
        public string KodKontrahenta { get => _kodKontrahenta; set => _kodKontrahenta = value; }
        string _kodObcy;
        public string KodObcy { get => _kodObcy; set => _kodObcy = value; }
        string _uwagi;
        public string Uwagi { get => _uwagi; set => _uwagi = value; }
        /// <summary>
        /// UwagiReceptura also defaults to literal text rather than null.
        /// </summary>
        public string UwagiReceptura { get; set; } = "Uwagi z karty technologicznej";

        /// <summary>
        /// The order is reached only through ObiektZleceniaDTO.ObiektZlecenia, and either level may
        /// be null.
        /// </summary>
        ProductionOrderDTO _obiektZleceniaDTO;
        public ProductionOrderDTO ObiektZleceniaDTO { get => _obiektZleceniaDTO; set => _obiektZleceniaDTO = value; }
        /// <summary>
        /// Typed as object and null by default, so nothing here limits what is stored.
        /// </summary>
        public object ScriptingSource { get; set; } = null;
    }

}
