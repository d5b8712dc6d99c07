using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;

namespace PrilaDex.Common.Metadata.API.Client.Controls
{
    /// <summary>
    /// The metadata form renderer's form, below its window. Its fields are the simple fields of the form's data metadata
    /// (picked, named and ordered by the UI metadata's items where the form has a UI metadata document) and its lists
    /// those of the data metadata, with the simple fields of their items as columns; each field reads and writes its
    /// element of the form's data. A change of a field runs the form's ValueChanged, a confirming button (OK, Yes, Save,
    /// Continue) its Validation and then its Update, where the form's data operations service serves them (answers that it
    /// can, with no message); the data
    /// they give back becomes the form's, and an error they raise keeps the form open. The form ends with the button
    /// pressed and its data.
    /// </summary>
    public class MetadataForm : INotifyPropertyChanged
    {
        private static readonly MessageResult[] Confirming = { MessageResult.OK, MessageResult.Yes, MessageResult.Save, MessageResult.Continue };
        private readonly IDataOperationsService dataOperationsService;
        private readonly XElement dataMetadata;

        public MetadataForm(PopupServiceArgs args, string title)
        {
            dataMetadata = args.DataMetadata.GetXDocument()?.Root;
            var name = (string)dataMetadata?.Element("Name") ?? (string)dataMetadata?.Attribute("DataType");
            Data = args.InitialData.GetXDocument() ?? new XDocument(new XElement(name ?? "Data"));
            Title = title;
            dataOperationsService = args.DataOperationsService;
            IsReadOnly = args.ValuesDict != null && args.ValuesDict.TryGetValue("IsReadOnly", out var readOnly) && readOnly is true;
            Buttons = Enum.GetValues(typeof(PossibleResults)).Cast<PossibleResults>()
                .Where(b => b != 0 && ((int)b & ((int)b - 1)) == 0 && args.PossibleButtons.HasFlag(b))
                .Select(b => b == PossibleResults.Close ? MessageResult.Cancel : (MessageResult)b).Distinct().ToList();
            Fields = SimpleFields(dataMetadata, DataXPath, args.UiMetadata.GetXDocument()?.Root).ToList();
            Lists = (dataMetadata?.Element("InnerElements")?.Elements("RelationDataMetadata") ?? Enumerable.Empty<XElement>())
                .Where(r => (string)r.Attribute("MinOccurs") != (string)r.Attribute("MaxOccurs"))
                .Select(r => new MetadataFormList(this, DataXPath + "/" + (string)r.Element("Name"), (string)r.Element("TargetType"), Caption(r))).ToList();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; }

        /// <summary>The form's data (the element of its data name).</summary>
        public XDocument Data { get; private set; }

        public string DataXPath => "/" + Data.Root.Name.LocalName;

        public bool IsReadOnly { get; }

        public IList<MetadataFormField> Fields { get; }

        public IList<MetadataFormList> Lists { get; }

        /// <summary>One button for each possible result of the form (Close closes as Cancel).</summary>
        public IList<MessageResult> Buttons { get; }

        /// <summary>The messages the form's service raised on the last change or confirmation.</summary>
        public string Messages { get; private set; }

        /// <summary>The button the form ended with and its data; null while it is open.</summary>
        public PopupServiceResult Result { get; private set; }

        /// <summary>Presses a button: true when the form has ended (a confirming button ends it only when its checks pass).</summary>
        public bool Press(MessageResult button)
        {
            if (Confirming.Contains(button) && !IsReadOnly
                && (!Run(Operations.Validation, DataXPath, null) || !Run(Operations.Update, DataXPath, null)))
                return false;
            Result = new PopupServiceResult { OperationResult = button, ResultData = Data.ToString() };
            return true;
        }

        /// <summary>The form closed without a button: as Cancel, its data unchanged.</summary>
        public PopupServiceResult Close()
        {
            return Result ?? (Result = new PopupServiceResult { OperationResult = MessageResult.Cancel, ResultData = Data.ToString() });
        }

        internal void Changed(MetadataFormField field, object oldValue, object newValue)
        {
            var eventParams = new ExecuteEventOperationParams { FieldName = field.Name, FieldPath = field.Path, OldValue = oldValue, NewValue = newValue };
            var path = Lists.FirstOrDefault(l => field.Path.StartsWith(l.Path + "/"))?.Path ?? DataXPath;
            Run(Operations.ValueChanged, path, eventParams);
        }

        /// <summary>Runs the operation of the form's service where it serves it; false when it raised an error.</summary>
        private bool Run(string operationName, string path, ExecuteEventOperationParams eventParams)
        {
            var args = new ExecuteOperationArgs(path, operationName, new XDocument(Data));
            args.AddParam("IsEdited", true);
            if (eventParams != null)
                args.AddParam("EventParams", eventParams);
            var can = dataOperationsService?.CanExecuteOperation(args);
            if (can == null || !can.CanExecute || can.Messages.Any())
                return true;
            var result = dataOperationsService.ExecuteOperation(args);
            Data = result?.ResultData.GetXDocument() ?? Data;
            Messages = string.Join(Environment.NewLine, (result?.Messages ?? new List<DataFieldMessage>()).Select(m => m.Message));
            foreach (var list in Lists)
                list.Refresh();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            foreach (var field in Fields.Concat(Lists.SelectMany(l => l.Rows.SelectMany(r => r))))
                field.Refresh();
            return result == null || !result.HasErrors;
        }

        internal IEnumerable<MetadataFormField> SimpleFields(XElement definition, string path, XElement uiMetadata)
        {
            // A form with no metadata documents shows the simple elements of its data.
            if (definition == null && uiMetadata == null && path == DataXPath)
                return Data.Root.Elements().Where(e => !e.HasElements).Select(e => new MetadataFormField(this, path + "/" + e.Name.LocalName, e.Name.LocalName, typeof(string), IsReadOnly));
            var simple = (definition?.Element("InnerElements")?.Elements("SimpleDataMetadata") ?? Enumerable.Empty<XElement>())
                .ToDictionary(f => (string)f.Element("Name"));
            if (uiMetadata == null)
                return simple.Values.Select(f => new MetadataFormField(this, path + "/" + (string)f.Element("Name"), Caption(f), Type(f), IsReadOnly));
            return uiMetadata.Descendants("SimpleItem").Select(item => (item, name: (string)item.Attribute("DataXPath")))
                .Select(i => new MetadataFormField(this, path + "/" + i.name, (string)i.item.Attribute("VisibleName") ?? i.name,
                    simple.TryGetValue(i.name, out var f) ? Type(f) : typeof(string), IsReadOnly || (bool?)i.item.Attribute("IsReadOnly") == true));
        }

        internal XElement Definition(string typeName)
        {
            return dataMetadata?.Element("InnerTypes")?.Elements("ComplexDataMetadata").FirstOrDefault(t => (string)t.Attribute("DataType") == typeName);
        }

        private static string Caption(XElement definition) => (string)definition.Element("VisibleName") ?? (string)definition.Element("Name");

        private static Type Type(XElement definition) => System.Type.GetType((string)definition.Attribute("DataType") ?? "System.String") ?? typeof(string);
    }

    /// <summary>One field of a metadata form: its element of the form's data, shown as text (a check box for a flag).</summary>
    public class MetadataFormField : INotifyPropertyChanged
    {
        private readonly MetadataForm form;

        public MetadataFormField(MetadataForm form, string path, string caption, Type dataType, bool isReadOnly)
        {
            this.form = form;
            Path = path;
            Caption = caption;
            DataType = dataType;
            IsReadOnly = isReadOnly;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Path { get; }

        public string Name => Path.Name();

        public string Caption { get; }

        public Type DataType { get; }

        public bool IsReadOnly { get; }

        public bool IsFlag => DataType == typeof(bool);

        /// <summary>The field's text in the form's data; a text that is no value of the field's type changes nothing.</summary>
        public string Value
        {
            get { return form.Data.GetElement(Path)?.Value ?? string.Empty; }
            set
            {
                var old = Value;
                if (IsReadOnly || old == (value ?? string.Empty))
                    return;
                object oldValue, newValue;
                try
                {
                    oldValue = XmlConverter.ToType(old, DataType);
                    newValue = XmlConverter.ToType(value, DataType);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    Refresh();
                    return;
                }
                form.Data.CreateNodeFromXPath(Path).Value = XmlConverter.Format(newValue) ?? string.Empty;
                form.Changed(this, oldValue, newValue);
            }
        }

        public bool Flag
        {
            get { return Value == "true" || Value == "1"; }
            set { Value = value ? "true" : "false"; }
        }

        internal void Refresh()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
    }

    /// <summary>A list of a metadata form: its items' simple fields, a row an item.</summary>
    public class MetadataFormList
    {
        private readonly MetadataForm form;
        private readonly string itemName;

        public MetadataFormList(MetadataForm form, string path, string itemName, string caption)
        {
            this.form = form;
            this.itemName = itemName;
            Path = path;
            Caption = caption;
            Refresh();
        }

        public string Path { get; }

        public string Caption { get; }

        public IList<string> Columns => Rows.FirstOrDefault()?.Select(f => f.Caption).ToList() ?? new List<string>();

        public ObservableCollection<IList<MetadataFormField>> Rows { get; } = new ObservableCollection<IList<MetadataFormField>>();

        internal void Refresh()
        {
            var count = form.Data.GetElement(Path)?.Elements(itemName).Count() ?? 0;
            while (Rows.Count > count)
                Rows.RemoveAt(Rows.Count - 1);
            for (var i = Rows.Count; i < count; i++)
                Rows.Add(form.SimpleFields(form.Definition(itemName), $"{Path}/{itemName}[{i + 1}]", null).ToList());
        }
    }
}
