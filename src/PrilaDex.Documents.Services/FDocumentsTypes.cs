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
        /// The document type with this identifier; an error (and null) when none is saved.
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
                    if (!types.TryGetValue(id.GuidId, out documentsType))
                        throw new KeyNotFoundException(string.Format("Nie znaleziono typu dokumentów o identyfikatorze: {0}", id.GuidId));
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

        private static readonly Dictionary<Guid, Type> providers = new Dictionary<Guid, Type>();
        private static readonly Dictionary<Type, IDocumentProvider> providerInstances = new Dictionary<Type, IDocumentProvider>();
        private static readonly Dictionary<(DocumentControlType, Guid), Type> controls = new Dictionary<(DocumentControlType, Guid), Type>();
        private static readonly Dictionary<Guid, List<ElementAction>> actions = new Dictionary<Guid, List<ElementAction>>();

        /// <summary>
        /// Registers the provider (a type implementing <see cref="IDocumentProvider"/>) of the documents of the type;
        /// one provider may serve many types.
        /// </summary>
        public static IResult RegisterDocumentProvider(Guid documentsTypeId, Type providerType)
        {
            CResult result = new CResult("FDocumentsTypes.RegisterDocumentProvider");
            try
            {
                if (providerType == null || !typeof(IDocumentProvider).IsAssignableFrom(providerType))
                    throw new ArgumentException(string.Format("Typ {0} nie jest dostawcą dokumentów.", providerType), nameof(providerType));
                lock (sync)
                    providers[documentsTypeId] = providerType;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        public static IResult UnregisterDocumentProvider(Guid documentsTypeId)
        {
            lock (sync)
                providers.Remove(documentsTypeId);
            return new CResult("FDocumentsTypes.UnregisterDocumentProvider");
        }

        /// <summary>The provider registered for the documents type (one instance per provider type); null when none.</summary>
        internal static IDocumentProvider GetRegisteredDocumentProvider(Guid documentsTypeId)
        {
            lock (sync)
            {
                if (!providers.TryGetValue(documentsTypeId, out Type providerType))
                    return null;
                if (!providerInstances.TryGetValue(providerType, out IDocumentProvider provider))
                    providerInstances[providerType] = provider = (IDocumentProvider)Activator.CreateInstance(providerType);
                return provider;
            }
        }

        /// <summary>Registers the control (its type) that creates new documents of the type, or that shows its documents.</summary>
        public static IResult RegisterDocumentControl(DocumentControlType controlType, Guid documentsTypeId, Type control)
        {
            CResult result = new CResult("FDocumentsTypes.RegisterDocumentControl");
            try
            {
                if (control == null)
                    throw new ArgumentNullException(nameof(control));
                lock (sync)
                    controls[(controlType, documentsTypeId)] = control;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        public static IResult UnregisterDocumentControl(DocumentControlType controlType, Guid documentsTypeId)
        {
            lock (sync)
                controls.Remove((controlType, documentsTypeId));
            return new CResult("FDocumentsTypes.UnregisterDocumentControl");
        }

        /// <summary>The control type registered for the documents type; null when none.</summary>
        internal static Type GetRegisteredDocumentControl(DocumentControlType controlType, Guid documentsTypeId)
        {
            lock (sync)
                return controls.TryGetValue((controlType, documentsTypeId), out Type control) ? control : null;
        }

        /// <summary>Registers an action on the documents of the type (an action registered again under its id replaces the former).</summary>
        public static IResult RegisterDocumentAction(Guid documentsTypeId, ElementAction action)
        {
            CResult result = new CResult("FDocumentsTypes.RegisterDocumentAction");
            try
            {
                if (action == null || action.Id == null)
                    throw new ArgumentNullException(nameof(action));
                lock (sync)
                {
                    if (!actions.TryGetValue(documentsTypeId, out List<ElementAction> list))
                        actions[documentsTypeId] = list = new List<ElementAction>();
                    list.RemoveAll(a => a.Id.GuidId == action.Id.GuidId);
                    list.Add(action);
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        public static IResult UnregisterDocumentAction(Guid documentsTypeId, Guid actionId)
        {
            lock (sync)
                if (actions.TryGetValue(documentsTypeId, out List<ElementAction> list))
                    list.RemoveAll(a => a.Id.GuidId == actionId);
            return new CResult("FDocumentsTypes.UnregisterDocumentAction");
        }

        /// <summary>Sets the subject kinds the saved document type admits.</summary>
        public static IResult SetSubjectKinds(Guid documentsTypeId, SubjectKinds subjectKinds)
        {
            CResult result = new CResult("FDocumentsTypes.SetSubjectKinds");
            try
            {
                lock (sync)
                {
                    if (!types.TryGetValue(documentsTypeId, out IDocumentsType type))
                        throw new KeyNotFoundException(string.Format("Nie znaleziono typu dokumentów o identyfikatorze: {0}", documentsTypeId));
                    if (!(type is DBDocumentsType dbType))
                        throw new InvalidOperationException(string.Format("Typ dokumentów {0} nie przyjmuje rodzajów podmiotów.", documentsTypeId));
                    dbType.SubjectKinds = subjectKinds;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>Places the saved document type (child) under the parent type in the types tree.</summary>
        public static IResult SetParentDocumentsType(IIdentifier parentId, IIdentifier childId)
        {
            CResult result = new CResult("FDocumentsTypes.SetParentDocumentsType");
            try
            {
                if (parentId == null)
                    throw new ArgumentNullException(nameof(parentId));
                if (childId == null)
                    throw new ArgumentNullException(nameof(childId));
                lock (sync)
                {
                    if (!types.TryGetValue(childId.GuidId, out IDocumentsType type))
                        throw new KeyNotFoundException(string.Format("Nie znaleziono typu dokumentów o identyfikatorze: {0}", childId));
                    if (!(type is DBDocumentsType dbType))
                        throw new InvalidOperationException(string.Format("Typu dokumentów {0} nie można przenieść w drzewie typów.", childId));
                    dbType.ParentId = parentId;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>The saved document types with these identifiers (Guid, or integer key when the identifier has no Guid).</summary>
        public static IResult GetDocumentsTypes(IEnumerable<IIdentifier> ids, out IDREnumerable<DBDocumentsType> documentsTypes)
        {
            CResult result = new CResult("FDocumentsTypes.GetDocumentsTypes");
            documentsTypes = null;
            try
            {
                if (ids == null)
                    throw new ArgumentNullException(nameof(ids));
                var wanted = ids.ToList();
                lock (sync)
                    documentsTypes = new TypesList(types.Values.OfType<DBDocumentsType>()
                        .Where(t => wanted.Any(id => id.GuidId != Guid.Empty ? id.GuidId == t.Id.GuidId : id.IntId != 0 && id.IntId == t.Id.IntId)));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>Every saved document type. The types are kept in memory, so no conditions can be given.</summary>
        public static IResult GetDocumentsTypes(out IDREnumerable<DBDocumentsType> documentsTypes, Symfonia.Common.DAL.ICondition[] conditions)
        {
            CResult result = new CResult("FDocumentsTypes.GetDocumentsTypes");
            documentsTypes = null;
            if (conditions != null && conditions.Length > 0)
                return result.Add(new NotSupportedException("Typy dokumentów nie są wybierane warunkami."));
            lock (sync)
                documentsTypes = new TypesList(types.Values.OfType<DBDocumentsType>());
            return result;
        }

        /// <summary>The document types whose parent is the given type (its direct children in the types tree).</summary>
        public static IResult GetNestedSimpleDocumentsTypes(IIdentifier parentId, ref IEnumerable<ISimpleDocumentsType> nested)
        {
            IEnumerable<IDocumentsType> children = null;
            IResult result = GetNestedDocumentsTypes(parentId, ref children);
            if (children != null)
                nested = children.Cast<ISimpleDocumentsType>().ToList();
            return result;
        }

        /// <summary>Every document type below the given one in the types tree (children, their children ...), parents before children.</summary>
        public static IResult GetDocumentTypesTree(IIdentifier rootId, ref IEnumerable<ISimpleDocumentsType> tree)
        {
            CResult result = new CResult("FDocumentsTypes.GetDocumentTypesTree");
            try
            {
                if (rootId == null)
                    throw new ArgumentNullException(nameof(rootId));
                var list = new List<ISimpleDocumentsType>();
                var parents = new Queue<Guid>(new[] { rootId.GuidId });
                lock (sync)
                    while (parents.Count > 0)
                    {
                        Guid parent = parents.Dequeue();
                        foreach (IDocumentsType child in types.Values.Where(t => t.ParentId != null && t.ParentId.GuidId == parent && !list.Contains(t)))
                        {
                            list.Add(child);
                            parents.Enqueue(child.Id.GuidId);
                        }
                    }
                tree = list;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>Saved document types handed out as an enumerable to dispose (a copy, so the store may change meanwhile).</summary>
        private sealed class TypesList : IDREnumerable<DBDocumentsType>
        {
            private readonly List<DBDocumentsType> items;
            public TypesList(IEnumerable<DBDocumentsType> items) { this.items = items.ToList(); }
            public int Count => items.Count;
            public IEnumerator<DBDocumentsType> GetEnumerator() => items.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
            public void Dispose() { }
        }
    }
}
