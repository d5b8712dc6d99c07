/*
 * Produces a flat map of the changes between two versions of an XML tree, keyed by element path,
 * so callers can walk the added, missing and updated elements. CompareXml handles the cases where
 * a root is absent and then calls the recursive Compare, which pairs children by name and
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    public static class XElementComparerFactory
    {
        /// <summary>
        /// Compares two states of a data XML. Elements of one name are paired by their position; an element
        /// that only the current state has is Added, one that only the original has is Missing, and a leaf
        /// whose text differs is Updated. Each change is keyed by the element's path ("/Doc/Positions/Position[2]/Id").
        /// </summary>
        public class XElementComparer
        {
            public Dictionary<string, (XElement element, XmlElementChangeType changeType)> CompareXml(XElement current, XElement original)
            {
                var result = new Dictionary<string, (XElement element, XmlElementChangeType changeType)>();
                // Two null roots give an empty map. If only one root is null, the whole root is
                // reported as a single entry.
                if (current == null && original == null)
                    return result;
                if (original == null)
                    result["/" + current.Name.LocalName] = (current, XmlElementChangeType.Added);
                else if (current == null)
                    result["/" + original.Name.LocalName] = (original, XmlElementChangeType.Missing);
                else
                    Compare(current, original, "/" + current.Name.LocalName, result);
                return result;
            }

            private static void Compare(XElement current, XElement original, string path,
                Dictionary<string, (XElement element, XmlElementChangeType changeType)> result)
            {
                // Text is compared only when both sides are leaves. If one side has children, the
                // loop below runs instead, and the leaf side's text is then never compared.
                if (!current.HasElements && !original.HasElements)
                {
                    if (current.Value != original.Value)
                        result[path] = (current, XmlElementChangeType.Updated);
                    return;
                }

                var names = current.Elements().Select(e => e.Name)
                    .Concat(original.Elements().Select(e => e.Name))
                    .Distinct();
                foreach (var name in names)
                {
                    var currentItems = current.Elements(name).ToList();
                    var originalItems = original.Elements(name).ToList();
                    // An index is written only when either side has more than one element of that
                    // name. One child gives '/Doc/Id', while two give '/Doc/Id[1]' and
                    // '/Doc/Id[2]', so going from one item to two keys the first one as '[1]'.
                    var indexed = currentItems.Count > 1 || originalItems.Count > 1;
                    for (int i = 0; i < System.Math.Max(currentItems.Count, originalItems.Count); i++)
                    {
                        var childPath = path + "/" + name.LocalName + (indexed ? "[" + (i + 1) + "]" : string.Empty);
                        // Extra items at the end are reported as Added or Missing. An item
                        // inserted in the middle shifts the pairing, so the later pairs appear as
                        // Updated and the last item as Added.
                        if (i >= originalItems.Count)
                            result[childPath] = (currentItems[i], XmlElementChangeType.Added);
                        else if (i >= currentItems.Count)
                            result[childPath] = (originalItems[i], XmlElementChangeType.Missing);
                        else
                            Compare(currentItems[i], originalItems[i], childPath, result);
                    }
                }
            }
        }
    }
}
