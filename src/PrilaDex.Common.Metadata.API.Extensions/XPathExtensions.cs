using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace PrilaDex.Common.Metadata.API.Extensions
{
    /// <summary>Builds and takes apart the data paths of the metadata engine ("/Contractor/BankAccounts[2]/AccountNo").</summary>
    public static class XPathExtensions
    {
        public const string Separator = "/";

        public const string Root = "/";

        /// <summary>Joins the parts (arrays are flattened) with "/", keeping a leading "/" of the first part.</summary>
        public static string Join(params object[] parts)
        {
            var flat = Flatten(parts).ToList();
            var rooted = flat.Count > 0 && flat[0].StartsWith(Separator);
            var joined = string.Join(Separator, flat.Select(p => p.Trim('/')).Where(p => p.Length > 0));
            return rooted ? Separator + joined : joined;
        }

        public static string JoinWithRoot(params object[] parts)
        {
            return Join(new object[] { Root }.Concat(Flatten(parts)).ToArray());
        }

        public static string JoinWithRoot(params string[] parts)
        {
            return JoinWithRoot((object[])parts);
        }

        /// <summary>The path from the root through first and the rest; a member path alone ("PurchaseDocument.BankAccountId") is a data path.</summary>
        public static string JoinWithRoot(this string first, params object[] rest)
        {
            if ((rest == null || rest.Length == 0) && first != null && !first.Contains(Separator))
                first = first.Replace('.', '/');
            return JoinWithRoot(new object[] { first }.Concat(rest ?? new object[0]).ToArray());
        }

        /// <summary>The path from the root through the given first element (e.g. a data name held as an object) and the rest.</summary>
        public static string JoinWithRoot(this object first, params object[] rest)
        {
            return JoinWithRoot(new object[] { first }.Concat(rest ?? new object[0]).ToArray());
        }

        public static string JoinWithRoot(this IEnumerable<string> parts)
        {
            return JoinWithRoot(parts.Cast<object>().ToArray());
        }

        public static string JoinWithRoot(this IEnumerable<object> parts)
        {
            return JoinWithRoot(parts.ToArray());
        }

        /// <summary>The name of the first element of the path: "/Contractor/MainAddress" gives "Contractor".</summary>
        public static string GetFirstElement(this string xPath)
        {
            return Elements(xPath).FirstOrDefault();
        }

        /// <summary>The last element of the path, with its index if it has one.</summary>
        public static string GetLastElement(this string xPath)
        {
            return Elements(xPath).LastOrDefault();
        }

        /// <summary>The path without its last element: "/Doc/Items/Item[3]/Value" gives "/Doc/Items/Item[3]".</summary>
        public static string Parent(this string xPath)
        {
            var last = (xPath ?? string.Empty).TrimEnd('/').LastIndexOf('/');
            return last <= 0 ? Root : xPath.Substring(0, last);
        }

        /// <summary>
        /// Follows the path of attribute values down the descendants: the first descendant whose
        /// attribute has the first value, then below it the one with the next value, and so on.
        /// </summary>
        public static XElement GetElementByPartialAttributePath(this XElement element, IEnumerable<string> path, string attributeName)
        {
            var current = element;
            foreach (var value in path ?? Enumerable.Empty<string>())
            {
                current = current?.Descendants().FirstOrDefault(d => (string)d.Attribute(attributeName) == value);
                if (current == null)
                    return null;
            }
            return current;
        }

        /// <summary>The path with its last element replaced by leaf, or, with no leaf, without its last element.</summary>
        public static string ReplaceLeaf(this string xPath, string leaf = null)
        {
            var parent = Parent(xPath);
            return string.IsNullOrEmpty(leaf) ? parent : Join(parent, leaf);
        }

        /// <summary>The name of the last element of the path, without its index.</summary>
        public static string Name(this string xPath)
        {
            var last = GetLastElement(xPath);
            return last == null ? null : RemoveIndex(last);
        }

        /// <summary>The 1-based index of the last element ("Item[3]" gives 3); 1 when it has none, 0 for no path.</summary>
        public static int GetElementIndex(this string xPath)
        {
            var last = GetLastElement(xPath);
            if (last == null)
                return 0;
            var match = Regex.Match(last, @"\[(\d+)\]$");
            return match.Success ? int.Parse(match.Groups[1].Value) : 1;
        }

        /// <summary>The 1-based index of the named element in the path; 0 when the path does not hold it.</summary>
        public static int GetElementIndex(this string xPath, string elementName)
        {
            foreach (var element in Elements(xPath))
            {
                if (RemoveIndex(element) == elementName)
                    return GetElementIndex(element);
            }
            return 0;
        }

        /// <summary>The path without the indexes of its elements: "/Doc/Positions/Position[2]/Id" gives "/Doc/Positions/Position/Id".</summary>
        public static string RemoveElementIndexes(this string xPath)
        {
            return xPath == null ? null : Regex.Replace(xPath, @"\[\d+\]", string.Empty);
        }

        /// <summary>The element at the path, created with the elements missing on the way (up to the index each step names).</summary>
        public static XElement CreateNodeFromXPath(this XDocument document, string xPath)
        {
            var names = Elements(xPath).ToList();
            if (names.Count == 0)
                return null;
            if (document.Root == null)
                document.Add(new XElement(RemoveIndex(names[0])));
            XElement current = document.Root;
            foreach (var part in names.Skip(1))
            {
                var match = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
                var name = match.Groups[1].Value;
                var position = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 1;
                while (current.Elements(name).Count() < position)
                    current.Add(new XElement(name));
                current = current.Elements(name).Skip(position - 1).First();
            }
            return current;
        }

        /// <summary>The element at the path (indexes are 1-based; an element without one is the first of its name), or null.</summary>
        public static XElement GetElement(this XDocument document, string xPath)
        {
            var names = Elements(xPath).ToList();
            if (document?.Root == null || names.Count == 0 || RemoveIndex(names[0]) != document.Root.Name.LocalName)
                return null;
            XElement current = document.Root;
            foreach (var part in names.Skip(1))
            {
                var match = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
                var position = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 1;
                current = current.Elements(match.Groups[1].Value).Skip(position - 1).FirstOrDefault();
                if (current == null)
                    return null;
            }
            return current;
        }

        /// <summary>The absolute path of an element in its document, with the index of repeated siblings.</summary>
        public static string GetXPath(this XElement element)
        {
            var parts = new List<string>();
            for (var current = element; current != null; current = current.Parent)
            {
                var name = current.Name.LocalName;
                if (current.Parent != null && current.Parent.Elements(current.Name).Skip(1).Any())
                    name += "[" + (current.ElementsBeforeSelf(current.Name).Count() + 1) + "]";
                parts.Insert(0, name);
            }
            return Root + string.Join(Separator, parts);
        }

        private static IEnumerable<string> Elements(string xPath)
        {
            return (xPath ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string RemoveIndex(string element)
        {
            var bracket = element.IndexOf('[');
            return bracket < 0 ? element : element.Substring(0, bracket);
        }

        private static IEnumerable<string> Flatten(IEnumerable parts)
        {
            if (parts == null)
                yield break;
            foreach (var part in parts)
            {
                if (part == null)
                    continue;
                if (part is IEnumerable nested && !(part is string))
                {
                    foreach (var inner in Flatten(nested))
                        yield return inner;
                }
                else
                {
                    yield return part.ToString();
                }
            }
        }
    }
}
