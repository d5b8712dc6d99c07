/*
 * Flat counterpart of ChangeHistory: the entity fields are plain properties and the details are a
 * List of ChangeHistoryDetailLight.
 */
using PrilaDex.Common.Metadata.API.Services;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ChangeHistoryLight : LightDataRow
    {
		/// <summary>
		/// HistoryDetails is not named here; only the three entity columns are.
		/// </summary>
		protected static readonly string[] LocalProps = new string[]
		{
			"EntityType",
			"EntityId",
			"EntityName"
		};

		public string EntityType { get; set; }

		public int EntityId { get; set; }

		public string EntityName { get; set; }

		public List<ChangeHistoryDetailLight> HistoryDetails { get; set; }

		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
	}
}
