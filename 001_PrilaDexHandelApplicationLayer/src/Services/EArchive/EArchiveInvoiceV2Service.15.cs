/*
 * Works out the client number sent for a contractor. The choice comes from the SendClientNumber
 * KSeF additional setting: nothing, the contractor's shortcut, its Id as text, or the value of a
 * contractor additional field that the setting's user value points to. The setting is read from
 * the KSeF additional settings repository on every call. For the additional-field option, the
 * field definitions and the contractor's stored values come from the additional fields repository,
 * so results follow whatever the repositories hold at call time. The class also holds two static
 * read-only values shared by all instances: a KSeF start date and a length limit for position
 * product names.
 */
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using Symfonia.PL.Common.eArchive.DTO.V2;
using System;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using static Symfonia.PL.Common.eArchive.DTO.PlatnoscV2;
using PrilaDex.Common.Business.DictionaryElementsSource;
using PrilaDex.Common.Business.Interfaces.Dictionaries;
using PrilaDex.Common.Business.Interfaces.Dictionaries.DTO;
using PrilaDex.Common.Business.Interfaces.Dictionaries.DTO.Queries;
using PrilaDex.Common.Client.Grid.Config;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Platform.Bootstrapper;
using PrilaDex.Common.Tools;
using PrilaDex.Dictionaries.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.Enums.EArchive;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Extensions;
using PrilaDex.Handel.ExpandableAttributes;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.KSeF;
using PrilaDex.Handel.Interfaces.DTO.Payments;
using PrilaDex.Handel.Interfaces.DTO.TradeDocument.DocumentFormatSettings;
using PrilaDex.Handel.Interfaces.DTO.TradeDocument.PositionFormatSettings;
using PrilaDex.Handel.Interfaces.INavigation;
using PrilaDex.Handel.BusinessLayer.Consts;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Mapowanie.KSeF.Validator;
using PrilaDex.Metadata.Forte.Interfaces.Definitions.DAL;
using PrilaDex.OnlineLicencing.Interfaces.Parameters.DataObjects;
using PrilaDex.OnlineLicencing.Interfaces.Services;
using Symfonia.Common.Clasifications.Client.Definitions.Services;
using Symfonia.Common.Clasifications.Interfaces.Parameters;
using Symfonia.Common.StructTree.Struct;
using Symfonia.PL.Forte.Handel.Interfaces.Consts;
using Symfonia.PL.Handel.ApplicationLayer.Interfaces;
using Symfonia.PL.Handel.Interfaces;
using Symfonia.PL.Handel.Interfaces.DAL;
using Symfonia.PL.Handel.Interfaces.DAL.Metadata;
using Symfonia.PL.Common.eArchive.API;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.V2.PlatnoscV2;
using Symfonia.PL.Common.eArchive.DTO.V2.Requests;
using PrilaDex.Handel.ApplicationLayer.Interfaces.ApplicationServices;
using PrilaDex.Handel.ApplicationLayer.DataGate.Impl.TradeDocumentsData;
using PrilaDex.Handel.Interfaces.Utilities.ObligatoryToDxSettings;
using PrilaDex.Handel.Interfaces.Utilities.SerialPortExtensions;
using PrilaDex.Navigation.Interfaces.Definitions.DB;
using PrilaDex.Navigation.Interfaces.Enums;
using PrilaDex.Platform.API.Logging;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs.Services;
using Symfonia.Common.Defs.Services.Dictionarie;
using Symfonia.Common.Dictionaries.DTO.Queries;
using Symfonia.Common.Dictionaries.DTO.Results;
using Symfonia.Common.Dictionaries.Services;
using DictionaryElement = PrilaDex.Common.Metadata.API.DTO.DictionaryElement;
using Guid = System.Guid;
using PrilaDex.Common.Business.Interfaces.Enums;
using PrilaDex.Common.Business.Validation;
using PrilaDex.Common.Platform.Scripting.Compiler;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Dimensioning.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Consts;
using PrilaDex.Handel.ApplicationLayer.DataGate.Impl.ContractorsData;
using PrilaDex.Handel.ApplicationLayer.Interfaces.ApplicationLogic;
using PrilaDex.Handel.BusinessLayer.Entities.EhrUnitItem;
using PrilaDex.Handel.Interfaces.DTO.TradeDocument;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Navigation.Interfaces.Definitions.Services;
using PrilaDex.SevenZip;
using Symfonia.Business.Cloud.Interfaces;
using Symfonia.Common.Dictionaries.DTO.Commands.Dictionaries;
using Symfonia.PL.Subjects.Dictionaries.Definitions;
using Symfonia.PL.Subjects.Dictionaries.Definitions.DTOExtensions;
using Symfonia.PL.Subjects.Interfaces.Dictionaries.DTO.AddressDictionaryElement;
using Symfonia.PL.Subjects.Interfaces.Services;
using Symfonia.Common.Subjects.EntityProviders;
using Symfonia.PL.Common.eArchive.DTO.V2.Corrections;
using Symfonia.PL.Common.eArchive.DTO.V2.TZwrotV2;
using Symfonia.PL.Vindication.ApplicationLayer.Enums;
using PrilaDex.Hedra.Services;
using static PrilaDex.Handel.Interfaces.Consts.Clasifications;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns null only when the contractor is null. Every other path returns a string, and
        /// string.Empty stands for "no number", so callers can tell a missing contractor from an
        /// empty or unresolved number.
        /// </summary>
        private string GetClientNumber(PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor contractor)
        {
            if (contractor == null)
            {
                return null;
            }

            // This lookup is not cached, so a change to the setting takes effect on the next call.
            var additionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.SendClientNumber);


            // The stored selector is cast to the client number enum, and the matching case decides
            // where the number comes from.
            switch ((KsefAdditionalSettingsClientNumberEnum)additionalSetting?.SettingSelector)
            {
                case KsefAdditionalSettingsClientNumberEnum.Empty:
                    return string.Empty;
                case KsefAdditionalSettingsClientNumberEnum.ContractorShortcut:
                    return contractor.Shortcut;
                case KsefAdditionalSettingsClientNumberEnum.ContractorId:
                    // The contractor's Id is sent as text through its ToString result.
                    return contractor.Id.ToString();
                case KsefAdditionalSettingsClientNumberEnum.ContractorAdditionalField:
                    // Loads the additional field definitions for the contractors classification.
                    // The setting's SettingUserValue holds the DimensionId of the field to use.
                    var fields = _additionalFieldsRepository.GetFields(ContractorsAdditonalFieldsClasificationGuid, true);
                    // If several definitions share that DimensionId, the first one wins. If none
                    // matches, field stays null and the method ends with an empty string.
                    var field = fields.Where(c => c.DimensionId == additionalSetting.SettingUserValue).FirstOrDefault();
                    // Holds the values stored for this contractor, keyed by dimension symbol.
                    var clientData = _additionalFieldsRepository.GetDocumentFieldsValues(ContractorsAdditonalFieldsClasificationGuid, contractor.Id);
                    if (field != null && clientData != null)
                    {
                        // Dictionary fields keep their value under the symbol plus a "_Val"
                        // suffix. For example, a field with symbol NR is read from key NR_Val,
                        // while other field kinds are read from the bare symbol NR.
                        if (field is DictionaryField f)
                        {
                            if (clientData.TryGetValue($"{field.DimensionSymbol}_Val", out var clientNumber))
                            {
                                // A key that exists but holds a null value still yields an empty
                                // string, not null.
                                return clientNumber?.ToString() ?? string.Empty;
                            }
                        }
                        else
                        {
                            if (clientData.TryGetValue(field.DimensionSymbol, out var clientNmber))
                            {
                                return clientNmber?.ToString() ?? string.Empty;
                            }
                        }
                    }
                    // Reached when the field definition or the contractor's value set is missing,
                    // or when the expected key is absent from the values.
                    return string.Empty;
                default:
                    // Selector values not covered by the cases above also give an empty string.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Static and read-only, so every instance of the service shares this one KSeF start date.
        /// </summary>
        private static readonly DateTime KsefStartDate = new DateTime(2026, 2, 1);
        /// <summary>
        /// Limit on a position's product name length, kept as a static read-only field shared by
        /// all instances rather than as a const.
        /// </summary>
        private static readonly int PositionProductNameMaxLength = 256;
    }
}
