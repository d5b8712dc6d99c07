/*
 * Pairs a string identifier with a name in the two-slot container, both fixed at construction and
 * exposed as ISecureableItem.
 */
namespace PrilaDex
{
    public sealed class SecureableItem:TwoElementContainer<string, string>, ISecureableItem
    {
        public SecureableItem(string identifier, string name) : base(identifier, name) { }
        #region ISecureableItem Members
        public string ID { get { return this.Param1; } }
        public string Name { get { return this.Param2; } }
        #endregion
		
    }
}
