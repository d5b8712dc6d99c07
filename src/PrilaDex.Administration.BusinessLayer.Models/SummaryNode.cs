using System.Collections.Generic;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>One line of the add-company summary.</summary>
    public class SummaryNode : ISummaryNode
    {
        public SummaryNode(string caption, string value = null)
        {
            Caption = caption;
            Value = value;
        }

        public string Caption { get; }

        public string Value { get; }

        public IList<ISummaryNode> Children { get; } = new List<ISummaryNode>();

        /// <summary>Adds a line under this one when it has a value.</summary>
        public SummaryNode Add(string caption, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Children.Add(new SummaryNode(caption, value));
            }

            return this;
        }
    }
}
