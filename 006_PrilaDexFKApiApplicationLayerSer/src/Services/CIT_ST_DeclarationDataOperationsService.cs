/*
 * Provides the server-side operations for a declaration form with two row sections, PartB and
 * PartE. ExecuteOperation dispatches by operation name inside an OperationContext to a handler.
 * Each handler builds a typed declaration DTO from the operation arguments through
 * metadataDTOFactory, changes it or its XML, and returns an OperationResult. The handlers cover
 * four tasks: copying selected PartE rows into PartB, importing rows from the last confirmed
 * declaration's stored fields after a yes/no prompt, flagging duplicate rows on Update, and
 * cascading province, district and commune choices into codes on ValueChanged. GetOperations
 * advertises these operations, and CanExecuteOperation admits the same four names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Its only state is the injected services, all set once in the constructor, so every call gets
    /// its data from ExecuteOperationArgs.
    /// </summary>
    public class CIT_ST_DeclarationDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        protected readonly IDataToValuesService dataToValuesService;
        private readonly IDeclarationsRepository declarationsRepository;
        private readonly IDeclarationDataRepository declarationDataRepository;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IShowMessage showMessage;

        /// <summary>
        /// Row-collection XPaths for the two sections. They serve as keys in the import result and
        /// as the value ValueChanged compares DataXPath against to pick a section.
        /// </summary>
        private static readonly string XPath_CIT_ST_DeclarationPartB_Row = XPathExtensions.JoinWithRoot("CIT_ST_Declaration", "PartB");
        private static readonly string XPath_CIT_ST_DeclarationPartE_Row = XPathExtensions.JoinWithRoot("CIT_ST_Declaration", "PartE");

        /// <summary>
        /// Root path of the declaration, placed first in allOperations.
        /// </summary>
        private static readonly string XPath_CIT_ST_Declaration = XPathExtensions.JoinWithRoot("CIT_ST_Declaration");

        /// <summary>
        /// These are element local names, not XPaths. The import passes the two part names to
        /// Descendants to find the row containers in the incoming XML.
        /// </summary>
        private const string CIT_ST_Declaration = "CIT_ST_Declaration";
        private const string CIT_ST_DeclarationPartB = "PartB";
        private const string CIT_ST_DeclarationPartE = "PartE";
        /// <summary>
        /// Inserted through {0} into the two import messages only when the current declaration is a
        /// correction; otherwise an empty string is inserted.
        /// </summary>
        private const string CIT_ST_CorrectionSubstring = " za obecny rok";
        private const string CIT_ST_ImportQuestion = "Do listy zakładów(oddziałów) zostaną dodane pozycje z ostatniej zatwierdzonej deklaracji{0}.";
        private const string CIT_ST_ImportInfo = "Brak zatwierdzonej deklaracji CIT-8ST{0}. Nie można zaimportować danych.";
        private const string CIT_ST_InfoAboutFactoryAddedMoreTimesThenOne = "Informacje o tym samym zakładzie zostały dodane na listę więcej niż 1 raz.";

        /// <summary>
        /// Stored fields with exactly this number are imported as PartE rows, and any higher number
        /// as PartB rows. For example, 10001 goes to PartE, and 10002 goes to PartB, but only when
        /// IncludeCITA is true.
        /// </summary>
        private const int CIT_8ST_DeclarationPartEField = 10001;

        /// <summary>
        /// Each row XPath is passed through JoinWithRoot again here; GetOperations checks this
        /// array.
        /// </summary>
        private static string[] linkOperations =
        {
            XPathExtensions.JoinWithRoot(XPath_CIT_ST_DeclarationPartE_Row),
            XPathExtensions.JoinWithRoot(XPath_CIT_ST_DeclarationPartB_Row)
        };

        /// <summary>
        /// Holds three paths: the root path followed by the two entries of linkOperations, and
        /// DataXPaths returns exactly these.
        /// </summary>
        private static string[] allOperations = new[] { XPath_CIT_ST_Declaration }.Concat(linkOperations).ToArray();

        public static IList<string> DataXPaths
        {
            get { return allOperations; }
        }

        public CIT_ST_DeclarationDataOperationsService(IMetadataDTOFactory metadataDTOFactory,
            IDeclarationsRepository declarationsRepository,
            IDeclarationDataRepository declarationDataRepository,
            IDataToValuesService dataToValuesService,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IShowMessage showMessage)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.dataToValuesService = dataToValuesService;
            this.declarationsRepository = declarationsRepository;
            this.declarationDataRepository = declarationDataRepository;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.showMessage = showMessage;
        }

        /// <summary>
        /// Returns true only for the four names ExecuteOperation handles. Any other name gets
        /// false, although ExecuteOperation would still answer it with a warning result rather than
        /// fail.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "CopyToCITA":
                case "CopyFromLastDeclaration":
				case "Update":
				case "ValueChanged":
					return new OperationResult(operationArgs, true);
				default:
					return new OperationResult(operationArgs, false);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The context is disposed when the handler returns, whether it ends through an early
            // return or an exception, so every handler runs entirely inside it.
            using (new OperationContext())
            {
                switch (operationArgs.OperationName)
                {
                    case "CopyToCITA":
                        return CopyToCITA(operationArgs);
                    case "CopyFromLastDeclaration":
                        return CopyFromLastDeclaration(operationArgs);
					case "Update":
						return ExecuteOperationUpdate(operationArgs);
					case "ValueChanged":
						return ExecuteOperationValueChanged(operationArgs);
					default:
                        // An unknown name yields a warning result instead of an exception.
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        /// <summary>
        /// Processes each selected grid row of PartE in turn. It reads only the named columns into
        /// a light DTO, builds a new PartB row from them, and appends that row to PartB. When
        /// nothing is selected, no row is added, but the full data and the message are still
        /// returned.
        /// </summary>
        private OperationResult CopyToCITA(ExecuteOperationArgs operationArgs)
        {
            var customizationArgs = new CustomizationArgs(operationArgs);

            var declaration = metadataDTOFactory.Create<CIT_ST_Declaration>(operationArgs);

            foreach (var row in customizationArgs.SelectedGridItems)
            {
                var partE = declaration.PartE.GetItem<CIT_ST_DeclarationPartELight>(row,
                    nameof(CIT_ST_DeclarationPartELight.FullName),
                    nameof(CIT_ST_DeclarationPartELight.Province),
                    nameof(CIT_ST_DeclarationPartELight.ProvinceCode),
                    nameof(CIT_ST_DeclarationPartELight.DistrictId),
                    nameof(CIT_ST_DeclarationPartELight.District),
                    nameof(CIT_ST_DeclarationPartELight.DistrictCode),
                    nameof(CIT_ST_DeclarationPartELight.CommuneId),
                    nameof(CIT_ST_DeclarationPartELight.Commune),
                    nameof(CIT_ST_DeclarationPartELight.CommuneCode),
                    nameof(CIT_ST_DeclarationPartELight.CommuneKind),
                    nameof(CIT_ST_DeclarationPartELight.NIP));

                // Id 0 matches the zero Id the import writes into copied rows, so the new row does
                // not take the source row's identity. _Modified marks the row as changed.
                var partB = new CIT_ST_DeclarationPartBLight
                {
                    Id = 0,
                    FullName = partE.FullName,
                    Province = partE.Province,
                    ProvinceCode = partE.ProvinceCode,
                    DistrictId = partE.DistrictId,
                    District = partE.District,
                    DistrictCode = partE.DistrictCode,
                    CommuneId = partE.CommuneId,
                    Commune = partE.Commune,
                    CommuneCode = partE.CommuneCode,
                    CommuneKind = partE.CommuneKind,
                    NIP = partE.NIP,
                    _Modified = true
                };

                // These names pick the PartB columns handed to AddItem. They follow the properties
                // set in the initializer above, so a property added there belongs in this list as
                // well.
                declaration.PartB.AddItem(partB, new[]
                {
                    nameof(partB.Id),
                    nameof(partB.FullName),
                    nameof(partB.Province),
                    nameof(partB.ProvinceCode),
                    nameof(partB.DistrictId),
                    nameof(partB.District),
                    nameof(partB.DistrictCode),
                    nameof(partB.CommuneId),
                    nameof(partB.Commune),
                    nameof(partB.CommuneCode),
                    nameof(partB.CommuneKind),
                    nameof(partB.NIP)
                });
            }

            // Returns the full declaration data with an informational message merged in. Merge is
            // given dataToValuesService to combine the two results.
            return metadataDTOFactory.GetFullDataResult(declaration, operationArgs)
                .Merge(new OperationResult(operationArgs, "Skopiowano dane."), dataToValuesService);
        }

        /// <summary>
        /// Finds the last confirmed declaration that has the current declaration's type and period
        /// date. For a correction, the found declaration's Period must also equal the current one.
        /// If it does not, the id is reset to 0 and the user only sees the "no confirmed
        /// declaration" info message.
        /// </summary>
        private OperationResult CopyFromLastDeclaration(ExecuteOperationArgs operationArgs)
        {
            var customizationArgs = new CustomizationArgs(operationArgs);

            var currentDeclaration = declarationsRepository.ReadDeclaration(customizationArgs.Id);

            var declarationId = declarationsRepository.GetLastConfirmedDeclarationId(currentDeclaration.DeclarationType, currentDeclaration.PeriodDate);

            // The found declaration is read only when the current one is a correction and a
            // candidate exists, so plain declarations skip this extra read.
            if (declarationId > 0 && currentDeclaration.IsCorrection)
            {
                var declaration = declarationsRepository.ReadDeclaration(declarationId);
                if (currentDeclaration.Period.CompareTo(declaration.Period) != 0)
                    declarationId = 0;
            }

            if (declarationId > 0)
            {
                // Asks a yes/no question whose text gains the correction suffix for corrections.
                // Any answer other than Yes returns an empty result and leaves the form unchanged.
                var result = showMessage.ShowMessage(string.Format(CIT_ST_ImportQuestion, currentDeclaration.IsCorrection ? CIT_ST_CorrectionSubstring : string.Empty), "Import danych",
                    PossibleResults.YesNo,
                    MessageType.Question,
                    MessageResult.OK,
                    null);

                if (result != MessageResult.Yes)
                    return new OperationResult(operationArgs);

                // Decides whether stored PartB rows are imported along with the PartE rows.
                var includeCITA = Convert.ToBoolean(operationArgs.OperationParams["IncludeCITA"]);

                // Imported rows are appended to the existing PartE and PartB containers of the
                // incoming document. Rows already on the form therefore stay, and the imported
                // rows follow them.
                var xDoc = operationArgs.Data.GetXDocument();
                var xmlPartE = xDoc?.Descendants(CIT_ST_DeclarationPartE)?.FirstOrDefault();
                var xmlPartB = xDoc?.Descendants(CIT_ST_DeclarationPartB)?.FirstOrDefault();
                // Keeps only fields numbered 10001 or higher whose ExtendedFields is non-empty and
                // starts with '<' after leading whitespace, so only values that look like XML
                // reach XElement.Parse. ToList reads all the fields before the loop starts.
                foreach (var values in declarationDataRepository.ReadDeclarationFields(declarationId)
                    .Where(x => x.FieldNumber >= CIT_8ST_DeclarationPartEField && !string.IsNullOrEmpty(x.ExtendedFields) && x.ExtendedFields.TrimStart().StartsWith("<")).ToList())
                {
                    // Each stored field holds one row element. Its Id child is set to "0" so the
                    // copy does not carry the old row's id.
                    var xElement = XElement.Parse(values.ExtendedFields);
                    xElement.Element("Id").Value = "0";

                    if (values.FieldNumber == CIT_8ST_DeclarationPartEField)
                        xmlPartE.Add(xElement);
                    else
                    {
                        if (includeCITA)
                            xmlPartB.Add(xElement);
                    }
                }

                // Both containers are returned under their row XPaths, including PartB when
                // IncludeCITA left it unchanged.
                return new OperationResult(operationArgs, new Dictionary<string, object>
                {
                    { XPath_CIT_ST_DeclarationPartE_Row, xmlPartE },
                    { XPath_CIT_ST_DeclarationPartB_Row, xmlPartB }
                });
            }

            // Reached when no confirmed declaration exists, or when a correction's period did not
            // match.
            return new OperationResult(operationArgs, string.Format(CIT_ST_ImportInfo, currentDeclaration.IsCorrection ? CIT_ST_CorrectionSubstring : string.Empty), MessageSeverity.Info);
        }

		/// <summary>
		/// Checks every row against all rows of its section. Because each row matches itself, a
		/// count above 1 means a real duplicate. For example, three identical rows give a count of
		/// 3 each, so all three get the error. Two rows that differ only in Street give a count of
		/// 1 each, so neither is flagged.
		/// </summary>
		private OperationResult ExecuteOperationUpdate(ExecuteOperationArgs operationArgs)
		{
			var declaration = metadataDTOFactory.Create<CIT_ST_Declaration>(operationArgs);

			var dublicateFacilitiesPartB = declaration.PartB.GetItems<CIT_ST_DeclarationPartB>();
			var dublicateFacilitiesPartE = declaration.PartE.GetItems<CIT_ST_DeclarationPartE>();
			// For PartB, a duplicate must agree on all 20 listed fields, address fields included.
			// The work grows with the square of the row count.
			foreach (var facilityB in dublicateFacilitiesPartB)
			{
				if (dublicateFacilitiesPartB.Where(x => 
				(x.FullName.Value == facilityB.FullName.Value &&
                x.ShortName.Value == facilityB.ShortName.Value &&
                x.NIP.Value == facilityB.NIP.Value &&
                x.StartDate.Value == facilityB.StartDate.Value &&
                x.Country.Value == facilityB.Country.Value &&
                x.GUSCode.Value == facilityB.GUSCode.Value &&
                x.Province.Value == facilityB.Province.Value &&
                x.ProvinceCode.Value == facilityB.ProvinceCode.Value &&
                x.DistrictId.Value == facilityB.DistrictId.Value &&
                x.District.Value == facilityB.District.Value &&
                x.DistrictCode.Value == facilityB.DistrictCode.Value &&
                x.CommuneId.Value == facilityB.CommuneId.Value &&
                x.Commune.Value == facilityB.Commune.Value &&
                x.CommuneCode.Value == facilityB.CommuneCode.Value &&
                x.CommuneKind.Value == facilityB.CommuneKind.Value &&
                x.Place.Value == facilityB.Place.Value &&
                x.PostCode.Value == facilityB.PostCode.Value &&
                x.Street.Value == facilityB.Street.Value &&
                x.HouseNo.Value == facilityB.HouseNo.Value &&
                x.ApartmentNo.Value == facilityB.ApartmentNo.Value)).Count() > 1)
				{
					facilityB.AddError(CIT_ST_InfoAboutFactoryAddedMoreTimesThenOne);
				}
			}
			// For PartE, a duplicate must agree on 12 fields: the territorial codes and names,
			// FullName and NIP.
			foreach (var facility in dublicateFacilitiesPartE)
			{
				if (dublicateFacilitiesPartE.Where(x =>
				(x.GUSCode.Value == facility.GUSCode.Value &&
				x.Province.Value == facility.Province.Value &&
				x.ProvinceCode.Value == facility.ProvinceCode.Value &&
				x.DistrictId.Value == facility.DistrictId.Value &&
				x.District.Value == facility.District.Value &&
				x.DistrictCode.Value == facility.DistrictCode.Value &&
				x.CommuneId.Value == facility.CommuneId.Value &&
				x.Commune.Value == facility.Commune.Value &&
				x.CommuneCode.Value == facility.CommuneCode.Value &&
				x.CommuneKind.Value == facility.CommuneKind.Value &&
				x.FullName.Value == facility.FullName.Value &&
				x.NIP.Value == facility.NIP.Value)).Count() > 1)
				{
					facility.AddError(CIT_ST_InfoAboutFactoryAddedMoreTimesThenOne);
				}
			}

			// Returns the declaration through GetResult, carrying any errors added above.
			return metadataDTOFactory.GetResult(declaration, operationArgs);
		}

		/// <summary>
		/// Acts only when EventParams is present and exactly one row is selected. The selected
		/// value is used as an index into the list of rows read from the chosen section. In every
		/// other case the DTO is returned unchanged.
		/// </summary>
		private OperationResult ExecuteOperationValueChanged(ExecuteOperationArgs operationArgs)
		{
			//Pobranie DTO
			var _DTO = metadataDTOFactory.Create<CIT_ST_Declaration>(operationArgs);

			if (operationArgs.OperationParams.ContainsKey("EventParams"))
			{
				// A missing list, an empty selection or several selected rows all make the Count
				// test fail, and no field changes.
				var selected = operationArgs.GetParam<List<int>>("SelectedItems");
				if (selected?.Count == 1)
				{
					var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;

					// An exact match on the PartE row XPath chooses PartE; every other DataXPath
					// falls through to the PartB branch.
					if (operationArgs.DataXPath.Equals(XPath_CIT_ST_DeclarationPartE_Row))
					{
						//Pobranie rekordu, na którym jest zaznaczony wiersz
						var rowToChange = _DTO.PartE.GetItems<CIT_ST_DeclarationPartELight>(
							 nameof(CIT_ST_DeclarationPartELight.Id),
							 nameof(CIT_ST_DeclarationPartELight.ProvinceCode),
							 nameof(CIT_ST_DeclarationPartELight.GUSCode),
							 nameof(CIT_ST_DeclarationPartELight.DistrictId),
							 nameof(CIT_ST_DeclarationPartELight.District),
							 nameof(CIT_ST_DeclarationPartELight.DistrictCode),
							 nameof(CIT_ST_DeclarationPartELight.CommuneId),
							 nameof(CIT_ST_DeclarationPartELight.Commune),
							 nameof(CIT_ST_DeclarationPartELight.CommuneCode),
							 nameof(CIT_ST_DeclarationPartELight.CommuneKind))[selected.First()];

						// Branches are tested with Contains in this order. Any field path
						// containing "Province", including one for ProvinceCode, therefore takes
						// this branch before the district and commune tests run.
						if (eventParams.FieldPath.Contains("Province"))
						{
							// The new value is looked up as a string key in the "Rejony"
							// dictionary, which supplies ProvinceCode and GUSCode for the row.
							var row = tradeDictionaryElementsService.GetElement("Rejony", eventParams.NewValue.ToString()) as TradeDictionaryElement;
							rowToChange.ProvinceCode = row.ProvinceCode;
							rowToChange.GUSCode = row.GUSCode;
							// A new province makes the earlier district and commune choices stale.
							// Each is cleared only if its code is non-empty, with -1 written as
							// its id.
							if (!string.IsNullOrEmpty(rowToChange.DistrictCode))
							{
								rowToChange.DistrictCode = string.Empty;
								rowToChange.District = string.Empty;
								rowToChange.DistrictId = -1;
							}
							if (!string.IsNullOrEmpty(rowToChange.CommuneCode))
							{
								rowToChange.CommuneCode = string.Empty;
								rowToChange.CommuneId = -1;
								rowToChange.Commune = string.Empty;
								rowToChange.CommuneKind = string.Empty;
							}
							// SetItem writes back only the named columns, so a column changed
							// above but left off this list would not reach the DTO.
							rowToChange._Modified = true;
							_DTO.PartE.SetItem(rowToChange, nameof(CIT_ST_DeclarationPartELight.GUSCode),
								nameof(CIT_ST_DeclarationPartELight.ProvinceCode),
								nameof(CIT_ST_DeclarationPartELight.DistrictCode),
								nameof(CIT_ST_DeclarationPartELight.DistrictId),
								nameof(CIT_ST_DeclarationPartELight.District),
								nameof(CIT_ST_DeclarationPartELight.CommuneCode),
								nameof(CIT_ST_DeclarationPartELight.CommuneId),
								nameof(CIT_ST_DeclarationPartELight.Commune),
								nameof(CIT_ST_DeclarationPartELight.CommuneKind));
						}
						else if (eventParams.FieldPath.Contains("DistrictId"))
						{
							// A value that does not parse as an int leaves the row untouched.
							if (int.TryParse(eventParams.NewValue.ToString(), out int id))
							{
								// GUSCode follows the most specific level chosen. It takes the
								// province's GUSCode first, then the district code, then the
								// commune code.
								var row = tradeDictionaryElementsService.GetElement("Powiaty", id) as TradeDictionaryElement;
								rowToChange.DistrictId = row.Id;
								rowToChange.District = row.Title;
								rowToChange.DistrictCode = row.DistrictCode;
								rowToChange.GUSCode = row.DistrictCode;
								// The old commune belongs to the previous district, so it is
								// cleared whenever a commune code was set.
								if (!string.IsNullOrEmpty(rowToChange.CommuneCode))
								{
									rowToChange.CommuneCode = string.Empty;
									rowToChange.CommuneId = -1;
									rowToChange.CommuneKind = string.Empty;
									rowToChange.Commune = string.Empty;
								}
								rowToChange._Modified = true;
								_DTO.PartE.SetItem(rowToChange, nameof(CIT_ST_DeclarationPartELight.GUSCode),
									nameof(CIT_ST_DeclarationPartELight.DistrictId),
									nameof(CIT_ST_DeclarationPartELight.District),
									nameof(CIT_ST_DeclarationPartELight.DistrictCode),
									nameof(CIT_ST_DeclarationPartELight.CommuneId),
									nameof(CIT_ST_DeclarationPartELight.Commune),
									nameof(CIT_ST_DeclarationPartELight.CommuneCode),
									nameof(CIT_ST_DeclarationPartELight.CommuneKind));
							}
						}
						else if (eventParams.FieldPath.Contains(nameof(CIT_ST_DeclarationPartELight.CommuneId)))
						{
							// Choosing a commune sets the commune fields and GUSCode but leaves
							// province and district as they are.
							if (int.TryParse(eventParams.NewValue.ToString(), out int id))
							{
								var row = tradeDictionaryElementsService.GetElement("Gminy", id) as TradeDictionaryElement;
								rowToChange.CommuneId = row.Id;
								rowToChange.Commune = row.Title;
								rowToChange.CommuneCode = row.CommuneCode;
								rowToChange.CommuneKind = row.CommuneKind;
								rowToChange.GUSCode = row.CommuneCode;
								rowToChange._Modified = true;
								_DTO.PartE.SetItem(rowToChange, nameof(CIT_ST_DeclarationPartELight.GUSCode),
									nameof(CIT_ST_DeclarationPartELight.CommuneId),
									nameof(CIT_ST_DeclarationPartELight.Commune),
									nameof(CIT_ST_DeclarationPartELight.CommuneCode),
									nameof(CIT_ST_DeclarationPartELight.CommuneKind));
							}
						}
					}
					else
					{
						// The PartB branch runs the same province, district and commune cascade on
						// the PartB row.
						var rowToChange = _DTO.PartB.GetItems<CIT_ST_DeclarationPartBLight>(
							nameof(CIT_ST_DeclarationPartBLight.Id),
							nameof(CIT_ST_DeclarationPartBLight.ProvinceCode),
							nameof(CIT_ST_DeclarationPartBLight.GUSCode),
							nameof(CIT_ST_DeclarationPartBLight.DistrictCode),
							nameof(CIT_ST_DeclarationPartBLight.DistrictId),
							nameof(CIT_ST_DeclarationPartBLight.District),
							nameof(CIT_ST_DeclarationPartBLight.CommuneCode),
							nameof(CIT_ST_DeclarationPartBLight.CommuneId),
							nameof(CIT_ST_DeclarationPartBLight.Commune),
							nameof(CIT_ST_DeclarationPartBLight.CommuneKind))[selected.First()];
						if (eventParams.FieldPath.Contains("Province"))
						{
							var row = tradeDictionaryElementsService.GetElement("Rejony", eventParams.NewValue.ToString()) as TradeDictionaryElement;
							rowToChange.ProvinceCode = row.ProvinceCode;
							rowToChange.GUSCode = row.GUSCode;
							if (!string.IsNullOrEmpty(rowToChange.DistrictCode))
							{
								rowToChange.DistrictCode = string.Empty;
								rowToChange.District = string.Empty;
								rowToChange.DistrictId = -1;
							}
							if (!string.IsNullOrEmpty(rowToChange.CommuneCode))
							{
								rowToChange.CommuneCode = string.Empty;
								rowToChange.CommuneId = -1;
								rowToChange.Commune = string.Empty;
								rowToChange.CommuneKind = string.Empty;
							}
							rowToChange._Modified = true;
							_DTO.PartB.SetItem(rowToChange, nameof(CIT_ST_DeclarationPartBLight.GUSCode),
								nameof(CIT_ST_DeclarationPartBLight.ProvinceCode),
								nameof(CIT_ST_DeclarationPartBLight.DistrictId),
								nameof(CIT_ST_DeclarationPartBLight.District),
								nameof(CIT_ST_DeclarationPartBLight.DistrictCode),
								nameof(CIT_ST_DeclarationPartBLight.CommuneId),
								nameof(CIT_ST_DeclarationPartBLight.Commune),
								nameof(CIT_ST_DeclarationPartBLight.CommuneCode),
								nameof(CIT_ST_DeclarationPartBLight.CommuneKind));
						}
						else if (eventParams.FieldPath.Contains("DistrictId"))
						{
							if (int.TryParse(eventParams.NewValue.ToString(), out int id))
							{
								var row = tradeDictionaryElementsService.GetElement("Powiaty", id) as TradeDictionaryElement;
								rowToChange.DistrictCode = row.DistrictCode;
								// This branch stores the parsed id, while the PartE branch stores
								// the dictionary row's Id.
								rowToChange.DistrictId = id;
								rowToChange.District = row.Title;
								rowToChange.GUSCode = row.DistrictCode;
								if (!string.IsNullOrEmpty(rowToChange.CommuneCode))
								{
									rowToChange.CommuneCode = string.Empty;
									rowToChange.CommuneId = -1;
									rowToChange.Commune = string.Empty;
									rowToChange.CommuneKind = string.Empty;
								}
								rowToChange._Modified = true;
								_DTO.PartB.SetItem(rowToChange, nameof(CIT_ST_DeclarationPartBLight.GUSCode),
									nameof(CIT_ST_DeclarationPartBLight.DistrictId),
									nameof(CIT_ST_DeclarationPartBLight.District),
									nameof(CIT_ST_DeclarationPartBLight.DistrictCode),
									nameof(CIT_ST_DeclarationPartBLight.CommuneId),
									nameof(CIT_ST_DeclarationPartBLight.Commune),
									nameof(CIT_ST_DeclarationPartBLight.CommuneCode),
									nameof(CIT_ST_DeclarationPartBLight.CommuneKind));
							}
						}
						else if (eventParams.FieldPath.Contains(nameof(CIT_ST_DeclarationPartBLight.CommuneId)))
						{
							if (int.TryParse(eventParams.NewValue.ToString(), out int id))
							{
								var row = tradeDictionaryElementsService.GetElement("Gminy", id) as TradeDictionaryElement;
								// The parsed id is stored here as well, where PartE uses row.Id.
								rowToChange.CommuneId = id;
								rowToChange.Commune = row.Title;
								rowToChange.CommuneCode = row.CommuneCode;
								rowToChange.CommuneKind = row.CommuneKind;
								rowToChange.GUSCode = row.CommuneCode;
								rowToChange._Modified = true;
								_DTO.PartB.SetItem(rowToChange, nameof(CIT_ST_DeclarationPartBLight.GUSCode),
									nameof(CIT_ST_DeclarationPartBLight.CommuneId),
									nameof(CIT_ST_DeclarationPartBLight.Commune),
									nameof(CIT_ST_DeclarationPartBLight.CommuneCode),
									nameof(CIT_ST_DeclarationPartBLight.CommuneKind));
							}
						}
					}
				}
			}
			// The DTO is returned whether or not any branch changed it.
			return metadataDTOFactory.GetResult(_DTO, operationArgs);
		}

		/// <summary>
		/// Builds a warning that names both the operation and its data XPath.
		/// </summary>
		public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Warning);
        }

        /// <summary>
        /// CRUD operation names return null. Any other name is searched for in the list from
        /// GetOperations.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Every data path gets Update, which is shown as a UI action with a label, and
        /// ValueChanged.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result =  new List<DataOperation>
            {
                new UIDataOperationExt(dataXPath, "Update", "Zapisz", "", "", null),
                new DataOperation(dataXPath, "ValueChanged", null)
            };

            // The test reads only the static linkOperations array, not dataXPath, so it gives the
            // same answer on every call.
            if (linkOperations.Contains(XPath_CIT_ST_DeclarationPartE_Row))
            {
                // Both copy operations are marked with these two parameters, AppSide and WithUI.
                var appWithUiOperationParams = new[] { "AppSide", "WithUI" };

                result.Add(new DataOperation(dataXPath, "CopyToCITA", appWithUiOperationParams));
                result.Add(new DataOperation(dataXPath, "CopyFromLastDeclaration", appWithUiOperationParams));
            }

            return result;
        }
    }
}
