using System.Collections.Generic;
using System;
using PrilaDex.Handel.BusinessLayer.Entities;
using static PrilaDex.Handel.BusinessLayer.Entities.AccountingSchemeOwner;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  /// <summary>
  /// Returns lookup lists used to fill choice fields on documents.
  /// </summary>
  public interface IFieldLookupRepository
  {
    /// <summary>
    /// Zwraca słownik po guiden elementu podlegającego pod słownik
    /// </summary>
    /// <param name="elementKindGuid">Guid elementu</param>
    /// <returns>Słownik</returns>
    IEnumerable<FieldLookup> GetLookupDataFromDictionaryByGuid(Guid elementKindGuid);
    /// <summary>
    /// Zwraca słownik dla dokumentu typu zamówienie
    /// </summary>
    /// <param name="orderSubType">Podtyp zamówienia</param>
    /// <returns>Słownik dla dokumentu typu zamówienie</returns>
    IEnumerable<FieldLookup> GetOrderKindLookup(int orderSubType);
    /// <summary>
    /// Zwraca słownik dla dokumentu typu transakcja
    /// </summary>
    /// <param name="salesDocSubType">Podtyp transakcji</param>
    /// <returns>Słownik dla dokumentu typu transakcja</returns>
    IEnumerable<FieldLookup> GetSalesDocKindLookup(int salesDocSubType);
    /// <summary>
    /// Zwraca słownik dla dokumentu typu zapasy 
    /// </summary>
    /// <param name="inventoryDocumentSubType">Podtyp zapasy</param>
    /// <returns>Słownik dla dokumentu typu zapasy</returns>
    IEnumerable<FieldLookup> GetInventoryDocumentKindLookup(int inventoryDocumentSubType);
    /// <summary>
    /// Zwraca słownik dla słownika tagów
    /// </summary>
    /// <param name="tagOwnerName">Właściciel tagów</param>
    /// <param name="preselectedTagShortcut">(Opcjonalne) Skrót kategorii</param>
    /// <returns>Słownik dla słownika tagów</returns>
    IEnumerable<FieldLookup> GetTagLookupByTagOwner(string tagOwnerName, string preselectedTagShortcut = null);
    /// <summary>
    /// Zwraca słownik dla klasyfikacji schematów księgowych
    /// </summary>
    /// <param name="ownerName">Właściciel schematu</param>
    /// <param name="preselectedSchemeShortcut">(Opcjonalne) Skrót schematu</param>
    /// <param name="preselectedSchemeId">(Opconalne) Id schematu</param>
    /// <returns>Słownik dla klasyfikacji schematów księgowych</returns>
    IEnumerable<IAccountingScheme> GetAccountingSchemeLookup(AccountingSchemeOwnerName ownerName,string preselectedSchemeShortcut=null, int? preselectedSchemeId = null);
  }
}
