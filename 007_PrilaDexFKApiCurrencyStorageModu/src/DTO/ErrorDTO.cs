/*
 * Collects error and warning messages under a title. Clear resets the title to an empty string and
 * empties both lists in place, so the instance and its list references can be reused.
 */
using System.Collections.Generic;

namespace PrilaDex.FK.Api.CurrencyStorageModule.DTO
{
    public class ErrorDTO
    {
        public string Title { get; set; }

        public List<string> Errors { get; set; }
        public List<string> Warnings { get; set; }

        public ErrorDTO() 
        {
            Errors = new List<string>();
            Warnings = new List<string>();
        }

        public void Clear()
        {
            Title = string.Empty;
            Errors.Clear();
            Warnings.Clear();
        }
    }
}
