using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Builds the frame of the classes compiled from customization definitions: the usings of the generated
    /// code, the assemblies it references, the types every customization sees, and the name of the class
    /// generated for a customizable area.
    /// </summary>
    public static class CustomizationClassesCreator
    {
        /// <summary>The namespace of the generated customization classes.</summary>
        public const string CustomizationNamespace = "Lorvomex.PL.Customization";

        /// <summary>
        /// The using directives of the text, one per line, each once, sorted; lines that are not a using
        /// directive are dropped and a missing ';' is added.
        /// </summary>
        public static string GetUsings(string usingsCode)
        {
            var usings = (usingsCode ?? string.Empty)
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Trim())
                .Where(l => l.StartsWith("using ", StringComparison.Ordinal))
                .Select(l => l.EndsWith(";", StringComparison.Ordinal) ? l : l + ";")
                .Distinct()
                .ToList();
            usings.Sort(StringComparer.Ordinal);
            return string.Join(Environment.NewLine, usings);
        }

        /// <summary>
        /// Locations of the assemblies the generated code references: those of the given types and, for each
        /// namespace a definition imports, the loaded assemblies that hold types of that namespace.
        /// </summary>
        public static List<string> GetAssemblies(List<CustomizationDefinition> defs, List<Type> types)
        {
            var assemblies = new List<Assembly>((types ?? new List<Type>()).Select(t => t.Assembly));

            var namespaces = new HashSet<string>(GetUsings(string.Join(Environment.NewLine, (defs ?? new List<CustomizationDefinition>()).Select(d => d.UsingsCode)))
                .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(u => u.Substring("using ".Length).TrimEnd(';').Trim())
                .Where(n => !n.Contains("=")));
            if (namespaces.Count > 0)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    if (ExportedNamespaces(assembly).Any(namespaces.Contains))
                    {
                        assemblies.Add(assembly);
                    }
                }
            }

            return assemblies.Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                .Select(a => a.Location)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>The types (and so the assemblies and namespaces) every customization can use; a new list each call.</summary>
        public static List<Type> GetMainTypes()
        {
            return new List<Type>
            {
                typeof(object),
                typeof(Uri),
                typeof(Enumerable),
                typeof(System.Data.DataTable),
                typeof(System.Xml.XmlDocument),
                typeof(System.Xml.Linq.XDocument),
                typeof(System.Diagnostics.Debugger),
            };
        }

        /// <summary>The full name of the class generated for the customizable area of the data XPath (its last segment).</summary>
        public static string GetFullClassName(string dataXPath)
        {
            var className = (dataXPath ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
            return $"{CustomizationNamespace}.{className}";
        }

        private static IEnumerable<string> ExportedNamespaces(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes().Select(t => t.Namespace).Where(n => n != null).Distinct();
            }
            catch (Exception)
            {
                // Assemblies whose types cannot be read (missing dependencies) are not offered.
                return Enumerable.Empty<string>();
            }
        }
    }
}
