using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.Services
{
    /// <summary>
    /// The document types repository of the running program: the types saved by the installer and the
    /// plugins, found by identifier and by their parent in the types tree.
    /// </summary>
    public static class FDocumentsTypes
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<Guid, IDocumentsType> types = new Dictionary<Guid, IDocumentsType>();

        /// <summary>
        /// The document type with this identifier; null when none is saved.
        /// </summary>
        public static IResult GetDocumentsType(IIdentifier id, out IDocumentsType documentsType)
        {
            CResult result = new CResult("FDocumentsTypes.GetDocumentsType");
            documentsType = null;
            try
            {
                if (id == null)
                    throw new ArgumentNullException(nameof(id));
                lock (sync)
                    types.TryGetValue(id.GuidId, out documentsType);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// The document types whose parent is the given type (its direct children in the types tree).
        /// </summary>
        public static IResult GetNestedDocumentsTypes(IIdentifier parentId, ref IEnumerable<IDocumentsType> nested)
        {
            CResult result = new CResult("FDocumentsTypes.GetNestedDocumentsTypes");
            try
            {
                if (parentId == null)
                    throw new ArgumentNullException(nameof(parentId));
                lock (sync)
                    nested = types.Values.Where(t => t.ParentId != null && t.ParentId.GuidId == parentId.GuidId).ToList();
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Saves the document type under its identifier, replacing the one saved before.
        /// </summary>
        public static IResult SaveDocumentsType(IDocumentsType documentsType)
        {
            CResult result = new CResult("FDocumentsTypes.SaveDocumentsType");
            try
            {
                if (documentsType == null || documentsType.Id == null)
                    throw new ArgumentNullException(nameof(documentsType));
                lock (sync)
                    types[documentsType.Id.GuidId] = documentsType;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Forgets every saved document type (the documents system is closed).
        /// </summary>
        public static IResult Deinitialize()
        {
            lock (sync)
                types.Clear();
            return new CResult("FDocumentsTypes.Deinitialize");
        }
    }
}
