/*
 * Flat row version of InterestRate: it holds the same five values as plain auto-properties, plus a
 * static array of their names.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
   public class InterestRateLight :LightDataRow
    {
       public int Id { get; set; }
       public DateTime Date { get; set; }
       public decimal Yearly { get; set; }
       public decimal Daily { get; set; }
       public string InterestPeriodType { get; set; }
       /// <summary>
       /// Lists all five property names in declaration order; Props returns this same array
       /// instance.
       /// </summary>
       protected static readonly string[] LocalProps = new string[]
            {
               "Id",
               "Date",
               "Yearly",
               "Daily",
               "InterestPeriodType"
            };

       public static string[] Props
       {
           get { return LocalProps; }
       }
    }
}
