/*
 * Fills a VIU_DO_Declaration model from two sources: numbered header fields read from the
 * declaration repository by declaration id, and detail rows fetched from the OSS procedure service
 * by data GUID. FillDeclarationModel fetches both sources and rejects a null from either. It then
 * fills the header and subject, followed by the detail sections. Detail rows are routed by their
 * section number into supplies, establishment supplies, corrections, balances and totals.
 * Consecutive rows sharing a delivery country code are grouped under one country entry, so
 * grouping depends on the order in which rows arrive.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.Common.Interfaces.Validation;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.VIU_DO
{
    public class VIU_DO_DataPlugin : IDeclarationDataPlugin
    {
        readonly IOSSProcedureDataService ossProcedureDataService;
        readonly IDeclarationDataRepository declarationDetailsRepository;

        public VIU_DO_DataPlugin(IOSSProcedureDataService OssProcedureDataService,
            IDeclarationDataRepository DeclarationDetailsRepository)
        {
            ossProcedureDataService = OssProcedureDataService;
            declarationDetailsRepository = DeclarationDetailsRepository;
        }

        public void FillDeclarationModel(IDeclarationModel declarationModel, int declarationId, Guid dataGuid)
        {
            // A direct cast, so any other IDeclarationModel implementation throws
            // InvalidCastException here.
            VIU_DO_Declaration declaration = (VIU_DO_Declaration)declarationModel;

            IEnumerable<OSSDetailedDataDTO> ossDetailedData = ossProcedureDataService.GetOSSDetailedData(dataGuid);
            IEnumerable<DeclarationDataFieldDTO> dataFields = declarationDetailsRepository.ReadDeclarationFields(declarationId);

            // Only null is rejected. An empty field list still reaches FillDeclarationHeader,
            // which needs every field number it reads to be present.
            if (ossDetailedData == null || dataFields == null)
                throw new ArgumentException("Brak danych dla e-Deklaracji 'VIU-DO'");

            FillDeclarationHeader(declaration, dataFields);
            FillDeclarationDetails(declaration, ossDetailedData);
        }

        public ValidationResult ValidateData(int declarationId, int declarationType, int declarationTypeNumber)
        {
            return null;
        }

        /// <summary>
        /// Each lookup dereferences the FirstOrDefault result directly, so a field number absent
        /// from fields throws NullReferenceException instead of leaving the property empty.
        /// </summary>
        private void FillDeclarationHeader(VIU_DO_Declaration declaration, IEnumerable<DeclarationDataFieldDTO> fields)
        {
            // The purpose code comes from the numeric CheckValue of field 1070, converted to text.
            declaration.Naglowek.CelZlozenia = fields.FirstOrDefault(x => x.FieldNumber == 1070).CheckValue.ToString();
            declaration.Naglowek.Rok = fields.FirstOrDefault(x => x.FieldNumber == 1050).IntegerValue.ToString();
            declaration.Naglowek.Kwartal = fields.FirstOrDefault(x => x.FieldNumber == 1040).IntegerValue.ToString();
            declaration.Naglowek.KodUrzedu = fields.FirstOrDefault(x => x.FieldNumber == 1061).StringValue;
            // DateValue.Value throws InvalidOperationException when field 1080 has no date, unlike
            // fields 1110 and 1120 below, which fall back to DateTime.MinValue.
            declaration.Naglowek.DataWypelnienia = fields.FirstOrDefault(x => x.FieldNumber == 1080).DateValue.Value;

            // A CheckValue of exactly 1 on field 1090 selects OsobaNiefizyczna, with field 1101 as
            // PelnaNazwa. Any other value selects OsobaFizyczna, where field 1101 becomes Nazwisko
            // and field 1102 becomes ImiePierwsze. Field 1010 supplies the NIP in both cases.
            if (fields.FirstOrDefault(x => x.FieldNumber == 1090).CheckValue == 1)
            {
                declaration.Podmiot.OsobaNiefizyczna = new TIdentyfikatorOsobyNiefizycznejMoss();
                declaration.Podmiot.OsobaNiefizyczna.PelnaNazwa = fields.FirstOrDefault(x => x.FieldNumber == 1101).StringValue;
                declaration.Podmiot.OsobaNiefizyczna.NIP = fields.FirstOrDefault(x => x.FieldNumber == 1010).StringValue;
            }
            else
            {
                declaration.Podmiot.OsobaFizyczna = new TIdentyfikatorOsobyFizycznejMoss();
                declaration.Podmiot.OsobaFizyczna.Nazwisko = fields.FirstOrDefault(x => x.FieldNumber == 1101).StringValue;
                declaration.Podmiot.OsobaFizyczna.ImiePierwsze = fields.FirstOrDefault(x => x.FieldNumber == 1102).StringValue;
                declaration.Podmiot.OsobaFizyczna.NIP = fields.FirstOrDefault(x => x.FieldNumber == 1010).StringValue;
            }

            // Missing period dates become DateTime.MinValue rather than throwing.
            declaration.PozycjeSzczegolowe.Period.StartDate = fields.FirstOrDefault(x => x.FieldNumber == 1110).DateValue ?? DateTime.MinValue;
            declaration.PozycjeSzczegolowe.Period.EndDate = fields.FirstOrDefault(x => x.FieldNumber == 1120).DateValue ?? DateTime.MinValue;
        }

        /// <summary>
        /// Only tier 0 rows of sections 20, 30 and 50 are grouped by country. Section 60 rows of
        /// any tier become balances, and sections 21, 22, 31, 32, 40 and 70 each contribute a
        /// single total.
        /// </summary>
        public void FillDeclarationDetails(VIU_DO_Declaration declaration, IEnumerable<OSSDetailedDataDTO> data)
        {
            TMSIDSupplies supply = null;
            // Starting from an empty code means the first row opens a group only if its
            // skrotDostawy is non-empty. An empty first code matches, so supply stays null and the
            // Add below throws.
            string country = string.Empty;

            foreach (var dataItem in data.Where(x => x.tier == 0 && x.section == 20))
            {
                // A new group opens whenever the code differs from the previous row's code, not
                // from all earlier codes. For example, codes DE, DE, FR, DE yield three groups: DE
                // with two rows, FR with one, and DE with one.
                if (dataItem.skrotDostawy.CompareTo(country) != 0)
                {
                    supply = new TMSIDSupplies();
                    supply.MSCONCountryCode = dataItem.skrotDostawy;
                    country = dataItem.skrotDostawy;
                    declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.MSIDSupplies.Add(supply);
                }

                TOSSVATReturnDetail vatReturnDetail = new TOSSVATReturnDetail();
                // CompareTo is a case-sensitive comparison, so any value other than exactly
                // "Towar" maps to SERVICES.
                vatReturnDetail.SupplyType = dataItem.rodzajDostawy.CompareTo("Towar") == 0 ? "GOODS" : "SERVICES";
                // Any value other than "podstawowa" maps to REDUCED.
                vatReturnDetail.VATRate.type = dataItem.rodzajStawki.CompareTo("podstawowa") == 0 ? "STANDARD" : "REDUCED";
                // A null rate or amount is written as 0.
                vatReturnDetail.VATRate.Value = dataItem.stawka ?? default(Double);
                vatReturnDetail.TaxableAmount.Value = dataItem.nettoEUR ?? default(Double);
                vatReturnDetail.VATAmount.Value = dataItem.vatEUR ?? default(Double);

                supply.MSIDSupply.Add(vatReturnDetail);
            }

            TMSESTSupplies estSupply = null;
            string estCountry = string.Empty;

            // Repeats the section 20 grouping with its own state, so section 30 groups are
            // independent of the section 20 groups.
            foreach (var dataItem in data.Where(x => x.tier == 0 && x.section == 30))
            {
                if (dataItem.skrotDostawy.CompareTo(estCountry) != 0)
                {
                    estSupply = new TMSESTSupplies();
                    estSupply.MSCONCountryCode = dataItem.skrotDostawy;
                    estCountry = dataItem.skrotDostawy;
                    declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.MSESTSupplies.Add(estSupply);
                }

                TVATReturnDetails vatReturnDetails = new TVATReturnDetails();

                // Trader identification takes the VAT identifier first, then the NIP, and falls
                // back to only a country code. In every case the issuer or country comes from
                // skrotWysylki.
                if (!string.IsNullOrEmpty(dataItem.identyfikatorVAT))
                {
                    vatReturnDetails.EUTraderID = new TEUTraderID();
                    vatReturnDetails.EUTraderID.VATIdentificationNumber = new TVATIdentificationNumber();
                    vatReturnDetails.EUTraderID.VATIdentificationNumber.issuedBy = dataItem.skrotWysylki;
                    vatReturnDetails.EUTraderID.VATIdentificationNumber.Value = dataItem.identyfikatorVAT;
                }
                else if (!string.IsNullOrEmpty(dataItem.identyfikatorNIP))
                {
                    vatReturnDetails.EUTraderID = new TEUTraderID();
                    vatReturnDetails.EUTraderID.TaxReferenceNumber = new TTaxReferenceNumber();
                    vatReturnDetails.EUTraderID.TaxReferenceNumber.issuedBy = dataItem.skrotWysylki;
                    vatReturnDetails.EUTraderID.TaxReferenceNumber.Value = dataItem.identyfikatorNIP;
                }
                else
                {
                    vatReturnDetails.CountryCode = dataItem.skrotWysylki;
                }

                vatReturnDetails.OSSVATReturnDetail.SupplyType = dataItem.rodzajDostawy.CompareTo("Towar") == 0 ? "GOODS" : "SERVICES";
                vatReturnDetails.OSSVATReturnDetail.VATRate.type = dataItem.rodzajStawki.CompareTo("podstawowa") == 0 ? "STANDARD" : "REDUCED";
                vatReturnDetails.OSSVATReturnDetail.VATRate.Value = dataItem.stawka ?? default(Double);
                vatReturnDetails.OSSVATReturnDetail.TaxableAmount.Value = dataItem.nettoEUR ?? default(Double);
                vatReturnDetails.OSSVATReturnDetail.VATAmount.Value = dataItem.vatEUR ?? default(Double);

                // Each row is wrapped in its own TMSESTSupply under the current country group.
                estSupply.MSESTSupply.Add(new TMSESTSupply()
                {
                    VATReturnDetails = vatReturnDetails
                });
            }

            TCorrections correction = null;
            string corrCountry = string.Empty;

            // Each tier 0 section 50 row adds one correction record to the current country group.
            // A null year, quarter or VAT amount becomes 0.
            foreach (var dataItem in data.Where(x => x.tier == 0 && x.section == 50))
            {
                if (dataItem.skrotDostawy.CompareTo(corrCountry) != 0)
                {
                    correction = new TCorrections();
                    correction.MSCONCountryCode = dataItem.skrotDostawy;
                    corrCountry = dataItem.skrotDostawy;
                    declaration.PozycjeSzczegolowe.VATReturnMSCON.Corrections.Add(correction);
                }

                TCorrection correctionrecord = new TCorrection();

                correctionrecord.Period.Year = dataItem.korektaRok ?? default(int);
                correctionrecord.Period.Quarter = dataItem.korektaKwartal ?? default(int);
                correctionrecord.TotalVATAmountCorrection.Value = dataItem.vatEUR ?? default(Double);
                correction.MSCONCorrections.Correction.Add(correctionrecord);
            }

            // This loop has no tier filter and no grouping, so each section 60 row becomes its own
            // balance entry, including rows with repeated country codes.
            foreach (var dataItem in data.Where(x => x.section == 60))
            {
                TMSCONBalance balance = new TMSCONBalance();
                balance.MSCONCountryCode = dataItem.skrotDostawy;
                balance.BalanceOfVATDue.Value = dataItem.vatEUR ?? default(Double);
                declaration.PozycjeSzczegolowe.MSCONBalance.Add(balance);
            }

            // Each total takes the first row of its section, of any tier. A missing row or a null
            // vatEUR yields 0 through the null-conditional and coalescing operators.
            declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.GrandTotalMSIDServices.Value = data.FirstOrDefault(x => x.section == 21)?.vatEUR ?? default(Double);
            declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.GrandTotalMSIDGoods.Value = data.FirstOrDefault(x => x.section == 22)?.vatEUR ?? default(Double);
            declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.GrandTotalMSESTServices.Value = data.FirstOrDefault(x => x.section == 31)?.vatEUR ?? default(Double);
            declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.GrandTotalMSESTGoods.Value = data.FirstOrDefault(x => x.section == 32)?.vatEUR ?? default(Double);
            declaration.PozycjeSzczegolowe.VATReturnMSCON.Supplies.GrandTotal.Value = data.FirstOrDefault(x => x.section == 40)?.vatEUR ?? default(Double);
            // The overall VAT due comes from section 70 and is stored outside VATReturnMSCON.
            declaration.PozycjeSzczegolowe.TotalAmountOfVATDue.Value = data.FirstOrDefault(x => x.section == 70)?.vatEUR ?? default(Double);
        }
    }
}
