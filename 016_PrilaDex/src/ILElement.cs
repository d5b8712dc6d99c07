/*
 * Minimal element contract with an integer ID and a name.
 */
namespace PrilaDex
{
    public interface ILElement
    {
        int ID { get; }
        string Name { get; }
    }
}
