using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>An operation that a data-operation service declares for a data path, with its categories.</summary>
    public class DataOperation
    {
        /// <summary>The categories that say who runs the operation: the engine itself, or a command with its own UI.</summary>
        public const string ExecutorName_BuildInCommand = "BuildIn";
        public const string ExecutorName_CommandWithUI = "WithUI";

        /// <summary>Names of the operation parameters that carry the focused row and the selected rows of a list.</summary>
        public const string FocusedItem = "FocusedItem";
        public const string SelectedItems = "SelectedItems";

        public DataOperation()
        {
            Categories = new List<string>();
        }

        public DataOperation(string dataXPath, string name, params string[] categories)
        {
            DataXPath = dataXPath;
            OperationName = name;
            Categories = (categories ?? new string[0]).ToList();
        }

        public DataOperation(string dataXPath, string name, IEnumerable<string> categories)
            : this(dataXPath, name, (categories ?? new string[0]).ToArray())
        {
        }

        public string DataXPath { get; set; }

        public string OperationName { get; set; }

        public List<string> Categories { get; set; }

        /// <summary>Order among the services that run the same operation: higher runs first.</summary>
        public int ExecutionPriority { get; set; }

        /// <summary>The kind of link (single, multi ...) the operation opens, when it opens one.</summary>
        public LinkType? LinkType { get; set; }

        /// <summary>Save the record before the operation runs.</summary>
        public bool UpdateRecordBeforeExecution { get; set; }

        /// <summary>Takes into this operation the categories of another declaration of the same operation.</summary>
        public virtual void Merge(DataOperation other)
        {
            if (other == null)
                return;
            if (Categories == null)
                Categories = new List<string>();
            foreach (var category in other.Categories ?? new List<string>())
                if (!Categories.Contains(category))
                    Categories.Add(category);
            UpdateRecordBeforeExecution |= other.UpdateRecordBeforeExecution;
        }

        public override string ToString()
        {
            return DataXPath + ":" + OperationName;
        }
    }
}
