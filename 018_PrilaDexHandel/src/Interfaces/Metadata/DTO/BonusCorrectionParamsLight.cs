/*
 * Flat LightDataRow counterpart of BonusCorrectionParams, with the same nineteen properties in the
 * same order held as plain auto-properties instead of wrappers, plus a static list of their names.
 */
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using P = PrilaDex.Common.Metadata.ApplicationLayer.Server.ParameterHelpers;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class BonusCorrectionParamsLight:LightDataRow
	{
		/// <summary>
		/// Names every property below in declaration order. Each entry equals a GetProp key in
		/// BonusCorrectionParams.
		/// </summary>
		protected static readonly string[] LocalProps = new string[] {"BaseType","DocumentTypeShortcut","DocumentNumerationShortcut","DiscountKind","Discount","CorrectionPeriodFrom","CorrectionPeriodTo","CorrectionCause","ShowJpkError","ContractorId","ContractorName","Currency","ValueBefore","ValueVatBefore","ValueGrossBefore","Value","ValueVat","ValueGross","ExchangeRate"};
		
		#region Props
		
		public Int16 BaseType{get;set;}
		public String DocumentTypeShortcut{get;set;}
		public String DocumentNumerationShortcut{get;set;}
		public Int32 DiscountKind{get;set;}
		public Decimal Discount{get;set;}
		public DateTime CorrectionPeriodFrom{get;set;}
		public DateTime CorrectionPeriodTo{get;set;}
		public String CorrectionCause{get;set;}
		public Boolean ShowJpkError{get;set;}
		public Nullable<Int32> ContractorId{get;set;}
		public String ContractorName{get;set;}
		public String Currency{get;set;}
		public Decimal ValueBefore{get;set;}
		public Decimal ValueVatBefore{get;set;}
		public Decimal ValueGrossBefore{get;set;}
		public Decimal Value{get;set;}
		public Decimal ValueVat{get;set;}
		public Decimal ValueGross{get;set;}
		public Decimal ExchangeRate{get;set;}
		
		/// <summary>
		/// Returns the shared LocalProps array itself, not a copy, so any element change made by
		/// one caller is seen by every later caller.
		/// </summary>
		public static string[] Props{get{ return LocalProps; }}
		#endregion
	}
}
