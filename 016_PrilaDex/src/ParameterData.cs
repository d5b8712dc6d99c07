/*
 * Couples a parameter definition with its value object, which is created here from the
 * definition's identifier.
 */
namespace PrilaDex
{
    public sealed class ParameterData : TwoElementContainer<ParameterDefinition, ParameterValue>
    {
        

        /// <summary>
        /// definition must not be null, because its Identifier is read to build the ParameterValue.
        /// </summary>
        internal ParameterData(ParameterDefinition definition)
            : base(definition, new ParameterValue(definition.Identifier))
        { }

        public ParameterDefinition Definition
        {
            get { return Param1; }
        }

        public ParameterValue Value
        {
            get { return Param2; }
        }
    }
}
