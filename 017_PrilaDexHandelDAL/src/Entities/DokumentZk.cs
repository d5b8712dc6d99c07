using PrilaDex.Handel.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Symfonia.Business.Cloud.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Entities
{
    public class DokumentZk
    {

        /// <summary>
        /// dokument/id Id
        /// Identyfikator dokumentu
        /// </summary> 
        [XmlElement("id")]
        public int Id { get; set; }

        /// <summary>
        /// dokument/uid Uid
        /// Unikalny identyfikator dokumentu
        /// </summary>
        [XmlElement("uid")]
        public Guid Uid { get; set; }

        /// <summary>
        /// dokument/numer Numer
        /// Pełny numer dokumentu (zawiera serię i numer)
        /// O ile dostawca nie jest w systemie Handlowym stosowane są filtry to atrybut nie będzie uwzględniany.
        /// </summary>
        [XmlElement("numer")]
        public string Numer { get; set; }

        /// <summary>
        /// dokument/typDk
        /// Typ dokumentu.
        /// Typ dokumentu określa czy jest to np. faktura, paragon czy wydanie zewnętrzne.
        /// </summary>
        [XmlElement("typDk")]
        public string TypDk { get; set; }

        /// <summary>
        /// dokument/nazwa
        /// Nazwa dokumentu.
        /// </summary>
        [XmlElement("nazwa")]
        public string Nazwa { get; set; }

        /// <summary>
        /// dokument/charakter Charakter
        /// 
        /// 1 Normalny
        /// 2 Zaliczkowy
        /// 3 Końcowy
        /// </summary>
        [XmlElement("charakter")]
        public int Charakter { get; set; }

        /// <summary>
        /// dokument/seria Seria
        /// Seria dokumentu
        /// </summary>
        [XmlElement("seria")]
        public string Seria { get; set; }

        /// <summary>
        /// dokument/numerWSerii NumerWSerii
        /// Numer dokumentu w serii
        /// O ile dostawca nie jest w systemie Handlowym stosowane są filtry to atrybut nie będzie uwzględniany.
        /// </summary>
        [XmlElement("numerWSerii")]
        public int  NumerWSerii { get; set; }

        /// <summary>
        /// dokument/numeracjaWDziale NumeracjaWDziale
        /// Pokazuje czy numeracja dokumentów została ustawiona w dziale 
        /// </summary>
        [XmlElement("numeracjaWDziale")]
        public int NumeracjaWDziale { get; set; }

        /// <summary>
        /// dokument/dataWystawienia
        /// Data wystawienia dokumentu
        /// </summary>
        [XmlElement("dataWystawienia")]
        public string DataWystawienia { get; set; }

        /// <summary>
        /// dokument/jpk Jpk
        /// 
        /// 0 <= Dokument nie stanowi potwierdzenia dostawy towarów
        /// 1 <= Dokument stanowi potwierdzenie dostawy towarów
        /// Pole staje się niezwiązane z typem dokumentu (niewymuszane do jednej wartości) w przypadku, gdy ustawienie "Blokuj wprowadzanie błędnych danych" jest nieaktywne. Ustawienie można zmienić w panelu Preferencje (Konfiguracja -> Ustawienia -> Firma -> Sprzedaż).
        /// 
        /// dokument/KSeFDate KSeFDate
        /// Data wysłania dokumentu do systemu KSeF
        /// dokument/eArchiveId eArchiveId
        /// Zawiera informację na temat identyfikatora dokumentu po stronie eArchiwum.
        /// dokument/KsefNumber KsefNumber
        /// Zawiera informacje na temat numeru nadanego przez systemu KSeF.
        /// dokument/KsefStatus KsefStatus
        /// Zawiera informację czy dokument został wysłany do systemu KSeF lub brak takiej informacji. Pole zawiera wartości w przedziale [-1; 3].
        /// </summary>
        [XmlElement("jpk")]
        public int Jpk { get; set; }

        /// <summary>
        /// KSeFDate is kept as a string and sent as given. Its element name keeps the capitalised
        /// KSeF spelling while the property is KsefDate, so only the attribute decides what the
        /// service sees.
        /// </summary>
        [XmlElement("KSeFDate")]
        public string KsefDate { get; set; }

        /// <summary>
        /// eArchiveId is a string and is omitted from the XML when null. The element starts
        /// lower-case while the property starts upper-case.
        /// </summary>
        [XmlElement("eArchiveId")]
        public string EarchiveId { get; set; }

        /// <summary>
        /// KsefNumber is held as text, so any leading zeros or separators in the number the system
        /// assigns are preserved as received.
        /// </summary>
        [XmlElement("KsefNumber")]
        public string KsefNumber { get; set; }

        /// <summary>
        /// KsefStatus is an int, so it is always written. A document never sent still carries 0
        /// unless the caller sets another value, such as -1.
        /// </summary>
        [XmlElement("KsefStatus")]
        public int KsefStatus { get; set; }

        /// <summary>
        /// dokument/opis
        /// Zawiera ważne dodatkowe informacje na temat dokumentu. 
        /// </summary>
        [XmlElement("opis")]
        public string Opis { get; set; }


        /// <summary>
        /// dokument/odebranyPrzez OdebranyPrzez
        /// Zawiera nazwę osoby która odebrała towary na przyjęciu lub wydaniu.
        /// </summary>
        [XmlElement("odebranyPrzez")]
        public string OdebranyPrzez { get; set; }


        /// <summary>
        /// dokument/czyKorekta CzyKorekta
        /// 
        /// 0 <= nie korygowany
        /// 1 <= korygowany
        /// </summary>
        [XmlElement("czyKorekta")]
        public int CzyKorekta { get; set; }

        /// <summary>
        /// dokument/czyArchiwum CzyArchiwum
        /// 
        /// 0 <= nie archiwalny
        /// 1 <= archiwalny
        /// </summary>
        [XmlElement("czyArchiwum")]
        public int CzyArchiwum { get; set; }

        /// <summary>
        /// dokument/czyKopia CzyKopia
        /// 
        /// 0 <= nie-kopia
        /// 1 <= kopia
        /// </summary>
        [XmlElement("czyKopia")]
        public int CzyKopia { get; set; }


        /// <summary>
        /// dokument/czyAnulowany CzyAnulowany
        /// 
        /// 0 <= nie anulowany
        /// 1 <= anulowany
        /// </summary>
        [XmlElement("czyAnulowany")]
        public int CzyAnulowany { get; set; }


        /// <summary>
        /// dokument/czyWystawiony CzyWystawiony
        /// 
        /// 0 <= niewystawiony
        /// 1 <= wystawiony
        /// </summary>
        [XmlElement("czyWystawiony")]
        public int CzyWystawiony { get; set; }


        /// <summary>
        /// dokument/czyBezVat CzyBezVat
        /// 
        /// 0 <= VAT naliczony jest od wartości transakcji
        /// 1 <= VAT nie naliczony jest od wartości transakcji
        /// </summary>
        [XmlElement("czyBezVat")]
        public int CzyBezVat { get; set; }


        /// <summary>
        /// dokument/czyWalutowy CzyWalutowy
        /// 
        /// 0 <= Dokument krajowy
        /// 1 <= Dokument walutowy
        /// </summary>
        [XmlElement("czyWalutowy")]
        public int CzyWalutowy { get; set; }


        /// <summary>
        /// dokument/czyImportowy CzyImportowy
        /// 
        /// 0 <= Krajowy lub eksportowy
        /// 1 <= Importowy
        /// </summary>
        [XmlElement("czyImportowy")]
        public int CzyImportowy { get; set; }

        /// <summary>
        /// dokument/czyRR CzyRr
        /// 
        /// 0 <= Dokument nie stanowi RR
        /// 1 <= Dokument stanowi RR
        /// 2 <= Dokument zawiera towary i usługi zakupione od rolników ryczałtowych
        /// 3 <= Dokument zawiera towary zakupione od rolników ryczałtowych w skupie. Dokument ma status rozliczonego
        /// </summary>
        [XmlElement("czyRR")]
        public int CzyRr { get; set; }


        /// <summary>
        /// dokument/czyMP CzyMp
        /// 
        /// 0 <= Nie oznaczono jako faktura else 1 <= Oznaczono jako faktura
        /// 1 <= Dokument stanowi potwierdzenie dostawy towarów.
        /// </summary>
        [XmlElement("czyMP")]
        public int CzyMp { get; set; }

        /// <summary>
        /// dokument/czyRozliczony CzyRozliczony
        /// 
        /// 0 <= Dokument jest nierozliczony
        /// 1 <= Dokument został rozliczony
        /// </summary>
        [XmlElement("czyRozliczony")]
        public int CzyRozliczony { get; set; }

        /// <summary>
        /// dokument/czyWyeksportFK CzyWyeksportFk
        /// 
        /// 0 <= dokument zostanie wyeksportowany do programu finansowo-księgowego
        /// 1 <= dokument zostanie pominięty podczas eksportu
        /// </summary>
        [XmlElement("czyWyeksportFK")]
        public int CzyWyeksportFk { get; set; }

        /// <summary>
        /// dokument/dataZakupu DataZakupu
        /// Data zakupu to data wprowadzana przez użytkownika w polu Data wystawienia. Data ta pojawia się jako datę obok numeru dokumentu.
        /// Pole daty widoczne dla dokumentów zakupu (np. dokument przyjęcia zewnętrznego, zakupu RR). W zależności od rodzaju dokumentu zmienia się nazwa etykiety pola. 
        /// Domyślnie jest to data systemowa mogąca zostać zmienioną przez użytkownika. Jest ona używana do filtrowania rejestrów VAT.
        /// </summary>
        [XmlElement("dataZakupu")]
        public string DataZakupu { get; set; }

        /// <summary>
        /// dokument/dataWplywu DataWplywu
        /// Data wpływu. Data ta może zostać wstawiona do dokumentów zakłada się, że użytkownik może wymagać rejestracji daty otrzymania dokumentu, 
        /// jest ono zawarte najczęściej w dokumentach sprzedaży.
        /// Po zapisaniu otwartego dokumentu następuje ponowne obliczanie terminu płatności, 
        /// ponieważ data płatności zawsze jest obliczana na podstawie daty wpływu (a nie daty sprzedaży).
        /// </summary>
        [XmlElement("dataWplywu")]
        public string DataWplywu { get; set; }

        /// <summary>
        /// dokument/terminPlatnosci TerminPlatnosci
        /// Kalkulowany na podstawie ostatnio przypisanego KH.
        ///	Data Wystawienia + Przypisany KH = Termin płatności.
        /// </summary>
        [XmlElement("terminPlatnosci")]
        public string TerminPlatnosci { get; set; }


        /// <summary>
        /// dokument/netto Netto
        /// Kwota netto dokumentu
        /// </summary>
        [XmlElement("netto")]
        public decimal Netto { get; set; }

        /// <summary>
        /// dokument/vat Vat
        /// Kwota vat dokumentu
        /// </summary>
        [XmlElement("vat")]
        public decimal Vat { get; set; }


        /// <summary>
        /// dokument/brutto Brutto
        /// Kwota brutto dokumentu
        /// </summary>
        [XmlElement("brutto")]
        public decimal Brutto { get; set; }


        /// <summary>
        /// dokument/clo Clo
        /// Towary zawierające clo
        /// </summary>
        [XmlElement("clo")]
        public decimal Clo { get; set; }


        /// <summary>
        /// dokument/akcyza Akcyza
        /// Pokazanie wartości akcyzy dla dokumentów w oparciu o towary, w towarach dodać klasyfikację podatkowa tj. - ASA
        /// </summary>
        [XmlElement("akcyza")]
        public decimal Akcyza { get; set; }


        /// <summary>
        /// dokument/niePodlega NiePodlega
        /// Wartość transakcji nie od niej podlega (przdstawiona na dokumentach na Magazyn i Sprzedaż)
        /// </summary>
        [XmlElement("niePodlega")]
        public decimal NiePodlega { get; set; }


        /// <summary>
        /// dokument/wartosc Wartosc
        /// Wartosc dokumentu
        /// </summary>
        [XmlElement("wartosc")]
        public decimal Wartosc { get; set; }

        /// <summary>
        /// dokument/znacznik Znacznik
        /// Okreslenie kolorów do dokumentów na poszczególnych modułach
        /// </summary>
        [XmlElement("znacznik")]
        public int Znacznik { get; set; }

        /// <summary>
        /// dokument/JPK_V7 JpkV7
        /// Okreslenie K_11 dla tych dokumentów
        /// </summary>
        [XmlElement("JPK_V7")]
        public string JpkV7 { get; set; }

        /// <summary>
        /// dokument/aktywny Aktywny
        /// </summary>
        [XmlElement("aktywny")]
        public int Aktywny { get; set; }


        /// <summary>
        /// dokument/rodzajCeny RodzajCeny
        /// 
        /// 1 Netto
        /// 2 Brutto
        /// </summary>
        [XmlElement("rodzajCeny")]
        public int RodzajCeny { get; set; }

        /// <summary>
        /// dokument/waluta Waluta
        /// Informacje o walucie dokumentu
        /// </summary>
        [XmlElement("waluta")]
        public string Waluta { get; set; }

        /// <summary>
        /// dokument/kurs Kurs
        /// Wartość kursy.
        /// </summary>
        [XmlElement("kurs")]
        public decimal Kurs { get; set; }

        /// <summary>
        /// dokument/kursDochWp KursDochWp
        /// Wartość pozycji (netto) liczona ze średniego kosztu danej pozycji z dnia dokumentu wystawienia lub z kosztu ostatniego zakupu lub pobierana z ostatniej ceny zakupu
        /// </summary>
        [XmlElement("kursDochWp")]
        public decimal KursDochWp { get; set; }

        /// <summary>
        /// dokument/przelicznikKursu PrzelicznikKursu
        /// Wyświetlonenie przelicznika
        /// </summary>
        [XmlElement("przelicznikKursu")]
        public int PrzelicznikKursu { get; set; }

        /// <summary>
        /// dokument/wartoscWWalucie WartoscWWalucie
        /// Wartość zsumowanych pozycji netto przeliczona na walutę dokumentu
        /// </summary>
        [XmlElement("wartoscWWalucie")]
        public decimal WartoscWWalucie { get; set; }

        /// <summary>
        /// dokument/metodaVAT MetodaVat
        /// 
        /// 0 Nie mapowane
        /// 1 Metoda kasowa
        /// 2 Metoda memoriałowa
        /// 3 Podatnik zwolniony z VAT
        /// 4 VAT oddzielnie
        /// </summary>
        [XmlElement("metodaVAT")]
        public int MetodaVat { get; set; }

        /// <summary>
        /// dokument/naliczanieVAT NaliczanieVat
        /// 
        /// 0 Za okres
        /// 1 Pozycje
        /// 2 Brak
        /// </summary>
        [XmlElement("naliczanieVAT")]
        public int NaliczanieVat { get; set; }

        /// <summary>
        /// dokument/rejestrVAT RejestrVat
        /// Zawarta informacja o rejestrach VAT na dokumentach zakupu
        /// </summary>
        [XmlElement("rejestrVAT")]
        public string RejestrVat { get; set; }

        /// <summary>
        /// dokument/dataRejestrVAT DataRejestrVat
        /// Zawarta informacja o dacie naliczenia rejestrów VAT na dokumentach zakupu
        /// </summary>
        [XmlElement("dataRejestrVAT")]
        public string DataRejestrVat { get; set; }

        /// <summary>
        /// dokument/rejestrVATnalezny RejestrVatNalezny
        /// Zawarta informacja o rejestrach VAT na dokumentach sprzedaży
        /// </summary>
        [XmlElement("rejestrVATnalezny")]
        public string RejestrVatNalezny { get; set; }

        /// <summary>
        /// dokument/numerObcy
        /// O ile dostawca nie jest w systemie Handlowym stosowane są filtry to atrybut nie będzie uwzględniany.
        /// Numer obcy dokumentu
        /// </summary>
        [XmlElement("numerObcy")]
        public string NumerObcy { get; set; }

        /// <summary>
        /// dokument/dataWystawieniaObca
        /// O ile dostawca nie jest w systemie Handlowym stosowane są filtry to atrybut nie będzie uwzględniany.
        /// Data wystawienia dokumentu przez obcy podmiot
        /// </summary>
        [XmlElement("dataWystawieniaObca")]
        public string DataWystawieniaObca { get; set; }

        /// <summary>
        /// dokument/kwota Kwota
        /// O ile dostawca nie jest w systemie Handlowym stosowane są filtry to atrybut nie będzie uwzględniany.
        /// </summary>
        [XmlElement("kwota")]
        public decimal Kwota { get; set; }


        /// <summary>
        /// dokument/schematKsiegowania SchematKsiegowania
        /// Jeżeli wystarczy podać {skrót} to jest już uzupełniona wartość w węźle {id}, która pokazuje przypisanie schematu do pozycji.
        /// </summary>
        [XmlElement("schematKsiegowania")]
        public string SchematKsiegowania { get; set; }


        /// <summary>
        /// daneKH DaneKh
        /// Kategoria opisuje dane kontrahenta i jest wypełniana na podstawie danych pobranych z głównej karty kontrahenta. 
        /// </summary>
        [XmlElement("daneKh")]
        public DaneKh DaneKh { get; set; }

        /// <summary>
        /// daneOd DaneOd
        /// Kategoria opisuje dane wystawcy dokumentu i jest pobierana z danych synchronizacji. Część pól jest generowana (uzupełniana) w momencie zapisu dokumentu.
        /// </summary>
        [XmlElement("daneOd")]
        public DaneOd DaneOd { get; set; }


        /// <summary>
        /// rejestr Rejestr
        /// Kategoria opisuje w jakich rejestrach VAT dokument będzie ujmowany po zapisie. Jest ona ustawiana podczas tworzenia dokumentu na podstawie objektu KH i w zakresie dopuszczanym przez twórcę dokumentu może być zmieniona. 
        /// </summary>
        [XmlElement("rejestr")]
        public Rejestr Rejestr { get; set; }

        /// <summary>
        /// forma_pl FormaPl
        /// Kategoria opisuje wybrany sposób płatności w dokumencie. Jest ona ustawiana podczas tworzenia dokumentu na podstawie obiektu KH i w zakresie dopuszczanym przez twórcę dokumentu może być zmieniana. 
        /// </summary>
        [XmlElement("formaPl")]
        public FormaPl FormaPl { get; set; }

        /// <summary>
        /// rodzaj Rodzaj
        /// Informacje o rodzaju ceny
        /// </summary>
        [XmlElement("rodzaj")]
        public Rodzaj Rodzaj { get; set; }

        /// <summary>
        /// katalog Katalog
        /// Informacje o katalogu cen
        /// </summary>
        [XmlElement("katalog")]
        public Katalog Katalog { get; set; }

        /// <summary>
        /// rozrachunek Rozrachunek
        /// Kategoria opisuje w jaki sposób dokument będzie rozliczany. Jest ona ustawiana podczas tworzenia dokumentu na podstawie terminu odroczenia ustawionego na objekcie Kontraktor i w zakresie dopuszczanym przez twórcę dokumentu może być zmieniona.
        /// </summary>
        [XmlElement("rozrachunek")]
        public Rozrachunek Rozrachunek { get; set; }


        /// <summary>
        /// rejestrPodatnikow RejestrPodatnikow
        /// {0} <= Brak
        /// {1} <= Biała lista
        /// {2} <= KRS
        /// </summary>
        [XmlElement("RejestrPodatnikow")]
        public int RejestrPodatnikow { get; set; }


        /// <summary>
        /// MPP Mpp
        /// Mechanizm podzielonej płatności
        /// </summary>
        [XmlElement("MPP")]
        public int Mpp { get; set; }


        /// <summary>
        /// dMPP Dmpp
        /// Data transakcji w przypadku gdy dMPP większe niż zero to działa pole {rozliczonaPlatnoscMPP} oraz również warunki płatności.
        /// Pole wskazuje również rozliczenie na podstawie nadpłaty.
        /// </summary>
        [XmlElement("DMPP")]
        public int Dmpp { get; set; }


        /// <summary>
        /// RachunekBankowy
        /// Numer konta bankowego
        /// </summary>
        [XmlElement("RachunekBankowy")]
        public string RachunekBankowy { get; set; }


        /// <summary>
        /// Pozycjadokumentu PozycjeDokumentu
        /// Kategoria przechowuje informacje o pozycji dokumentu. Posiada ona identyfikator pozycji, kod towaru i inne informacje, a także określa wartość pozycji i zastosowany podatek VAT. 
        /// </summary>
        [XmlElement("Pozycjadokumentu")]
        public List<PozycjaDokumentu> PozycjeDokumentu { get; set; }

        /// <summary>
        /// proceduraSME ProceduraSME
        /// 
        /// true <= Towar lub usługa w procedurze SAF-T
        /// </summary>
        [XmlElement("proceduraSME")]
        public bool ProceduraSME { get; set; }
    }
}
