/*
 * Holds one selectable product row for a cooperant list and reports validation to DevExpress
 * editors through IDXDataErrorInfo. GetError and GetPropertyError apply the same rule: a selected
 * row needs a quantity above zero after rounding to four decimals. Both write their result through
 * SetErrorInfo.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using PrilaDex.Manufacturing.Core.Enums;
using System;

namespace PrilaDex.Manufacturing.Core.Models
{
	public class CooperantSelectedProducts : IDXDataErrorInfo
	{
		public CooperantSelectedProducts( bool _IsSelected, int _ItemId, string _ItemCode, string _ItemName, string _Description, decimal _Qty, string _ItemUoM, CooperantState _State )
		{
			IsSelected = _IsSelected;
			ItemId = _ItemId;
			ItemCode = _ItemCode;
			ItemName = _ItemName;
			Description = _Description;
			Qty = _Qty;
			ItemUoM = _ItemUoM;
			State = _State;
		}

		public bool IsSelected { get; set; }
		public int ItemId { get; set; }
		public string ItemCode { get; set; }
		public string ItemName { get; set; }
		public string Description { get; set; }
		public decimal Qty { get; set; }
		public string ItemUoM { get; set; }
		public CooperantState State { get; set; }


		/// <summary>
		/// An empty text from VerifyRow clears the row error with ErrorType.None; any other text
		/// marks the row Critical.
		/// </summary>
		public void GetError( ErrorInfo info )
		{
			string error = VerifyRow();
			if ( string.IsNullOrEmpty( error ) )
			{
				SetErrorInfo( info, "", ErrorType.None );
			}
			else
			{
				SetErrorInfo( info, error, ErrorType.Critical );
			}
		}

		public void GetPropertyError( string propertyName, ErrorInfo info )
		{
			switch ( propertyName )
			{
				// The switch compares the exact string "QTY"; any other property name leaves info
				// as the caller passed it.
				case "QTY":
					// Unselected rows pass whatever Qty holds; for a selected row 0.00004 rounds
					// to 0 and fails, while 0.0001 passes.
					if ( Math.Round( Qty, 4 ) <= 0 && IsSelected )
					{
						SetErrorInfo( info, "Ilość zaznaczoznego produktu nie może być pusta", ErrorType.Critical );
					}

					break;
			}
		}

		private string VerifyRow()
		{
			try
			{
				string error = "";
				if ( Math.Round( Qty, 4 ) <= 0 && IsSelected )
				{
					error += string.IsNullOrEmpty( error ) ? "Ilość zaznaczonego produktu nie może być pusta" : "\nIlość zaznaczonegoproduktu nie może być pusta";
				}

				return error;
			}
			catch ( Exception e )
			{
				// The exception message becomes the row's error text, so GetError reports it as
				// Critical.
				return e.Message;
			}
		}

		private void SetErrorInfo( ErrorInfo info, string errorText, ErrorType errorType )
		{
			info.ErrorText = errorText;
			info.ErrorType = errorType;
		}
	}
}
