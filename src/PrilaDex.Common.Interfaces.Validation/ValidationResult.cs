using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.Validation
{
    /// <summary>
    /// The errors and warnings that a validation found.
    /// </summary>
    public class ValidationResult
    {
        public List<string> Errors { get; } = new List<string>();

        public List<string> Warnings { get; } = new List<string>();

        public bool HasErrors => Errors.Count > 0;

        public bool HasWarnings => Warnings.Count > 0;
    }
}
