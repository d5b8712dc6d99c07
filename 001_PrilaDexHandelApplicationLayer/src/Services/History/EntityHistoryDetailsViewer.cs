/*
 * Opens a popup that shows one change-history element of an entity as a read-only form, with
 * changed values decorated and operations to step to neighbouring elements. Show loads every
 * supported history element of the entity, ordered by Id. It builds a "History"-prefixed data
 * metadata in which each collection relation gets a status field. It rebuilds the entity state for
 * the chosen element by merging that element's recorded changes into a stored initial state, or
 * into the current database state. The entity's UI metadata is stripped of editing parts, its data
 * paths are rewritten through the changedPaths map, and predefined history elements from a
 * resource are added. The popup calls back into MoveNext and the UI-metadata delegate, which share
 * the entityData variable captured in Show, so each navigation re-runs the same reconstruction for
 * the new index.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Properties;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.History;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Exceptions;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.History;

namespace PrilaDex.Handel.ApplicationLayer.Services.History
{
    /// <summary>
    /// Implementacja serwisu podglądu szczegółów elementu historii
    /// </summary>
    public class EntityHistoryDetailsViewer: IEntityHistoryDetailsViewer
    {
		/// <summary>
		/// Every dependency is wrapped in Lazy, so each service is resolved only when its Value is
		/// first read during Show or a later navigation callback.
		/// </summary>
		private readonly Lazy<BaseHistoryInterpreter> _baseHistoryInterpreter;
		/// <summary>
		/// Entity-specific interpreters; GetEntityHistoryInterpreter picks the first one whose
		/// IsSupported accepts the data name, and otherwise uses the base interpreter from the
		/// field above.
		/// </summary>
		private readonly Lazy<IEntityHistoryInterpreter[]> _entityHistoryInterpreters;
		private readonly Lazy<IChangeHistoryRepository> _changeHistoryRepository;
		private readonly Lazy<IDataMetadataService> _dataMetadataService;
		private readonly Lazy<IDataMetadataObjectCreator> _dataMetadataObjectCreator;
		private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;
		private readonly Lazy<IMainUIMetadataService> _mainUIMetadataService;
		private readonly Lazy<IPopupUIService> _popupUIService;
		private readonly Lazy<IBusinessEntityViewer> _businessEntityViewer;
		/// <summary>
		/// Prefix added to data names, relation target types and CustomFieldsFor values to name the
		/// history variants of the structures.
		/// </summary>
		private const string _History = "History";
		/// <summary>
		/// Names of the extra simple fields that GetHistoryDataMetadata declares and GetHistoryData
		/// writes into the history data root; MoveNext reads the current index back from the data
		/// the popup sends.
		/// </summary>
		private const string _HistoryId = "HistoryId";
		private const string _HistoryCurrentIndex = "HistoryCurrentIndex";
		private const string _HistoryElementsCount = "HistoryElementsCount";
		private const string _HistoryModificationType = "HistoryModificationType";
		private const string _HistoryDescription = "HistoryDescription";
		/// <summary>
		/// Child element added to collection rows in the history data, holding the description of a
		/// HistoryElementStatus value (Unchanged, Created, Updated or Deleted).
		/// </summary>
		private const string _HistoryElementStatus = "HistoryElementStatus";
		/// <summary>
		/// Operation names shared by the two DataOperation registrations in Show and the check in
		/// the static GetUIMetadata.
		/// </summary>
		private const string _PreviousOperationName = "Previous";
		private const string _NextOperationName = "Next";
		/// <summary>
		/// Attribute that keeps a field's absolute path in the entity structure, so changes can
		/// still be matched after DataXPath is rewritten to the history structure.
		/// </summary>
		private const string _OrginalDataXPath = "OrginalDataXPath";

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="baseHistoryInterpreter"></param>
		/// <param name="entityHistoryInterpreters"></param>
		/// <param name="changeHistoryRepository"></param>
		/// <param name="dataMetadataService"></param>
		/// <param name="dataMetadataObjectCreator"></param>
		/// <param name="metadataDTOFactory"></param>
		/// <param name="mainUIMetadataService"></param>
		/// <param name="popupUIService"></param>
		/// <param name="businessEntityViewer"></param>
		public EntityHistoryDetailsViewer(
			Lazy<BaseHistoryInterpreter> baseHistoryInterpreter,
			Lazy<IEntityHistoryInterpreter[]> entityHistoryInterpreters,
			Lazy<IChangeHistoryRepository> changeHistoryRepository,
			Lazy<IDataMetadataService> dataMetadataService,
			Lazy<IDataMetadataObjectCreator> dataMetadataObjectCreator,
			Lazy<IMetadataDTOFactory> metadataDTOFactory,
			Lazy<IMainUIMetadataService> mainUIMetadataService,
			Lazy<IPopupUIService> popupUIService,
			Lazy<IBusinessEntityViewer> businessEntityViewer)
		{
			// Only stores the Lazy wrappers; no service is created here.
			_baseHistoryInterpreter = baseHistoryInterpreter;
			_changeHistoryRepository = changeHistoryRepository;
			_entityHistoryInterpreters = entityHistoryInterpreters;
			_dataMetadataService = dataMetadataService;
			_dataMetadataObjectCreator = dataMetadataObjectCreator;
			_metadataDTOFactory = metadataDTOFactory;
			_mainUIMetadataService = mainUIMetadataService;
			_popupUIService = popupUIService;
			_businessEntityViewer = businessEntityViewer;
		}

		/// <summary>
		/// Wyświetla okno szczegółów elementu historii
		/// </summary>
		/// <param name="changeHistoryDto">Informacja o elemencie historii</param>
		/// <param name="showModal">Czy okno powinno zostać wyświetlone modalnie?</param>
		public void Show(ChangeHistory changeHistoryDto, bool showModal)
		{
	        // The stored numeric modification type is cast to the enum; only Insert, Delete,
	        // Update and Move can be shown.
	        var modificationType = (ChangeHistoryModificationType) changeHistoryDto.ModificationType;
			if (!IsSupportedModificationType(modificationType))
				throw new Exception(
					"Typ '" + modificationType.GetDescription() + "' elementu historii nie jest wspierany w podglądzie.");
	        // All history of the same entity and data name is loaded, filtered to the shown types
	        // and sorted by Id. A list position is therefore the element's place in Id order, and
	        // navigation steps are plus or minus one position.
	        var historyElements = _changeHistoryRepository.Value.GetByEntityId(changeHistoryDto.EntityId, changeHistoryDto.DataName)
                .Where(x => IsSupportedModificationType((ChangeHistoryModificationType)x.ModificationType)).OrderBy(x => x.Id).ToList();
			// FirstOrDefault yields null when the requested Id is no longer in the list, which
			// IndexOf does not find, so -1 is reported as a deleted history element.
			int historyIndex = historyElements.IndexOf(historyElements.FirstOrDefault(x => x.Id == changeHistoryDto.Id));
			if (historyIndex < 0)
				throw new Exception("Element historii dla '" + changeHistoryDto.EntityName + "' został usunięty.");
			// Built once and reused by every navigation: the history data metadata and the map
			// from entity paths to history paths.
			var dataMetadata = GetHistoryDataMetadata(changeHistoryDto.DataName);
			// Reconstructed entity XML for the chosen element together with its parsed change
			// entries.
			var entityData = GetEntityData(historyElements, historyIndex, dataMetadata.changedPaths);
			// Preview access is checked against the reconstructed state, not the current one; a
			// refusal propagates out of Show before any window is opened.
			_businessEntityViewer.Value.VerifyAccessToPreview(changeHistoryDto.EntityId, changeHistoryDto.DataName, entityData.xData);
			// Flat list of the entity's data metadata, used to give each change a visible name by
			// matching its index-free XPath.
			var entityDataMetadata = _dataMetadataObjectCreator.Value.GetDataMetadata(changeHistoryDto.DataName).GetAsFlatList();
			UpdateChangesByMetadata(entityData.changes, entityDataMetadata);
			var xUIMetadata = GetUIMetadata(changeHistoryDto, dataMetadata.changedPaths, entityData.xData, entityData.changes);
			var xInitialData = GetHistoryData(historyElements, historyIndex, dataMetadata.changedPaths, entityData.xData, entityData.changes);
			// The operation registered under the Previous name runs MoveNext with step -1, that
			// is, towards lower Ids.
			var moveNextOperation = new DataOperation(HistoryDataName(changeHistoryDto.DataName).JoinWithRoot(), _PreviousOperationName);
	        // The lambda overwrites the entityData variable captured from Show, so the UI metadata
	        // delegate below uses the changes of whichever element was shown last. After a failed
	        // or out-of-range move, both parts are null.
	        Func<ExecuteOperationArgs, OperationResult> moveNextExecute = args =>
	        {
		        var moveResult = MoveNext(args, -1, changeHistoryDto,
			        historyElements, dataMetadata.changedPaths, entityDataMetadata);
		        entityData = moveResult.newData;
		        return moveResult.orgumentResult;
	        };
			// The Next operation moves one position forward, towards higher Ids.
			var movePreviousOperation = new DataOperation(HistoryDataName(changeHistoryDto.DataName).JoinWithRoot(), _NextOperationName);
	        Func<ExecuteOperationArgs, OperationResult> movePreviousExecute = args =>
	        {
		        var moveResult = MoveNext(args, 1, changeHistoryDto,
			        historyElements, dataMetadata.changedPaths, entityDataMetadata);
		        entityData = moveResult.newData;
		        return moveResult.orgumentResult;
	        };
			// The popup receives the generated history metadata as its data metadata; with caching
			// disabled, the UI metadata delegate is asked again after operations.
			var popupArgs = new PopupServiceArgs
			{
				DataMetadata = dataMetadata.xDataMetadata.ToString(),
				UiMetadata = xUIMetadata.ToString(),
				InitialData = xInitialData.ToString(),
				DataOperationsService = new DelegatesToDataOperationsService(
					new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
					{
						{moveNextOperation, moveNextExecute},
						{movePreviousOperation, movePreviousExecute},
					}),
				UIMetadataService = new DelegateToUIMetadataService(args =>
					GetUIMetadata(args, xUIMetadata, entityData.changes)),
				DisableUIMetadataCache = true,
				IsExternalPrimaryMetadataStructureSource = true
			};
			// The title uses the entity name stored on the newest element in Id order; the window
			// is fixed at 800 by 600 and is modal only when requested.
			var presentationArgs = new PopupServicePresentationArgs
			{
				Title = "Historia zmian dla '" + historyElements.Last().EntityName + "'",
				WindowType = showModal ? WindowType.Modal : WindowType.Window,
				Width = 800,
				Height = 600
			};
			// Hands over to the popup service; further work happens only through the two operation
			// delegates and the UI metadata delegate.
			_popupUIService.Value.Show(popupArgs, presentationArgs);
		}

		/// <summary>
		/// Shared body of both navigation operations; returns the popup's operation result plus the
		/// new entity data and changes, which the caller stores.
		/// </summary>
		private (OperationResult orgumentResult, (XDocument newEntityData, List<ChangeHistoryEntry> changes) newData) MoveNext(
			ExecuteOperationArgs args,
			int step,
			ChangeHistory changeHistoryDto,
			List<ChangeHistory> historyElements,
			Dictionary<string, string> changedPaths,
			List<DataMetadata> entityDataMetadata)
		{
			// The current index is read back from the history data the popup sends; any other data
			// type leads to the empty result at the end.
			if (args.Data is XDocument xData)
			{
				int historyIndex = int.Parse(xData.Root.Element(_HistoryCurrentIndex).Value);
				historyIndex += step;
				// Example: with three elements and current index 0, step -1 gives -1, which is out
				// of range, so nothing is reloaded and an empty result is returned.
				if (historyIndex >= 0 && historyIndex < historyElements.Count)
				{
					try
					{
						// Same sequence as in Show: rebuild the state, check access, name the
						// changes, then convert to history data carrying the new index.
						var entityData = GetEntityData(historyElements, historyIndex, changedPaths);
						_businessEntityViewer.Value.VerifyAccessToPreview(changeHistoryDto.EntityId, changeHistoryDto.DataName, entityData.xData);
						UpdateChangesByMetadata(entityData.changes, entityDataMetadata);
						var xInitialData = GetHistoryData(historyElements, historyIndex, changedPaths, entityData.xData,
							entityData.changes);
						return (new OperationResult(args, xInitialData, new Dictionary<string, object>
						{
							{"CreatedRowIndex", 0}
						}), entityData);
					}
					catch (Exception ex)
					{
						// A missing preview permission is shown as a warning and any other failure
						// as an error, both with the exception message; the entity data pair
						// becomes null.
						return (new OperationResult(args, ex.Message,
							ex is PermissionDeniedException ? MessageSeverity.Warning : MessageSeverity.Error), (null, null));
					}
				}
			}

			// Out-of-range index or unexpected data: the popup gets a result without data.
			return (new OperationResult(args), (null, null));
		}

		/// <summary>
		/// UI metadata callback. With no UI metadata yet, it returns the prepared base document.
		/// After Previous or Next, it re-decorates the popup's current UI metadata for the new
		/// changes. For other operations it returns an empty result.
		/// </summary>
		private static UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args, XDocument xBaseUIMetadata,
			List<ChangeHistoryEntry> changes)
		{
			if (args.UIMetadata == null)
				return new UIOperationResult(args, xBaseUIMetadata.ToString());
			if (args.OperationName == _PreviousOperationName || args.OperationName == _NextOperationName)
			{
				var xUIMetadata = XDocument.Parse(args.UIMetadata);
				// ModifyUIMetadataByChanges first removes old decorations, so repeated navigation
				// does not pile them up.
				xUIMetadata = ModifyUIMetadataByChanges(xUIMetadata, changes);
				return new UIOperationResult(args, xUIMetadata.ToString());
			}

			return new UIOperationResult(args);
		}

		/// <summary>
		/// Example: "Order" becomes "HistoryOrder".
		/// </summary>
		private static string HistoryDataName(string dataName) => _History + dataName;

		/// <summary>
		/// Builds the history data metadata for dataName and the changedPaths map. The map's first
		/// entry maps the entity root path to the history root path; the other entries map each
		/// collection relation path.
		/// </summary>
		private (XDocument xDataMetadata, Dictionary<string, string> changedPaths) GetHistoryDataMetadata(string dataName)
		{
			XElement xDoc = _dataMetadataService.Value.GetDataMetadataXDoc(dataName).Root;
			string historyDataName = HistoryDataName(dataName);
			// The history type derives from the entity type and adds the five bookkeeping fields
			// declared below.
			var xComplexDef = GetComplexDef(historyDataName, dataName);
			var xInnerTypes = new XElement("InnerTypes");
			var xInnerElements = new XElement("InnerElements");
			xInnerElements.Add(GetSimpleField(_HistoryId, typeof(int)));
			xInnerElements.Add(GetSimpleField(_HistoryCurrentIndex, typeof(int)));
			xInnerElements.Add(GetSimpleField(_HistoryElementsCount, typeof(int)));
			xInnerElements.Add(GetSimpleField(_HistoryModificationType, typeof(string)));
			xInnerElements.Add(GetSimpleField(_HistoryDescription, typeof(string)));
			var changedPaths = new Dictionary<string, string>();
			changedPaths[dataName.JoinWithRoot()] = historyDataName.JoinWithRoot();
			List<string> innerListNames = new List<string>();
			string dataTypeName = dataName;
			// Walks the type and then each BaseType in turn until a type has no BaseType,
			// collecting relations from every level.
			while (!string.IsNullOrEmpty(dataTypeName))
			{
				xDoc = _dataMetadataService.Value.GetDataMetadataXDoc(dataTypeName).Root;

				var xRelations = xDoc.Element("InnerElements")?.Elements("RelationDataMetadata");
				foreach (XElement xRelation in xRelations)
				{
					string minOccurs = xRelation.Attribute("MinOccurs")?.Value;
					string maxOccurs = xRelation.Attribute("MaxOccurs")?.Value;
					// Relations whose MinOccurs and MaxOccurs are equal, including when both
					// attributes are absent, are left as inherited; only the others get a history
					// row type.
					if (minOccurs == maxOccurs)
						continue;
					string name = xRelation.Element("Name").Value;
					// A name already seen on a more derived type is skipped, so the derived
					// definition wins over a base one.
					if (innerListNames.Contains(name))
						continue;
					string realTypeName = xRelation.Element("TargetType").Value;
					string typeName = _History + realTypeName;

					// Example: relation "Lines" with target "OrderLine" on "Order" gets type
					// "HistoryOrderLine" derived from "OrderLine" and an overriding relation to
					// it. It also gets a map entry from the path Order, Lines, OrderLine to
					// HistoryOrder, Lines, HistoryOrderLine.
					var xTypeDef = GetComplexDef(typeName, realTypeName);
					var _xInnerElements = new XElement("InnerElements");
					_xInnerElements.Add(GetSimpleField(_HistoryElementStatus, typeof(string)));
					xTypeDef.Add(_xInnerElements);
					xInnerTypes.Add(xTypeDef);

					XElement xToAdd = GetComplexField(name, typeName, minOccurs, maxOccurs);
					xInnerElements.Add(xToAdd);
					string orgPath = new[] {dataName, name, realTypeName}.JoinWithRoot();
					string targetPath = new[] {historyDataName, name, typeName}.JoinWithRoot();
					changedPaths[orgPath] = targetPath;

					innerListNames.Add(name);
				}

				dataTypeName = xDoc.Attribute("BaseType")?.Value;
			}

			xComplexDef.Add(xInnerTypes);
			xComplexDef.Add(xInnerElements);

			// xDoc here holds the document loaded in the last loop pass; its AttachedMetadata, if
			// any, is added to the history definition.
			var xAttachedMetadata = xDoc.Element("AttachedMetadata");
			if (xAttachedMetadata != null)
				xComplexDef.Add(xAttachedMetadata);

			var xOut = new XDocument(xComplexDef);
			return (xOut, changedPaths);
		}

		/// <summary>
		/// Builds a complex type definition; CustomFieldsDefinitionId is always written, and is
		/// empty when not given.
		/// </summary>
		private static XElement GetComplexDef(string dataName, string baseDataName, string customFieldsDefinitionId = null) =>
			new XElement("ComplexDataMetadata",
				new XAttribute("DataType", dataName),
				new XAttribute("BaseType", baseDataName),
				new XAttribute("CustomFieldsDefinitionId", customFieldsDefinitionId ?? ""),
				new XElement("Name", dataName));

		/// <summary>
		/// Relation definition marked Override so it replaces the inherited relation of the same
		/// name.
		/// </summary>
		private static XElement GetComplexField(string name, string dataName, string min, string max) =>
			new XElement("RelationDataMetadata",
				new XAttribute("MinOccurs", min),
				new XAttribute("MaxOccurs", max),
				new XAttribute("Override", true),
				new XElement("Name", name),
				new XElement("TargetType", dataName));

		/// <summary>
		/// Simple field definition; DataType is the CLR type name such as System.Int32, and
		/// InitValue is empty when no default is given.
		/// </summary>
		private static XElement GetSimpleField(string name, Type type, object defaultValue = null) =>
			new XElement("SimpleDataMetadata",
				new XAttribute("DataType", type.ToString()),
				new XElement("Name", name),
				new XElement("InitValue", defaultValue?.ToString()));

		/// <summary>
		/// Builds the popup's base UI metadata from the entity's normal "Read" UI metadata. Editing
		/// and extension parts are removed, data paths are moved to the history structure, and
		/// predefined history elements and decorations are added.
		/// </summary>
		private XDocument GetUIMetadata(
			ChangeHistory changeHistoryDto,
			Dictionary<string, string> changedPaths,
			XDocument xEntityData,
			List<ChangeHistoryEntry> changes)
		{
			var namedParams = new Dictionary<string, object>()
			{
				{"Id", changeHistoryDto.EntityId},
				{"IsEdited", true},
			};
			var args = new ExecuteUIOperationArgs(changeHistoryDto.DataName.JoinWithRoot(), "Read", null,
				xEntityData, null, namedParams);
			args.AddParam("UIMetadataXML", "");
			args.AddParam("DisableUIMetadataCache", false);
			// A missing result or missing UI metadata XML stops Show with an exception.
			var result = _mainUIMetadataService.Value.GetUIMetadata(args);
			if (result?.UIMetadata == null)
				throw new Exception("Błąd odczytu definicji UI dla '" + changeHistoryDto.EntityName + "'.");
			var xUIMetadata = XDocument.Parse(result.UIMetadata);
			//Wywalam UIOperations
			xUIMetadata.Root.Descendants(UIMetadataNodes.ViewGroupOpeartions.ToString()).ToList()
				.ForEach(x => x.Remove());
			//Wywalam UIEvents
			xUIMetadata.Root.Descendants(UIMetadataNodes.UIEvents.ToString()).ToList()
				.ForEach(x => x.Remove());
			//Wywalam SubViews
			xUIMetadata.Root.Descendants(UIMetadataNodes.SubViews.ToString()).ToList()
				.ForEach(x => x.Remove());
			//Wywalam ExtensionsUIPositions
			xUIMetadata.Root.Descendants(UIMetadataNodes.ExtensionsUIPostions.ToString()).ToList()
				.ForEach(x => x.Remove());
			//Wywalam _CustomUIHandlers
			xUIMetadata.Root.Descendants(UIMetadataNodes.CustomUIHandlers.ToString()).ToList()
				.ForEach(x => x.Remove());
			//Wywalam FilterPanelTemplate w DropDownListOptions - w historii nie ma edycji
			xUIMetadata.Root.Descendants("DropDownListOptions").Attributes("FilterPanelTemplate").ToList()
				.ForEach(x => x.Remove());
			// Both passes run over the same snapshot: first every path is made absolute and saved
			// in OrginalDataXPath, then mapped. PrepareDataXPath reads ancestors' DataXPath, and
			// mapping must wait until all originals are recorded, or children would build their
			// original path from an already mapped parent.
			var xFields = xUIMetadata.Descendants().Where(x => x.Attribute("DataXPath") != null).ToList();
			xFields.ForEach(x => PrepareDataXPath(x));
			xFields.ForEach(x => SetFieldDataXPath(x, changedPaths));
			// Custom field containers are pointed at the History-prefixed name, matching the
			// naming used for the history types.
			xUIMetadata.Descendants().Where(x => x.Attribute("CustomFieldsFor") != null).ToList().ForEach(x => SetFieldCustomFieldsFor(x));
			AddPredefineUIElements(xUIMetadata, HistoryDataName(changeHistoryDto.DataName));
			return ModifyUIMetadataByChanges(xUIMetadata, changes);
		}


		/// <summary>
		/// Removes all label and value decorations, then appends copies of the resource's
		/// Decorations children to each visual element whose original path equals the XPath of an
		/// important change.
		/// </summary>
		private static XDocument ModifyUIMetadataByChanges(XDocument xUIMetadata, List<ChangeHistoryEntry> changes)
		{
			xUIMetadata.Descendants().Where(x =>
				x.Name == "LabelDecorations" || x.Name == "ValueDecorations").ToList().ForEach(x => x.Remove());

            // A null list, as left by a failed move, only clears decorations.
            List <ChangeHistoryEntry> importantChanges = changes?.Where(x => x.IsChangeImportant).ToList();
			if (importantChanges != null && importantChanges.Any())
			{
				// Elements directly under GridPanelColumns, and SubViews elements themselves, are
				// excluded from decoration.
				var visualElements = xUIMetadata.Descendants()
					.Where(x =>
						x.Attribute(_OrginalDataXPath) != null &&
						x.Parent?.Name != UIMetadataNodes.GridPanelColumns.ToString() &&
						x.Name != UIMetadataNodes.SubViews.ToString()).ToList();
				var xSearchUIMetadata = XDocument.Parse(Resource.HistoryChangeUIMetadata).Root
					.Element(UIMetadataNodes.Decorations.ToString())?.Elements().ToList();

				foreach (var visElement in visualElements)
				{
					string dataXPath = visElement.Attribute(_OrginalDataXPath).Value;
					// Matching is by exact string, so a change inside an indexed row only
					// decorates an element whose original path carries the same index.
					if (importantChanges.Any(x => x.XPath == dataXPath))
					{
						foreach (var xitem in xSearchUIMetadata)
						{
							// A new copy is added each time because the same template nodes are
							// used for several elements.
							visElement.Add(new XElement(xitem));
						}
					}
				}

			}

			return xUIMetadata;
		}

		/// <summary>
		/// Makes a field's DataXPath absolute and copies the result into OrginalDataXPath; paths
		/// that are already rooted are copied unchanged.
		/// </summary>
		private static void PrepareDataXPath(XElement xElement)
		{
			var attr = xElement.Attribute("DataXPath");
			string dataXPath = attr.Value;
			if (!dataXPath.StartsWith(XPathExtensions.Root))
			{
				XElement xParent = xElement;
				// Climbs ancestors, prefixing each ancestor's DataXPath, until an ancestor's path
				// is rooted, or until an ancestor has no DataXPath, in which case the collected
				// relative path is rooted as it stands.
				while (true)
				{
					var xCurrent = xParent.Parent;
					string parentDataXPath = xCurrent?.Attribute("DataXPath")?.Value;
					if (xCurrent == null || parentDataXPath == null)
					{
						dataXPath = dataXPath.JoinWithRoot();
						break;
					}

					dataXPath = new[] {parentDataXPath, dataXPath}.JoinWithRoot();
					if (parentDataXPath.StartsWith(XPathExtensions.Root))
						break;
					xParent = xCurrent;
				}

				attr.Value = dataXPath;
			}

			attr = xElement.Attribute(_OrginalDataXPath);
			if (attr != null)
				attr.Value = dataXPath;
			else
				xElement.Add(new XAttribute(_OrginalDataXPath, dataXPath));
		}

		/// <summary>
		/// Maps an absolute entity path to the history structure. It tries an exact map entry
		/// first, then the parent path's entry with the leaf name appended, then prefix replacement
		/// by the first key in enumeration order that the path starts with. Relative paths are left
		/// alone.
		/// </summary>
		private static void SetFieldDataXPath(XElement xElement, Dictionary<string, string> changedPaths)
		{
			var attr = xElement.Attribute("DataXPath");
			string dataXPath = attr.Value;
			if (dataXPath.StartsWith(XPathExtensions.Root))
			{
				if (changedPaths.ContainsKey(dataXPath))
					dataXPath = changedPaths[dataXPath];
				else
				{
					// The ReplaceLeaf result is looked up so that a field directly under a mapped
					// path keeps its own name under the mapped target.
					string parentPath = dataXPath.ReplaceLeaf();
					if (changedPaths.ContainsKey(parentPath))
						dataXPath = new[] {changedPaths[parentPath], dataXPath.Name()}.JoinWithRoot();
					else
						foreach (KeyValuePair<string, string> pair in changedPaths)
						{
							if (dataXPath.StartsWith(pair.Key))
							{
								// string.Replace replaces every occurrence of the key, not only
								// the leading one.
								dataXPath = dataXPath.Replace(pair.Key, pair.Value);
								break;
							}
						}
				}

				attr.Value = dataXPath;
			}
		}

		private static void SetFieldCustomFieldsFor(XElement xElement)
		{
			var attr = xElement.Attribute("CustomFieldsFor");
			attr.Value = _History + attr.Value;
		}

		/// <summary>
		/// Merges the HistoryChangeUIMetadata resource into the UI metadata; the resource is parsed
		/// again on each call, so the DataXPath edits below never carry over between calls.
		/// </summary>
		private static void AddPredefineUIElements(XDocument xUIMetadata, string historyDataName)
		{
			var xPredefinedUIMetadata = XDocument.Parse(Resource.HistoryChangeUIMetadata);
			var xViewElements = xUIMetadata.Root.Element(UIMetadataNodes.View.ToString());
			if (xViewElements != null)
			{
				// View children of the resource are appended with their DataXPath placed under the
				// history root; this step is skipped when the UI metadata has no View element.
				foreach (var xElement in xPredefinedUIMetadata.Root.Element(UIMetadataNodes.View.ToString()).Elements())
				{
					xElement.Attribute("DataXPath").Value = new[]
						{historyDataName, xElement.Attribute("DataXPath").Value ?? ""}.JoinWithRoot();
					xViewElements.Add(xElement);
				}
			}


			foreach (var xElement in xPredefinedUIMetadata.Root.Element(UIMetadataNodes.ViewGroups.ToString())
				         .Elements())
			{
				xElement.Attribute("DataXPath").Value = new[]
					{historyDataName, xElement.Attribute("DataXPath").Value ?? ""}.JoinWithRoot();
				// AddFirst places each view group at the front, so after the loop they come before
				// all existing groups and in reverse resource order.
				xUIMetadata.Root.AddFirst(xElement);
			}

			// Root attributes of the resource overwrite or add to those of the UI metadata root.
			foreach (var xAttribute in xPredefinedUIMetadata.Root.Attributes())
			{
				SetElementAttribute(xUIMetadata.Root, xAttribute.Name, xAttribute.Value);
			}

			// Every grid column list gets copies of the resource's column elements at its front;
			// an existing Decorations element is removed first, so only the resource's one
			// remains.
			foreach (var xViewGroupElement in xUIMetadata.Root.Descendants(UIMetadataNodes.GridPanelColumns.ToString()).ToList())
			{
				foreach (var xToAdd in xPredefinedUIMetadata.Root
					         .Element(UIMetadataNodes.GridPanelColumns.ToString()).Elements())
				{
					if (xToAdd.Name == "Decorations")
					{
						var xCurrent = xViewGroupElement.Element(xToAdd.Name);
						xCurrent?.Remove();
					}

					xViewGroupElement.AddFirst(new XElement(xToAdd));
				}
			}
		}

		/// <summary>
		/// Reconstructs entity XML for the element at index and returns it with its change entries,
		/// which MergeHistoryDetails annotates with importance.
		/// </summary>
		private (XDocument xData, List<ChangeHistoryEntry> changes) GetEntityData(
			List<ChangeHistory> historyElements, int index, Dictionary<string, string> changedPaths)
		{
			var historyElement = historyElements[index];
			string orgRootPath = historyElement.DataName.JoinWithRoot();
			// The first part is a stored initial state found from this element onwards; the second
			// is this element's own changes (see GetHistoryDetails).
			var (xNewData, xOrgData) = GetHistoryDetails(historyElements, index);
			if (xNewData == null)
				xNewData = GetCurrentData(historyElement.EntityId, historyElement.DataName);
			if (xNewData == null)
				throw new Exception("Historia dla '" + historyElement.EntityName +
				                    "' nie zawiera danych umożliwiających prezentację - obiekt został usunięty.");
			// The root mapping is excluded, so only changes under collection paths are flagged as
			// part of a collection.
			var changes = TranslateChanges(xOrgData, changedPaths.Where(x => x.Key != orgRootPath).Select(x => x.Key));
			xNewData = MergeHistoryDetails(xNewData, changes, historyElement.DataName);
			return (xNewData, changes);
		}

		/// <summary>
		/// Converts reconstructed entity XML into history data and writes the bookkeeping fields
		/// that the popup shows and that MoveNext reads back.
		/// </summary>
		private XDocument GetHistoryData(
			List<ChangeHistory> historyElements,
			int index,
			Dictionary<string, string> changedPaths,
			XDocument xEntityData,
			List<ChangeHistoryEntry> changes)
		{
			var historyElement = historyElements[index];
			string orgRootPath = historyElement.DataName.JoinWithRoot();
			// The description is built from the entity XML before ConvertEntityDataToHistoryData
			// takes it apart.
			var description = GetEntityHistoryInterpreter(historyElement.DataName).DescribeChanges(historyElement,
				xEntityData,
				changes);

			// The root entry is left out because the root content is moved as a whole at the end
			// of the conversion.
			var xData = ConvertEntityDataToHistoryData(HistoryDataName(historyElement.DataName),
				xEntityData,
				changedPaths.Where(x => x.Key != orgRootPath).ToDictionary(x => x.Key, x => x.Value));
			//Informacje dodatkowe z dostępem do metadanych danych
			SetElementValue(xData.Root, _HistoryId, historyElement.Id);
			// Stored as a list position, not an Id; MoveNext adds its step to this value.
			SetElementValue(xData.Root, _HistoryCurrentIndex, index);
			SetElementValue(xData.Root, _HistoryElementsCount, historyElements.Count);
			SetElementValue(xData.Root, _HistoryModificationType,
				((ChangeHistoryModificationType) historyElement.ModificationType).ToString());
			// Trailing carriage returns and line feeds are trimmed from the description.
			SetElementValue(xData.Root, _HistoryDescription, description?.TrimEnd('\n', '\r'));

			return xData;
		}

		/// <summary>
		/// Scans from index towards higher positions and stops at the first element with an
		/// InitialState detail; a ChangesState is kept only from the element at index itself.
		/// </summary>
		private (XDocument xPreviousState, XDocument xChanges) GetHistoryDetails(
			IList<ChangeHistory> historyElements, int index)
		{

			ChangeHistoryDetail initialDetail = null;
			ChangeHistoryDetail changesDetail = null;
			for (int i = index; i < historyElements.Count() && initialDetail == null; i++)
			{
				var historyElement = historyElements[i];
				var historyDetails = _changeHistoryRepository.Value.GetHistoryDetails(historyElement.Id);
				initialDetail = historyDetails.FirstOrDefault(x => x.DetailType == (int)ChangeHistoryDetailType.InitialState);
				changesDetail = historyDetails.FirstOrDefault(x => x.DetailType == (int)ChangeHistoryDetailType.ChangesState);
				// An element with a ChangesState but no InitialState is treated as corrupt
				// history.
				if (initialDetail == null && changesDetail != null)//obydwa dane muszą być. jak nie ma -> błąd
					throw new Exception("Historia zawiera błędne dane.");
				// Clearing here keeps the changes of later elements out of the result.
				if (i != index)
					changesDetail = null;
			}

			// Empty or missing detail data gives null instead of being parsed.
			var xInitialState = string.IsNullOrEmpty(initialDetail?.DetailData)
				? null
				: XDocument.Parse(initialDetail.DetailData);
			var xChanges = string.IsNullOrEmpty(changesDetail?.DetailData)
				? null
				: XDocument.Parse(changesDetail.DetailData);
			return (xInitialState, xChanges);
		}

		/// <summary>
		/// Reads the entity's current state through an empty DTO wrapper; returns null when the
		/// factory has no wrapper for the data name.
		/// </summary>
		private XDocument GetCurrentData(int entityId, string dataName)
		{
			var wrapper = _metadataDTOFactory.Value.Empty(dataName);
			if (wrapper == null)
				return null; 
			wrapper.Read(entityId);
			var xObjState = wrapper.MetadataService.GetXmlData() as XDocument;
			return xObjState;
		}

		private static bool IsSupportedModificationType(ChangeHistoryModificationType modificationType)
		{
			//Operacja - 1 - utworzenie, 2 - usunięcie, 3 - modyfikacja, 4 - przeniesienie
			return modificationType == ChangeHistoryModificationType.Insert
			       || modificationType == ChangeHistoryModificationType.Delete
			       || modificationType == ChangeHistoryModificationType.Update
			       || modificationType == ChangeHistoryModificationType.Move;
		}

		/// <summary>
		/// Turns each child of the changes document into an entry and flags non-collection entries
		/// whose XPath starts with one of the collection paths; with no document, the list is
		/// empty.
		/// </summary>
		private static List<ChangeHistoryEntry> TranslateChanges(XDocument xChanges,
			IEnumerable<string> changedCollectionPaths)
		{
			var changes = new List<ChangeHistoryEntry>();
			if (xChanges != null)
				foreach (var xElement in xChanges.Root.Elements())
				{
					var change = new ChangeHistoryEntry(xElement);
					changes.Add(change);
					if (!change.IsCollectionValue)
					{
						string xPath = change.XPath;
						foreach (string collectionPath in changedCollectionPaths)
						{
							if (xPath.StartsWith(collectionPath))
							{
								// The first matching collection path is enough.
								change.IsPartOfCollection = true;
								break;
							}
						}
					}
				}

			return changes;
		}

		/// <summary>
		/// Example: a change at a path with an index such as Lines[2] is matched against metadata
		/// stored without indexes; with no match, VisibleName becomes null.
		/// </summary>
		private static void UpdateChangesByMetadata(List<ChangeHistoryEntry> changes,
			List<DataMetadata> dataMetadata)
		{
			foreach (var item in changes)
			{
				string dataMetadataXPath = item.XPath.RemoveElementIndexes();
				var _dataMetadata = dataMetadata.FirstOrDefault(x => x.XPath == dataMetadataXPath);
				item.VisibleName = _dataMetadata?.VisibleName;
			}
		}

		/// <summary>
		/// Applies changes to a copy of the base state in a fixed order: remove missing rows,
		/// insert added rows, remember updated nodes, set values, and finally put missing rows back
		/// marked as deleted.
		/// </summary>
		private XDocument MergeHistoryDetails(XDocument xPreviousState, List<ChangeHistoryEntry> changes,
			string dataName)
		{
			var interpreter = GetEntityHistoryInterpreter(dataName);
			var xResult = new XDocument(xPreviousState);
			//Przed wszystkim – usuwam wszystkie kolekcyjne elementy – będę je dodawał od nowa zeby mieć tam zmiany individualne, bez popierania tego co jest aktualnie w bazie dancyh
			foreach (var change in changes
				         .Where(x => x.Type == XmlElementChangeType.Missing && x.IsCollectionValue)
				         .OrderByDescending(x => x.XPath))
			{
				// Ordered by descending XPath so that, for example, a row at index 3 is removed
				// before the row at index 1, and the earlier removal does not shift the later
				// path.
				var xCurrent = xResult.GetElement(change.XPath);
				xCurrent?.Remove();
			}

			//Dalej tworzę w mojej tabeli wszystkie kolekcyjne elementy jakie powstały
			foreach (var change in changes
				         .Where(x => x.Type == XmlElementChangeType.Added && x.IsCollectionValue)
				         .OrderBy(x => x.XPathIndex))
			{
				// Added rows are inserted, in ascending index order, before the element now at
				// their path, or are created at that path when nothing is there.
				var xToAdd = new XElement(change.OrginalXElement);
				var xCurrent = xResult.GetElement(change.XPath);
				if (xCurrent == null)
				{
					xCurrent = xResult.CreateNodeFromXPath(change.XPath);
					xCurrent.ReplaceWith(xToAdd);
				}
				else
					xCurrent.AddBeforeSelf(xToAdd);

				// The interpreter decides whether the change counts; only important rows get the
				// Created status.
				change.IsChangeImportant = interpreter?.MarkAsModified(dataName, xPreviousState, changes, change, xToAdd) ?? true;
				if (change.IsChangeImportant)
				{
					xToAdd.Add(new XElement(_HistoryElementStatus, HistoryElementStatus.Created.GetDescription()));
				}
			}

			//Zapamiętuje updatey zeby je odnaleźć w osobym kroku - generalnie updaty musze zapisac,  pod koniec
			foreach (var change in changes.Where(x => x.Type == XmlElementChangeType.Updated))
			{
				// Taken before the value pass, so each updated entry keeps a reference to its
				// node.
				change.UpdatedXElement = xResult.GetElement(change.XPath);
			}

			//Modyfikacje wartości oraz dodane i usunięte wartości nie będące elementami kolekcji
			foreach (var change in changes.Where(x => x.Type == XmlElementChangeType.Updated ||
			                                          (x.Type == XmlElementChangeType.Added && !x.IsCollectionValue) ||
			                                          (x.Type == XmlElementChangeType.Missing && !x.IsCollectionValue)))
			{
				// A node that does not exist yet is created from the XPath; missing values are set
				// to null, others to the recorded value.
				var xToChange = xResult.GetElement(change.XPath) ?? xResult.CreateNodeFromXPath(change.XPath);
				xToChange.Value = change.Type == XmlElementChangeType.Missing ? null : change.Value;

				change.IsChangeImportant = interpreter?.MarkAsModified(dataName, xPreviousState, changes, change, xToChange) ?? true;
				if (!change.IsChangeImportant)
					continue;

				//Pola dodatkowe znajdujące się w kolekcjach - oznaczam specjalnie te które zmieniły się wewnątrz kolekcji
				if (change.IsPartOfCollection && xToChange.Parent?.Element(_HistoryElementStatus) == null)
				{
					// The row gets Updated only when it has no status yet, so a row already marked
					// Created keeps that status.
					xToChange.Parent?.Add(new XElement(_HistoryElementStatus, HistoryElementStatus.Updated.GetDescription()));
				}
			}

			// Missing rows are put back last, after the value pass, so they do not take part in
			// it. Each one is inserted after the element at its index and tagged Deleted so the
			// view can show it as deleted.
			foreach (var change in changes
				         .Where(x => x.Type == XmlElementChangeType.Missing && x.IsCollectionValue).OrderBy(x => x.XPathIndex))
			{
				// Mirrors the insertion of added rows, but places the deleted row after the
				// element at its index.
				var xToAdd = new XElement(change.OrginalXElement);
				var xCurrent = xResult.GetElement(change.XPath);
				if (xCurrent == null)
				{
					xCurrent = xResult.CreateNodeFromXPath(change.XPath);
					xCurrent.ReplaceWith(xToAdd);
				}
				else
					xCurrent.AddAfterSelf(xToAdd);
				
				change.IsChangeImportant = interpreter?.MarkAsModified(dataName, xPreviousState, changes, change, xToAdd) ?? true;
				if (change.IsChangeImportant)
				{
					xToAdd.Add(new XElement(_HistoryElementStatus, HistoryElementStatus.Deleted.GetDescription()));
				}
			}

			return xResult;
		}

		/// <summary>
		/// This takes apart xEntityData: collection rows move to the History paths, with
		/// Unchanged as the default status, and everything left is moved under the new root. The
		/// input must not be used afterwards.
		/// </summary>
		private XDocument ConvertEntityDataToHistoryData(string historyDataName, XDocument xEntityData,
			Dictionary<string, string> changedCollectionPaths)
		{
			var xResult = new XDocument();
			xResult.Add(new XElement(historyDataName));
			foreach (var pair in changedCollectionPaths)
			{
				string orginalPath = pair.Key;
				string targetPath = pair.Value;
				// Rows are found by XPath on the entity document; their parent is remembered so it
				// can be dropped once emptied.
				var xOriginals = xEntityData.XPathSelectElements(orginalPath).ToList();
				var xOrginalParent = xOriginals.FirstOrDefault()?.Parent;
				XElement xTargetParent = null;
				foreach (var xElement in xOriginals)
				{
					XElement xTarget;
					// The first row creates the whole target path and fixes the parent; later rows
					// are new siblings named by the leaf of the target path.
					if (xTargetParent == null)
					{
						xTarget = xResult.CreateNodeFromXPath(targetPath);
						xTargetParent = xTarget.Parent;
					}
					else
					{
						xTarget = new XElement(targetPath.Name());
						xTargetParent.Add(xTarget);
					}

					MoveElementChildrens(xTarget, xElement);
					// A status already set by MergeHistoryDetails is kept; only rows with none get
					// Unchanged.
					if (xTarget.Element(_HistoryElementStatus) == null)
						xTarget.Add(new XElement(_HistoryElementStatus, HistoryElementStatus.Unchanged.GetDescription()));
					xElement.Remove();
				}

				// The original container is removed once it is empty, so it does not reappear
				// under the new root.
				if (xOrginalParent?.HasElements == false)
					xOrginalParent.Remove();
			}

			// Everything not moved into a collection path is copied under the history root.
			MoveElementChildrens(xResult.Root, xEntityData.Root);
			return xResult;
		}

		/// <summary>
		/// Recursively copies element names and leaf values from xSource into xTarget and removes
		/// the copied children from xSource; attributes are not copied.
		/// </summary>
		private void MoveElementChildrens(XElement xTarget, XElement xSource)
		{
			// A leaf passes on its text value.
			if (!xSource.HasElements)
			{
				xTarget.Value = xSource.Value;
			}
			else
				foreach (var xElement in xSource.Elements().ToList())
				{
					var xNew = new XElement(xElement.Name);
					MoveElementChildrens(xNew, xElement);
					xTarget.Add(xNew);
					xElement.Remove();
				}
		}

		/// <summary>
		/// Falls back to the base interpreter when no specific interpreter accepts the data name.
		/// </summary>
		private IEntityHistoryInterpreter GetEntityHistoryInterpreter(string dataName)
			=> _entityHistoryInterpreters.Value.FirstOrDefault(x => x.IsSupported(dataName))
			   ?? _baseHistoryInterpreter.Value;

		/// <summary>
		/// Sets an existing child's value or adds the child, using the value's string form.
		/// </summary>
		private static void SetElementValue(XElement xData, string name, object value)
		{
			var xElement = xData.Element(name);
			if (xElement == null)
				xData.Add(new XElement(name, value != null ? value.ToString() : null));
			else
				xElement.Value = value != null ? value.ToString() : null;
		}

		/// <summary>
		/// Sets an existing attribute's value or adds the attribute, using the value's string form.
		/// </summary>
		private static void SetElementAttribute(XElement xData, XName name, object value)
		{
			var xAttribute = xData.Attribute(name);
			if (xAttribute == null)
				xData.Add(new XAttribute(name, value != null ? value.ToString() : null));
			else
				xAttribute.Value = value != null ? value.ToString() : null;
		}
	}
}
