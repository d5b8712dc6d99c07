/*
 * Holds the field messages of a form-data validation; the result counts as failed as soon as one
 * message has an error severity.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>The messages of a validation of form data.</summary>
    public class DataValidationResult
    {
        public DataValidationResult()
        {
            Messages = new List<DataFieldMessage>();
        }

        public List<DataFieldMessage> Messages { get; set; }

        public bool IsError
        {
            // Error, ValidationError, Exception and Critical count as errors; warnings and
            // questions do not.
            get { return Messages.Any(m => OperationResult.IsErrorSeverity(m.Severity)); }
        }
    }
}
