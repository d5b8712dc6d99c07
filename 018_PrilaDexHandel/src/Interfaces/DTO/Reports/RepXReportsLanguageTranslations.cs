/*
 * Maps one original report string to its translation for a given localization, as a server-mode
 * record.
 */
using PrilaDex.Common.Interfaces.Serializable;
using PrilaDex.Common.Metadata.API.Interfaces;

namespace PrilaDex.Handel.Interfaces.DTO.Reports
{
    public class RepXReportsLanguageTranslations : IServerModeRecord
    {
        public int Id { get; set; }

        public string OriginalValue { get; set; }
        
        public string Localization { get; set; }

        public string TranslatedValue { get; set; }
    }
}
