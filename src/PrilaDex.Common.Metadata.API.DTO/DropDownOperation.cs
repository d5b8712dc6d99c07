/*
 * Declares an operation for a field's drop-down list that carries its caption and the delegate
 * that runs it; no data path is given, so the base DataXPath stays null.
 */
using System;
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>An operation offered in a drop-down list of a field, run by the delegate it carries.</summary>
    public class DropDownOperation : DataOperation
    {
        public DropDownOperation(string name, string caption, Func<ExecuteOperationArgs, OperationResult> execute, params string[] categories)
            : base(null, name, categories)
        {
            Caption = caption;
            Execute = execute;
        }

        public DropDownOperation(string name, string caption, LinkType linkType, Func<ExecuteOperationArgs, OperationResult> execute, params string[] categories)
            : this(name, caption, execute, categories)
        {
            // Only this constructor fills the nullable LinkType; the other leaves it null.
            LinkType = linkType;
        }

        public string Caption { get; set; }

        public Func<ExecuteOperationArgs, OperationResult> Execute { get; }
    }
}
