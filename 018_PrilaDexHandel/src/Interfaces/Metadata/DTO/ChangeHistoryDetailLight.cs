/*
 * Flat counterpart of ChangeHistoryDetail, exposing the same eight names as plain settable
 * properties. LocalProps lists all eight in declaration order, and Props returns that array.
 */
using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ChangeHistoryDetailLight : LightDataRow
    {
		/// <summary>
		/// Covers every property of the class, unlike the other light rows here, which leave their
		/// lists out.
		/// </summary>
		protected static readonly string[] LocalProps = new string[]
		{
			"Id",
			"IsMainElement",
			"ModificationTypeId",
			"ModificationType",
			"ModificationSource",
			"CreatedByUser",
			"CreatedDateTime",
			"TotalChanges"
		};

		public int Id { get; set; }

		public bool IsMainElement { get; set; }

		public int ModificationTypeId { get; set; }

		public string ModificationType { get; set; }

		public string ModificationSource { get; set; }

		public string CreatedByUser { get; set; }

		public DateTime CreatedDateTime { get; set; }

		public string TotalChanges { get; set; }

		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
	}
}
