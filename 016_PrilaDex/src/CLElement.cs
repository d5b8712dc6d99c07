/*
 * An integer ID paired with a name, both set only in the constructor, implementing ILElement.
 */
namespace PrilaDex
{
    public class CLElement : ILElement
    {
        public CLElement(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        #region IIdAndName Members

        public int ID { get; private set; }

        public string Name { get; private set; }

        #endregion
    }
}
