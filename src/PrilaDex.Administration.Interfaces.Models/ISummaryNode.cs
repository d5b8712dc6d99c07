using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>One line of the add-company summary: a caption, its value and the lines under it.</summary>
    public interface ISummaryNode
    {
        string Caption { get; }

        string Value { get; }

        IList<ISummaryNode> Children { get; }
    }

    /// <summary>A part of the add-company data that gives its own summary lines.</summary>
    public interface ISummaryModel
    {
        ISummaryNode Summary { get; }
    }
}
