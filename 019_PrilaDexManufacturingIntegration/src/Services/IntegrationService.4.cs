/*
 * Reduces the quantity a delivery reserves against a reservation, and deletes the reservation when
 * nothing is left reserved. The reservation is created through _xFactory, loaded by id, edited in
 * place, then validated and saved. The factory's shared komunikaty list is cleared before
 * validating and before saving, so each error text gathers only that call's messages. Every
 * outcome comes back as Success or Error rather than being thrown.
 */
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using System;

namespace PrilaDex.Manufacturing.Integration.Services
{
    /// <summary>
    /// Obiekt odpowiedzialny za tworzenie oraz modyfikacje serwisow wymiany danych
    /// </summary>
    public partial class IntegrationService : IIntegrationService
    {
        /// <summary>
        /// Metoda aktualizujaca rezerwacje lub anulujaca rezerwacje
        /// </summary>
        /// <param name="idRz">id rezerwacji</param>
        /// <param name="reservationDelivery">ilosc rezerwacji</param>
        /// <returns>zwraca informacje czy udalo sie zaktualizowac plan rezerwacji</returns>
        public IResult UpdateReservation(int idRz, ReservationDelivery reservationDelivery)
        {
            try
            {
                var message = string.Empty;

                dynamic reservation = _xFactory.NewObject("BRezerwacja");

                dynamic loadResult = reservation.Load(string.Format("id={0}", idRz));

                // Only a reservation that loads successfully (Load returns 0) and has typrzrw
                // equal to 2 is changed; anything else falls through to the generic error at the
                // end.
                if (loadResult == 0 && reservation.typrzrw == 2)
                {
                    reservation.Edit();
                    if (reservation.powiazania.count() > 0)
                    {
                        // Walks the 1-based links from the last one down and stops at the first
                        // whose iddw matches, so at most one link is reduced.
                        for (int i = (int)reservation.powiazania.count(); i >= 1; i--)
                        {
                            var item = reservation.powiazania.item(i);
                            if (item != null)
                            {
                                if (item.iddw == reservationDelivery.IdDW)
                                {
                                    // The subtraction is clamped at zero: with ilosc 5, a Qty of 3
                                    // leaves 2, while a Qty of 7 leaves 0 instead of -2.
                                    if ((double)item.ilosc - reservationDelivery.Qty < 0)
                                    {
                                        item.ilosc = 0;
                                        break;
                                    }
                                    item.ilosc = (double)item.ilosc - reservationDelivery.Qty;
                                    break;
                                }
                            }
                        }
                    }

                    // When powiazania.ilosc is zero, the pending edit is undone and the
                    // reservation is deleted instead of saved.
                    if (reservation.powiazania.ilosc == 0)
                    {
                        reservation.Undo();
                        reservation.Delete();
                        return new Success();
                    }

                    message = string.Empty;

                    // Clearing first keeps messages from earlier calls out of this error text.
                    _xFactory.komunikaty.clear();
                    dynamic result = reservation.Validate();

                    if (_xFactory.komunikaty.count() > 0)
                    {
                        for (int i = 1; i <= _xFactory.komunikaty.count(); i++)
                            message = message + "\n" + _xFactory.komunikaty.item(i).tresc;
                    }

                    // Messages are collected before the result is checked, so they go out with the
                    // error.
                    if (result != 0)
                    {
                        return new Error("Błąd podczas edycji obiektu rezerwacji" + Environment.NewLine + message);
                    }

                    message = string.Empty;

                    _xFactory.komunikaty.clear();
                    result = reservation.Save();

                    if (_xFactory.komunikaty.count() > 0)
                    {
                        for (int i = 1; i <= _xFactory.komunikaty.count(); i++)
                            message = message + "\n" + _xFactory.komunikaty.item(i).tresc;
                    }

                    if (result != 0)
                    {
                        return new Error("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + message);
                    }
                    return new Success();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the dynamic calls are returned as an Error carrying their
                // message, not rethrown.
                return new Error("Błąd aktualizacji rezerwacji" + Environment.NewLine + ex.Message);
            }
            return new Error("Błąd aktualizacji rezerwacji");
        }
    }
}
