/*
 * Flat row for a payment card index: code, register, type, series, date, amount in its currency
 * and in ValuePln, contractor, user login, status text, and split-payment and white-list flags; no
 * logic.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Payments
{
    public class PaymentCardIndexDTO
    {
        public int Id { get; set; }

        public string Tag { get; set; }

        public string e_status { get; set; }

        public bool SplitPayment { get; set; }

        public bool WhiteList { get; set; }

        public string Code { get; set; }

        public int Register { get; set; }

        public short Type { get; set; }

        public string Series { get; set; }

        public DateTime? DateDoc { get; set; }


        /// <summary>
        /// Value and ValuePln are independent; no conversion happens here.
        /// </summary>
        public double Value { get; set; }

        public double ValuePln { get; set; }

        public string Currency { get; set; }

        public string ContractorName { get; set; }

        public string UserLogin { get; set; }

        public string Status { get; set; }

        public string Description { get; set; }
    }
}
