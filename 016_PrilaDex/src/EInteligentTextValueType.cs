/*
 * Kinds of field a form value (IInteligentTextValue.Type) is shown as.
 */
namespace PrilaDex
{
    public enum EInteligentTextValueType
    {
        label,
        edit,
        autoSave,
        radioChoose,
        checkBox
    }
}
