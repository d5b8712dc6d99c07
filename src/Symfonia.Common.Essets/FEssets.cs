using System;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Essets
{
    /// <summary>A definition of a set of data that rights to element kinds are given over.</summary>
    public interface IESetDefinition
    {
        IIdentifier Id { get; }
        string ESetName { get; }
    }

    public class CESetDefinition : IESetDefinition
    {
        public CESetDefinition(IIdentifier id, string name)
        {
            Id = id;
            ESetName = name;
        }

        public IIdentifier Id { get; }
        public string ESetName { get; }
    }

    public class EssetsEssetNotFoundException : SCTException
    {
        public EssetsEssetNotFoundException(string id) : base("Nie znaleziono definicji zbioru danych {0}.", id) { }
    }

    /// <summary>Definitions of data sets. The one set the core defines holds all data.</summary>
    public static class FEssets
    {
        public static readonly Guid AllDataSetDefGuid = new Guid("{5A1D7E10-0000-4000-8000-00000000E001}");

        private static readonly IESetDefinition AllData = new CESetDefinition(new CIdentifier(AllDataSetDefGuid), "Wszystkie dane");

        /// <summary>The definition, or null when there is none of that identifier.</summary>
        public static IResult GetESetDefinition(IIdentifier id, out IESetDefinition definition)
        {
            definition = id != null && id.GuidId == AllDataSetDefGuid ? AllData : null;
            return new CResult("FEssets.GetESetDefinition");
        }
    }
}
