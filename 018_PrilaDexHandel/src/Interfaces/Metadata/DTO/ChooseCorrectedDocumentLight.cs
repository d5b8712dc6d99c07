/*
 * Flat counterpart of ChooseCorrectedDocument, with the candidates held as a List of
 * CorrectedDocumentCandidateLight. Props returns LocalProps, which names the scalar properties.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ChooseCorrectedDocumentLight : LightDataRow

	{
		public int Id { get; set; }

		public string ContractorName { get; set; }

		public string ContractorNIP { get; set; }

		public decimal ValueGross { get; set; }

		public decimal ValueNet { get; set; }

		public decimal ValueVat { get; set; }

		public string Currency { get; set; }

		public string ForeignDocumentNumber { get; set; }

		public DateTime PurchaseDate { get; set; }

		public string Description { get; set; }

		public List<CorrectedDocumentCandidateLight> Candidates { get; set; }
		/// <summary>
		/// Candidates is left out, so only the ten scalar columns, from Id to Description, are
		/// listed by name, in declaration order.
		/// </summary>
		protected static readonly string[] LocalProps = new string[]
		{
			"Id",
			"ContractorName",
			"ContractorNIP",
			"ValueGross",
			"ValueNet",
			"ValueVat",
			"Currency",
			"ForeignDocumentNumber",
			"PurchaseDate",
			"Description"
		};

		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
	}
}
