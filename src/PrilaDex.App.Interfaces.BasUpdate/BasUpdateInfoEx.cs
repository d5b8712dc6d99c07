using System;
using System.Collections.Generic;
using System.Globalization;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// A data change notification with the named field values that came with it ("typ", "super" ...).
    /// </summary>
    public class BasUpdateInfoEx
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public BasUpdateInfoEx(BasUpdateInfo info)
        {
            Info = info ?? new BasUpdateInfo();
        }

        public BasUpdateInfo Info { get; }

        public string this[string field]
        {
            get { return fields.TryGetValue(field, out var value) ? value : null; }
            set { fields[field] = value; }
        }

        public int Id => Info.Id;

        public string TableName => Info.TableName;

        public int RecordId => Info.RecordId;

        public List<Symfonia.Common.Defs.IIdentifier> ListID => Info.ListID;

        public int YearId => Info.YearId;

        public OperationType Operation => Info.Operation;

        public bool isLocalChange => Info.isLocalChange;

        /// <summary>True when field values came with the notification.</summary>
        public bool HasData() => fields.Count > 0;

        public bool HasField(string field) => fields.ContainsKey(field);

        public FieldInt FieldToInt(string field)
        {
            return new FieldInt(int.TryParse(this[field], NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : (int?)null);
        }

        public double? FieldToDouble(string field)
        {
            return double.TryParse(this[field], NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }

        public DateTime? FieldToDate(string field)
        {
            return DateTime.TryParse(this[field], CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : (DateTime?)null;
        }

        public FieldText FieldToString(string field) => new FieldText(this[field]);

        /// <summary>The text of a field; Value is null when the field did not come.</summary>
        public struct FieldText
        {
            public FieldText(string value)
            {
                Value = value;
            }

            public string Value { get; }

            public bool HasValue => Value != null;
        }

        /// <summary>The number in a field; Valid is false when the field did not come or is no number.</summary>
        public struct FieldInt
        {
            private readonly int? value;

            public FieldInt(int? value)
            {
                this.value = value;
            }

            public bool Valid => value.HasValue;

            public int Value => value.Value;

            public static implicit operator int?(FieldInt field) => field.value;
        }
    }
}
