/*
 * Adjusts the contractor form's UI metadata, deciding which fields are visible or read-only. When
 * no metadata is supplied, GetUIMetadata returns a result built from the arguments alone.
 * Otherwise the factory builds a typed Contractor DTO from the arguments, the show/hide rules run
 * for the field that changed, and the factory turns the DTO back into the result. With no changed
 * field name every rule runs, including the IdFk/PositionFk placement, which depends on the
 * running module code and the Fk integration settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services
{
    public class ContractorUIMetadataService : IUIMetadataService
    {
        private readonly IDataToValuesService dataToValuesService;

        private readonly IContractorTradeDataRepository contractorTradeDataRepository;
        private readonly IDictionaryElementsRepository dictionaryElementsRepository;
        private readonly IApplicationInfo applicationInfo;
        private readonly IFkIntegrationSettingsRepository fkIntegrationSettingsRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        protected const string MainSectionName = "MainSection";

        public ContractorUIMetadataService(
            IDataToValuesService dataToValuesService,
            IContractorTradeDataRepository contractorTradeDataRepository,
            IDictionaryElementsRepository dictionaryElementsRepository,
            IApplicationInfo applicationInfo,
            IFkIntegrationSettingsRepository fkIntegrationSettingsRepository,
            IMetadataDTOFactory metadataDTOFactory)
        {
            this.dataToValuesService = dataToValuesService;
            this.contractorTradeDataRepository = contractorTradeDataRepository;
            this.dictionaryElementsRepository = dictionaryElementsRepository;
            this.applicationInfo = applicationInfo;
            this.fkIntegrationSettingsRepository = fkIntegrationSettingsRepository;
            this.metadataDTOFactory = metadataDTOFactory;
        }


        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            // A null UIMetadata means there is nothing to modify, so a plain result wrapping the
            // args is returned.
            return args.UIMetadata == null
                ? GetNewUIMetadata(args)
                : ModifyUIMetadata(args);
        }

        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            return new UIOperationResult(args);
        }

        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            var dto = metadataDTOFactory.Create<Interfaces.Metadata.DTO.Contractor>(args, addNewProperties: true);
            // An empty ChangedFieldName means a full refresh, and every guarded rule runs.
            // Otherwise only the rule whose element name equals the changed field runs.
            if (string.IsNullOrEmpty(args.ChangedFieldName) || string.Equals(args.ChangedFieldName, dto.Subject.ElementName))
            {
                ShowHideDependingOnContractorSubject(dto);
            }

            if (string.IsNullOrEmpty(args.ChangedFieldName) || string.Equals(args.ChangedFieldName, dto.WLCheckStatus.ElementName))
            {
                ShowHideWLCheckStatusSection(dto);
            }

            if (string.IsNullOrEmpty(args.ChangedFieldName) || string.Equals(args.ChangedFieldName, dto.MainAddress.Country.ElementName))
            {
                // When event parameters are present, the VIES/VAT rule runs only if the event's
                // field path identifies the main address country field.
                var eventParams = args.GetParam<ExecuteEventOperationParams?>("EventParams");
                if (eventParams is null || dto.MainAddress.Country.IsField(eventParams.FieldPath))
                    ShowHideViesAndVat(dto);
            }
            // The Fk id/position placement is recomputed only on a full refresh, never for a
            // single field change.
            if (string.IsNullOrEmpty(args.ChangedFieldName))
            {
                ManageFkIdPosition(dto);

            }

            return metadataDTOFactory.GetResult(dto, args);
        }
        protected void ShowHideDependingOnContractorSubject(Interfaces.Metadata.DTO.Contractor dto)
        {
            if (!string.IsNullOrEmpty(dto.Subject.Value))
            {
                // A subject containing "fizyczna" shows the contractor's own names and hides the
                // contact person's; any other non-empty subject does the reverse. An empty subject
                // leaves all four visibilities unchanged.
                bool isPhysical = dto.Subject.Value.Contains("fizyczna");
                dto.FirstName.IsVisible = isPhysical;
                dto.SurName.IsVisible = isPhysical;
                dto.ContactPerson.FirstName.IsVisible = !isPhysical;
                dto.ContactPerson.SurName.IsVisible = !isPhysical;
            }
        }
        protected void ManageFkIdPosition(Interfaces.Metadata.DTO.Contractor dto)
        {
            // The module code selects the layout. FKF shows only the position, HMF depends on the
            // integration settings, and any other module hides both fields.
            if (this.applicationInfo.ModuleCode == "FKF")
            {
                dto.IdFk.IsVisible = false;
                dto.PositionFk.IsVisible = true;
                // The position stays editable only while it is zero or negative: for example,
                // Value 0 gives IsReadOnly false, and Value 5 gives true.
                dto.PositionFk.IsReadOnly = !(dto.PositionFk.Value <= 0);
            }
            else if (this.applicationInfo.ModuleCode == "HMF")
            {
                // With Personal integration the position is shown read-only and the id is hidden.
                // Any other type shows the id, read-only when automatic synchronization is on.
                if (this.fkIntegrationSettingsRepository.GetIntegrationType() == FkIntegrationType.Personal)
                {
                    dto.PositionFk.IsVisible = true;
                    dto.PositionFk.IsReadOnly = true;
                    dto.IdFk.IsVisible = false;
                }
                else
                {
                    dto.PositionFk.IsVisible = false;
                    dto.IdFk.IsVisible = true;
                    dto.IdFk.IsReadOnly = this.fkIntegrationSettingsRepository.IsAutoSynchronization();
                }
            }
            else
            {
                dto.IdFk.IsVisible = false;
                dto.PositionFk.IsVisible = false;
            }
        }

        protected void ShowHideWLCheckStatusSection(Interfaces.Metadata.DTO.Contractor dto)
        {
            // Both WL fields are shown only when a check status value exists.
            var isVisible = !string.IsNullOrEmpty(dto.WLCheckStatus.Value);
            dto.WLCheckStatus.IsVisible = isVisible;
            dto.WLValidAt.IsVisible = isVisible;
        }

        /// <summary>
        /// On a full refresh this runs after ShowHideWLCheckStatusSection, so its WL visibility
        /// settings overwrite that rule's. With no country, all four fields stay visible.
        /// </summary>
        protected void ShowHideViesAndVat(Interfaces.Metadata.DTO.Contractor dto)
        {
            bool isViesVisible = true; bool isPayerVisible = true;

            var country = dto.MainAddress.Country.Value;
            if (!string.IsNullOrEmpty(country))
            {
                // VIES is visible when the "Kraje" dictionary entry whose Shortcut equals the
                // country has the "kraj.czyUE" attribute set to true. A missing dictionary, entry,
                // attribute or value falls through the null-conditional chain to false.
                isViesVisible = (bool?)this.dictionaryElementsRepository.GetElements("Kraje", true)?.FirstOrDefault(x => x.Shortcut.Equals(country))?
                    .ExtendedAttributes?.FirstOrDefault(x => x.Name == "kraj.czyUE")?.Value ?? false;
                // The VAT payer and WL fields are shown only for the country code "PL".
                isPayerVisible = country == "PL";
            }

            dto.Vies.IsVisible = isViesVisible;
            dto.VatPayerActive.IsVisible = isPayerVisible;
            dto.WLValidAt.IsVisible = isPayerVisible;
            dto.WLCheckStatus.IsVisible = isPayerVisible;
            
        }

        /// <summary>
        /// The single data path served: "Contractor" joined with the root through JoinWithRoot.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                    {
                        new[] { "Contractor"}
                            .JoinWithRoot()
                    };
            }
        }
    }
}
