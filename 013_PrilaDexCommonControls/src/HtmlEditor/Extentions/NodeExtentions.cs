/*
 * Pretty-prints an HtmlAgilityPack node tree as indented text. Each element with children gets its
 * begin tag, its children one tab deeper, and its end tag, each on its own line. Leaf nodes are
 * written trimmed at the current depth. The #document root writes no tags of its own.
 */
using HtmlAgilityPack;
using System;
using System.Linq;

namespace PrilaDex.Common.Controls.HtmlEditor.Extentions
{
    public static class NodeExtentions
    {
        public static string SerializeNodeToString(this HtmlNode rootNode, int nestedLevel = 0)
        {
            // The "#document" root writes no tags, and its children stay at the same nesting
            // level.
            bool isNeedToSerializeNodeItself = rootNode.Name != "#document";
            string content = string.Empty;
            string currentNodeTabs = GetTabsIfNumber(nestedLevel);
            if (rootNode.HasChildNodes)
            {

                if (isNeedToSerializeNodeItself)
                {
                    int upperLevel = nestedLevel + 1;
                    content += currentNodeTabs + WrapAsBeginTag(rootNode.Name, rootNode.Attributes);
                    content += string.Join("", rootNode.ChildNodes.Select(n => n.SerializeNodeToString(upperLevel)));
                    // A text child ends without a newline, so one is added here to keep the end
                    // tag on its own line. For example, "<p>hi</p>" becomes "<p>", a newline, a
                    // tab and "hi", a newline, then "</p>" and a newline.
                    if (!content.EndsWith(Environment.NewLine))
                    {
                        content += Environment.NewLine;
                    }
                    content += currentNodeTabs + WrapAsEndTag(rootNode.Name);
                }
                else
                {
                    content += string.Join("", rootNode.ChildNodes.Select(n => n.SerializeNodeToString(nestedLevel)));
                }

            }
            else
            {
                // This branch covers text, comments and childless elements such as <br>.
                // Whitespace-only text trims to empty and is dropped.
                string innerText = rootNode.OuterHtml.Trim('\r', '\n', '\t', ' ');
                if (!string.IsNullOrWhiteSpace(innerText))
                {
                    content += currentNodeTabs + innerText;
                    // Text nodes get no trailing newline, so neighbouring inline text stays on the
                    // same line.
                    if (rootNode.NodeType != HtmlNodeType.Text)
                    {
                        content += Environment.NewLine;
                    }
                }
            }
            return content;
        }

        public static string WrapAsBeginTag(string tagName, HtmlAttributeCollection attributeCollection)
        {
            if (attributeCollection.Count == 0)
            {
                return string.Format("<{0}>{1}", tagName, Environment.NewLine);
            }
            else
            {
                // Attributes are joined with single spaces, and each value is written as stored
                // between double quotes.
                return string.Format("<{0} {1}>{2}", tagName, string.Join(" ", attributeCollection.Select(FormatAttribute)), Environment.NewLine);
            }
        }

        private static string FormatAttribute(HtmlAttribute arg)
        {
            return string.Format("{0}=\"{1}\"", arg.Name, arg.Value);
        }

        public static string WrapAsEndTag(string tagName)
        {
            return string.Format("</{0}>{1}", tagName, Environment.NewLine);
        }

        public static string GetTabsIfNumber(int number)
        {
            // A negative level makes the string constructor throw ArgumentOutOfRangeException.
            return new string('\t', number);
        }

    }
}
