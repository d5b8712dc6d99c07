/*
 * Builds the order-line rows of an e-archive invoice from a sale document's positions, with
 * helpers that pick the document's procedure code and turn a VAT rate name into a number.
 * GetContractPositions reads the top-level positions and fetches their root-corrected GUIDs in one
 * repository call. It maps each position into a row and may add extra correction rows before it.
 * Finally it renumbers the whole list. GetProcedure feeds every row the same procedure, and
 * SetOssRate fills the OSS rate when the OSS document field is set.
 */
using PrilaDex.Handel.Interfaces.DTO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using Symfonia.PL.Common.eArchive.DTO;
using static Symfonia.PL.Common.eArchive.DTO.FA3.ZamowienieV3;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : Interfaces.EArchive.IEArchiveInvoiceService
    {
        private List<ZamowienieWierszV3> GetContractPositions(SaleDocument saleDocument, bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
        {
            List<ZamowienieWierszV3> wiersze = new List<ZamowienieWierszV3>();
            OznaczenieProcedury? procedura = GetProcedure(saleDocument);

            // Elements of a set are filtered out, so only top-level positions produce rows.
            var positions = saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Where(x => x.IsElementOfSet == false);
            // A single batch lookup for all position ids; the loop then matches each result by
            // PositionId instead of querying per position.
            var positionRootCorrection = this._documentRootCorrectedPositionRepository.GetRootCorrectedPositionGuidsByIdList(positions?.Select(x => x.Id).ToList());
            foreach (var salePosition in positions)
            {


                // When a root corrected position exists, its GUID replaces the position's own GUID
                // in UnikalnyNumer, so a correction row carries the identifier of the position it
                // corrects.
                Guid? guid = positionRootCorrection.FirstOrDefault(x => x.PositionId == salePosition.Id)?.CorrectedPositionGuid;

                // A numeric user ordinal wins: "7" gives 7, while "7a" fails to parse and the row
                // falls back to OrdinalNumber.
                int? orginalOrdinalNumber = int.TryParse(salePosition.UserOrdinalNumber, out var userOrdinalNumber) ? userOrdinalNumber :
                salePosition.OrdinalNumber;

                ZamowienieWierszV3 wiersz = new ZamowienieWierszV3()
                {
                    UnikalnyNumer = guid != null ? guid.ToString() : salePosition.Guid.ToString(),
                    Lp = orginalOrdinalNumber,
                    Nazwa = TrimString(salePosition.Description, PositionProductNameMaxLength),
                    PKWIU = salePosition.CodePKWIU,
                    CN = salePosition.CN,
                    GTU = salePosition.JPK_V7,
                    JM = salePosition.UnitOfMeasurement,
                    Ilosc = NormalizeScale(salePosition.Quantity, 2, 4),
                    WartoscBrutto = salePosition.ValueGross,
                    Procedura = procedura != null ? procedura.ToString() : null
                };

                if (salePosition.IsCorrectedPosition)
                {
                    wiersz.StanPrzed = true;
                }

                // For margin document types the net value, tax rate and exchange rate stay unset.
                // The exchange rate is also left null when the currency code is empty.
                if (!mapper.IsMargin((int)saleDocument.BaseType.Value))
                {
                    wiersz.WartoscNetto = salePosition.Value;
                    wiersz.StawkaPodatku = this.GetVatRateNameById(salePosition.VatRateId, salePosition.TaxCategoryId, salePosition.OO);
                    wiersz.KursWaluty = !string.IsNullOrEmpty(saleDocument.Currency.Value) ? (decimal?)NormalizeScale(saleDocument.ExchangeRate.Value.Value, 2, 4) : null;

                }


                // PriceKind 1 fills only the gross price and 2 only the net price; any other value
                // leaves both prices unset.
                switch (saleDocument.PriceKind.Value)
                {
                    case 1:
                        wiersz.CenaBrutto = NormalizeScale(salePosition.PriceGross, 2, 4);
                        break;
                    case 2:
                        wiersz.CenaNetto = NormalizeScale(salePosition.Price, 2, 4);
                        break;
                }

                // The OSS branch runs after the margin check, so it overwrites the tax rate set
                // above and also applies to margin documents.
                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    wiersz.StawkaPodatku = GetOssVatName();
                    wiersz.StawkaOSS = this.SetOssRate(salePosition.VatRateId);
                }

                // Any extra row from either correction branch is added before the current row, so
                // it precedes that row in the list.
                if (salePosition.IsNewCorrectPosition)
                {
                    var correctPosition = this.GetPositionForNewCorrectPosition(wiersz);
                    if (correctPosition != null)
                    {
                        wiersze.Add(correctPosition);
                    }
                }

                if (this.IsContractNotCorrectedPosition(salePosition, saleDocument.IsCorrection.Value))
                {
                    var correctedPositionForContract = this.GetPositionForNotCorrectedContractPosition(wiersz);
                    if (correctedPositionForContract != null)
                    {
                        wiersze.Add(correctedPositionForContract);
                    }
                }

                wiersze.Add(wiersz);

            }
            // Renumbering runs only after every row, including the inserted correction rows, has
            // been collected.
            this.EnumeratePostionsOridinalNumbersBySetting(wiersze, false);
            return wiersze;
        }

        private OznaczenieProcedury? GetProcedure(TradeBaseDocument tradeBaseDocument)
        {
            OznaczenieProcedury? procedure = null;
            if (!string.IsNullOrEmpty(tradeBaseDocument.JPK_V7.Value))
            {
                // Items are not trimmed and Enum.IsDefined matches exact, case-sensitive names, so
                // an item with surrounding spaces is skipped. The loop stops at the first item
                // that names a defined value.
                var procedureArray = tradeBaseDocument.JPK_V7.Value.Split(',');
                foreach (var item in procedureArray)
                {
                    if (procedure != null) break;

                    if (Enum.IsDefined(typeof(OznaczenieProcedury), item))
                    {
                        OznaczenieProcedury ozna = (OznaczenieProcedury)Enum.Parse(typeof(OznaczenieProcedury), item);
                        procedure = ozna;
                    }
                }
            }
            return procedure;
        }

        private decimal SetOssRate(int vatRateId)
        {
            // The result of TryParse is ignored, so a rate name that is not a number yields 0.
            // Parsing uses the current culture's number format.
            decimal.TryParse(this.GetVatRateNameById(vatRateId, null, false), out var rate);
            return rate;
        }
    }
}
