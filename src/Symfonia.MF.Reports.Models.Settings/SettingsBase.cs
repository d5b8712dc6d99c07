using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Symfonia.MF.Reports.Data.DbContext;

namespace Symfonia.MF.Reports.Models.Settings
{
    /// <summary>
    /// A group of terminal settings kept as panel settings (<see cref="Setting"/>, one row a property,
    /// by the property's name). Load fills the public properties from the rows found; Save writes every
    /// property back, adding rows that are missing. Values are stored as invariant-culture text.
    /// </summary>
    public abstract class SettingsBase
    {
        private PropertyInfo[] StoredProperties => GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            .ToArray();

        public void Load(ProductionDbContext context)
        {
            foreach (var property in StoredProperties)
            {
                var row = context.Settings.FirstOrDefault(s => s.Name == property.Name);
                if (row?.Value == null) continue;
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                if (converter.CanConvertFrom(typeof(string)))
                    property.SetValue(this, converter.ConvertFromString(null, CultureInfo.InvariantCulture, row.Value));
            }
        }

        public void Save(ProductionDbContext context)
        {
            foreach (var property in StoredProperties)
            {
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                var value = property.GetValue(this);
                var text = value == null ? null : converter.ConvertToString(null, CultureInfo.InvariantCulture, value);
                var row = context.Settings.FirstOrDefault(s => s.Name == property.Name);
                if (row == null)
                    context.Settings.Add(new Setting { Name = property.Name, Value = text });
                else
                    row.Value = text;
            }
        }
    }
}
