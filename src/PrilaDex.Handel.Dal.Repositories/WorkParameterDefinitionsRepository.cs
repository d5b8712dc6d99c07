// The catalogue of the trade work parameters (IWorkParameterDefinitionsRepository), which no part of the
// first commit holds; written from its caller (WorkParametersRepository) and the ids the program reads.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// The definitions of the work parameters: one group holding a definition for each id of
    /// <see cref="WorkParametersIds"/> and for 1286 (the offers switch 003's modules read). The values are
    /// the company's (HM.WorkParameters, read by WorkParametersRepository); a definition's default is the
    /// one its reader takes where the parameter is missing (e.g. IsSaleDocumentInMetadataView's 1), and it
    /// is used where the company holds no value. Each call gives a new graph.
    /// </summary>
    public class WorkParameterDefinitionsRepository : IWorkParameterDefinitionsRepository
    {
        /// <summary>The ids that the program reads outside <see cref="WorkParametersIds"/>.</summary>
        private static readonly int[] OtherIds = { 1286 };

        /// <summary>The defaults that WorkParametersRepository's readers take for a missing parameter.</summary>
        private static readonly Dictionary<int, string> Defaults = new Dictionary<int, string>
        {
            { 1101, "2" }, { 1105, "2" }, { 1112, "2" }, { 1182, "1" }, { 1183, "2" }, { 1185, "1" },
            { 1189, "1" }, { 1204, "1" }, { 1207, "1" }, { 1228, "1" }, { 1233, "1" }, { 1234, "1" },
            { 1248, "1" }, { 1250, "4" }, { 1281, "1" }, { 1282, "1" }, { 1283, "1" }, { 1284, "1" },
            { 2332, "2" }, { 2363, "1" }, { 2456, "2" }, { 2460, "2" }, { 2461, "1" }, { 2462, "Zaliczka" },
            { 2464, "1" }, { 2481, "2" }, { 2482, "1" },
        };

        public WorkParametersGraph GetDefinitionsGraph()
        {
            var ids = typeof(WorkParametersIds).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.FieldType == typeof(int))
                .Select(f => (int)f.GetRawConstantValue())
                .Concat(OtherIds)
                .Distinct()
                .OrderBy(id => id);

            var group = new WorkParametersGroup();
            group.Parameters.AddRange(ids.Select(id => new WorkParameter
            {
                Id = id,
                DefaultValue = Defaults.TryGetValue(id, out var value) ? value : null,
            }));

            var graph = new WorkParametersGraph();
            graph.PrametersGroups.Add(group);
            return graph;
        }
    }
}
