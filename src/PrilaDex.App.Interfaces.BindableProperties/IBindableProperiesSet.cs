using System.Windows.Input;

namespace PrilaDex.App.Interfaces.BindableProperties
{
    /// <summary>
    /// The properties of a list control that its command bars bind to: the filter and the key
    /// bindings that the bars register their shortcuts in.
    /// </summary>
    public interface IBindableProperiesSet
    {
        string FilterString { get; set; }

        InputBindingCollection InputBindings { get; }
    }
}
