using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>A simple field whose value comes from a dictionary; the relation definition is kept as the DTO gives it.</summary>
    public class DictionaryTypeWrapper<T> : SimpleTypeWrapper<T>, IDictionaryTypeWrapper<T>
    {
        public DictionaryTypeWrapper()
        {
        }

        public DictionaryTypeWrapper(string relation)
        {
            Relation = relation;
        }

        public string Relation { get; private set; }

        /// <summary>The relation of the field when given as an object (what it points at, what it shows, its filters).</summary>
        public DictionaryRelationInfo RelationInfo { get; private set; }

        /// <summary>A dictionary field with the given relation.</summary>
        public static DictionaryTypeWrapper<T> DefaultProperty(DictionaryRelationInfo relationInfo)
        {
            return new DictionaryTypeWrapper<T> { RelationInfo = relationInfo };
        }
    }
}
