/*
 * Describes a parameter by identifier GUID, name, description and the .NET type of its value,
 * stored in four container slots and exposed read-only.
 */
using System;

namespace PrilaDex
{
    public sealed class ParameterDefinition : FourElementContainer<Guid, string, string, Type>
    {
        public ParameterDefinition(Guid identifier, string name, string description, Type parameterType)
            : base(identifier, name, description, parameterType)
        { }

        public Guid Identifier
        {
            get { return Param1; }
        }

        public string Name
        {
            get { return Param2; }
        }

        public string Description
        {
            get { return Param3; }
        }

        /// <summary>
        /// Only a Type describing the value; the value itself is kept elsewhere.
        /// </summary>
        public Type ParameterType
        {
            get { return Param4; }
        }
    }
}
