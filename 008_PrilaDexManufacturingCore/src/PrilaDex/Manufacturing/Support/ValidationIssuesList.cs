/*
 * Collects validation issues in a list and joins them into one text. IsAllValid is true only for
 * an empty list. GetBrokenRulesText puts each description between start and end text, so issues
 * "a" and "b" give " - a", newline, " - b", newline. An empty list gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrilaDex.Manufacturing.Support
{
    public class ValidationIssuesList : List<ValidationIssue>
    {

        public bool IsAllValid 
        {
            get
            {
                return this.Count == 0;
            }
        }

        public string GetBrokenRulesText()
        {
            return GetBrokenRulesText(" - ", Environment.NewLine);
        }

        public string GetBrokenRulesText(string RuleStartText, string RuleEndText)
        {
            StringBuilder sb = new StringBuilder();
            ValidationIssue vi = null;

            foreach (ValidationIssue item in this)
            {
                vi = item as ValidationIssue;

                sb.Append(RuleStartText);
                sb.Append(vi.Description);

                sb.Append(RuleEndText);
            }

            return sb.ToString();
        }

    }

}
