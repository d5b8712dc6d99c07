using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// A request to open the form of a card index item: the form, the mode, the item and the named
    /// parameters and arguments (link clients ...) that go with it.
    /// </summary>
    public class OpenEditFormArgs
    {
        private readonly List<object> args = new List<object>();

        public OpenEditFormArgs(string formName, FormState formState)
        {
            FormName = formName;
            FormState = formState;
        }

        /// <summary>The parameter is the item's id when it is a whole number, else an argument of the form (a link client ...).</summary>
        public OpenEditFormArgs(string formName, FormState formState, object parameter)
            : this(formName, formState)
        {
            Parameter = parameter;
            if (parameter is int itemId)
            {
                ItemId = itemId;
            }
            else if (parameter != null)
            {
                args.Add(parameter);
            }
        }

        public string FormName { get; set; }

        public FormState FormState { get; set; }

        public int ItemId { get; set; }

        public object Parameter { get; set; }

        /// <summary>The list or view that the form was opened from.</summary>
        public object Parent { get; set; }

        public string FieldPath { get; set; }

        /// <summary>Where the form should be shown (a new form for a document just created ...).</summary>
        public PreferredViewVisibility PreferredVisibility { get; set; }

        public IDictionary<string, object> NamedParams { get; } = new Dictionary<string, object>();

        public IList<object> Args => args;

        /// <summary>A named parameter of the form (TableName, DataName ...).</summary>
        public object this[string name]
        {
            get { return NamedParams.TryGetValue(name, out var value) ? value : null; }
            set { NamedParams[name] = value; }
        }

        public void SetParam(string name, object value)
        {
            NamedParams[name] = value;
        }

        /// <summary>Sets each of the values as a named parameter; without values the parameters stay as the indexer set them.</summary>
        public void UpdateParams(IDictionary<string, object> values = null)
        {
            if (values == null)
            {
                return;
            }

            foreach (var pair in values)
            {
                NamedParams[pair.Key] = pair.Value;
            }
        }

        public void AddArg(object arg)
        {
            args.Add(arg);
        }
    }
}
