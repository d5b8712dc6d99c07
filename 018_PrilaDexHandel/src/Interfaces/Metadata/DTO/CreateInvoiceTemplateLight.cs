/*
 * Holds the same seven fields as a flat LightDataRow with plain auto-properties, and lists their
 * names in LocalProps.
 */
using System;

using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class CreateInvoiceTemplateLight : LightDataRow
    {
        protected static readonly string[] LocalProps = new[]
        {
            "Id",
            "IdDk",
            "StartDate",
            "EndDate",
            "Interval",
            "SaleDateType",
            "SaleDate"
        };

        /// <summary>
        /// `new` hides the base class's static Props, so only a call through this type returns this
        /// list. It hands out the shared LocalProps array itself.
        /// </summary>
        public static new string[] Props => LocalProps;

        public int Id {get;set;}
        public int IdDk {get;set;}
        public DateTime StartDate {get;set;}
        public DateTime EndDate {get;set;}
        /// <summary>
        /// This is a plain int here, while the wrapped class exposes Interval as a dictionary
        /// wrapper.
        /// </summary>
        public int Interval {get;set;}
        public int SaleDateType {get;set;}
        public DateTime SaleDate {get;set;}
    }
}
