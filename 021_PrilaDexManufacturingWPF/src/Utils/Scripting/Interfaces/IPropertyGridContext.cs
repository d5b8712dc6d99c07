/*
 * Defines a contract with one read-write member, Context, typed only as object.
 */
namespace PrilaDex.Manufacturing.WPF.Utils.Scripting.Interfaces
{
    public interface IPropertyGridContext
    {
        object Context { get; set; }
    }
}
