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
    }
}
