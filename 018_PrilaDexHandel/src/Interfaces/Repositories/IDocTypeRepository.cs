using System.Collections.Generic;
using PrilaDex.HandelBusinessLayer.Entities;
using PrilaDex.HandelBusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  /// <summary>
  /// Lists the stored document types that share one DocumentTypeEnum character.
  /// </summary>
  public interface IDocTypeRepository
  {
    /// <summary>
    /// May return several types for a single enum value.
    /// </summary>
    IEnumerable<DocumentType>GetByCharacter(DocumentTypeEnum docType);
  }
}
