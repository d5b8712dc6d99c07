/*
 * Declares reading of document type descriptions, either all of them or filtered by a character
 * enum, and saving one description text under a character.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Orders
{
    public interface IDocumentsTypesDescriptionsRepository
    {
        IQueryable<DocumentsTypesDescriptions> GetQueryable(WorkingContext ctx);
        List<DocumentsTypesDescriptions> GetAll();
        List<DocumentsTypesDescriptions> GetByCharacter(DocumentsTypesDescriptionsEnum character);
        /// <summary>
        /// Takes the text and the character directly, so saving needs no description object.
        /// </summary>
        void SaveDocumentsTypesDescriptions(string description, DocumentsTypesDescriptionsEnum character);
    }
}
