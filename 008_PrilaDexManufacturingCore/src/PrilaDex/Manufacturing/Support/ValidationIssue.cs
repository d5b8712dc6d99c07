/*
 * Holds one problem found during import or validation: a text description and a severity. The
 * severity defaults to CriticalIssue when only a description is given. The description is settable
 * so the importer can prefix the line number.
 */
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Support
{
    public class ValidationIssue
    {
        private string _description;
        private IssueSeverity _severity;

        public ValidationIssue(string IssueDescription) : this (IssueDescription,IssueSeverity.CriticalIssue)
        {
        }

        public ValidationIssue(string IssueDescription, IssueSeverity Severity)
        {
            _description = IssueDescription;
            _severity = Severity;
        }

        public string Description 
        { 
            get 
            {
                return _description;
            }
            set 
            {
                _description = value;
            }
        }



    }
}
