/*
 * Named list of ParameterData with a flag (Param3) that decides whether public callers may add to
 * it.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public sealed class ParametersGroupData : ThreeElementContainer<string, List<ParameterData>, bool>
    {
        /// <summary>
        /// Built from a group definition with the flag false, so only the internal Add can fill it
        /// and the public Add throws.
        /// </summary>
        internal ParametersGroupData(ParametersGroupDefinition group)
            : base(group.Name, new List<ParameterData>(), false)
        { }

        /// <summary>
        /// Empty name and flag true, so the public Add accepts ranges.
        /// </summary>
        public ParametersGroupData()
            : base("", new List<ParameterData>(), true)
        { }

        public string GroupName
        {
            get { return Param1; }
        }

        public IEnumerable<ParameterData> Parameters
        {
            // Returns a read-only wrapper over the live list, so later additions show through it.
            get { return Param2.AsReadOnly(); }
        }

        internal void Add(ParameterData value)
        {
            Param2.Add(value);
        }

        public void Add(IEnumerable<ParameterData> values)
        {
            if (Param3)
            {
                Param2.AddRange(values);
            }
            else
            {
                throw new System.InvalidOperationException("Nie można dodawać parametrów do odczytanej kolekcji");
            }
        }
    }
}
