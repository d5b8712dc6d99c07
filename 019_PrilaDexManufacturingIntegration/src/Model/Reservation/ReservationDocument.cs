/*
 * Describes a reservation: related ids, quantity, dates and the deliveries it covers. The
 * constructor fills in the defaults.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Model.Reservation
{

    public class ReservationDocument
    {
        /// <summary>
        /// Deliveries starts as an empty list, so callers can add to it straight away. TypeRz
        /// starts at 2 unless a caller sets it.
        /// </summary>
        public ReservationDocument()
        {
            TypeRz = 2;
            Deliveries = new List<ReservationDelivery>();
        }

        public int IdZO { get; set; }
        public int IdZP { get; set; }
        public int Idtw { get; set; }
        public int IdSite { get; set; }
        public int IdKH { get; set; }
        public int TypeRz { get; set; }
        public double Qty { get; set; }
        public DateTime Date { get; set; }
        public DateTime DueDate { get; set; }
        public ICollection<ReservationDelivery> Deliveries { get; set; }
    }
}
