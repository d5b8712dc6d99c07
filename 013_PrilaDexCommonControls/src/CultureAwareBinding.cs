using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Binding that uses the correct culture for conversion.
    /// </summary>
    public class CultureAwareBinding : Binding
    {
        public CultureAwareBinding() : base()
        {
            // The converter culture is fixed to the current culture when the binding is created,
            // so numbers and dates use user formatting rather than the default en-US.
            ConverterCulture = CultureInfo.CurrentCulture;
        }
        public CultureAwareBinding(string path) : base(path)
        {
            ConverterCulture = CultureInfo.CurrentCulture;
        }
    }
}
