/*
 * Lists the DocumentType entries that match one DocumentTypeEnum value, passed as the character.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IDocTypeRepository
  {
    IEnumerable<DocumentType>GetByCharacter(DocumentTypeEnum docType);
  }
}
