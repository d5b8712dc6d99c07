using System.Collections.Generic;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A classification of documents, named by its identifier; <see cref="Complete"/> reads its data.
    /// </summary>
    public class Classification
    {
        public Classification(IIdentifier id)
        {
            Id = id;
        }

        public IIdentifier Id { get; }

        /// <summary>The classification as saved (null until <see cref="Complete"/> found it).</summary>
        public IClasification ObjectData { get; private set; }

        /// <summary>Reads the classification; an error when none has the identifier.</summary>
        public IResult Complete()
        {
            CResult result = new CResult("Classification.Complete");
            if (result.Check(FClasifications.GetClasification(Id, out IClasification data)).Error)
                return result;
            if (data == null)
                return result.Add(new KeyNotFoundException(string.Format("Nie znaleziono klasyfikacji o identyfikatorze: {0}", Id)));
            ObjectData = data;
            return result;
        }
    }
}
