/*
 * Flat counterpart of StatutoryInterestRate holding plain CLR values, with the dictionary-backed
 * period type reduced to a string.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO.Subjects
{
	public class StatutoryInterestRateLight : LightDataRow
	{
        public System.Int32 Id {get; set;}
        public System.DateTime Date {get; set;}
        public System.Decimal Yearly {get; set;}
        public System.Decimal Daily {get; set;}
        public System.String InterestPeriodType {get; set;}
        public System.Int16 InterestSubject {get; set;}

        public static new string[] Props
        {
            get { return LocalProps; }
        }

        /// <summary>
        /// Names all six properties in declaration order; a new property is only exposed through
        /// Props once its name is added here.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
        {
            "Id",
            "Date",
            "Yearly",
            "Daily",
            "InterestPeriodType",
            "InterestSubject"
        };
    }
}
