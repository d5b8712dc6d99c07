/*
 * Carries one accounting document: its type, name, content, year, four dates, identifiers keyed by
 * integer and its list of records. Only Type and Name raise PropertyChanged through
 * BasePropertyChanged, so a bound view refreshes when those two change; assigning any other
 * property sends no notification.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.CurrencyStorageModule.DTO
{
    public class DocumentDTO : ViewModel.BasePropertyChanged
    {
        public Dictionary<int, string> Identifiers { get; set; }

        private string type;
        public string Type
        {
            get => type;
            set
            {
                type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Content { get; set; }

        public short YearId { get; set; }

        public DateTime PostDate { get; set; }
        public DateTime PeriodDate { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime OperationDate { get; set; }
        public List<RecordDTO> Records { get; set; }

        public DocumentDTO() 
        {
            // Both collections start empty rather than null, so callers can add identifiers and
            // records without null checks.
            Identifiers = new Dictionary<int, string>();
            Records = new List<RecordDTO>();
        }
    }
}
