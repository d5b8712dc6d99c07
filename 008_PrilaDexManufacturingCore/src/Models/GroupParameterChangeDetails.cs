/*
 * Carries the choices of a group parameter change for items. Most settings come as a Change flag
 * paired with a Value, and dimension, weight and delivery values are kept as strings with no
 * parsing here.
 */
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Models
{
	public partial class GroupParameterChangeDetails
	{
		public bool ChangeWidth { set; get; }
		public string WidthValue { set; get; }

		public bool ChangeLength { set; get; }
		public string LengthValue { set; get; }

		public string HeightValue { set; get; }
		public bool ChangeHeight { set; get; }

		public string VolumeValue { set; get; }
		public bool ChangeVolume { set; get; }

		public string WeightValue { set; get; }
		public bool ChangeWeight { set; get; }

		public string DeliveryDaysValue { set; get; }
		public bool ChangeDeliveryDays { set; get; }

		/// <summary>
		/// These three Chk values have no Change flag of their own.
		/// </summary>
		public bool ChkLotNumberValue { get; set; }

		public bool ChkSerialNumberValue { get; set; }
		public bool ChkReservationValue { get; set; }

		/// <summary>
		/// One flag covers both ChkLotNumberValue and ChkSerialNumberValue.
		/// </summary>
		public bool ChangeChkLotNumberOrSerialNumber { get; set; }
		public bool ChangeChkTraceability { get; set; }
		public bool ChkTraceabilityValue { get; set; }

		public string SequencePatternValue { get; set; }
		public bool ChangeSequencePattern { get; set; }

		public QuantityPrecision QTYPrecisionValue { get; set; }
		public bool ChangeQTYPrecision { get; set; }

		public int? ItemGroupValue { get; set; }
		public bool ChangeItemGroup { get; set; }
	}
}
