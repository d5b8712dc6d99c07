/*
 * Validates and exports the CIT-8E form, variant 3. ValidateData reads a declaration's stored
 * field values, maps each stored number to a form field number, and collects required-field and
 * consistency errors. FillDeclarationModel builds the typed declaration through the base class,
 * and this class overrides its header and details hooks. The header sets the form code, period,
 * tax office, filing purpose and taxpayer identity and address. The details step maps the numbered
 * positions and resolves paired either-or amounts, reading the filing purpose the header set, so
 * the header must be filled first.
 */
namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v3
{
    using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;
    using PrilaDex.FK.Api.Interfaces.Services;
    using System.Linq;
    using Common.Interfaces.Validation;
    using Declarations.DTO;
    using Declarations.Generic;
    using Declarations.Interfaces;
    using Interfaces.Repositories;
    using Services;
    using Symfonia.Common.Defs;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Declaration data plugin for this form; the shared repositories and the fill-out service are
    /// held by the base class.
    /// </summary>
    public class CIT8E_3_DataPlugin : DeclarationDataPluginBase<CIT8E_3_Declaration>, IDeclarationDataPlugin
    {
        /// <summary>
        /// Used only by AddAttachments to resolve the plugins of attached declarations by key.
        /// </summary>
        private readonly PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory;
        /// <summary>
        /// Used only by SetCountry to turn the country name in stored field 1100 into a country
        /// record.
        /// </summary>
        private readonly ICountryRepository countryRepository;

        /// <summary>
        /// Most dependencies go straight to the base class; only the service factory and the
        /// country repository are kept here.
        /// </summary>
        public CIT8E_3_DataPlugin(IDeclarationDataRepository declarationDetailsRepository,
            IDeclarationsFillOutService detailedItemsFillOutService,
            IDeclarationsRepository declarationsRepository,
            PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory,
            ISpecialFieldsRepository specialFieldsRepository, ICountryRepository countryRepository)
            : base(declarationDetailsRepository, declarationsRepository, detailedItemsFillOutService,
                specialFieldsRepository)
        {
            this.serviceFactory = serviceFactory;
            this.countryRepository = countryRepository;
        }

        /// <summary>
        /// Collects every error found rather than stopping at the first; declarationType only
        /// selects the name prefixed to each message.
        /// </summary>
        public ValidationResult ValidateData(int declarationId, int declarationType, int declarationTypeNumber)
        {
            var validationResult = new ValidationResult();
            // Only stored numbers that are multiples of 10 take part, so sub-numbers such as 1061,
            // the tax office code, are never validated here.
            var declarationFields =
                declarationDetailsRepository.ReadDeclarationFields(declarationId).Where(f => f.FieldNumber % 10 == 0);
            // These lists hold form field numbers, not stored numbers; each field is checked by
            // the first list in the chain that contains it.
            var notEmptyString = new List<int>() { 1, 6, 10, 11, 12, 13, 14, 15, 17, 18, 180, 181 };
            var notEmptyDate = new List<int>() { 4, 5, 19, 20, 182 };
            var notEmptyIfSuffferDate = new List<int>() { 21, 23, 25 };
            var notEmptyIfNotSuffferDate = new List<int>() { 22, 24, 26 };
            var nonEmptyCheck = new List<int>() { 7, 34 };
            var notEmptyOther = new List<int>() { 9 };
            var zeroChecks = new List<int>() { 119, 123, 127, 131, 135, 139, 143, 147 };
            var declarationName =
                Services.DeclarationsService.GetDeclarationType(declarationType).GetDescription();
            // Values of check fields 7 and 8, kept for the cross-field rule after the loop; each
            // stays 0 when its field is absent.
            int check7 = 0;
            int check8 = 0;
            foreach (var field in declarationFields)
            {
                // Stored numbers are 1000 plus ten times the form field number, e.g. 1040 becomes
                // field 4 and 1800 becomes field 180.
                var fieldNumber = (field.FieldNumber - 1000) / 10;
                if (notEmptyString.Contains(fieldNumber))
                {
                    if (string.IsNullOrEmpty(field.StringValue))
                        validationResult.Errors.Add(
                            $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");
                }
                else if (notEmptyDate.Contains(fieldNumber))
                {
                    // An unset nullable date renders as an empty string, which is how a missing
                    // date is detected here and in the branches below.
                    if (string.IsNullOrEmpty(field.DateValue.ToString()))
                        validationResult.Errors.Add(
                            $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");
                }
                else if (notEmptyIfSuffferDate.Contains(fieldNumber))
                {
                    // Fields 21, 23 and 25 pair with the next field (22, 24, 26): each is required
                    // only when its partner holds a date, e.g. field 21 at 1210 is checked against
                    // 1220.
                    if (string.IsNullOrEmpty(field.DateValue.ToString()))
                    {
                        var nextField = declarationFields.FirstOrDefault(x => x.FieldNumber == field.FieldNumber + 10);
                        if (!string.IsNullOrEmpty(nextField?.DateValue.ToString()))
                        {
                            validationResult.Errors.Add(
                                $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");
                        }
                    }
                }
                else if (notEmptyIfNotSuffferDate.Contains(fieldNumber))
                {
                    // Mirror of the rule above: fields 22, 24 and 26 are required only when the
                    // preceding field holds a date.
                    if (string.IsNullOrEmpty(field.DateValue.ToString()))
                    {
                        var prevField = declarationFields.FirstOrDefault(x => x.FieldNumber == field.FieldNumber - 10);
                        if (!string.IsNullOrEmpty(prevField?.DateValue.ToString()))
                        {
                            validationResult.Errors.Add(
                                $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");
                        }
                    }
                }
                else if (nonEmptyCheck.Contains(fieldNumber))
                {
                    // Check fields 7 and 34 accept only the values 1 or 2; anything else, 0
                    // included, is reported as not filled.
                    if (field.CheckValue != 1 && field.CheckValue != 2)
                        validationResult.Errors.Add(
                            $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");

                    if (7 == fieldNumber)
                        check7 = (int)field.CheckValue;
                }
                else if (notEmptyOther.Contains(fieldNumber))
                {
                    // Field 9 is checked through its Description, not its StringValue.
                    if (string.IsNullOrEmpty(field.Description))
                        validationResult.Errors.Add(
                            $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");
                }
                else if (zeroChecks.Contains(fieldNumber))
                {
                    // For fields 119, 123 and so on up to 147 in steps of 4, a zero integer value
                    // requires the three following fields to hold zero amounts; e.g. field 119 at
                    // 2190 looks at 2200, 2210 and 2220.
                    if (field.IntegerValue == 0)
                    {
                        //check next three
                        var nextFieldNumber = field.FieldNumber;
                        for (int i = 0; i < 3; i++)
                        {
                            nextFieldNumber += 10;
                            var nextField = declarationFields.FirstOrDefault(x => x.FieldNumber == nextFieldNumber);
                            // A missing following field gives null, which never equals a boxed
                            // double zero, so it also counts as non-zero and raises the error.
                            if (!Equals(nextField?.AmountValue, (double)0))
                            {
                                validationResult.Errors.Add(
                                    $"{declarationName}: Nie wypełniono pola wymaganego {fieldNumber}.");
                                // Only one error per checked field, however many of its followers
                                // are non-zero.
                                break;
                            }
                        }
                    }
                }

                // Field 8 is in none of the lists, so its value is only recorded here, outside the
                // chain.
                if (8 == fieldNumber)
                    check8 = (int)field.CheckValue;
            }
            
            // Field 8 must be set exactly when field 7 is 2: 7 = 2 with 8 = 0 fails, and so does 7
            // = 1 with 8 non-zero. With field 7 absent (0), no combination fails.
            if (((check7 == 2) && check8 == 0) ||
                ((check7 == 1) && check8 != 0))
            {
                validationResult.Errors.Add(
                    $"{declarationName}: Nieprawidłowa wartość w polu nr 7 lub polu nr 8.");
            }

            return validationResult;
        }

        public void FillDeclarationModel(IDeclarationModel declarationModel, int declarationId, Guid dataGuid)
        {
            // The base class receives form code CIT-8E and variant 3; the as cast yields null if
            // the model is of another type.
            FillModelBase(declarationModel as CIT8E_3_Declaration, declarationId, "CIT-8E", "3");
            var declarationAttachments = declarationsRepository.ReadDeclarationAttachments(declarationId);
            // When attachments are read as null the Zalaczniki section is left unset, while an
            // empty list still creates an empty section.
            if (declarationAttachments != null)
            {
                AddAttachments(declarationAttachments, declarationModel as CIT8E_3_Declaration);
            }
        }

        protected override void FillDeclarationDetails(CIT8E_3_Declaration declaration,
            IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList,
            IReadOnlyCollection<PrilaDex.FK.Api.BusinessLayer.DTO.DeclarationFieldValueDTO> fields)
        {
            // Item1ElementName is preset before fill-out; FillChoiceItemElements later sets it
            // again from the chosen field.
            declaration.PozycjeSzczegolowe = new DeklaracjaPozycjeSzczegolowe();
            declaration.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_117;

            detailedItemsFillOutService.FillOut(specialFieldsDefinitionList, declaration.PozycjeSzczegolowe, fields);

            // CelZlozenia comes from stored number 1070, form field 7, so P_8 is emitted only when
            // field 7 is 2, matching the field 7/8 rule in ValidateData; Naglowek must already be
            // filled by FillDeclarationHeader.
            if (declaration.Naglowek.CelZlozenia.Value == 2)
            {
                declaration.PozycjeSzczegolowe.P_8Specified = true;
            }
            else
            {
                declaration.PozycjeSzczegolowe.P_8Specified = false;
            }

            FillChoiceItemElements(declaration.PozycjeSzczegolowe, fields);
            // A zero or negative Pouczenia is replaced by 1, so the value written is always
            // positive.
            declaration.Pouczenia =
                declaration.Pouczenia > decimal.Zero ? declaration.Pouczenia : decimal.One;
        }

        /// <summary>
        /// Each either-or position is stored as two consecutive numbers, and the one with the
        /// larger amount is written, with its field name choosing the element. First throws when
        /// neither number of a pair is among the fields, so each pair needs at least one entry.
        /// </summary>
        private void FillChoiceItemElements(DeklaracjaPozycjeSzczegolowe pozycjeSzczegolowe,
            IEnumerable<PrilaDex.FK.Api.BusinessLayer.DTO.DeclarationFieldValueDTO> fields)
        {
            // E.g. 1460 with 0 and 1470 with 500 picks 1470 and writes "500"; on equal amounts the
            // stable sort keeps whichever comes first in fields.
            var lastItem = fields
                .Where(f => f.FieldNumber == 1460 || f.FieldNumber == 1470)
                .OrderByDescending(o => o.AmountValue).First();

            // The amount is written with ToString, which follows the current culture's number
            // format.
            pozycjeSzczegolowe.Item = lastItem.AmountValue.ToString();
            // FieldNameToEnum receives P_46, the element matching the first number of the pair, as
            // its second argument.
            pozycjeSzczegolowe.ItemElementName = lastItem.FieldNameToEnum<ItemChoiceType>(ItemChoiceType.P_46);

            // Pairs 2170/2180, 2510/2520, 2560/2570, 2720/2730 and 2780/2790 follow the same rule,
            // with P_117, P_151, P_156, P_172 and P_178 passed in the same way.
            var lastItem1 = fields
                .Where(f => f.FieldNumber == 2170 || f.FieldNumber == 2180)
                .OrderByDescending(o => o.AmountValue).First();

            pozycjeSzczegolowe.Item1 = lastItem1.AmountValue.ToString();
            pozycjeSzczegolowe.Item1ElementName =
                lastItem1.FieldNameToEnum<Item1ChoiceType>(Item1ChoiceType.P_117);

            var lastItem2 = fields
                .Where(f => f.FieldNumber == 2510 || f.FieldNumber == 2520)
                .OrderByDescending(o => o.AmountValue).First();

            pozycjeSzczegolowe.Item2 = lastItem2.AmountValue.ToString();
            pozycjeSzczegolowe.Item2ElementName =
                lastItem2.FieldNameToEnum<Item2ChoiceType>(Item2ChoiceType.P_151);
            
            var lastItem3 = fields
                .Where(f => f.FieldNumber == 2560 || f.FieldNumber == 2570)
                .OrderByDescending(o => o.AmountValue).First();

            pozycjeSzczegolowe.Item3 = lastItem3.AmountValue.ToString();
            pozycjeSzczegolowe.Item3ElementName =
                lastItem3.FieldNameToEnum<Item3ChoiceType>(Item3ChoiceType.P_156);
            
            var lastItem4 = fields
                .Where(f => f.FieldNumber == 2720 || f.FieldNumber == 2730)
                .OrderByDescending(o => o.AmountValue).First();

            pozycjeSzczegolowe.Item4 = lastItem4.AmountValue.ToString();
            pozycjeSzczegolowe.Item4ElementName =
                lastItem4.FieldNameToEnum<Item4ChoiceType>(Item4ChoiceType.P_172);
            
            var lastItem5 = fields
                .Where(f => f.FieldNumber == 2780 || f.FieldNumber == 2790)
                .OrderByDescending(o => o.AmountValue).First();

            pozycjeSzczegolowe.Item5 = lastItem5.AmountValue.ToString();
            pozycjeSzczegolowe.Item5ElementName =
                lastItem5.FieldNameToEnum<Item5ChoiceType>(Item5ChoiceType.P_178);
        }

        protected override void FillDeclarationHeader(CIT8E_3_Declaration declaration,
            IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList,
            IReadOnlyCollection<PrilaDex.FK.Api.BusinessLayer.DTO.DeclarationFieldValueDTO> fields)
        {
            // Variant 3 and form code CIT8E are fixed values, not read from the fields.
            declaration.Naglowek = new TNaglowek();
            declaration.Naglowek.WariantFormularza = 3;
            declaration.Naglowek.KodFormularza = new TNaglowekKodFormularza() { Value = TKodFormularza.CIT8E };
            // The period comes from stored 1040 and 1050 (form fields 4 and 5); both must be
            // present and set, since .Value is read directly.
            declaration.Naglowek.OkresOd = new TNaglowekOkresOd()
            {
                Value = fields.FirstOrDefault(x => x.FieldNumber == 1040).DateValue.Value
            };

            declaration.Naglowek.OkresDo = new TNaglowekOkresDo()
            {
                Value = fields.FirstOrDefault(x => x.FieldNumber == 1050).DateValue.Value
            };
            
            // The tax office code comes from stored number 1061, outside the multiples of 10 that
            // ValidateData checks.
            SetTaxOfficeCode(declaration, fields);

            // Filing purpose from 1070 (form field 7), narrowed to sbyte; FillDeclarationDetails
            // reads it later to decide P_8Specified.
            declaration.Naglowek.CelZlozenia = new TNaglowekCelZlozenia()
            {
                Value = (sbyte)fields.FirstOrDefault(x => x.FieldNumber == 1070).CheckValue.Value
            };
            
            FillTaxpayerData(declaration, specialFieldsDefinitionList, fields);
        }

        /// <summary>
        /// Builds the enum member name by prefixing "Item" to the stored code, e.g. "1234" becomes
        /// "Item1234"; parsing is case-sensitive, and an empty or unparsable code leaves KodUrzedu
        /// unchanged.
        /// </summary>
        private static void SetTaxOfficeCode(CIT8E_3_Declaration declaration,
            IReadOnlyCollection<PrilaDex.FK.Api.BusinessLayer.DTO.DeclarationFieldValueDTO> fields)
        {
            var df1061 = fields.FirstOrDefault(x => x.FieldNumber == 1061);
            if (!string.IsNullOrEmpty(df1061.StringValue))
            {
                if (Enum.TryParse("Item" + df1061.StringValue, out TKodUS kodUrzedu))
                {
                    declaration.Naglowek.KodUrzedu = kodUrzedu;
                }
            }
        }

        /// <summary>
        /// Field 1100 (form field 10) holds a country name, which is looked up in the repository,
        /// and the record's Shortcut is parsed case-insensitively into TKodKraju. If the name is
        /// empty or unknown, or its shortcut is not an enum member, KodKraju is left as it was.
        /// </summary>
        private void SetCountry(TAdresPolski adresPolski,
            IEnumerable<PrilaDex.FK.Api.BusinessLayer.DTO.DeclarationFieldValueDTO> fields)
        {
            var df1100 = fields.FirstOrDefault(x => x.FieldNumber == 1100);
            if (!string.IsNullOrEmpty(df1100.StringValue))
            {
                var formDeclarationWithCountry = countryRepository.ReadByName(df1100.StringValue);
                if (formDeclarationWithCountry != null)
                {
                    if (Enum.TryParse(formDeclarationWithCountry.Shortcut, true, out TKodKraju country))
                    {
                        adresPolski.KodKraju = country;
                    }
                }
            }
        }

        /// <summary>
        /// Identity and address are both filled by the shared fill-out service from the same field
        /// list.
        /// </summary>
        private void FillTaxpayerData(CIT8E_3_Declaration declaration,
            IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList,
            IEnumerable<PrilaDex.FK.Api.BusinessLayer.DTO.DeclarationFieldValueDTO> fields)
        {
            declaration.Podmiot1 = new DeklaracjaPodmiot1();
            var osobaNiefizyczna = new TIdentyfikatorOsobyNiefizycznej1();
            detailedItemsFillOutService.FillOut(specialFieldsDefinitionList, osobaNiefizyczna, fields);

            var osobaNiefizyczna2 = new TOsobaNiefizyczna2AdresSiedziby();
            var adresPolski = new TAdresPolski();
            // The country is set on the address before the service fills the rest of it from the
            // fields.
            SetCountry(adresPolski, fields);
            detailedItemsFillOutService.FillOut(specialFieldsDefinitionList, adresPolski, fields);
            // adresPolski becomes the Item of osobaNiefizyczna2.
            osobaNiefizyczna2.Item = adresPolski;

            declaration.Podmiot1 = new DeklaracjaPodmiot1()
            {
                OsobaNiefizyczna = osobaNiefizyczna,
                AdresSiedziby = osobaNiefizyczna2
            };
        }
        
        /// <summary>
        /// Each attached CIT/EZ or ORD-ZU declaration is filled by the plugin registered under its
        /// key, using the attachment's own declaration id, and other types are skipped. A second
        /// attachment of the same type replaces the first, since a new object is assigned each
        /// time.
        /// </summary>
        private void AddAttachments(IList<PrilaDex.FK.Api.BusinessLayer.Entities.DeclarationAttachmentDTO> attachmens,
            CIT8E_3_Declaration declaration)
        {
            declaration.Zalaczniki = new DeklaracjaZalaczniki();
            foreach (var declarationAttachment in attachmens)
            {
                if (declarationAttachment.DeclarationType == PrilaDex.FK.Api.BusinessLayer.Enums.DeclarationType.CIT_EZ)
                {
                    declaration.Zalaczniki.Zalacznik_CIT_EZ = new Zalacznik_CIT_EZ();
                    serviceFactory.Resolve<IDeclarationDataPlugin>("CIT/EZ_3_3").FillDeclarationModel(
                        declaration.Zalaczniki.Zalacznik_CIT_EZ, declarationAttachment.DeclarationId, new Guid());
                }

                if (declarationAttachment.DeclarationType == PrilaDex.FK.Api.BusinessLayer.Enums.DeclarationType.ORD_ZU)
                {
                    declaration.Zalaczniki.Zalacznik_ORDZU = new Zalacznik_ORDZU();
                    serviceFactory.Resolve<IDeclarationDataPlugin>("ORD-ZU_3_3").FillDeclarationModel(
                        declaration.Zalaczniki.Zalacznik_ORDZU, declarationAttachment.DeclarationId, new Guid());
                }
            }
        }
    }
}
