using System.Text;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Names of the grids' columns: a described field ("alias.Field", "[Field Name]") becomes a
    /// plain property name the grid can bind to ("alias_Field", "Field_Name"); the grid keeps the
    /// original name beside it (BaseGridControl.DataBaseColumns).
    /// </summary>
    public static class Utils
    {
        public static string NormalizePropertyName(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
                return fieldName;

            var name = new StringBuilder(fieldName.Length);
            foreach (char c in fieldName)
            {
                if (c == '[' || c == ']')
                    continue;
                name.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            }
            if (name.Length > 0 && char.IsDigit(name[0]))
                name.Insert(0, '_');
            return name.ToString();
        }
    }
}
