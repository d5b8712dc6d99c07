using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>Declaration patterns (form versions) and their fields.</summary>
    public interface IDeclarationPatternsRepository
    {
        /// <summary>The field of the pattern, null when the pattern has no such field.</summary>
        DeclarationPatternFieldDTO ReadDeclarationField(int declarationId, int declarationField);
        /// <summary>Id of the pattern of the declaration kind in force for the period ("yyyy-MM"), 0 when none.</summary>
        int ReadDeclarationPatternIdForPeriod(string declarationType, string period);
        /// <summary>Converts a field number between its form number and its stored number (toStored: form -> stored).</summary>
        int? ConvertDeclarationField(int declarationField, bool toStored);
    }
}
