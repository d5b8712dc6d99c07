/*
 * Loads special-field definitions from an XML file beside the entry assembly, with the file chosen
 * by declaration type and version. Each element below the root becomes one definition. Its element
 * name becomes FieldName, and attributes named after the definition's properties fill the other
 * values.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    public class SpecialFieldsRepository : ISpecialFieldsRepository
    {
        public IReadOnlyCollection<SpecialFieldDefinition> ReadAllSpecialFields(string declarationType, string declarationVersion)
        {
            var path = GetFilePath(declarationType, declarationVersion);
            var document = XDocument.Load(path).Root;
            // Descendants walks every nesting level, not only direct children, and excludes the
            // root itself, so nested elements also become definitions.
            var elements = document.Descendants();

            List<SpecialFieldDefinition> result = new List<SpecialFieldDefinition>();

            foreach(var element in elements)
            {
                var specialFieldDefinition = new SpecialFieldDefinition();
                specialFieldDefinition.FieldName = element.Name.LocalName;
                // A missing attribute gives null for this and the next two properties.
                specialFieldDefinition.RepoFieldName = element.Attribute(nameof(SpecialFieldDefinition.RepoFieldName))?.Value;
                specialFieldDefinition.EDeclarationFieldName = element.Attribute(nameof(SpecialFieldDefinition.EDeclarationFieldName))?.Value;
                specialFieldDefinition.Trim = element.Attribute(nameof(SpecialFieldDefinition.Trim))?.Value;
                // LeaveBlank keeps its default when the attribute is absent or is not
                // "true"/"false" (case-insensitive).
                if (bool.TryParse(element.Attribute(nameof(SpecialFieldDefinition.LeaveBlank))?.Value, out bool leaveBlank))
                {
                    specialFieldDefinition.LeaveBlank = leaveBlank;
                }

                result.Add(specialFieldDefinition);
            }

            return result;
        }

        private string GetFilePath(string declarationType, string declarationVersion)
        {
            // Spaces are removed and slashes become hyphens, e.g. type "VAT 7/K", version "2"
            // gives Resources/Declarations/VAT7-K_2_definitions.xml.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Resources", "Declarations", $"{declarationType.Replace(" ", string.Empty).Replace("/", "-")}_{declarationVersion}_definitions.xml");
        }
    }
}
