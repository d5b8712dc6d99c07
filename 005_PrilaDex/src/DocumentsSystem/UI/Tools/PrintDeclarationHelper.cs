/*
 * Turns tax declaration XML and UPO XML into HTML with XSLT stylesheets and joins the pieces into
 * one HTML document for printing. GenerateHtmls builds an ordered list of (html, kind,
 * declaration) entries; for each declaration, its form comes first, then its UPO. MergeHtmls keeps
 * the first entry as the full page and adds extra CSS to it. It then inserts the body of every
 * later entry before that page's closing body tag. The public entry points either show the merged
 * page in a print preview or return it as a string.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PrilaDex.Defs;
using PrilaDex.Documents;
using PrilaDex.DocumentsRepository.BO;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Pooh;
using PrilaDex.DocumentsSystem.Services.Types;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.___temp_stare_edk_;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.UI.Controls.DeclarationControlTabs;
using PrilaDex.DocumentsSystem.UI.Forms;
using PrilaDex.DocumentsSystem.UI.Forms.Extenders;
using PrilaDex.ElectronicTaxDeclarations.BO;
using PrilaDex.ElectronicTaxDeclarations.BO.Business;
using PrilaDex.ElectronicTaxDeclarations.Definitions;
using PrilaDex.ElectronicTaxDeclarations.Documents;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.UI;
using PrilaDex.UI.Common;
using PrilaDex.UI.Controls.Texts;
using PrilaDex.UI.Labels;
using PrilaDex.UI.ListControl;
using PrilaDex.UI.Repository;
using PrilaDex.UI.Tools;
using Symfonia.Common;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.UI;
using Symfonia.Common.UI.Forms;
using Symfonia.Common.UI.Forms.Extenders.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

namespace PrilaDex.DocumentsSystem.UI.Tools
{
    /// <summary>
    /// Static helpers only; no state is kept between calls.
    /// </summary>
    public class PrintDeclarationHelper
    {
        /// <summary>
        /// To Allways drukuj 
        /// </summary>
        public static IResult PrintDeclarationAndUPO(IEnumerable<ITaxDeclaration> taxDeclarations, bool printDeclaration, bool printUPO, string mainFooter)
        {
            CResult result = CResult.New("PrintDeclarationAndUPO");
            try
            {
                // Builds the page before any control is created, so a transform failure reaches
                // the catch without opening a browser.
                var htmls = GenerateHtmls(taxDeclarations, printDeclaration, printUPO, mainFooter);

                var webBrowser = new WebBrowser();
                webBrowser.Navigate("about:blank");

                // The merged HTML is written into a blank document opened in the browser control.
                webBrowser.Document.OpenNew(false);
                webBrowser.Document.Write(MergeHtmls(htmls, printDeclaration, printUPO));
                // When the page holds more than one declaration form, the title is cleared instead
                // of keeping the first form's title.
                if (htmls.Count(x => x.Item2 == PrintType.Declaration) > 1)
                    webBrowser.Document.Title = string.Empty;

                // The browser is parented to the main application form when one is open, otherwise
                // to TempControlScope.ScopeControl.
                webBrowser.Parent = Application.OpenForms.OfType<MainApplicationForm>().FirstOrDefault();
                if (webBrowser.Parent == null)
                {
                    webBrowser.Parent = TempControlScope.ScopeControl;
                }
                webBrowser.ShowPrintPreviewDialog();
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }


        /// <summary>
        /// Same generation as the print overload but returns the merged HTML instead of showing it.
        /// UPO styles are always included here.
        /// </summary>
        public static IResult PrintDeclarationAndUPO(IEnumerable<ITaxDeclaration> taxDeclarations, bool printDeclaration, bool printUPO, string mainFooter, out string htmlPrintData)
        {
            CResult result = CResult.New("PrintDeclarationAndUPO");
            htmlPrintData = string.Empty;
            try
            {
                var htmls = GenerateHtmls(taxDeclarations, printDeclaration, printUPO, mainFooter);

                htmlPrintData = MergeHtmls(htmls, printDeclaration, printUPO, true);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        public static IResult GenerateDeclarationHtml(string declarationXml, out string declarationHtml)
        {
            CResult result = CResult.New("GenerateDeclarationHtml");
            declarationHtml = null;
            string htmlFromDeclaration = null;
            // Uses the stylesheet named by the XML's own namespace; on failure the method returns
            // with declarationHtml still null.
            result.Add(PrintDeclarationHelper.GetHtmlFromXml(declarationXml, out htmlFromDeclaration));

            if (!result.Success) return result;

            try
            {
                var htmls = new List<Tuple<string, PrintDeclarationHelper.PrintType, ITaxDeclaration>>();
                // A single declaration entry with no tax declaration object, so
                // AddUpoReferenceNumber leaves it unchanged and the lone-page cleanup in
                // MergeHtmls applies.
                htmls.Add(new Tuple<string, PrintDeclarationHelper.PrintType, ITaxDeclaration>(htmlFromDeclaration, PrintDeclarationHelper.PrintType.Declaration, null));
                declarationHtml = MergeHtmls(htmls, true, false);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;

        }

        /// <summary>
        /// Produces the entries in input order. A declaration form is added only when
        /// printDeclaration is set. A UPO is added only when printUPO is set and the declaration is
        /// confirmed. With printDeclaration false the list holds UPOs only.
        /// </summary>
        private static List<Tuple<string, PrintType, ITaxDeclaration>> GenerateHtmls(IEnumerable<ITaxDeclaration> taxDeclarations, bool printDeclaration, bool printUPO, string mainFooter)
        {
            var htmls = new List<Tuple<string, PrintType, ITaxDeclaration>>();

            foreach (var taxDeclaration in taxDeclarations)
            {
                if (printDeclaration)
                {
                    string htmlFromDeclaration = "";
                    // The stored original content is read as text and sent through the
                    // namespace-based stylesheet.
                    using (var streamReader = new StreamReader(taxDeclaration.OriginalContent.Content))
                    {
                        var txt = streamReader.ReadToEnd();
                        CResult.Verify(GetHtmlFromXml(txt, out htmlFromDeclaration));
                    }
                    htmls.Add(new Tuple<string, PrintType, ITaxDeclaration>(htmlFromDeclaration, PrintType.Declaration, taxDeclaration));
                }
                if (taxDeclaration.IsConfirmed & printUPO)
                {
                    var upoContent = "";
                    var htmlUpo = "";
                    var additionalInformation = "";
                    using (var streamReader = new StreamReader(taxDeclaration.Upo.Content))
                    {
                        upoContent = streamReader.ReadToEnd();
                    }

                    // UPOs use the stylesheet shipped as a resource, not one found through the
                    // namespace.
                    htmlUpo = GetHtmlFromXml(upoContent, DeclarationInFilesRes.upo);

                    var taxPayerType = "";
                    var taxRemitterType = "";
                    // Adds a "kind: name" line for the tax payer and then the tax remitter. A kind
                    // outside the five listed leaves the label empty but still writes the name.
                    if (taxDeclaration.TaxPayer != null)
                    {
                        if (taxDeclaration.TaxPayer.Kind == SubjectKind.Company)
                            taxPayerType = "Firma";
                        else if (taxDeclaration.TaxPayer.Kind == SubjectKind.Person)
                            taxPayerType = "Osoba";
                        else if (taxDeclaration.TaxPayer.Kind == SubjectKind.Employee)
                            taxPayerType = "Pracownik";
                        else if (taxDeclaration.TaxPayer.Kind == SubjectKind.Contractor)
                            taxPayerType = "Kontrahent";
                        else if (taxDeclaration.TaxPayer.Kind == SubjectKind.TaxOffice)
                            taxPayerType = "Urząd";

                        additionalInformation = string.Format("{0}: {1}" + Environment.NewLine, taxPayerType, taxDeclaration.TaxPayer.Name.ToString());
                    }
                    if (taxDeclaration.TaxRemitter != null)
                    {
                        if (taxDeclaration.TaxRemitter.Kind == SubjectKind.Company)
                            taxRemitterType = "Firma";
                        else if (taxDeclaration.TaxRemitter.Kind == SubjectKind.Person)
                            taxRemitterType = "Osoba";
                        else if (taxDeclaration.TaxRemitter.Kind == SubjectKind.Employee)
                            taxRemitterType = "Pracownik";
                        else if (taxDeclaration.TaxRemitter.Kind == SubjectKind.Contractor)
                            taxRemitterType = "Kontrahent";
                        else if (taxDeclaration.TaxRemitter.Kind == SubjectKind.TaxOffice)
                            taxRemitterType = "Urząd";

                        additionalInformation += string.Format("{0}: {1}" + Environment.NewLine, taxRemitterType, taxDeclaration.TaxRemitter.Name.ToString());
                    }

                    if (!string.IsNullOrEmpty(mainFooter))
                    {
                        additionalInformation = additionalInformation + mainFooter + Environment.NewLine;
                    }

                    // Precondition: the UPO HTML must contain </body>. The info table goes just
                    // before the first one, and a missing tag makes Insert throw.
                    var insertIndex = htmlUpo.IndexOf("</body>");
                    var x = htmlUpo.Insert(insertIndex, string.Format("<br/><br/><br/><table class=\"additional_info\"><tr><td style=\"border:none;\">{0}</td></tr></table>", additionalInformation));

                    htmls.Add(new Tuple<string, PrintType, ITaxDeclaration>(x, PrintType.UPO, taxDeclaration));
                }
            }

            return htmls;
        }

        /// <summary>
        /// Merges the entries into one document. The first entry supplies the head and styles, and
        /// every later entry contributes only its body. An empty list gives an empty string,
        /// because the StringBuilder stays empty and the replace finds nothing.
        /// </summary>
        private static string MergeHtmls(List<Tuple<string, PrintType, ITaxDeclaration>> htmls, bool printDeclaration, bool printUPO, bool alwaysUPOStyles = false)
        {
            var sb = new StringBuilder();
            var body = new StringBuilder();

            foreach (var html in htmls)
            {
                // Only the first entry reaches this branch, since after it the builder is never
                // empty.
                if (sb.Length == 0)
                {
                    int indexOfAdd;
                    // Extra CSS goes before </style> for a UPO and before @media print for a
                    // declaration. Either marker must exist in the first entry, or Insert gets a
                    // negative index and throws.
                    if (html.Item2 == PrintType.UPO)
                    {
                        indexOfAdd = html.Item1.IndexOf("</style>");
                    }
                    else
                    {
                        indexOfAdd = html.Item1.IndexOf("@media print");
                    }
                    string ccsUpo = string.Empty;
                    // UPO stylesheet rules are added when both kinds were requested and a UPO is
                    // in the list, or when alwaysUPOStyles is set. For example, a declaration-only
                    // preview gets no UPO rules.
                    if ((printDeclaration & printUPO && htmls.Find(x => x.Item2 == PrintType.UPO) != null) || alwaysUPOStyles)
                    {
                        ccsUpo = DeclarationInFilesRes.upo_css;
                    }

                    // Inserted one character before the found marker. The added classes give later
                    // pages a forced page break before them.
                    var html1 = html.Item1.Insert(indexOfAdd - 1, ".additional_info{border:none; font-size: 11px;} .head_table_next {width: 100%; border-collapse: collapse; page-break-before: always;} .new_page {page-break-before: always;} " + ccsUpo);

                    if (html.Item2 == PrintType.Declaration)
                    {
                        html1 = AddUpoReferenceNumber(html1, html.Item3);
                        // A lone declaration loses its last lamstrone div.
                        if (htmls.Count == 1)
                        {
                            var span = "<div class=\"lamstrone\" />";
                            var lastIndex = html1.LastIndexOf(span);
                            if (lastIndex > 0) html1 = html1.Remove(lastIndex, span.Length);
                        }
                    }

                    html1 = AddPrintCssStyle(html1);
                    sb.Append(html1);
                }
                else
                {
                    string html2;
                    // Later pages are pushed onto new pages: a UPO's head_table becomes
                    // head_table_next, and a declaration gains the new_page class.
                    if (html.Item2 == PrintType.UPO)
                    {
                        html2 = html.Item1.Replace("class=\"head_table\"", "class=\"head_table_next\"");
                    }
                    else
                    {
                        html2 = html.Item1.Replace("class=\"deklaracja\"", "class=\"deklaracja new_page\"");
                    }

                    if (html.Item2 == PrintType.Declaration)
                    {
                        html2 = AddUpoReferenceNumber(html2, html.Item3);
                        // Only a declaration in the last position loses its lamstrone divs, and
                        // Replace drops every occurrence, not just the last.
                        if (htmls.IndexOf(html) == htmls.Count - 1)
                        {
                            html2 = html2.Replace("<div class=\"lamstrone\" />", "");
                        }
                    }

                    // Takes the text after "<body>" (6 characters) and leaves out the last 14
                    // characters of the entry. For a 100-character entry with <body> at 40, the
                    // slice is characters 46 to 85.
                    var bodyIndex = html2.IndexOf("<body>");

                    body.Append(html2.Substring(bodyIndex + 6, html2.Length - bodyIndex - 20));
                }
            }

            // The gathered bodies plus a closing tag replace the first page's </body>. Each later
            // page thus lands inside the first page's body, in list order.
            body.Append("</body>");

            sb.Replace("</body>", body.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Adds the declaration's reference number to its header. Without a declaration or with an
        /// empty reference number, the HTML is returned unchanged.
        /// </summary>
        private static string AddUpoReferenceNumber(string html, ITaxDeclaration declaration)
        {
            if (declaration != null && !string.IsNullOrEmpty(declaration.ReferenceNumber))
            {
                var start = html.IndexOf(@"<div class=""naglowek"">");
                // The header runs from its opening tag to the first </div> anywhere in the page,
                // so the header's closing tag must be the page's first </div>.
                var end = html.IndexOf("</div>") + "</div>".Length;
                var headerDIV = html.Substring(start, end - start);
                // The header table is made full width, and its cells are narrowed and kept on one
                // line so the added reference-number cell fits in the same row.
                var headerWithRef = headerDIV.Replace("<table>", "<table style=\"width:100%; white-space:nowrap; border:0;\">");
                headerWithRef = headerWithRef.Replace(@"<td class=""etykieta"">", @"<td class=""etykieta"" style=""width:1%; white-space:nowrap;"">");
                headerWithRef = headerWithRef.Replace(@"<td class=""wartosc"">", @"<td class=""wartosc"" style=""width:1%; white-space:nowrap;"">");
                headerWithRef = headerWithRef.Replace("<td colspan=\"2\">", "<td colspan=\"2\" style=\"width:1%;\">");
                // The reference number is placed right after the header's first cell.
                var parameters = headerWithRef.IndexOf("</td>") + "</td>".Length;
                headerWithRef = headerWithRef.Insert(parameters, string.Format(DeclarationInFilesRes.UpoRefNumberHtml, declaration.ReferenceNumber));
                // Every copy of the original header text in the page is swapped for the new one.
                return html.Replace(headerDIV, headerWithRef);
            }
            else return html;
        }

        private static string AddPrintCssStyle(string html)
        {
            var index = html.IndexOf("@media print {");
            if (index > 0)
                html = html.Insert(index + "@media print {".Length, "body, html{ margin: 0; padding:0; font-size: 9pt;} .podtytul {font-size:1.0em;} table {font-size: 1.1em;} h1 {font-size: 1.2em;} h2 {font-size: 1.15em;} h3 {font-size: 1.1em;} .kod-formularza {font-size: 1.7em;} .wypelniane {font-size: 1.0em;}");
            return html;
        }

        /// <summary>
        /// Runs the given XSLT text over the XML and returns the builder's text. It catches
        /// nothing, so load and transform errors reach the caller. The finally block closes the
        /// readers and the writer either way.
        /// </summary>
        public static string GetHtmlFromXml(string xml, string xslt)
        {
            XslCompiledTransform xslTransform = null;
            StringBuilder stringBuilder = null;
            XmlWriter xmlWriter = null;
            XsltSettings xsltSettings = null;
            XmlReader xmlReader = null;
            StringReader stringReader = null;

            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);

                stringReader = new StringReader(xslt);
                xmlReader = XmlReader.Create(stringReader);
                xslTransform = new XslCompiledTransform(true);

                // XsltSettings(true, true) enables the document() function and embedded script,
                // and XmlUrlResolver resolves external references for them.
                xsltSettings = new XsltSettings(true, true);
                xslTransform.Load(xmlReader, xsltSettings, new XmlUrlResolver());

                stringBuilder = new StringBuilder();
                xmlWriter = XmlWriter.Create(stringBuilder);

                XsltArgumentList xsltArgumentList = new XsltArgumentList();
                // The whole source XML is also passed to the stylesheet as a string parameter
                // named xmlinput.
                xsltArgumentList.AddParam("xmlinput", String.Empty, xmlDoc.OuterXml);
                xslTransform.Transform(xmlDoc, xsltArgumentList, xmlWriter);

                return stringBuilder.ToString();
            }
            finally
            {
                xslTransform = null;
                if (xmlReader != null)
                {
                    xmlReader.Close();
                    xmlReader = null;
                }
                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader = null;
                }
                stringBuilder = null;
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                    xmlWriter = null;
                }
                xsltSettings = null;
            }
        }

        /// <summary>
        /// Finds the stylesheet through the root element's xmlns attribute. It always fills html,
        /// even on failure. A missing namespace gives the not-found text with a successful result.
        /// An exception gives the connection-problem text with an error in the result.
        /// </summary>
        private static IResult GetHtmlFromXml(string xml, out string html)
        {
            CResult result = new CResult("DeclarationControl.GetHtmlFromXml");
            html = string.Empty;
            StringBuilder sb = new StringBuilder();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);
                var xsltPath = xmlDoc.DocumentElement.GetAttribute("xmlns");


                if (string.IsNullOrEmpty(xsltPath))
                {
                    sb.Append(DeclarationInFilesRes.XslNotFound);
                    return result;
                }

                // The file name is appended straight to the namespace, so the namespace must end
                // with a path separator for the location to work.
                xsltPath += "styl.xsl";

                var xslTransform = new System.Xml.Xsl.XslCompiledTransform(true);
                // The stylesheet is loaded from that location through XmlUrlResolver, so a remote
                // namespace means a network read.
                xslTransform.Load(xsltPath, new System.Xml.Xsl.XsltSettings(true, true), new System.Xml.XmlUrlResolver());

                using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(sb))
                {
                    var xsltArgumentList = new System.Xml.Xsl.XsltArgumentList();
                    xsltArgumentList.AddParam("xmlinput", String.Empty, xmlDoc.OuterXml);
                    xslTransform.Transform(xmlDoc, xsltArgumentList, xmlWriter);
                }
                // Both spellings of an empty title element are rewritten as an explicit open and
                // close pair.
                sb.Replace("<title />", "<title></title>");
                sb.Replace("<title/>", "<title></title>");
            }
            catch (Exception ex)
            {
                result.Add(ex);
                sb.Append(DeclarationInFilesRes.InternetConnectionProblem);
            }
            finally
            {
                // Set in finally so the caller gets the transform output or the fallback text on
                // every path.
                html = sb.ToString();
            }

            return result;
        }

        /// <summary>
        /// Marks which kind of page an entry in the merge list holds.
        /// </summary>
        private enum PrintType
        {
            UPO,
            Declaration
        }
    }
}
