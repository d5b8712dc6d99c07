using System;

namespace PrilaDex
{


    /// <summary>
    /// Parametr definiujący czy dana opcja jest zaznaczona, czy nie
    /// </summary>
    public sealed class ParameterValue : TwoElementContainer<Guid, bool>
    {
        /// <summary>
        /// Every value starts unchecked (false); only Value can change later.
        /// </summary>
        public ParameterValue(Guid identifier)
            : base(identifier, false)
        { }

        public Guid Identifier
        {
            get { return Param1; }
        }

        public bool Value
        {
            get { return Param2; }
            set { Param2 = value; }
        }
    }
}
