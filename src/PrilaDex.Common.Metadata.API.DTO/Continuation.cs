using System;
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// What an operation's result asks the form to do next (its "Continuation" entry): run the operation
    /// again on the field it moved the focus to, with the command's tags and link type.
    /// </summary>
    [Serializable]
    public class Continuation
    {
        public Continuation(string operationName, string focusXPath, string commandOperationTags, LinkType? linkType)
        {
            OperationName = operationName;
            FocusXPath = focusXPath;
            CommandOperationTags = commandOperationTags;
            LinkType = linkType;
        }

        public string OperationName { get; }

        /// <summary>The field the operation runs on (the result's SetFocus).</summary>
        public string FocusXPath { get; }

        public string CommandOperationTags { get; }

        public LinkType? LinkType { get; }
    }
}
