/*
 * Runs the operations a client can ask for on a VAT_UEK declaration held as XML: adding and
 * removing Było/Jest correction pairs in PartF, counting them, restoring PartF from the
 * repository, and validating the whole declaration. GetOperations lists which operation names
 * apply to each of the two paths in DataXPaths, CanExecuteOperation gates them, and
 * ExecuteOperation sends each name to a private handler. Each handler reads the document from
 * operationArgs.Data, edits or inspects the PartF element in place, and returns an
 * OperationResult. That result carries data updates keyed by DataXPath, message updates for the
 * client, or error and warning messages. Rows in PartF pair by FieldNumber, so a Było row and a
 * Jest row sharing one number form one correction.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Transactions;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class DeclarationDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// Used only by Validation, to build the typed declaration whose own Validate rules run
        /// before the PartF pair checks.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        /// <summary>
        /// Used only by RestoreSectionF, to reload the stored section F by declaration Id.
        /// </summary>
        private readonly IVAT_UEDeclarationRepository vat_UEDeclarationRepository;

        /// <summary>
        /// Builds a new array on each read; these are the two paths that GetOperations recognises,
        /// the PartF path and the declaration root.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "VAT_UEK_Declaration".JoinWithRoot("PartF"),
                    "VAT_UEK_Declaration".JoinWithRoot()
                };
            }
        }

        public DeclarationDataOperationsService(IMetadataDTOFactory metadataDTOFactory, IVAT_UEDeclarationRepository vat_UEDeclarationRepository)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.vat_UEDeclarationRepository = vat_UEDeclarationRepository;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null OperationParams or a null IsEdited value yields false, so only an explicit
            // true enables the edit operations.
            bool hasValue = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();

            // ShowCorrectionsOnly only recounts rows without changing them, so it is allowed
            // whether or not the declaration is being edited.
            if(operationArgs.OperationName == "ShowCorrectionsOnly")
            {
                return new OperationResult(operationArgs, true);
            }

            return new OperationResult(operationArgs, hasValue);
        }

        /// <summary>
        /// Names not handled here fall through to ExecuteOperationNotImplemented, which returns an
        /// error result instead of throwing.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "AddCorrection":
                    return AddCorrection(operationArgs);
                case "RemoveCorrection":
                    return RemoveCorrection(operationArgs);
                case "ShowCorrectionsOnly":
                    return ShowCorrectionsOnly(operationArgs);
                case "RestoreSectionF":
                    return RestoreSectionF(operationArgs);
                case "Validation":
                    return Validation(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ShowCorrectionsOnly(ExecuteOperationArgs operationArgs)
        {
            // A missing ShowOnlyCorrected value leaves the counters untouched, because the check
            // below needs HasValue.
            var showCorrected = operationArgs.GetParam<bool?>("ShowOnlyCorrected");
            var messageUpdates = new Dictionary<string, object>();

            var partF = operationArgs.Data.GetXDocument()?.Descendants("PartF")?.FirstOrDefault();

            // The totals are written only when the document already holds TotalCountFB and
            // TotalCountFJ elements; otherwise an empty message-update set is returned.
            if (showCorrected.HasValue && partF != null && operationArgs.Data.GetXDocument()?.Descendants("TotalCountFB")?.FirstOrDefault() != null && operationArgs.Data.GetXDocument()?.Descendants("TotalCountFJ")?.FirstOrDefault() != null)
            {
                int countFB;
                int countFJ;
                // With the filter on, only rows flagged Corrected=true count. For example, two
                // Było rows, one of them corrected, plus its Jest give FB=1 and FJ=1, against FB=2
                // and FJ=1 with the filter off.
                if (showCorrected.Value)
                {
                    countFB = partF.Descendants("VAT_UEK_DeclarationPartF").Where((x) => x.Element("Corrected").Value.Equals("true", StringComparison.OrdinalIgnoreCase) && x.Element("CorrectionStatus").Value.Equals("Było", StringComparison.OrdinalIgnoreCase)).Count();
                    countFJ = partF.Descendants("VAT_UEK_DeclarationPartF").Where((x) => x.Element("Corrected").Value.Equals("true", StringComparison.OrdinalIgnoreCase) && x.Element("CorrectionStatus").Value.Equals("Jest", StringComparison.OrdinalIgnoreCase)).Count();
                }
                else
                {
                    countFB = partF.Descendants("VAT_UEK_DeclarationPartF").Where((x) => x.Element("CorrectionStatus").Value.Equals("Było", StringComparison.OrdinalIgnoreCase)).Count();
                    countFJ = partF.Descendants("VAT_UEK_DeclarationPartF").Where((x) => x.Element("CorrectionStatus").Value.Equals("Jest", StringComparison.OrdinalIgnoreCase)).Count();
                }

                // The counts go out as message updates keyed by absolute paths, not as data
                // updates, so the PartF rows themselves are left as they are.
                messageUpdates.Add("/VAT_UEK_Declaration/TotalCountFB", countFB);
                messageUpdates.Add("/VAT_UEK_Declaration/TotalCountFJ", countFJ);
            }

            return new OperationResult(operationArgs, messageUpdates);
        }

        private OperationResult AddCorrection(ExecuteOperationArgs operationArgs)
        {
            var partF = operationArgs.Data.GetXDocument()?.Descendants("PartF")?.FirstOrDefault();

            if (partF == null)
            {
                return new OperationResult(operationArgs, "Coś jest nie tak. Nie znaleziono sekcji F", MessageSeverity.Error);
            }

            // SelectedItems holds row positions among PartF's child elements; the cast expects a
            // List<int>.
            var selectedItems = (List<int>)operationArgs.OperationParams["SelectedItems"];

            if(selectedItems.Count() > 1)
            {
                return new OperationResult(operationArgs, "Zaznacz maksymalnie jeden wpis 'Było', aby dodać korektę", MessageSeverity.Error);
            }

            int? focusedInxed = null;

            // With nothing selected, a new Było/Jest pair is appended at the end under a fresh
            // FieldNumber.
            if (selectedItems.Count() == 0)
            {
                // Starting number used when PartF has no FieldNumber yet; otherwise the largest
                // existing number plus one is used, e.g. rows numbered 40000000 and 40000003 give
                // 40000004.
                int fieldNumber = 40000000;

                if (partF.Descendants("FieldNumber").Count() > 0)
                {
                    fieldNumber = partF.Descendants("FieldNumber").Max((x) => Int32.Parse(x.Value)) + 1;
                }

                partF.Add(PrepareNewEntry(fieldNumber.ToString(), "Było"));
                partF.Add(PrepareNewEntry(fieldNumber.ToString(), "Jest"));

                // The appended pair gets the focus value -2, which is passed to the client as it
                // stands.
                focusedInxed = -2;
            }

            if (selectedItems.Count() == 1)
            {
                var selectedIndex = selectedItems.FirstOrDefault();
                var node = partF.Elements().ElementAt(selectedIndex);

                // Only a Było row can take a correction; the comparison ignores case, so Było and
                // BYŁO both pass.
                if (!node.Element("CorrectionStatus").Value.Equals("BYŁO", StringComparison.OrdinalIgnoreCase))
                {
                    return new OperationResult(operationArgs, "Korektę można dodać tylko do wpisu 'Było'", MessageSeverity.Error);
                }

                var fieldNumber = node.Element("FieldNumber").Value;

                // A FieldNumber seen more than once means a Jest row already shares it with the
                // selected Było, so a second Jest is refused.
                if (partF.Descendants("FieldNumber").Count((x) => x.Value == fieldNumber) > 1)
                {
                    return new OperationResult(operationArgs, "Do zaznaczonego wpisu 'Było' dodano już wpis 'Jest'", MessageSeverity.Error);
                }

                // The Jest row is placed directly after its Było, so the client focuses the next
                // row position and the Było is flagged as corrected.
                node.AddAfterSelf(PrepareNewEntry(fieldNumber, "Jest"));
                focusedInxed = selectedIndex + 1;
                node.Element("Corrected").Value = "true";
            }

            var messageUpdates = new Dictionary<string, object>();
            messageUpdates.Add("ClearSelection", true);
            if (focusedInxed.HasValue)
            { 
                messageUpdates.Add("FocusedRowIndex", focusedInxed.Value);
            }

            var dataUpdates = new Dictionary<string, object>();
            // The whole edited PartF element is sent back as the new value at the operation's data
            // path.
            dataUpdates.Add(operationArgs.DataXPath, partF);

            return new OperationResult(operationArgs, dataUpdates, messageUpdates);
        }

        private OperationResult RemoveCorrection(ExecuteOperationArgs operationArgs)
        {
            var partF = operationArgs.Data.GetXDocument()?.Descendants("PartF")?.FirstOrDefault();

            if (partF == null)
            {
                return new OperationResult(operationArgs, "Nie ma sekcji F", MessageSeverity.Error);
            }

            // Unlike AddCorrection, any number of rows may be selected here; each one and its
            // partner are handled in turn.
            var selectedItems = (List<int>)operationArgs.OperationParams["SelectedItems"];

            if (selectedItems.Count() == 0)
            {
                return new OperationResult(operationArgs, "Nie zaznaczono nic do usunięcia", MessageSeverity.Error);
            }

            List<XElement> elementsToRemove = new List<XElement>();

            // Removal is held back until after this loop because the lookup below finds rows by
            // their count of preceding siblings, and removing early would shift every later index.
            foreach (var idx in selectedItems)
            {
                XElement node = partF.Descendants("VAT_UEK_DeclarationPartF").Where((x) => x.ElementsBeforeSelf().Count() == idx).FirstOrDefault();
                MarkRecordToRemove(elementsToRemove, node);

                // The partner is the row of the other status with the same FieldNumber; ToUpper
                // lets Było or BYŁO in the data match the upper-case target.
                var oppositeCorrectionStatus = node.Element("CorrectionStatus").Value.Equals("BYŁO", StringComparison.OrdinalIgnoreCase) ? "JEST" : "BYŁO";
                var fieldNumber = node.Element("FieldNumber").Value;

                XElement nodeOpposite = partF.Descendants("VAT_UEK_DeclarationPartF").Where((x) => x.Element("CorrectionStatus").Value.ToUpper() == oppositeCorrectionStatus && x.Element("FieldNumber").Value == fieldNumber).FirstOrDefault();
                if(nodeOpposite != null)
                {
                    MarkRecordToRemove(elementsToRemove, nodeOpposite);
                }
            }

            // An empty list means every selected row was a Było that holds a VAT number, which is
            // only reset and not deleted.
            if(elementsToRemove.Count() > 0)
            {
                foreach (var node in elementsToRemove)
                {
                    node.Remove();
                }

                var dataUpdates = new Dictionary<string, object>();
                dataUpdates.Add(operationArgs.DataXPath, partF);

                return new OperationResult(operationArgs, dataUpdates);
            }

            // The reply then carries only a message with severity None and no data updates.
            return new OperationResult(operationArgs, "Zaznaczony wpis nie jest korektą", MessageSeverity.None);
        }

        /// <summary>
        /// A Było row that holds a VAT number is kept and reset to Corrected=false. Any other row,
        /// including a blank Było added by AddCorrection, is queued for deletion once. For example,
        /// selecting the Jest of a pair whose Było has a VAT number deletes the Jest and resets the
        /// Było, while a pair whose Było is blank is deleted whole.
        /// </summary>
        private void MarkRecordToRemove(List<XElement> elementsToRemove, XElement element)
        {
            if (element.Element("CorrectionStatus").Value.Equals("BYŁO", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(element.Element("VATIdentNumber").Value))
            {
                element.Element("Corrected").Value = "false";
            }
            else
            {
                if(!elementsToRemove.Contains(element))
                {
                    elementsToRemove.Add(element);
                }
            }
        }

        /// <summary>
        /// Builds one blank PartF row with Id 0, empty country and VAT fields, and Corrected=true;
        /// both rows of a new pair are built here and differ only in CorrectionStatus.
        /// </summary>
        private XElement PrepareNewEntry(string fieldNumber, string correctionStatus)
        {
            return new XElement("VAT_UEK_DeclarationPartF",
                new XElement("Id", "0"),
                new XElement("FieldNumber", fieldNumber),
                new XElement("CorrectionStatus", correctionStatus),
                new XElement("CountryCode", ""),
                new XElement("VATIdentNumber", ""),
                new XElement("VATIdentNumber2", ""),
                new XElement("ReturnDisplacement", "false"),
                new XElement("ShowRecord", "true"),
                new XElement("Corrected", "true"));
        }


        private OperationResult RestoreSectionF(ExecuteOperationArgs operationArgs)
        {
            // Unlike Validation, this and the other PartF handlers search all descendants for the
            // first PartF element, not just the root's children.
            var actualPartF = operationArgs.Data.GetXDocument()?.Descendants("PartF")?.FirstOrDefault();
            var sectionF = vat_UEDeclarationRepository.ReadVATUESectionFAsXML((int)operationArgs.OperationParams["Id"]);
            // RemoveAll drops the current rows and attributes before the stored rows for the given
            // Id are copied in, so no edited row survives the restore.
            actualPartF.RemoveAll();
            actualPartF.Add(sectionF.Descendants("VAT_UEK_DeclarationPartF"));

            var dataUpdates = new Dictionary<string, object>();
            dataUpdates.Add(operationArgs.DataXPath, actualPartF);

            return new OperationResult(operationArgs, dataUpdates);
        }

        private OperationResult Validation(ExecuteOperationArgs operationArgs)
        {
            OperationResult result = new OperationResult(operationArgs);

            // Only a PartF that is a direct child of the root is validated here.
            var partF = operationArgs.Data.GetXDocument()?.Root?.Element("PartF");

            if(partF == null)
            {
                return new OperationResult(operationArgs, "Brak danych sekcji F deklaracji", MessageSeverity.Error);
            }

            // The typed declaration's own rules run first; their messages are merged ahead of the
            // pair and duplicate checks below.
            var declaration = metadataDTOFactory.Create<VAT_UEK_Declaration>(operationArgs, true);
            if (!declaration.Validate())
            {
                result.Messages.AddRange(declaration?.GetDataValidationResult()?.Messages);
            }

            List<XElement> elementsWith = partF.Elements("VAT_UEK_DeclarationPartF")?.ToList();
            var hasEmpty = false;

            // Each Jest row is checked against the Było sharing its FieldNumber; a Jest without
            // such a Było is skipped.
            foreach (var node in elementsWith.Where((x) => x.Element("CorrectionStatus").Value.Equals("JEST", StringComparison.OrdinalIgnoreCase)))
            {
                var nodeWas = elementsWith.Where((x) => x.Element("CorrectionStatus").Value.Equals("BYŁO", StringComparison.OrdinalIgnoreCase) && x.Element("FieldNumber").Value == node.Element("FieldNumber").Value).FirstOrDefault();

                if(nodeWas != null)
                {
                    // The flag is reset for each pair so that one empty pair does not hide the
                    // field checks of the next.
                    hasEmpty = false;

                    // A Było counts as blank when both its country code and VAT number are blank,
                    // which is the state of a pair added from scratch.
                    var destEmpty = string.IsNullOrWhiteSpace(nodeWas.Element("CountryCode").Value) && string.IsNullOrWhiteSpace(nodeWas.Element("VATIdentNumber").Value);
                    
                    // When both rows are blank, one error is raised for the pair as a whole
                    // instead of one per field.
                    if ((string.IsNullOrWhiteSpace(node.Element("CountryCode").Value) && string.IsNullOrWhiteSpace(node.Element("VATIdentNumber").Value) && string.IsNullOrWhiteSpace(node.Element("VATIdentNumber2").Value)) && destEmpty)
                    {
                        result.Messages.Add(new DataFieldMessage("Para Było/Jest nie może być pusta. Wypełnij wiersz Jest lub usuń parę.", node.GetXPath(), MessageSeverity.Error));
                        hasEmpty = true;
                    }
                    
                    if (!hasEmpty)
                    {
                        // A Jest paired with a blank Było must carry both a country code and a VAT
                        // number.
                        if (destEmpty)
                        {
                            if(string.IsNullOrWhiteSpace(node.Element("CountryCode").Value))
                            {
                                result.Messages.Add(new DataFieldMessage("Kod kraju: Pole jest wymagane", node.Element("CountryCode").GetXPath(), MessageSeverity.Error));
                            }

                            if (string.IsNullOrWhiteSpace(node.Element("VATIdentNumber").Value))
                            {
                                result.Messages.Add(new DataFieldMessage("Numer identyfikacyjny VAT: Pole jest wymagane", node.Element("VATIdentNumber").GetXPath(), MessageSeverity.Error));
                            }
                        }
                        else
                        {
                            // When the Było holds data, a Jest with both fields blank passes; only
                            // a country code without a VAT number, or the reverse, is an error.
                            if (string.IsNullOrWhiteSpace(node.Element("CountryCode").Value) && !string.IsNullOrWhiteSpace(node.Element("VATIdentNumber").Value))
                            {
                                result.Messages.Add(new DataFieldMessage("Kod kraju: Pole jest wymagane", node.Element("CountryCode").GetXPath(), MessageSeverity.Error));
                            }
                            else if (!string.IsNullOrWhiteSpace(node.Element("CountryCode").Value) && string.IsNullOrWhiteSpace(node.Element("VATIdentNumber").Value))
                            {
                                result.Messages.Add(new DataFieldMessage("Numer identyfikacyjny VAT: Pole jest wymagane", node.Element("VATIdentNumber").GetXPath(), MessageSeverity.Error));
                            }
                        }
                    }
                }
            }

            // Tuples compare by value, so rows with the same country code, VAT number and second
            // VAT number fall into one group; only groups of two or more are kept.
            var grouped = elementsWith.Select(x => new Tuple<string, string, string>(x.Element("CountryCode").Value, x.Element("VATIdentNumber").Value, x.Element("VATIdentNumber2").Value)).GroupBy(y => y).Where(z => z.Count() > 1).ToList();

            List<string> xpaths = new List<string>();
            List<string> labels = new List<string>();

            foreach (var duplicatedValue in grouped)
            {
                // Groups whose three values are all blank are skipped, so blank rows are never
                // reported as duplicates.
                if(!string.IsNullOrWhiteSpace(duplicatedValue.Key.Item1) || !string.IsNullOrWhiteSpace(duplicatedValue.Key.Item2) || !string.IsNullOrWhiteSpace(duplicatedValue.Key.Item3))
                {
                    xpaths.Clear();

                    var elements = elementsWith.Where((x) => x.Element("CountryCode").Value.Equals(duplicatedValue.Key.Item1) && x.Element("VATIdentNumber").Value.Equals(duplicatedValue.Key.Item2) && x.Element("VATIdentNumber2").Value.Equals(duplicatedValue.Key.Item3)).ToList();

                    // Rows with Corrected=false are marked for the warning and then removed from
                    // the group's list, so the Jest scan below sees only the remaining rows.
                    var notCorrectedXPaths = elements.Where((x) => x.Element("Corrected").Value.Equals("false", StringComparison.OrdinalIgnoreCase)).Select(x => x.GetXPath())?.ToList();

                    var warningJest = false;

                    if (notCorrectedXPaths.Any())
                    {
                        warningJest = true;

                        xpaths.AddRange(notCorrectedXPaths);

                        elements.RemoveAll(x => notCorrectedXPaths.Contains(x.GetXPath()));
                    }

                    var nonCorrectedRecordsJest = false;

                    // A Jest in the group is reported only when its Było is fully blank, meaning
                    // it adds a new entry rather than correcting one.
                    foreach (var recordJest in elements.Where((x) => x.Element("CorrectionStatus").Value.Equals("JEST", StringComparison.OrdinalIgnoreCase)))
                    {
                        var recordWas = elementsWith.Where((x) => x.Element("CorrectionStatus").Value.Equals("BYŁO", StringComparison.OrdinalIgnoreCase) && x.Element("FieldNumber").Value == recordJest.Element("FieldNumber").Value).FirstOrDefault();

                        if (recordWas != null && string.IsNullOrWhiteSpace(recordWas.Element("CountryCode").Value) && string.IsNullOrWhiteSpace(recordWas.Element("VATIdentNumber").Value) && string.IsNullOrWhiteSpace(recordWas.Element("VATIdentNumber2").Value))
                        {
                            nonCorrectedRecordsJest = true;
                            xpaths.Add(recordJest.GetXPath());
                        }
                    }

                    // A warning is raised only when both kinds meet, e.g. an uncorrected row with
                    // PL and 123 and a new pair's Jest with PL and 123; each marked row then gets
                    // one message listing the non-blank values.
                    if(warningJest && nonCorrectedRecordsJest)
                    {
                        if (!string.IsNullOrWhiteSpace(duplicatedValue.Key.Item1))
                        {
                            labels.Add("[Kod kraju]: " + duplicatedValue.Key.Item1);
                        }

                        if (!string.IsNullOrWhiteSpace(duplicatedValue.Key.Item2))
                        {
                            labels.Add("[Numer identyfikacyjny VAT]: " + duplicatedValue.Key.Item2);
                        }

                        if (!string.IsNullOrWhiteSpace(duplicatedValue.Key.Item3))
                        {
                            labels.Add("[Numer identyfikacyjny VAT kontrahenta zastąpionego]: " + duplicatedValue.Key.Item3);
                        }

                        foreach(string xpath in xpaths)
                        {
                            result.Messages.Add(new DataFieldMessage($"Dane zduplikowane. " + String.Join(", ", labels), xpath, MessageSeverity.Warning));
                        }

                        xpaths.Clear();
                        labels.Clear();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Public so callers can produce the same error result for any name that has no handler.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();

            // Both modes are offered for every PartF operation; Validation is offered in BuildIn
            // mode only.
            var operaionModeArray = new[] { "BuildIn", "WithUI" };

            if (dataXPath == "VAT_UEK_Declaration".JoinWithRoot("PartF"))
            {
                result.Add(new DataOperation(dataXPath, "AddCorrection", operaionModeArray));
                result.Add(new DataOperation(dataXPath, "RemoveCorrection", operaionModeArray));
                result.Add(new DataOperation(dataXPath, "RestoreSectionF", operaionModeArray));
                result.Add(new DataOperation(dataXPath, "ShowCorrectionsOnly", operaionModeArray));
            }
            else if(dataXPath == "VAT_UEK_Declaration".JoinWithRoot())
            {
                result.Add(new UIDataOperationExt(dataXPath, "Validation", "Validation", null, null, "BuildIn"));
            }

            // Any other path gets an empty list, so GetOperation then finds no operation for it.
            return result;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names get null here instead of going through the list lookup.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }
    }
}
