/*
 * Defines the data plugin contract: one call fills a declaration model from data, another
 * validates data for a declaration.
 */
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.FK.Api.Interfaces.Services;
using System;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface IDeclarationDataPlugin
    {
        /// <summary>
        /// The model is passed in and filled, not returned.
        /// </summary>
        void FillDeclarationModel(IDeclarationModel declarationModel, int declarationId, Guid dataGuid);
        ValidationResult ValidateData(int declarationId, int declarationType, int declarationTypeNumber);
    }
}
