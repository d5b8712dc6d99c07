using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDeclarationsRepository
    {
        DeclarationDTO ReadDeclaration(int declarationId);
        /// <summary>Id of the last confirmed declaration of the kind for the period date, 0 when there is none.</summary>
        int GetLastConfirmedDeclarationId(string declarationType, DateTime periodDate);
        /// <summary>The declarations attached to the declaration (CIT/EZ, ORD-ZU).</summary>
        IList<DeclarationAttachmentDTO> ReadDeclarationAttachments(int declarationId);
    }
}
