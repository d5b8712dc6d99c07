using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document control asks for the elements of a dictionary, narrowed to those its document type
    /// supports when the type is given; the handler answers in Elements.
    /// </summary>
    public class NeedDictionaryElementsEventArgs : EventArgs
    {
        public NeedDictionaryElementsEventArgs(IIdentifier dictionaryId, IIdentifier documentTypeId)
        {
            DictionaryId = dictionaryId;
            DocumentTypeId = documentTypeId;
        }

        public IIdentifier DictionaryId { get; }
        public IIdentifier DocumentTypeId { get; }
        public IList<CElement> Elements { get; set; }
    }
}
