/*
 * An item with a string ID and a name, and the base of ILicensingInfo.
 */
namespace PrilaDex
{
    public interface ISecureableItem
    {
        string ID { get; }
        string Name { get; }
    }
}
