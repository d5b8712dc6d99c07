using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Tools.FundPrograms
{
    /// <summary>
    /// A custom condition a program adds to the lists of elements: the classification dimension (column) it filters
    /// on, and its priority among the conditions (lower first).
    /// </summary>
    public class ProgramParserMapper
    {
        public ProgramParserMapper(IClasificationDimension dimColumn, int priority)
        {
            DimColumn = dimColumn;
            Priority = priority;
        }

        public IClasificationDimension DimColumn { get; }
        public int Priority { get; }
    }

    /// <summary>
    /// The custom conditions registered for the lists of elements of type <typeparamref name="T"/>.
    /// </summary>
    public static class ElementsManagement<T>
    {
        private static readonly List<ProgramParserMapper> conditions = new List<ProgramParserMapper>();

        public static void RegisterCustomCondition(ProgramParserMapper condition)
        {
            lock (conditions)
                conditions.Add(condition);
        }

        /// <summary>The registered conditions, by priority (lower first).</summary>
        public static List<ProgramParserMapper> GetCustomConditionsByPriority()
        {
            lock (conditions)
                return conditions.OrderBy(c => c.Priority).ToList();
        }
    }
}
