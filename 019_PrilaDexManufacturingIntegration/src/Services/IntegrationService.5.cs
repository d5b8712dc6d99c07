/*
 * Creates or updates a reservation record through dynamic objects obtained from _xFactory, driven
 * by a ReservationDocument and its Deliveries. When the record is found by idRz, its typrzrw picks
 * the update: either ilosc grows by the total delivery quantity, or each powiazania entry takes
 * the quantity of the matching delivery, capped at iloscMax. When the lookup fails, a new record
 * is filled from the document and its links are matched in the same capped way. Every path
 * validates and then saves, gathering the tresc of each _xFactory.komunikaty entry into the
 * returned Error. Matching sets IsUsed on the caller's deliveries, so the call changes the
 * document passed in.
 */
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using System.Linq;
using System;
using PrilaDex.Manufacturing.Integration.Utils.Result;

namespace PrilaDex.Manufacturing.Integration.Services
{
    /// <inheritdoc cref="IIntegrationService"/>
    public partial class IntegrationService : IIntegrationService
    {
        /// <inheritdoc/>
        public IResult CreateOrUpdateResrvation(ReservationDocument reservationDocument, int idRz = -1)
        {
            // Any exception, including a missing member on one of the dynamic objects, is caught
            // below and returned as an Error rather than thrown.
            try
            {
                string @string = string.Empty;
                dynamic Zapytanie = _xFactory.NewObject("BRezerwacja");
                // A Load result of 0 counts as a found record. With the default idRz of -1 the
                // lookup is for id=-1, and any nonzero result goes to the else branch, which
                // creates a new record.
                if (Zapytanie.Load(string.Format("id={0}", idRz)) == 0)
                {
                    if (Zapytanie.typrzrw == 1)
                    {
                        Zapytanie.Edit();
                        // Only the total counts on this path; IdDW is not consulted. Example:
                        // deliveries of 3 and 4.5 sum to 7.5, so an ilosc of 10 becomes 17.5. An
                        // empty Deliveries list sums to 0 and leaves ilosc unchanged.
                        double Pomoc = reservationDocument.Deliveries.Sum(x => x.Qty);
                        Zapytanie.ilosc += Pomoc;

                        @string = string.Empty;
                        // Clearing before Validate means the messages read afterwards come only
                        // from this call.
                        _xFactory.komunikaty.clear();
                        dynamic validateResult = Zapytanie.Validate();
                        if (_xFactory.komunikaty.count() > 0)
                        {
                            // komunikaty is read from 1 to count inclusive. Each tresc is prefixed
                            // with a newline, so the error lists one message per line under its
                            // heading.
                            for (int index = 1; index <= _xFactory.komunikaty.count(); ++index)
                                @string = (@string + "\n") + _xFactory.komunikaty.item(index).tresc;
                        }
                        // Collected messages are returned only when the result is nonzero; on
                        // success they are discarded.
                        if (validateResult != 0)
                            return new Error("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + @string);

                        @string = string.Empty;
                        _xFactory.komunikaty.clear();
                        // Save runs only after Validate returned 0, and komunikaty was cleared
                        // again so validation messages do not mix into the save error.
                        dynamic saveResult = Zapytanie.Save();
                        if (_xFactory.komunikaty.count() > 0)
                        {
                            for (int index = 1; index <= _xFactory.komunikaty.count(); ++index)
                                @string = (@string + "\n") + _xFactory.komunikaty.item(index).tresc;
                        }

                        if (saveResult != 0)
                            return new Error("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + @string);
                        else
                            return new Success();
                    }

                    if (Zapytanie.typrzrw == 2)
                    {
                        Zapytanie.Edit();
                        if (Zapytanie.powiazania.count() > 0)
                        {
                            // Links are visited from the last to the first, using 1-based indexes.
                            for (int i = Zapytanie.powiazania.count(); i >= 1; i--)
                            {
                                dynamic delivery = Zapytanie.powiazania.item(i);

                                if (delivery != null)
                                {
                                    // The first delivery with the same IdDW is taken even if it is
                                    // already IsUsed, so two links sharing an iddw both get that
                                    // delivery's quantity.
                                    var relDostawa = reservationDocument.Deliveries.FirstOrDefault(z => z.IdDW == delivery.iddw);
                                    if (relDostawa != null)
                                    {
                                        double ilosc = relDostawa.Qty;
                                        // Example: a Qty of 8 with iloscMax 5 sets 5, and a Qty of
                                        // 3 sets 3. The excess is not moved to another link.
                                        if (ilosc <= delivery.iloscMax)
                                            delivery.ilosc = ilosc;
                                        else
                                            delivery.ilosc = delivery.iloscMax;

                                        // The flag stays on the caller's delivery after return and
                                        // drives the early exit below.
                                        relDostawa.IsUsed = true;
                                    }
                                }

                                // The loop stops once every delivery has been placed, and links
                                // not yet visited keep their current ilosc. An empty Deliveries
                                // list makes All true, so the loop ends after the first link.
                                if (reservationDocument.Deliveries.All(x => x.IsUsed)) break;
                            }
                        }

                        @string = string.Empty;
                        _xFactory.komunikaty.clear();
                        dynamic validateResult = Zapytanie.Validate();
                        if (_xFactory.komunikaty.count() > 0)
                        {
                            for (int index = 1; index <= _xFactory.komunikaty.count(); ++index)
                                @string = (@string + "\n") + _xFactory.komunikaty.item(index).tresc;
                        }
                        if (validateResult != 0)
                            return new Error("Błąd podczas edycji obiektu rezerwacji" + Environment.NewLine + @string);

                        @string = string.Empty;
                        _xFactory.komunikaty.clear();
                        dynamic saveResult = Zapytanie.Save();
                        if (_xFactory.komunikaty.count() > 0)
                        {
                            for (int index = 1; index <= _xFactory.komunikaty.count(); ++index)
                                @string = (@string + "\n") + _xFactory.komunikaty.item(index).tresc;
                        }

                        if (saveResult != 0)
                            return new Error("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + @string);
                        else
                            return new Success();
                    }
                }
                else
                {
                    dynamic oBRezerwacja = _xFactory.NewObject("BRezerwacja");
                    dynamic oTowar = _xFactory.NewObject("BTowar");
                    dynamic oMagazyn = _xFactory.NewObject("BMagazyn");
                    dynamic oKontrahent = _xFactory.NewObject("BKontrahent");

                    // Only the kontrahent Load result is checked. Towar and magazyn are assigned
                    // below whatever their Load returned.
                    oTowar.Load(string.Format("id={0}", reservationDocument.Idtw));
                    oMagazyn.Load(string.Format("id={0}", reservationDocument.IdSite));
                    // This id is quoted in the filter, unlike the numeric ids above.
                    dynamic loadKontrahent = oKontrahent.Load(string.Format("id='{0}'", reservationDocument.IdKH));
                    // AddNew and then Edit must come before the property assignments that follow.
                    oBRezerwacja.AddNew();
                    oBRezerwacja.Edit();

                    // When the kontrahent is not found, the field is left unset and creation
                    // continues.
                    if (loadKontrahent == 0)
                        oBRezerwacja.kontrahent = oKontrahent;

                    oBRezerwacja.typ = 2;

                    oBRezerwacja.typrzrw = reservationDocument.TypeRz;
                    oBRezerwacja.towar = oTowar;
                    oBRezerwacja.magazyn = oMagazyn;
                    // ToShortDateString formats with the current culture, so the stored date text
                    // depends on the thread's culture.
                    oBRezerwacja.data = reservationDocument.Date.ToShortDateString();
                    oBRezerwacja.termin = reservationDocument.DueDate.ToShortDateString();
                    oBRezerwacja.iddokrz = reservationDocument.IdZO;
                    oBRezerwacja.bazadokrz = 45;
                    oBRezerwacja.idpozrz = reservationDocument.IdZP;
                    oBRezerwacja.bazapozrz = 30;

                    // Only the links that already exist on the new object at this point are
                    // filled.
                    if (oBRezerwacja.powiazania.count() > 0)
                    {
                        for (int i = oBRezerwacja.powiazania.count(); i >= 1; i--)
                        {
                            dynamic delivery = oBRezerwacja.powiazania.item(i);

                            if (delivery != null)
                            {
                                // Unlike the update path, used deliveries are skipped here, so
                                // each delivery fills at most one link. Two links with the same
                                // iddw take successive matching deliveries.
                                var relDostawa = reservationDocument.Deliveries.FirstOrDefault(z => z.IdDW == delivery.iddw && !z.IsUsed);

                                if (relDostawa != null)
                                {
                                    double ilosc = relDostawa.Qty;

                                    if (ilosc <= delivery.iloscMax)
                                        delivery.ilosc = ilosc;
                                    else
                                        delivery.ilosc = delivery.iloscMax;

                                    relDostawa.IsUsed = true;
                                }
                            }

                            // This is the same early exit as in the update path; remaining links
                            // keep their current ilosc.
                            if (reservationDocument.Deliveries.All(x => x.IsUsed)) break;
                        }
                    }

                    @string = string.Empty;
                    _xFactory.komunikaty.clear();
                    dynamic validateResult = oBRezerwacja.Validate();
                    if (_xFactory.komunikaty.count() > 0)
                    {
                        for (int index = 1; index <= _xFactory.komunikaty.count(); ++index)
                            @string = (@string + "\n") + _xFactory.komunikaty.item(index).tresc;
                    }
                    if (validateResult != 0)
                        return new Error("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + @string);

                    @string = string.Empty;
                    _xFactory.komunikaty.clear();
                    // Save runs only when validation returned 0, with komunikaty cleared so only
                    // save messages are reported.
                    dynamic saveResult = oBRezerwacja.Save();
                    if (_xFactory.komunikaty.count() > 0)
                    {
                        for (int index = 1; index <= _xFactory.komunikaty.count(); ++index)
                            @string = (@string + "\n") + _xFactory.komunikaty.item(index).tresc;
                    }
                    if (saveResult != 0)
                        return new Error("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + @string);
                    else
                        return new Success();
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept; the exception type and stack trace are not part of the
                // Error.
                return new Error("Błąd podczas tworzenia/edycji obiektu rezerwacji" + Environment.NewLine + ex.Message);
            }

            // This is reached only when a found record has a typrzrw other than 1 or 2, in which
            // case nothing is edited or saved.
            return new Error("Błąd podczas tworzenia obiektu rezerwacji");
        }
    }
}
