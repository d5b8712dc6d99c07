/*
 * Fills a declaration model of type T from the field values stored for one declaration.
 * FillModelBase checks the model, reads the declaration's field values and the special field
 * definitions for the given type and version, then passes the same model, definitions and values
 * to FillDeclarationHeader and then FillDeclarationDetails. Subclasses supply those two steps and
 * can use the protected repositories and the fill-out service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Messages;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Generic
{
    /// <summary>
    /// T must be a reference type implementing IDeclarationModel, so a null model can be caught
    /// before any repository call.
    /// </summary>
    public abstract class DeclarationDataPluginBase<T> where T : class, IDeclarationModel
    {
        protected readonly IDeclarationDataRepository declarationDetailsRepository;
        protected readonly IDeclarationsRepository declarationsRepository;
        /// <summary>
        /// Not called by this base class; it is held so subclass fill steps can use it.
        /// </summary>
        protected readonly IDeclarationsFillOutService detailedItemsFillOutService;
        protected readonly ISpecialFieldsRepository specialFieldsRepository;
        
        public DeclarationDataPluginBase(IDeclarationDataRepository declarationDetailsRepository, IDeclarationsRepository declarationsRepository, IDeclarationsFillOutService detailedItemsFillOutService, ISpecialFieldsRepository specialFieldsRepository)
        {
            this.declarationDetailsRepository = declarationDetailsRepository;
            this.declarationsRepository = declarationsRepository;
            this.detailedItemsFillOutService = detailedItemsFillOutService;
            this.specialFieldsRepository = specialFieldsRepository;
        }
        
        /// <summary>
        /// A null model fails with PluginForEDeclarationException before anything is read; the
        /// model is filled in place and nothing is returned.
        /// </summary>
        protected void FillModelBase(T declarationModel, int declarationId, string declarationType, string declarationVersion)
        {
            if (declarationModel == null)
                throw new PluginForEDeclarationException("Brak modelu deklaracji", new ArgumentNullException("declarationModel"));
            
            // ToList reads the values once, so the header and details steps get the same snapshot.
            var fields = declarationDetailsRepository.ReadDeclarationFieldsValues(declarationId).ToList();
            
            if (fields == null)
                throw new PluginForEDeclarationException("Nie można pobrać danych dla podanej deklaracji");
            
            var specialFieldsDefinitionList = specialFieldsRepository.ReadAllSpecialFields(declarationType, declarationVersion);
            // The header is filled before the details, both from the same definitions and values.
            FillDeclarationHeader(declarationModel, specialFieldsDefinitionList, fields);
            FillDeclarationDetails(declarationModel, specialFieldsDefinitionList, fields);
        }

        protected abstract void FillDeclarationDetails(T declaration, IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList,
            IReadOnlyCollection<DeclarationFieldValueDTO> fields);

        protected abstract void FillDeclarationHeader(T declaration, IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList,
            IReadOnlyCollection<DeclarationFieldValueDTO> fields);
    }
}
