/*
 * Checks a CIT-8E (variant 4) declaration's stored field values and turns them into the
 * XML-serializable declaration model. ValidateData works alone: it maps stored field numbers to
 * item numbers and collects one error message per failed rule. FillDeclarationModel runs the
 * shared filling in the base class, which calls the header and details overrides here, and then
 * adds attachments by resolving other plugins from serviceFactory. FillDeclarationDetails reads
 * Naglowek.CelZlozenia, so it relies on FillDeclarationHeader having run first.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Generic;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.ApplicationLayer.Server.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;
using PrilaDex.FK.Api.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using Symfonia.Common.Defs;
using PrilaDex.Common.Tools;
using DeclarationType = PrilaDex.FK.Api.BusinessLayer.Enums.DeclarationType;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4
{
    public class CIT8E_4_DataPlugin : DeclarationDataPluginBase<CIT8E_4_Declaration>, IDeclarationDataPlugin
    {
        /// <summary>
        /// Used only to resolve the attachment plugins in AddAttachments.
        /// </summary>
        private readonly PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory;
        /// <summary>
        /// Used only by SetCountry to turn the country name in field 1100 into a country shortcut.
        /// </summary>
        private readonly ICountryRepository countryRepository;

        public CIT8E_4_DataPlugin(IDeclarationDataRepository declarationDetailsRepository, IDeclarationsFillOutService detailedItemsFillOutService,
            IDeclarationsRepository declarationsRepository, PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory, ISpecialFieldsRepository specialFieldsRepository, ICountryRepository countryRepository)
            : base(declarationDetailsRepository, declarationsRepository, detailedItemsFillOutService, specialFieldsRepository)
        {
            this.serviceFactory = serviceFactory;
            this.countryRepository = countryRepository;
        }

        public ValidationResult ValidateData(int declarationId, int declarationType, int declarationTypeNumber)
        {
            var validationResult = new ValidationResult();
            // Only field numbers that are multiples of 10 are checked, so sub-fields such as 1061
            // (the tax office code) never reach these rules.
            var fields = declarationDetailsRepository.ReadDeclarationFields(declarationId).Where(f => f.FieldNumber % 10 == 0).ToList();

            List<int> allItemsToValidate = [ 1, 6, 10, 11, 12, 13, 14, 15, 17, 18, 238, 239 ];
            List<int> allDateItemsToValidate = [ 4, 5, 19, 20, 240 ];
            List<int> allPairedDateItemsToValidate = [ 21, 23, 25 ];
            List<int> allNextDatePairedItemsToValidate = [ 22, 24, 26 ];
            List<int> allBitItemsToValidate = [ 7, 34 ];
            List<int> allTextItemsToValidate = [ 9 ];
            List<int> revenueItems = [ 163, 169, 175, 181, 187, 193, 199, 205 ];

            string declarationTypeName = DeclarationsService.GetDeclarationType(declarationType).GetDescription();

            int fixedRateValue = 0;
            int fixedRate50Value = 0;

            foreach (var field in fields)
            {
                // Maps a stored field number to its form item, e.g. 1060 gives (1060 - 1000) / 10
                // = 6, and 2630 gives 163.
                int itemToValidate = (field.FieldNumber - 1000) / 10;

                if (allItemsToValidate.Contains(itemToValidate))
                {
                    if (string.IsNullOrEmpty(field.StringValue))
                    {
                        validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                    }
                }
                else
                {
                    if (allDateItemsToValidate.Contains(itemToValidate))
                    {
                        if (!field.DateValue.HasValue)
                        {
                            validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                        }
                    }
                    else
                    {
                        if (allPairedDateItemsToValidate.Contains(itemToValidate))
                        {
                            // Items 21, 23 and 25 are required only when their partner one field
                            // further on (item 22, 24 or 26) has a date, so a pair left fully
                            // empty passes.
                            if (!field.DateValue.HasValue && (fields.FirstOrDefault(x => x.FieldNumber == field.FieldNumber + 10)?.DateValue.HasValue ?? false))
                            {
                                validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                            }
                        }
                        else
                        {
                            if (allNextDatePairedItemsToValidate.Contains(itemToValidate))
                            {
                                // Mirror of the check above: items 22, 24 and 26 look one field
                                // back, so either half of a dated pair can be the one reported.
                                if (!field.DateValue.HasValue && (fields.FirstOrDefault(x => x.FieldNumber == field.FieldNumber - 10)?.DateValue.HasValue ?? false))
                                {
                                    validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                                }
                            }
                            else
                            {
                                if (allBitItemsToValidate.Contains(itemToValidate))
                                {
                                    // Any value other than 1 or 2, including 0, counts as
                                    // unfilled.
                                    if (field.CheckValue != 1 && field.CheckValue != 2)
                                    {
                                        validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                                    }

                                    // Item 7's choice is kept for the cross-check against item 8
                                    // after the loop.
                                    if (7 == itemToValidate)
                                    {
                                        fixedRateValue = field.CheckValue;
                                    }
                                }
                                else
                                {
                                    if (allTextItemsToValidate.Contains(itemToValidate))
                                    {
                                        if (string.IsNullOrEmpty(field.Description))
                                        {
                                            validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                                        }
                                    }
                                    else
                                    {
                                        if (revenueItems.Contains(itemToValidate))
                                        {
                                            // A revenue item with IntegerValue 0 is reported when
                                            // any of the next three fields is not 0.0, e.g. item
                                            // 163 (field 2630) looks at 2640, 2650 and 2660. A
                                            // missing field gives null, which does not equal 0.0,
                                            // so it also adds the error. The loop stops at the
                                            // first hit, so each item is reported at most once.
                                            if (field.IntegerValue == 0)
                                            {
                                                int nextFieldNumber = field.FieldNumber;
                                                for (int i = 0; i < 3; i++)
                                                {
                                                    nextFieldNumber += 10;
                                                    if (!object.Equals(fields.FirstOrDefault(x => x.FieldNumber == nextFieldNumber)?.AmountValue, 0.0))
                                                    {
                                                        validationResult.Errors.Add($"{declarationTypeName}: Nie wypełniono pola wymaganego {itemToValidate}.");
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Item 8 is in none of the lists above, so it is captured here, outside the chain.
                if (8 == itemToValidate)
                {
                    fixedRate50Value = field.CheckValue;
                }
            }

            // Item 7 set to 2 requires item 8 to be filled, and item 7 set to 1 requires it to be
            // empty. When neither field is present, both values stay 0 and no error is added.
            if ((fixedRateValue == 2 && fixedRate50Value == 0)
                || (fixedRateValue == 1 && fixedRate50Value != 0))
            {
                validationResult.Errors.Add(declarationTypeName + ": Nieprawidłowa wartość w polu nr 7 lub polu nr 8.");
            }

            return validationResult;
        }

        public void FillDeclarationModel(IDeclarationModel declarationModel, int declarationId, Guid dataGuid)
        {
            // The base class fills the header and details through the overrides below, using the
            // form code and variant given here.
            FillModelBase(declarationModel as CIT8E_4_Declaration, declarationId, "CIT-8E", "4");

            var attachments = declarationsRepository.ReadDeclarationAttachments(declarationId);

            // When the repository returns null, Zalaczniki stays unset. An empty list still
            // creates an empty Zalaczniki in AddAttachments.
            if (attachments != null)
            {
                AddAttachments(attachments, declarationModel as CIT8E_4_Declaration);
            }
        }

        protected override void FillDeclarationDetails(CIT8E_4_Declaration declaration, IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList, IReadOnlyCollection<DeclarationFieldValueDTO> fields)
        {
            declaration.PozycjeSzczegolowe = new DeklaracjaPozycjeSzczegolowe();

            // Sets a default choice element before FillOut runs. FillChoiceItemElements later sets
            // this element again from the actual fields.
            declaration.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_214;
            detailedItemsFillOutService.FillOut(specialFieldsDefinitionList, declaration.PozycjeSzczegolowe, fields);
            // P_8 is written to the XML only when the purpose of filing in the header equals 2,
            // which is why the header must already be filled.
            declaration.PozycjeSzczegolowe.P_8Specified = declaration.Naglowek.CelZlozenia.Value == 2;
            FillChoiceItemElements(declaration.PozycjeSzczegolowe, fields);
            // A value that is not positive becomes 1, so the serialized element always holds at
            // least 1.
            declaration.Pouczenia = declaration.Pouczenia > 0 ? declaration.Pouczenia : 1;
        }

        private void FillChoiceItemElements(DeklaracjaPozycjeSzczegolowe pozycjeSzczegolowe, IReadOnlyCollection<DeclarationFieldValueDTO> fields)
        {
            // Each pair of fields is an XML choice. The one with the larger amount wins and
            // supplies both the text value and the element name, e.g. 1460 = 0 and 1470 = 120
            // gives Item "120" named after field 1470. On a tie the stable sort keeps whichever
            // comes first in the collection. First throws if neither field of a pair is present.
            var field = fields.Where(f => f.FieldNumber == 1460 || f.FieldNumber == 1470).OrderByDescending(o => o.AmountValue).First();
            pozycjeSzczegolowe.Item = field.AmountValue.ToString();
            // Fields 1460 and 1470 are items 46 and 47, so P_46 is the fallback element name. The
            // later pairs follow the same pattern: 3140 and 3150 are items 214 and 215, 3300 is
            // item 230, and 3360 is item 236.
            pozycjeSzczegolowe.ItemElementName = field.FieldNameToEnum<ItemChoiceType>(ItemChoiceType.P_46);

            field = fields.Where(f => f.FieldNumber == 3140 || f.FieldNumber == 3150).OrderByDescending(o => o.AmountValue).First();
            pozycjeSzczegolowe.Item1 = field.AmountValue.ToString();
            pozycjeSzczegolowe.Item1ElementName = field.FieldNameToEnum<Item1ChoiceType>(Item1ChoiceType.P_214);

            field = fields.Where(f => f.FieldNumber == 3300 || f.FieldNumber == 3310).OrderByDescending(o => o.AmountValue).First();
            pozycjeSzczegolowe.Item2 = field.AmountValue.ToString();
            pozycjeSzczegolowe.Item2ElementName = field.FieldNameToEnum<Item2ChoiceType>(Item2ChoiceType.P_230);

            field = fields.Where(f => f.FieldNumber == 3360 || f.FieldNumber == 3370).OrderByDescending(o => o.AmountValue).First();
            pozycjeSzczegolowe.Item3 = field.AmountValue.ToString();
            pozycjeSzczegolowe.Item3ElementName = field.FieldNameToEnum<Item3ChoiceType>(Item3ChoiceType.P_236);
        }

        protected override void FillDeclarationHeader(CIT8E_4_Declaration declaration, IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList, IReadOnlyCollection<DeclarationFieldValueDTO> fields)
        {
            declaration.Naglowek = new TNaglowek();
            declaration.Naglowek.WariantFormularza = 4;
            declaration.Naglowek.KodFormularza = new TNaglowekKodFormularza() { Value = TKodFormularza.CIT8E };

            // Fields 1040 and 1050 are items 4 and 5, which ValidateData requires as dates. Here
            // .Value throws if a date is missing.
            declaration.Naglowek.OkresOd = new TNaglowekOkresOd() { Value = fields.FirstOrDefault(x => x.FieldNumber == 1040).DateValue.Value };
            declaration.Naglowek.OkresDo = new TNaglowekOkresDo() { Value = fields.FirstOrDefault(x => x.FieldNumber == 1050).DateValue.Value };

            SetTaxOfficeCode(declaration, fields);

            // Field 1070 is item 7, which validation limits to 1 or 2, and the value is narrowed
            // to sbyte for the schema type.
            declaration.Naglowek.CelZlozenia = new TNaglowekCelZlozenia() { Value = (sbyte)fields.FirstOrDefault(x => x.FieldNumber == 1070).CheckValue.Value };

            FillTaxpayerData(declaration, specialFieldsDefinitionList, fields);
        }

        private static void SetTaxOfficeCode(CIT8E_4_Declaration declaration, IReadOnlyCollection<DeclarationFieldValueDTO> fields)
        {
            // The enum member name is "Item" followed by the stored code. An empty code, or one
            // that does not parse, leaves KodUrzedu at its default. First throws if field 1061 is
            // absent.
            string taxOfficeCode = fields.First(x => x.FieldNumber == 1061).StringValue;

            if (!string.IsNullOrEmpty(taxOfficeCode) && Enum.TryParse("Item" + taxOfficeCode, out TKodUS parsed))
            {
                declaration.Naglowek.KodUrzedu = parsed;
            }
        }

        private void SetCountry(TAdresPolski adresPolski, IEnumerable<DeclarationFieldValueDTO> fields)
        {
            // Field 1100 (item 10) holds a country name. It is looked up in the repository, and
            // the country's shortcut is matched case-insensitively to the schema's country-code
            // enum.
            var value = fields.First(x => x.FieldNumber == 1100).StringValue;

            if (!string.IsNullOrEmpty(value))
            {
                Country country = countryRepository.ReadByName(value);

                if (country is not null && Enum.TryParse(country.Shortcut, true, out TAdresPolskiKodKraju countryKod))
                {
                    adresPolski.KodKraju = countryKod;
                }
            }
        }

        private void FillTaxpayerData(CIT8E_4_Declaration declaration, IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList, IReadOnlyCollection<DeclarationFieldValueDTO> fields)
        {
            declaration.Podmiot1 = new DeklaracjaPodmiot1();

            TIdentyfikatorOsobyNiefizycznej1 TOsobaNiefizyczna = new TIdentyfikatorOsobyNiefizycznej1();
            detailedItemsFillOutService.FillOut(specialFieldsDefinitionList, TOsobaNiefizyczna, fields);

            TOsobaNiefizyczna2AdresSiedziby adresSiedziby = new TOsobaNiefizyczna2AdresSiedziby();
            TAdresPolski adresPolski = new TAdresPolski();

            // The country is set on the address before FillOut fills the rest of the address from
            // the field definitions.
            SetCountry(adresPolski, fields);

            detailedItemsFillOutService.FillOut(specialFieldsDefinitionList, adresPolski, fields);

            adresSiedziby.Item = adresPolski;

            // Replaces the Podmiot1 created at the start of the method with one that holds the
            // filled identifier and registered address.
            declaration.Podmiot1 = new DeklaracjaPodmiot1()
            {
                OsobaNiefizyczna = TOsobaNiefizyczna,
                AdresSiedziby = adresSiedziby,
            };
        }

        private void AddAttachments(IList<DeclarationAttachmentDTO> attachmens, CIT8E_4_Declaration declaration)
        {
            // One attachment of each kind is kept. A later attachment of the same type replaces
            // the earlier one with a fresh object.
            declaration.Zalaczniki = new DeklaracjaZalaczniki();

            foreach (var attachment in attachmens)
            {
                if (attachment.DeclarationType == CITEZTypes.AttachmentTypePortfel)
                {
                    declaration.Zalaczniki.Zalacznik_CIT_EZ = new Zalacznik_CIT_EZ();

                    // The nested model is filled by the plugin registered under this key, using
                    // the attachment's own declaration id, so its fields are read from that
                    // declaration rather than from this one.
                    serviceFactory.Resolve<IDeclarationDataPlugin>("CIT/EZ_3_4").FillDeclarationModel(
                        declaration.Zalaczniki.Zalacznik_CIT_EZ,
                        attachment.DeclarationId,
                        Guid.Empty);
                }

                if (attachment.DeclarationType == DeclarationType.ORDZU)
                {
                    declaration.Zalaczniki.Zalacznik_ORDZU = new Zalacznik_ORDZU();

                    serviceFactory.Resolve<IDeclarationDataPlugin>("ORD-ZU_3_4").FillDeclarationModel(
                        declaration.Zalaczniki.Zalacznik_ORDZU,
                        attachment.DeclarationId,
                        Guid.Empty);
                }
            }
        }
    }
}
