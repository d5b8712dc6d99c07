using System.Windows.Media;
using PrilaDex.Administration;

namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// One option of a wizard's choice page, shown as a coloured radio button: its header, its
    /// description, the operation it stands for and whether it is chosen. The properties are virtual
    /// so that a POCO view model made of it reports their changes.
    /// </summary>
    public class RadioButtonDefinition
    {
        public virtual string Header { get; set; }

        public virtual string Description { get; set; }

        public virtual Brush Background { get; set; }

        public virtual bool IsChecked { get; set; }

        public virtual OperationType Operation { get; set; }
    }
}
