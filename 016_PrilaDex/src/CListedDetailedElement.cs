/*
 * Serializable base for listed elements whose identity is the Identifier Guid. ToString shows the
 * presentation string, and two elements are equal only when both Identifier and Type match.
 */
using System;

namespace PrilaDex
{
    [Serializable]
    public abstract class CListedDetailedElement
    {
        #region IListedDetailedElement Members
        public abstract Guid Identifier { get; }
        public abstract IListedDetailedElementType Type { get; }
        public abstract string GetPresentationString();
        #endregion
        public override string ToString() { return  this.GetPresentationString(); }
        /// <summary>
        /// Hashing only Identifier stays consistent with Equals, because equal elements always
        /// share the same Identifier.
        /// </summary>
        public override int GetHashCode() { return this.Identifier.GetHashCode(); }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            else if (!(obj is CListedDetailedElement))
                return false;
            else if ((obj as CListedDetailedElement).Identifier != this.Identifier)
                return false;
            else if ((obj as CListedDetailedElement).Type != this.Type)
                return false;
            return true;
        }

    }
}
