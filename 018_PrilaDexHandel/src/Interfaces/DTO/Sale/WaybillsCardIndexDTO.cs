/*
 * Holds one row of a waybill list: code, statuses, delivery type, operator, receiver name and
 * address, creation and order dates, storage, department and the related document code. Every
 * field except the id and the dates is display text.
 */
using System;
using System.Linq.Expressions;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public class WaybillsCardIndexDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }

        public string Status { get; set; }              //Status

        public string WaybillStatus { get; set; }        //Kwity

        public string TypeOfDelivery { get; set; }

        public string OperatorName { get; set; }         //Zestawiający

        public string ReceiverName { get; set; }          //Nazwa odbiorcy

        public string ReceiverAddress { get; set; }      //Adres Odbiorcy

        public string ReceiverPostalCode { get; set; }   //Kod Pocztowy Odbiorcy

        public string ReceiverCity { get; set; }         //Miasto Odbiorcy

        /// <summary>
        /// Both dates are nullable, so a row can lack either one.
        /// </summary>
        public DateTime? CreationDate { get; set; }      // Wystawione

        public DateTime? OrderDate { get; set; }         // Data Zestawienia

        public string Storage { get; set; }

        public string Department { get; set; }

        public string RelatedDocumentCode { get; set; }  // Zamówienie
    }
}
