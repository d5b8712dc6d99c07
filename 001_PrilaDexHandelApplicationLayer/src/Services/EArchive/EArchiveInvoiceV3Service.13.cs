/*
 * Builds the line lists of a version 3 e-invoice from trade documents. GetSalePositions takes a
 * document's top-level sale positions and skips some of them. It maps each remaining position to a
 * WierszV3 with its name, quantity and prices, its VAT or OSS rate, and item fields read through
 * the KSeF additional-fields service. For a new correct position it inserts an extra line just
 * before it, and renumbers the whole list at the end. GetForeignOrderPositions maps foreign order
 * positions into ZamowienieWierszV3 lines in the same way, taking GTU from the sale position
 * linked to each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Navigation.Interfaces.Services;
using PrilaDex.Common.Users.Interfaces.DependencyObjects;
using PrilaDex.Common.Validations.Interfaces.Factory;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Services.Validations;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.OnlineLicencing.Interfaces.Utils;
using Symfonia.PL.Common.eArchive.API.References;
using Symfonia.PL.Common.eArchive.API.Services;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using static Symfonia.PL.Common.eArchive.DTO.FA3.ZamowienieV3;
using PrilaDex.Handel.Interfaces.Services.KSeF;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
	/// <summary>
	/// Usługa odpowiada za stworzenie dokumentu eFaktura w wersji 3
	/// </summary>
	public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
	{
		/// <summary>
		/// Przekład dokumentu na FaWiersz w wersji 3
		/// </summary>
		private List<WierszV3> GetSalePositions(TradeBaseDocument tradeBaseDocument,
			bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
		{
			var newWierszV3List = new List<WierszV3>();
			var procedure = GetProcedure(tradeBaseDocument);
			// Positions that are elements of a set are dropped here, so only top-level positions
			// become lines.
			var salePositions = tradeBaseDocument.DocumentPositions.GetItems<SalePosition>().Where(x => !x.IsElementOfSet.Value);
			// A group correction also counts as a correction, which drives both IsPositionToOmit
			// and the StanPrzed flag below.
			var IsCorrection = tradeBaseDocument.IsCorrection.Value || tradeBaseDocument.IsGroupCorrection.Value;

			// For sale documents type holds xDokument.czyKoncowa, and 0 for any other document.
			// When it is 1, positions with Compensation 1 are skipped in the loop.
			int type = ((tradeBaseDocument is SaleDocument) ? (short)xDokument.czyKoncowa : 0);
			int? contractorId = tradeBaseDocument.ContractorId.Value;

			// The settings are read once, before the loop, so every position reuses the same enum
			// and field id pairs.
			var (gtinEnum, gtinFieldId) = _ksefAdditionalFieldsOfItemsService.GetSetting_GTIN();
			var (pkwiuEnum, pkwiuFieldId) = _ksefAdditionalFieldsOfItemsService.GetSetting_PKWiU();
			var (cnEnum, cnFieldId) = _ksefAdditionalFieldsOfItemsService.GetSetting_CN();
			var (pkobEnum, pkobFieldId) = _ksefAdditionalFieldsOfItemsService.GetSetting_PKOB();
			var (indexEnum, indexFieldId) = _ksefAdditionalFieldsOfItemsService.GetSetting_Index();
            var (exciseTaxAmountEnum, exciseTaxAmountFieldId) = _ksefAdditionalFieldsOfItemsService.GetSetting_ExciseTaxAmount();

			if (tradeBaseDocument.IsGroupCorrection.Value)
			{
				// Orders by corrected document id, with positions that have none placed last via
				// int.MaxValue, then by ordinal number, then by Compensation descending. For
				// example, (doc 5, ord 1, comp 0), (doc 5, ord 1, comp 1) and (none, ord 1) come
				// out as comp 1, then comp 0, then the position without a document.
				salePositions = salePositions
						.OrderBy(x => x.CorrectedDocumentId.Value ?? int.MaxValue)
						.ThenBy(x => x.OrdinalNumber.Value)
						.ThenByDescending(x => x.Compensation.Value);
			}

			foreach (var position in salePositions)
			{
				if (type == 1 && position.Compensation.Value == 1)
				{
					continue;
				}

				if (IsPositionToOmit(IsCorrection, position))
				{
					continue;
				}

				// A user ordinal that parses as an integer wins, so "3" gives 3, while "3a" or an
				// empty value falls back to OrdinalNumber.
				int? ordinalNumber = int.TryParse(position.UserOrdinalNumber.Value, out int ordinalNumberInt) ? ordinalNumberInt : position.OrdinalNumber.Value;

                // StanPrzed is true only for Compensation 1 rows on corrections; otherwise it
                // stays null rather than false.
                var wiersz = new WierszV3()
				{
					UnikalnyNumer = position.Guid.Value.ToString(),
					Lp = ordinalNumber,
					Nazwa = TrimString(position.Description.Value, PositionProductNameMaxLength),
					GTU = position.JPK_V7.Value,
					JM = position.UnitOfMeasurement.Value,
					Ilosc = NormalizeScale(position.Quantity.Value, 2, 4),
					Procedura = procedure?.ToString(),
					StanPrzed = IsCorrection && position.Compensation.Value == 1 ? (bool?)true : null,
				};

				// Margin documents get neither a VAT rate nor an exchange rate. The rate is also
				// left null when the document currency is empty.
				if (!mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
				{
					wiersz.StawkaPodatku = GetVatRateNameById(position.VatRateId.Value, position.TaxCategoryId.Value, position.OO.Value);
					wiersz.KursWaluty = string.IsNullOrEmpty(tradeBaseDocument.Currency.Value) ? null : (decimal?)NormalizeScale(position.ExchangeRate.Value, 2, 4);
				}

				// Only the gross pair or the net pair is filled, depending on price kind. Any
				// other price kind leaves all four price and value fields unset.
				switch (tradeBaseDocument.PriceKind.Value)
				{
					case (int)DocumentPriceKind.Gross:
						wiersz.CenaBrutto = NormalizeScale(position.PriceGross.Value, 2, 4);
						wiersz.WartoscBrutto = position.ValueGross.Value;
						break;
					case (int)DocumentPriceKind.Net:
						wiersz.CenaNetto = NormalizeScale(position.Price.Value, 2, 4);
						wiersz.WartoscNetto = position.Value.Value;
						break;
				}

				// This runs after the VAT rate name was set, so with OSS enabled the OSS name
				// overwrites it.
				if (GetOssProcedureDocumentOwnFieldValue())
				{
					wiersz.StawkaPodatku = GetOssVatName();
					wiersz.StawkaOSS = SetOssRate(position.VatRateId.Value);
				}

                {
                    wiersz.GTIN = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_GTIN(position, gtinEnum, gtinFieldId);

                    wiersz.PKWIU = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_PKWiU(position, pkwiuEnum, pkwiuFieldId);

                    wiersz.CN = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_CN(position, cnEnum, cnFieldId);

                    wiersz.PKOB = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_PKOB(position, pkobEnum, pkobFieldId);

                    // Unlike the other item fields, the index lookup also receives the document's
                    // contractor id.
                    wiersz.DodatkoweInfo = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_Index(position, contractorId,
                        indexEnum, indexFieldId);

                    var additionalExciseTaxInformation = _ksefAdditionalFieldsOfItemsService
                        .GetDocumentPosition_ExciseTaxAmount(position, exciseTaxAmountEnum, exciseTaxAmountFieldId);

                    wiersz.KwotaAkcyzy = additionalExciseTaxInformation;
                }

				// POZYCJA POPRAWIONA
				if (position.IsNewCorrectPosition.Value)
				{
					// The line returned for the new correct position is added immediately before
					// the current line when it is not null, keeping the two adjacent.
					var oldPosition = GetPositionForNewCorrectPosition(wiersz);
					if (oldPosition != null)
					{
						newWierszV3List.Add(oldPosition);
					}
				}
				newWierszV3List.Add(wiersz);
			}
			// Numbering runs only after every line is added, including the inserted ones, and
			// takes the group-correction flag into account.
			EnumeratePostionsOridinalNumbersBySetting(newWierszV3List, tradeBaseDocument.IsGroupCorrection.Value);
			return newWierszV3List;
		}
		
		/// <summary>
		/// przekład z typu handlowego na dotyczący vatowej obsługi eFakturowej
		/// </summary>
		private List<ZamowienieWierszV3> GetForeignOrderPositions(ForeignOrderDocument foreignOrderDocument, SaleDocument saleDocument,
			bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
		{
			var procedure = GetProcedure(saleDocument);
			var newZamowienieWierszV3List = new List<ZamowienieWierszV3>();
			// Positions are loaded as light objects with only their listed properties, and set
			// elements are excluded on both documents.
			var foreignOrderPositions = foreignOrderDocument.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props)
				.Where(x => !x.IsElementOfSet);
			var salePositions = saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props)
				.Where(x => !x.IsElementOfSet);

			foreach (var foreignOrderPosition in foreignOrderPositions)
			{
				// The first sale position linked to this order position supplies GTU; without a
				// match GTU stays null.
				var salePosition = salePositions
					.FirstOrDefault(x => x.RelatedForeignOrderPositionId == foreignOrderPosition.Id);

				int? ordinalNumber = int.TryParse(foreignOrderPosition.UserOrdinalNumber, out int ordinalNumberInt) ? ordinalNumberInt : foreignOrderPosition.OrdinalNumber;

				var newZamowienieWiersz =
					new ZamowienieWierszV3()
					{
						UnikalnyNumer = foreignOrderPosition.Guid.ToString(),
						Lp = ordinalNumber,
						Nazwa = TrimString(foreignOrderPosition.Description, PositionProductNameMaxLength),
						PKWIU = foreignOrderPosition.CodePKWIU,
						CN = foreignOrderPosition.CN,
						GTU = salePosition?.JPK_V7,
						JM = foreignOrderPosition.UnitOfMeasurement,
						Ilosc = NormalizeScale(foreignOrderPosition.Quantity, 2, 4),
						WartoscBrutto = foreignOrderPosition.ValueGross,
						Procedura = procedure?.ToString(),

					}
				;
				// For margin documents the net value, VAT rate and exchange rate are all omitted.
				// The exchange rate here comes from the order document, not from the position.
				if (!mapper.IsMargin((int)saleDocument.BaseType.Value))
				{
					newZamowienieWiersz.WartoscNetto = foreignOrderPosition.Value;
					newZamowienieWiersz.StawkaPodatku = GetVatRateNameById(foreignOrderPosition.VatRateId, foreignOrderPosition.TaxCategoryId, foreignOrderPosition.OO);
					newZamowienieWiersz.KursWaluty = string.IsNullOrEmpty(foreignOrderDocument.Currency.Value) ? null : (decimal?)NormalizeScale(foreignOrderDocument.ExchangeRate.Value.Value, 2, 4);
				}

				// Only the unit price depends on price kind; WartoscBrutto is always set above.
				switch (foreignOrderDocument.PriceKind.Value)
				{
					case (int)DocumentPriceKind.Gross:
						newZamowienieWiersz.CenaBrutto = NormalizeScale(foreignOrderPosition.PriceGross, 2, 4);
						break;
					case (int)DocumentPriceKind.Net:
						newZamowienieWiersz.CenaNetto = NormalizeScale(foreignOrderPosition.Price, 2, 4);
						break;
				}

				// Same OSS override as for sale lines, replacing the VAT rate name set just before
				// it.
				if (GetOssProcedureDocumentOwnFieldValue())
				{
					newZamowienieWiersz.StawkaPodatku = GetOssVatName();
					newZamowienieWiersz.StawkaOSS = SetOssRate(foreignOrderPosition.VatRateId);
				}

				newZamowienieWierszV3List.Add(newZamowienieWiersz);
			}
			// Unlike sale lines, these lines keep their ordinal numbers as read, with no
			// renumbering pass.
			return newZamowienieWierszV3List;
		}
	}
}
