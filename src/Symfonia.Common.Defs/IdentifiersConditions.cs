using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.DAL;

namespace Symfonia.Common.Defs
{
    public static class IdentifiersConditions
    {
        /// <summary>The condition that a row is one of the identified ones: by its guid where the identifier has one, else by
        /// its integer key; no identifier: no row.</summary>
        public static ICondition[] MakeIdentifiersConditions(this IEnumerable<IIdentifier> ids, DataColumn idColumn, DataColumn guidColumn)
        {
            var list = (ids ?? Enumerable.Empty<IIdentifier>()).Where(i => i != null).ToList();
            bool ByGuid(IIdentifier i) => guidColumn != null && i.GuidId != Guid.Empty;
            var guids = list.Where(ByGuid).Select(i => (object)i.GuidId).ToList();
            var ints = list.Where(i => !ByGuid(i)).Select(i => (object)i.IntId).ToList();
            var alternatives = new List<ICondition>();
            if (guids.Count > 0) alternatives.Add(new CCondition(SSLogic.Alternative, guidColumn, SSOperationType.In, guids));
            if (ints.Count > 0 || alternatives.Count == 0) alternatives.Add(new CCondition(SSLogic.Alternative, idColumn, SSOperationType.In, ints));
            return new ICondition[] { new CCondition(SSLogic.Main, alternatives.ToArray()) };
        }
    }
}
