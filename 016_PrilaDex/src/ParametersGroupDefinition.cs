/*
 * Pairs a group identifier GUID with the group name; ParametersGroupData takes only the name from
 * it.
 */
using System;

namespace PrilaDex
{
    public sealed class ParametersGroupDefinition : TwoElementContainer<Guid, string>
    {
        public ParametersGroupDefinition(Guid identifier, string name)
            : base(identifier, name)
        { }

        public Guid Identifier
        {
            get { return Param1; }
        }

        public string Name
        {
            get { return Param2; }
        }
    }
}
