using DevExpress.XtraEditors.Controls;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The delete button put beside a list field of the order's additional fields: its Tag names the field,
    /// and its Click handler clears that field's value.
    /// </summary>
    public class ClearButton : EditorButton
    {
        public ClearButton() : base(ButtonPredefines.Delete) { }
    }
}
