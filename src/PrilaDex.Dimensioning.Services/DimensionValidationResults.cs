using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// One finding of the dimension validation of a document line.
    /// </summary>
    public class DimensionValidationResult
    {
        public int DocumentItemId { get; set; }

        public bool IsError { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// The findings of the dimension validation of a document: errors (a mandatory dimension is
    /// missing) and warnings.
    /// </summary>
    public class DimensionValidationResults : List<DimensionValidationResult>
    {
        public bool HasErrors => this.Any(r => r.IsError);

        public bool HasWarnings => this.Any(r => !r.IsError);
    }
}
