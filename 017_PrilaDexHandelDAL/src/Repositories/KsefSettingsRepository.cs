/*
 * Resolves the KsefAutoSendEnum value for a department and a document type, given either as an id
 * or as a code. Settings are tried from most specific to most general: the document type's row,
 * then the department's row, then a global value read with raw SQL. When none of them gives a
 * value, the result is Off. Each lookup opens and disposes its own context, so one resolution may
 * open up to three contexts.
 */
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Dal.Repositories;

public class KsefSettingsRepository : IKsefSettingsRepository {
    private readonly ITradeDbContextFactory tradeDbContextFactory;

    public KsefSettingsRepository(ITradeDbContextFactory tradeDbContextFactory)
    {
        this.tradeDbContextFactory = tradeDbContextFactory;
    }

    public KsefAutoSendEnum ReadAutoSend(int departmentId, string documentTypeShortcut)
    {
        // Passing 0 as the id makes the body look up the document type by its code.
        return ReadAutoSendBody(departmentId, 0, documentTypeShortcut);
    }

    public KsefAutoSendEnum ReadAutoSend(int departmentId, int documentTypeId)
    {
        return ReadAutoSendBody(departmentId, documentTypeId, "");
    }

    /// <summary>
    /// An id greater than zero takes priority over the code. Example: if the document type has no
    /// row and the department has one, the department's value is returned and the global query
    /// never runs.
    /// </summary>
    private KsefAutoSendEnum ReadAutoSendBody(int departmentId, int documentTypeId = 0, string documentTypeShortcut = "") {
        KsefAutoSendEnum? autoSend = documentTypeId > 0
            ? ReadAutoSendFromDocumentType(documentTypeId)
            : ReadAutoSendFromDocumentType(documentTypeShortcut);
        if (autoSend.HasValue)
            return autoSend.Value;

        autoSend = ReadAutoSendFromDepartment(departmentId);
        if (autoSend.HasValue)
            return autoSend.Value;
        
        autoSend = ReadAutoSendFromGlobal();
        if (autoSend.HasValue)
            return autoSend.Value;
        return KsefAutoSendEnum.Off;
    }

    private KsefAutoSendEnum? ReadAutoSendFromDepartment(int departmentId) {
        using var db = tradeDbContextFactory.Create();
        var departmentKsefSetting =
            db.DepartmentKsefSettings.FirstOrDefault(d => d.DepartmentId == departmentId);
        return departmentKsefSetting?.AutoSend;
    }

    private KsefAutoSendEnum? ReadAutoSendFromDocumentType(int documentTypeId) {
        using var db = tradeDbContextFactory.Create();
        var documentTypeKsefSetting =
            db.DocumentTypeKsefSettings.FirstOrDefault(d => d.DocumentTypeId == documentTypeId);
        return documentTypeKsefSetting?.AutoSend;
    }
    
    private KsefAutoSendEnum? ReadAutoSendFromDocumentType(string documentTypeShortcut) {
        using var db = tradeDbContextFactory.Create();
        // An unknown code yields null here, so resolution moves on to the department.
        var docType= db.DocumentTypes.FirstOrDefault(x => x.Code == documentTypeShortcut);
        if (docType is null)
            return null;
        var documentTypeKsefSetting =
            db.DocumentTypeKsefSettings.FirstOrDefault(d => d.DocumentTypeId == docType.Id);
        return documentTypeKsefSetting?.AutoSend;
    }

    private KsefAutoSendEnum? ReadAutoSendFromGlobal() {
        using var db = tradeDbContextFactory.Create();
        // Reads the single matching cell as an int; with no matching row, FirstOrDefault gives 0.
        var autoSendFromGlobal = db.Database.SqlQuery<int>(
            $@"SELECT CAST(zz.[cena] as int) as [cena]
                            FROM [hm].[zz] zz
                            WHERE zz.[typ] = 32 AND zz.[baza1] = 20 AND zz.[baza2] = 6 AND zz.[id2] = 2470")
            .FirstOrDefault();
        // Zero or negative values, the no-row case included, count as unset, so the caller falls
        // back to Off.
        return autoSendFromGlobal > 0 ? (KsefAutoSendEnum)autoSendFromGlobal : null;
    }
}
