// Stand-in for EFInteractiveViews (namespace InteractivePreGeneratedViews): registers a view cache factory
// for a DbContext's mapping, and a factory that keeps the generated EF6 mapping views in a file and reads
// them back while the mapping is unchanged.
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.MappingViews;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace InteractivePreGeneratedViews
{
    public static class InteractiveViews
    {
        public static void SetViewCacheFactory(this DbContext context, DbMappingViewCacheFactory viewCacheFactory)
        {
            var mappings = (StorageMappingItemCollection)((IObjectContextAdapter)context).ObjectContext
                .MetadataWorkspace.GetItemCollection(DataSpace.CSSpace);
            if (viewCacheFactory is FileViewCacheFactory file)
                file.Mappings = mappings;
            mappings.MappingViewCacheFactory = viewCacheFactory;
        }
    }

    public class FileViewCacheFactory : DbMappingViewCacheFactory
    {
        private readonly string _path;
        private readonly object _lock = new object();

        internal StorageMappingItemCollection Mappings;

        public FileViewCacheFactory(string viewFilePath)
        {
            _path = viewFilePath;
        }

        public override DbMappingViewCache Create(string conceptualModelContainerName, string storeModelContainerName)
        {
            lock (_lock)
            {
                var hash = Mappings.ComputeMappingHashValue(conceptualModelContainerName, storeModelContainerName);
                var doc = File.Exists(_path) ? XDocument.Load(_path) : null;
                if (doc == null || (string)doc.Root.Attribute("hash") != hash)
                {
                    var errors = new List<EdmSchemaError>();
                    var views = Mappings.GenerateViews(conceptualModelContainerName, storeModelContainerName, errors);
                    if (errors.Any(e => e.Severity == EdmSchemaErrorSeverity.Error))
                        return null;
                    doc = new XDocument(new XElement("views", new XAttribute("hash", hash),
                        views.Select(v => new XElement("view", new XAttribute("extent", Key(v.Key)), v.Value.EntitySql))));
                    doc.Save(_path);
                }
                return new FileViewCache(hash, doc.Root.Elements("view").ToDictionary(e => (string)e.Attribute("extent"), e => e.Value));
            }
        }

        internal static string Key(EntitySetBase extent) => extent.EntityContainer.Name + "." + extent.Name;

        private class FileViewCache : DbMappingViewCache
        {
            private readonly Dictionary<string, string> _views;

            public FileViewCache(string hash, Dictionary<string, string> views)
            {
                MappingHashValue = hash;
                _views = views;
            }

            public override string MappingHashValue { get; }

            public override DbMappingView GetView(EntitySetBase extent)
                => _views.TryGetValue(Key(extent), out var sql) ? new DbMappingView(sql) : null;
        }
    }
}
