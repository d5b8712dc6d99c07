/*
 * Builds a readable change summary for trade documents stored as XML and decides which raw XML
 * differences count as real edits. It overrides the base history interpreter's hooks.
 * ShouldIgnoreChange drops noise such as rounding differences, prices of the kind the document
 * does not use, and VAT side effects; for some of these checks it rebuilds the previous document
 * state through the lazily resolved allocator. DescribeChanges then walks the important changes in
 * XPath order. It collects header field names, buyer, receiver and value flags, and one
 * DocumentRowEditInfo per affected row and action, and writes them as separate lines.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.DTO.History;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.Common.Dictionaries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.History
{
    /// <summary>
    /// Handles the sale, foreign order, purchase, inventory and offer document data names listed in
    /// IsSupported.
    /// </summary>
    public class DocumentHistoryInterpreter : BaseHistoryInterpreter
    {
        /// <summary>
        /// Resolved only when GetDocument runs, which happens only for price or position value
        /// checks that need the previous document's settings.
        /// </summary>
        private readonly Lazy<IDocumentAllocator> _documentAllocator;

        /// <summary>
        /// Marks custom fields. The prefix is stripped from displayed names, and it stops unlisted
        /// position fields from being ignored by default.
        /// </summary>
        private const string _CustomFieldPrefix = "CF_";

        /// <summary>
        /// One output line for a document row and action. The Information text doubles as the key
        /// that merges repeated edits of the same row.
        /// </summary>
        private class DocumentRowEditInfo
        {
            public string Information { get; set; }

            /// <summary>
            /// Ranks entries by their leading verb ("Dodano", "Zmieniono", "Usunięto"), giving 0, 1
            /// or 2, and 3 for anything else. Within one row this orders additions, then
            /// modifications, then removals.
            /// </summary>
            public int ActionOrder
            {
                get
                {
                    if (Information.StartsWith("Dodano"))
                        return 0;
                    if (Information.StartsWith("Zmieniono"))
                        return 1;
                    if (Information.StartsWith("Usunięto"))
                        return 2;
                    return 3;
                }
            }

            /// <summary>
            /// Stays -1 when the position has no UserOrdinalNumber, so such entries sort before
            /// numbered rows.
            /// </summary>
            public int RowIndex { get; set; } = -1;

            /// <summary>
            /// May hold duplicates when the same field changes more than once; ToString removes
            /// them, keeping first-seen order.
            /// </summary>
            public List<string> Fields { get; set; } = new List<string>();

            public DocumentRowEditInfo(string action, XElement xPosition)
            {
                Create(action, xPosition);
            }

            public override string ToString()
            {
                // Example: Information "Zmieniono pozycję nr. 3 z towarem 'ABC'" with Fields
                // 'Price', 'Price', 'Quantity' yields "... 'ABC', zmienione pola: 'Price',
                // 'Quantity'."
                if (Fields.Any())
                {
                    return Information + ", zmienione pola: " + string.Join(", ", Fields.Distinct()) + ".";
                }

                return Information + ".";
            }

            private void Create(string action, XElement xPosition)
            {
                // The product label prefers the shortcut. Otherwise it falls back to the
                // description, cut to 40 characters plus "..." when longer.
                string productName = xPosition.Element("ProductShortcut")?.Value;
                if (string.IsNullOrEmpty(productName))
                {
                    productName = xPosition.Element("Description")?.Value;
                    if (productName.Length > 40)
                        productName = productName.Substring(0, 40) + "...";
                }

                // The raw string is kept for the message text, while the parsed number only drives
                // sorting.
                string rowIndex = xPosition.Element("UserOrdinalNumber")?.Value;
                if (!string.IsNullOrEmpty(rowIndex))
                    RowIndex = int.Parse(rowIndex);

                // Set components are described without a position number, so every component of
                // the same product shares one Information text.
                bool isComponent = bool.Parse(xPosition.Element("IsElementOfSet")?.Value);

                Information = isComponent ? action + " składową kompletu z towarem '" + productName + "'" : action + " pozycję nr. " + rowIndex + " z towarem '" + productName + "'";
            }

            /// <summary>
            /// Merges by Information, so the same action on the same row and product text coalesces
            /// into one entry. Field is null for whole-row additions and removals, which therefore
            /// record no field names.
            /// </summary>
            public static void AppendDocumentRowEditInfo(IList<DocumentRowEditInfo> list, string action, XElement xPosition, string field = null)
            {
                DocumentRowEditInfo newElement = new DocumentRowEditInfo(action, xPosition);
                DocumentRowEditInfo element = list.FirstOrDefault(x => x.Information == newElement.Information);
                if (element == null)
                {
                    list.Add(newElement);
                    element = newElement;
                }

                if (field != null)
                    element.Fields.Add("'" + field + "'");
            }
        }

        public DocumentHistoryInterpreter(Lazy<IDocumentAllocator> documentAllocator)
        {
            _documentAllocator = documentAllocator;
        }

        /// <summary>
        /// Any other data name is reported as unsupported.
        /// </summary>
        public override bool IsSupported(string dataName)
        {
            return dataName == "SaleDocument" || dataName == "ForeignOrderDocument" || dataName == "PurchaseDocument" || dataName == "InventoryDocument" || dataName == "OfferDocument";
        }

        public override bool MarkAsModified(string dataName, XDocument xPreviousState, IList<ChangeHistoryEntry> changes, ChangeHistoryEntry change, XElement valueElement)
        {
            /*
                Dirty fix to work around a limitation of the diff algorithm. It doesn't always pick the right value for the id.
                For example if you remove the second document position and then add a new one at the end of the list, the diff algorithm will identify it as just a modification to the id instead of deletion + addition.
            */
            if (change.Type == XmlElementChangeType.Addition && change.IsCollectionValue && valueElement.GetXPath().StartsWith(XPathExtensions.JoinWithRoot(dataName, "DocumentPositions")))
            {
                // Sets NodeId to the number of children under the positions parent, which counts
                // the added element itself. For example, a parent holding four positions gives the
                // new one "4".
                XElement idElement = valueElement.Element("NodeId");
                if (idElement != null)
                {
                    int numberOfPositions = valueElement.Parent.Elements().Count();
                    idElement.Value = numberOfPositions.ToString();
                }
            }

            // The renumbered id is in place before the base logic records the change.
            return base.MarkAsModified(dataName, xPreviousState, changes, change, valueElement);
        }

        protected override string EntityName => "Dokument";

        protected override StringBuilder DescribeChanges(string dataName, XDocument xEntityData, IList<ChangeHistoryEntry> changes)
        {
            var desc = new StringBuilder();
            if (!changes.Any())
                return desc;

            bool hasBuyerDetailsChanged = false;
            bool hasReceiverDetailsChanged = false;
            bool hasDocumentValueChanged = false;
            List<DocumentRowEditInfo> documentRowInfos = new List<DocumentRowEditInfo>();
            List<string> changedFields = new List<string>();

            // Lazy sequence: it is enumerated once by the loop and again by the Any check further
            // down.
            var filteredList = changes.Where(x => x.IsChangeImportant);
            // XPathIndex ordering fixes the order in which header fields and row entries are first
            // seen.
            foreach (var change in filteredList.OrderBy(x => x.XPathIndex))
            {
                string xpath = change.XPath;

                XmlElementChangeType changeType = change.Type;
                string fieldName = xpath.Name();
                bool isDocumentPosition = xpath.StartsWith(XPathExtensions.JoinWithRoot(dataName, "DocumentPositions"));
                // A change is a custom field either when its XPath starts with the root plus "CF_"
                // (header level) or when it is inside a position and its own name carries the
                // prefix.
                bool isCustomField = xpath.StartsWith(XPathExtensions.JoinWithRoot(dataName, _CustomFieldPrefix)) || (isDocumentPosition && fieldName.StartsWith(_CustomFieldPrefix));

                string fieldVisibleName = change.VisibleName;
                // Without a visible name, custom fields lose their prefix (for example "CF_Color"
                // becomes "Color"); other fields keep their raw name.
                if (string.IsNullOrEmpty(change.VisibleName))
                    fieldVisibleName = isCustomField ? fieldName.Substring(_CustomFieldPrefix.Length) : fieldName;

                // Only changes that are neither whole collection items nor inside one are listed
                // as header fields.
                if (!change.IsCollectionValue && !change.IsPartOfCollection)
                    changedFields.Add("'" + fieldVisibleName  + "'");

                if (isDocumentPosition)
                {
                    if (changeType == XmlElementChangeType.Modification || change.IsPartOfCollection)
                    {
                        // A field changed inside a position is recorded as a modification of that
                        // row, using the updated element's parent as the position XML and the
                        // field's visible name.
                        if (change.IsPartOfCollection)
                        {
                            XElement documentPosition = change.UpdatedXElement?.Parent;
                            if(documentPosition != null)
                                DocumentRowEditInfo.AppendDocumentRowEditInfo(documentRowInfos, XmlElementChangeTypeToAction(XmlElementChangeType.Modification), documentPosition, fieldVisibleName);
                        }
                    }
                }

                // The flags accumulate across all changes: any modification under ContractorData
                // or ReceiverData sets the matching flag. Only an exact match on one of the four
                // document value paths sets the value flag.
                if (changeType == XmlElementChangeType.Modification)
                {
                    hasBuyerDetailsChanged |= xpath.StartsWith(XPathExtensions.JoinWithRoot(dataName, "ContractorData"));
                    hasReceiverDetailsChanged |= xpath.StartsWith(XPathExtensions.JoinWithRoot(dataName, "ReceiverData"));
                    hasDocumentValueChanged |= xpath == XPathExtensions.JoinWithRoot(dataName, "Value") || xpath == XPathExtensions.JoinWithRoot(dataName, "ValuePLN")
                         || xpath == XPathExtensions.JoinWithRoot(dataName, "ValueGross") || xpath == XPathExtensions.JoinWithRoot(dataName, "ValueGrossPLN");
                }
                else if (isDocumentPosition && change.IsCollectionValue)
                {
                    // A whole position added or removed is recorded from the original element with
                    // the action derived from the change type. No field name is recorded for it.
                    DocumentRowEditInfo.AppendDocumentRowEditInfo(documentRowInfos, XmlElementChangeTypeToAction(changeType), change.OrginalXElement);
                }
            }

            // Reached with changes present but none marked important, so the summary only explains
            // that the estimated changes were found insignificant.
            if(!filteredList.Any())
            {
                desc.AppendLine("Uwaga: Liczba potencjalnych zmian została oszacowana wstępnie. Po dokładnej analizie część z nich została uznana za nieistotne i nie została wyświetlona w szczegółach.");
            }

            if (hasBuyerDetailsChanged)
                desc.AppendLine("Zmieniono dane nabywcy.");

            if (hasReceiverDetailsChanged)
                desc.AppendLine("Zmieniono dane odbiorcy.");

            if(hasDocumentValueChanged)
                desc.AppendLine("Zmieniono wartość dokumentu.");

            // Sorted before Distinct, so the header list comes out alphabetical without repeats.
            if (changedFields.Any())
            {
                changedFields.Sort();
                desc.AppendLine("Zmienione pola nagłówka: " + string.Join(", ", changedFields.Distinct()) + ".");
            }

            // Rows appear in ordinal order, then by action rank within the same row.
            foreach (var documentRowInfo in documentRowInfos.OrderBy(x => x.RowIndex).ThenBy(x => x.ActionOrder))
            {
                desc.AppendLine(documentRowInfo.ToString());
            }

            return desc;
        }

        /// <summary>
        /// The public entry always enables the VAT consistency check. The private overload turns it
        /// off when it calls itself, so the check does not recurse.
        /// </summary>
        protected override bool ShouldIgnoreChange(string dataName, XDocument xPreviousState, IList<ChangeHistoryEntry> changes, ChangeHistoryEntry change, XElement valueElement)
        {
            return ShouldIgnoreChange(dataName, xPreviousState, changes, change, valueElement, true);
        }

        private bool ShouldIgnoreChange(string dataName, XDocument xPreviousState, IList<ChangeHistoryEntry> changes, ChangeHistoryEntry change, XElement valueElement, bool checkDocumentPositionVatChange)
        {
            // Anything the base already ignores stays ignored.
            if (base.ShouldIgnoreChange(dataName, xPreviousState, changes, change, valueElement))
                return true;

            // Only scalar modifications are filtered here. Additions, removals and whole
            // collection values are kept unless the base ignored them.
            if (change.Type == XmlElementChangeType.Modification && !change.IsCollectionValue)
            {
                string xpath = change.XPath;
                string fieldName = xpath.Name();

                string documentPositionsRoot = XPathExtensions.JoinWithRoot(dataName, "DocumentPositions");
                if (xpath.StartsWith(documentPositionsRoot))
                {
                    // The listed identifying fields are always kept. Fields with their own case
                    // fall through after `break` to the checks below. Any other non-custom
                    // position field is ignored.
                    switch (fieldName)
                    {
                        case "Description":
                        case "PriceTypeId":
                        case "ProductId":
                        case "VatRateId":
                        case "CodePKWIU":
                        case "UnitOfMeasurement":
                        case "AccountingPattern":
                        case "IsVatModifiedManually":
                            return false;
                        // Quantity is compared at 4 decimals: "1.00004" and "1.0000" both round to
                        // 1.0000, so the change is ignored.
                        case "Quantity":
                            if (IsDecimalEqualWithinTolerance(change.ValueBeforeChange, change.OrginalXElement.Value, 4))
                                return true;
                            break;
                        case "Price":
                            {
                                // A Price change is ignored when the previous document's price
                                // kind is Net. Otherwise it is ignored only within 4-decimal
                                // tolerance.
                                TradeBaseDocument documentOriginal = GetDocument(XPathExtensions.JoinWithRoot(dataName), xPreviousState);
                                if (documentOriginal.PriceKind.Value == (int)DictionaryHandel.DocumentPriceKind.Net)
                                    return true;
                                if (IsDecimalEqualWithinTolerance(change.ValueBeforeChange, change.OrginalXElement.Value, 4))
                                    return true;
                                break;
                            }
                        case "PriceGross":
                            {
                                TradeBaseDocument documentOriginal = GetDocument(XPathExtensions.JoinWithRoot(dataName), xPreviousState);
                                // PriceGross follows the same pattern, ignored when the previous
                                // price kind is Gross.
                                if (documentOriginal.PriceKind.Value == (int)DictionaryHandel.DocumentPriceKind.Gross)
                                    return true;
                                if (IsDecimalEqualWithinTolerance(change.ValueBeforeChange, change.OrginalXElement.Value, 4))
                                    return true;
                                break;
                            }
                        case "ValueVat":
                        case "Discount":
                        case "Value":
                        case "ValueGross":
                            // Money amounts use 2 decimals: 10.004 and 10.00 both give 10.00.
                            if (IsDecimalEqualWithinTolerance(change.ValueBeforeChange, change.OrginalXElement.Value, 2))
                                return true;
                            break;
                        default:
                            return !fieldName.StartsWith(_CustomFieldPrefix);
                    }
                }

                // Under VatRates, Code changes are kept, amounts are compared at 2 decimals, and
                // every other field is ignored.
                string vatRatesRoot = XPathExtensions.JoinWithRoot(dataName, "VatRates");
                if (xpath.StartsWith(vatRatesRoot))
                {
                    switch (fieldName)
                    {
                        case "Code":
                            return false;
                        case "Value":
                        case "ValuePLN":
                        case "ValueVat":
                        case "ValueVatPLN":
                        case "ValueGross":
                        case "ValueGrossPLN":
                            return IsDecimalEqualWithinTolerance(change.ValueBeforeChange, change.OrginalXElement.Value, 2);
                        default:
                            return true;
                    }
                }

                string exchangeRateRoot = XPathExtensions.JoinWithRoot(dataName, "ExchangeRate");
                string exchangeRatePITRoot = XPathExtensions.JoinWithRoot(dataName, "ExchangeRatePIT");
                // Only the exchange rate elements themselves match, compared at 4 decimals.
                if (xpath.Equals(exchangeRateRoot) || xpath.Equals(exchangeRatePITRoot))
                {
                    return IsDecimalEqualWithinTolerance(change.ValueBeforeChange, change.OrginalXElement.Value, 4);
                }


                // Only position changes that survived the tolerance checks above get here.
                // Identifying and unlisted fields have already returned.
                if(checkDocumentPositionVatChange && xpath.StartsWith(documentPositionsRoot))
                {
                    if(fieldName == "Value" ||fieldName == "ValueGross" || fieldName == "ValueVat")
                    {

                        TradeBaseDocument documentOriginal = GetDocument(XPathExtensions.JoinWithRoot(dataName), xPreviousState);
                        // The check applies only when the previous document's VAT calculation
                        // method is ByTotalValue.
                        if (documentOriginal.CalculateVatMethod.Value == (int)DictionaryHandel.DocumentPositionCalculatePriceMethod.ByTotalValue) 
                        {
                            var parent = change.UpdatedXElement.Parent;
                            // Gathers the changes under the same position that survive filtering,
                            // re-evaluated with the VAT check off and no value element.
                            var relatedChanges = changes.Where(x => x.UpdatedXElement?.Parent == parent && !ShouldIgnoreChange(dataName, xPreviousState, changes, x, null, false)).ToList();

                            // With exactly two surviving changes, one of them ValueVat and the
                            // other the value matching the price kind (ValueGross for Gross, Value
                            // for Net), this Value, ValueGross or ValueVat change is ignored.
                            if (relatedChanges.Count == 2)
                            {
                                if (relatedChanges.Exists(x => x.XPath.Name() == "ValueVat"))
                                {
                                    if (documentOriginal.PriceKind.Value == (int)DictionaryHandel.DocumentPriceKind.Gross && relatedChanges.Exists(x => x.XPath.Name() == "ValueGross") 
                                        || documentOriginal.PriceKind.Value == (int)DictionaryHandel.DocumentPriceKind.Net && relatedChanges.Exists(x => x.XPath.Name() == "Value"))
                                        {
                                            return true;
                                        }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds a TradeBaseDocument from the given state at the given root XPath. Each call
        /// goes through the allocator again, with nothing cached between checks.
        /// </summary>
        private TradeBaseDocument GetDocument(string dataXPath, object data)
        {
            return _documentAllocator.Value.Create<TradeBaseDocument>(new ExecuteOperationArgs(dataXPath, "", data, null));
        }

        /// <summary>
        /// Equal strings match, with null treated as empty. If only one side is empty they differ.
        /// Otherwise both are parsed with XmlConvert, which expects the XML decimal format with a
        /// '.' separator.
        /// </summary>
        private static bool IsDecimalEqualWithinTolerance(string val1, string val2, int precision)
        {
            if (string.Equals(val1 ?? "", val2 ?? ""))
                return true;
            if (string.IsNullOrEmpty(val1) || string.IsNullOrEmpty(val2))
                return false;

            return IsDecimalEqualWithinTolerance(XmlConvert.ToDecimal(val1), XmlConvert.ToDecimal(val2), precision);
        }

        private static bool IsDecimalEqualWithinTolerance(decimal val1, decimal val2, int precision)
        {
            // Both values are rounded away from zero before comparing. At precision 2, 2.345
            // becomes 2.35 and so equals 2.35.
            var rounded1 = Math.Round(val1, precision, MidpointRounding.AwayFromZero);
            var rounded2 = Math.Round(val2, precision, MidpointRounding.AwayFromZero);
            return rounded1 == rounded2;
        }
    }
}
