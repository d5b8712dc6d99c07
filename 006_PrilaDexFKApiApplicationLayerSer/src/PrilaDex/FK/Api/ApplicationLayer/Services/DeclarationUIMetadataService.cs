/*
 * Adjusts the XML UI layout for the VAT_UE and VAT_UEK declarations before it is returned.
 * GetUIMetadata parses the layout, changes attributes on the element named PartFGrid, and
 * serializes the result again. It turns cell navigation on while the document is being edited, and
 * it adds a filter for corrected rows when the ShowOnlyCorrected parameter is true.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Services
{
    public class DeclarationUIMetadataService : IUIMetadataService
    {
        private readonly IDataToValuesService dataToValuesService;

        private readonly IOperationsPermissionsService permissionsService;

        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("VAT_UE_Declaration"), XPathExtensions.JoinWithRoot("VAT_UEK_Declaration") };

        public DeclarationUIMetadataService(IDataToValuesService dataToValuesService, IOperationsPermissionsService permissionsService)
        {
            this.dataToValuesService = dataToValuesService;
            this.permissionsService = permissionsService;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args) =>
            new UIOperationResult(args, !(args.UIMetadata is null) ? ModifyUIMetadata(args) : null);

        private string ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            var isEdited = args.GetParam<bool>("IsEdited");
            var uiMetadata = XDocument.Parse(args.UIMetadata);

            // An operation name matches if it occurs inside any of the three words, so "Edit" and
            // "date" both match. For those matching names, navigation follows the IsEdited flag.
            if (new List<string> { "Undo", "Edit", "Update" }.Exists(x => x.Contains(args.OperationName)))
                this.SetFGridNavigationStyle(uiMetadata, isEdited);

            // The filter is applied for every operation, not only the editing ones.
            this.SetFGridFilterString(uiMetadata, args);

            return uiMetadata.ToString();
        }

        protected void SetFGridNavigationStyle(XDocument uiMetadata, bool isEdited)
        {
            var root = uiMetadata.Root;
            var path = new List<string> { "PartFGrid" };
            var partFGridElement = root.GetElementByPartialAttributePath(path, "Name");
            // When no grid element is found, the ?. operator skips the change.
            partFGridElement?.SetAttributeValue("NavigationStyle", isEdited ? "Cell" : "None");
        }

        protected void SetFGridFilterString(XDocument uiMetadata, ExecuteUIOperationArgs args)
        {
            var showOnlyCorrected = args.GetParam<bool?>("ShowOnlyCorrected");
            var root = uiMetadata.Root;
            var path = new List<string> { "PartFGrid" };
            var partFGridElement = root.GetElementByPartialAttributePath(path, "Name");

            if (partFGridElement is null)
                return;

            // A false or missing ShowOnlyCorrected passes null, and SetAttributeValue then removes
            // any filter left from before.
            partFGridElement.SetAttributeValue("FilterString", showOnlyCorrected == true ? "[Corrected] = true" : null);
        }
    }
}
