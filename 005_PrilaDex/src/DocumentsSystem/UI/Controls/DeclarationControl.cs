/*
 * Shows one tax declaration in a tabbed user control. The general page holds a status icon, flags,
 * signature or authorization data and the UPO receipt fields; the details page holds header and
 * taxpayer and remitter panels; there is an attachments page; and browser pages render the
 * declaration and UPO XML. Assigning Declaration rebinds the designer's binding source and calls
 * UpdateDeclaration, which blanks the browsers, recomputes every unbound field, adds or removes
 * the UPO tabs and renders the selected browser page. Browser pages are filled lazily by
 * FillWebbrowsers, on each tab change and only while a browser is empty. Rendering goes through
 * two GetHtmlFromXml overloads, which on a proxy authentication challenge ask the user for
 * credentials, install them on the default web proxy and retry.
 */
namespace PrilaDex.DocumentsSystem.UI.Controls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Xml.XPath;
	using PrilaDex.App.Interfaces;
	using PrilaDex.Automation.Defs;
	using PrilaDex.Automation.Service;
	using PrilaDex.Defs;
	using PrilaDex.DocumentsSystem.BO;
	using PrilaDex.DocumentsSystem;
	using PrilaDex.DocumentsSystem.UI.___temp_stare_edk_;
	using PrilaDex.ElectronicTaxDeclarations;
	using PrilaDex.ElectronicTaxDeclarations.Definitions;
	using PrilaDex.ElectronicTaxDeclarations.Service;
	using PrilaDex.Security;
	using PrilaDex.Security.Signatures;
	using PrilaDex.UI;
	using PrilaDex.UI.Forms;
    using PrilaDex.DocumentsSystem.Services;
    using PrilaDex.Documents.UI;
    using PrilaDex.Documents;
	using Symfonia.Common.Clasifications;
	using Symfonia.Common.Defs;
	using Symfonia.Common.Licencing;
	using Symfonia.Common.Subjects;
	using Symfonia.Common.Subjects.Company;
	using Symfonia.Common.Subjects.Employees;
	using Symfonia.Common.Subjects.Person;

    using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

	/// <summary>
	/// Kontrolka okna szczegółów deklaracji
	/// </summary>
	public partial class DeclarationControl : UserControl
	{
        /// <summary>
        /// Builds the designer layout, then creates the attachments page content in code.
        /// UpdateDeclaration later reaches it as pageAttachments.Controls[0], so it must stay the
        /// first control on that page.
        /// </summary>
        public DeclarationControl()
		{
            SuspendLayout();
			InitializeComponent();

            var attachmentsControl = new PageDocAttachmentsControl();
            attachmentsControl.Dock = DockStyle.Fill;
            // Both handlers receive the same event args in subscription order, so the permission
            // check runs first and CheckReadonly can afterwards also set Cancel.
            attachmentsControl.CheckDocumentOperationPermissions += DocumentsSystemServiceProvider.PerformPermissionsCheck;
            attachmentsControl.CheckDocumentOperationPermissions += CheckReadonly;

            pageAttachments.Controls.Add(attachmentsControl);

            ResumeLayout();
        }

        /// <summary>
        /// Cancels attachment operations on anonymized declarations by looking for a feature whose
        /// id is the Anonymized dimension and whose value is boolean true. Features with a null
        /// value are skipped. Any exception, such as a non-boolean value failing the cast, is
        /// swallowed and leaves e.Cancel as earlier handlers set it.
        /// </summary>
        protected void CheckReadonly(object source, CancelDocumentOperationEventArgs e)
        {
            try
            {
                // With no declaration bound, the outcome of the earlier handlers stands.
                if (this.Declaration is null)
                    return;

                if (this.Declaration.Features.Any(f => f.Id.GuidId == DocumentsHierarchy.Dimensions.Anonymized.Guid && f.Value != null && (bool)f.Value))
                    e.Cancel = true;
            }
            catch { }
        }

        /// <summary>
		/// IDeclaration
		/// </summary>
		public ITaxDeclaration2 Declaration
		{
			get
			{
                // The designer initialises DataSource with the TaxDeclaration type itself rather
                // than an instance, so this cast yields null until a declaration has been assigned
                // through the setter.
                return this.iDeclarationBindingSource.DataSource as ITaxDeclaration2;
			}
			set
			{
                var declaration = value;
                // A null assignment is ignored: the previous declaration stays bound and no
                // control is cleared.
                if (declaration == null)
                    return;

                // Rebinding refreshes the designer bindings (number, module, name, dates,
                // reference number and the three flag check boxes); UpdateDeclaration then fills
                // everything that has no binding.
                this.iDeclarationBindingSource.DataSource = value;
                UpdateDeclaration();
			}
		}

		/// <summary>
		/// Wyklonuje kontrolki po zmianie podpiętej deklaracji
		/// </summary>
		public void UpdateDeclaration()
		{
			// Rebuilds every derived part of the view from the bound declaration. It is called by
			// the Declaration setter and can be called again after the bound object has changed.
			this.SuspendLayout();

			// Each browser that shows content is overwritten with empty text. FillWebbrowsers
			// renders only into a browser whose DocumentText is empty, so without this the pages
			// would keep the previous declaration's view.
			if (wbDeclaration.Document != null && !String.IsNullOrEmpty(wbDeclaration.DocumentText))
			{
				wbDeclaration.Document.Write(string.Empty);
			}

			if (wbUPO.Document != null && !String.IsNullOrEmpty(wbUPO.DocumentText))
			{
				wbUPO.Document.Write(string.Empty);
			}

			if (wbUPO1.Document != null && !String.IsNullOrEmpty(wbUPO1.DocumentText))
			{
				wbUPO1.Document.Write(string.Empty);
			}

			if (wbDeclarationXsl.Document != null && !String.IsNullOrEmpty(wbDeclarationXsl.DocumentText))
			{
				wbDeclarationXsl.Document.Write(string.Empty);
			}

            // When nothing is bound, the browsers have been blanked but every other field keeps
            // its old value.
            if (Declaration == null)
                return;

            // Passing false tells bound controls to reread their values only, since the property
            // schema of the source has not changed.
            this.iDeclarationBindingSource.ResetBindings(false);

            txtStatus.Text = "";
            // The icon comes from a chain of independent ifs, so the last match wins and index 0
            // is the fallback. For example, a valid, signed and sent declaration with ErrorCode 0
            // ends at index 4. ErrorCode 300 replaces even the confirmed icon with index 7, and
            // any ErrorCode of 400 or more ends at index 5.
            pictureBox1.Image = this.imageListStatus.Images[0];

            if (Declaration.IsValid) pictureBox1.Image = this.imageListStatus.Images[1];
            // Index 2 applies only to an invalid declaration whose ErrorCode is strictly between 1
            // and 100; codes 0, 1 and 100 or above keep the earlier choice.
            if (!Declaration.IsValid && Declaration.ErrorCode > 1 && Declaration.ErrorCode < 100) pictureBox1.Image = this.imageListStatus.Images[2];
            if (Declaration.IsSigned) pictureBox1.Image = this.imageListStatus.Images[3];
            if (Declaration.IsSent) pictureBox1.Image = this.imageListStatus.Images[4];
            if (Declaration.IsConfirmed) pictureBox1.Image = this.imageListStatus.Images[6];
            if (Declaration.ErrorCode == 300) pictureBox1.Image = this.imageListStatus.Images[7];
            if (Declaration.ErrorCode >= 400) pictureBox1.Image = this.imageListStatus.Images[5];

            // The status text uses an else-if chain, so a positive ErrorCode beats every flag.
            // Codes of 100 or more get the number as a prefix; for example, 150 with description
            // "X" gives "150 - X". Smaller positive codes show the description alone. If no branch
            // matches, the box stays empty.
            if (Declaration.ErrorCode > 0)
            {
                txtStatus.Text = (Declaration.ErrorCode >= 100) ? String.Format("{0} - {1}", Declaration.ErrorCode, Declaration.ErrorDescription) : Declaration.ErrorDescription;
            }
            else if (Declaration.IsConfirmed) txtStatus.Text = "Deklaracja zaakceptowana.";
            else if (Declaration.IsSent) txtStatus.Text = "Deklaracja wysłana.";
            else if (Declaration.IsSigned) txtStatus.Text = "Deklaracja podpisana.";
            else if (!String.IsNullOrEmpty(Declaration.ErrorDescription)) txtStatus.Text = Declaration.ErrorDescription;
            else if (!String.IsNullOrEmpty(Declaration.Description)) txtStatus.Text = Declaration.Description;
            else if (Declaration.IsValid) txtStatus.Text = "Deklaracja poprawna.";

            // The employee-name row appears only for the PIT-11 form, compared without regard to
            // case. Its layout row 3 is 25 pixels high when shown and 0 when hidden, so the rows
            // below close up. FormCode must not be null here, because ToLower is called on it.
            if (Declaration.FormCode.ToLower() == "pit-11")
            {
                this.lblEmpName.Visible = true;
                this.txtEmpName.Visible = true;
                txtEmpName.Text = Declaration.TaxPayer != null ? Declaration.TaxPayer.Name : String.Empty;
                tableLayoutPanel1.RowStyles[3] = new RowStyle(SizeType.Absolute, 25);
            }
            else
            {
                this.lblEmpName.Visible = false;
                this.txtEmpName.Visible = false;
                tableLayoutPanel1.RowStyles[3] = new RowStyle(SizeType.Absolute, 0);
            }

            // The flag check boxes get their texts and fonts after binding. Each new Font copies
            // checkSigned's font and only switches the style, bold when the flag is true.
            checkSigned.Text = Declaration.IsSigned ? UIResource.Signed : UIResource.NotSigned;
            checkSigned.Font = new System.Drawing.Font(checkSigned.Font, Declaration.IsSigned ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            // The signature group is visible only for signed declarations. Its four boxes are
            // cleared first, so a signed declaration with neither a certificate nor authorization
            // data shows empty fields rather than stale ones.
            groupBox1.Visible = Declaration.IsSigned;
            txtIssuer.Text = "";
            txtSubject.Text = "";
            txtNotBefore.Text = "";
            txtValidTo.Text = "";
            if (Declaration.IsSigned)
            {
                // A certificate fills the group with the CN part of issuer and subject taken from
                // the split distinguished name. When no CN part exists, the whole distinguished
                // name is shown; when the split returns null, the box stays empty.
                var cert = this.Declaration.Certificate;
                if (cert != null)
                {
                    btnShowCertificate.Visible = true;
                    groupBox1.Text = "Podpis elektroniczny użyty do podpisania deklaracji";
                    lSubject.Text = "Wystawiony dla:";
                    lIssuer.Text = "Wystawiony przez:";
                    lValidFrom.Text = "Ważny od:";
                    lValidTo.Text = "Ważny do:";

                    var issuerDN = SignatureService.SplitX500DistinguishedName(cert.Issuer);
                    if (issuerDN != null)
                    {
                        if (issuerDN.ContainsKey("CN"))
                            txtIssuer.Text = issuerDN["CN"];
                        else
                            txtIssuer.Text = cert.Issuer;
                    }
                    var subjectDN = SignatureService.SplitX500DistinguishedName(cert.Subject);
                    if (subjectDN != null)
                    {
                        if (subjectDN.ContainsKey("CN"))
                            txtSubject.Text = subjectDN["CN"];
                        else
                            txtSubject.Text = cert.Subject;
                    }
                    txtNotBefore.Text = cert.NotBefore.ToLongDateString();
                    txtValidTo.Text = cert.NotAfter.ToLongDateString();
                }
                // Authorization data is checked after the certificate, so when both exist it
                // overwrites labels and values and hides the certificate button. The identifier
                // label and value follow IdentifierType: NIP for Nip, PESEL for any other type.
                var auth = Declaration.AuthorizationData;
                if (auth != null)
                {
                    btnShowCertificate.Visible = false;
                    groupBox1.Text = "Dane użyte do autoryzacji deklaracji";
                    lSubject.Text = "Imię i Nazwisko:";
                    lIssuer.Text = auth.IdentifierType == IdentifierType.Nip ? "NIP:" : "PESEL:";
                    lValidFrom.Text = "Data urodzenia:";
                    lValidTo.Text = "Kwota przychodu:";

                    txtIssuer.Text = auth.IdentifierType == IdentifierType.Nip ? auth.Nip : auth.Pesel;
                    txtSubject.Text = String.Format("{0} {1}", auth.FirstName, auth.LastName);
                    txtNotBefore.Text = auth.DateOfBirth.ToString("yyyy-MM-dd");
                    // F2 formats with the current culture, and the replacement forces a dot
                    // separator. For example, 1234.5 becomes "1234,50" under a comma culture and
                    // is shown as "1234.50".
                    txtValidTo.Text = auth.AmountOfIncome.ToString("F2").Replace(',', '.');
                }
            }
            // For example, form code A with variant 3 is shown as "A (3)".
            string typeName = string.Format("{0} ({1})", Declaration.FormCode, Declaration.FormVariant);

            txtType.Text = typeName;

            txtForPeriod.Text = GetPeriodString(Declaration);
            // Purpose values outside this switch leave txtPurpose holding the text of the
            // previously shown declaration. For a correction, an exact, case-sensitive VIU-DO form
            // code gets its own wording.
            switch (Declaration.SubmittingPurpose)
            {
                case FormSubmittingPurpose.None:
                    txtPurpose.Text = string.Empty;
                    break;
                case FormSubmittingPurpose.Submission:
                    txtPurpose.Text = "Złożenie informacji";
                    break;
                case FormSubmittingPurpose.Correction:
                    txtPurpose.Text = Declaration.FormCode.Equals("VIU-DO") ? "Wersja robocza deklaracji" : "Korekta informacji";
                    break;
            }

            (pageAttachments.Controls[0] as PageDocAttachmentsControl).Document = this.Declaration;

            this.FillGroupBoxDetail("groupTaxPayer", Declaration.TaxPayer);
            // A remitter stored on the declaration is preferred; otherwise the remitter is read
            // back from the original XML content. If that parsing throws, the exception is
            // swallowed and the remitter group keeps its previous state. With neither source, the
            // group is not touched.
            if (Declaration.TaxRemitter != null)
            {
                FillGroupBoxDetail("groupTaxRemitter", Declaration.TaxRemitter);
            }
            else if (Declaration.OriginalContent != null)
            {
                try
                {
                    var xml = new XmlDocument();
                    xml.Load(Declaration.OriginalContent.Content);

                    string detailZealousnessStatement = null;
                    short formVariant = 0;
                    FormSubmittingPurpose purpose = default(FormSubmittingPurpose);
                    string formCode = null;

                    DateTime? periodFrom = null;
                    DateTime? periodTo = null;
                    int year = 0;
                    short quarter = 0;
                    short month = 0;

                    string creator = null;
                    ITaxPayer taxPayer = null; 
                    ITaxPayer taxRemitter = null; 

                    // The parser fills every ref variable, but only taxRemitter is used here; the
                    // rest are needed by its signature.
                    EtdXmlParser.GetTaxDeclarationData(xml, ref detailZealousnessStatement, ref formVariant, ref purpose, ref formCode, ref periodFrom, ref periodTo, ref year, ref quarter, ref month, ref creator, ref taxPayer, ref taxRemitter);
                    this.FillGroupBoxDetail("groupTaxRemitter", taxRemitter);
                }
                catch { }
            }

            checkSent.Text = Declaration.IsSent ? UIResource.Sent : UIResource.NotSent;
            // Although the prototype is checkSigned.Font, the style argument replaces its style,
            // so bold depends only on IsSent.
            checkSent.Font = new System.Drawing.Font(checkSigned.Font, Declaration.IsSent ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            groupBox2.Visible = Declaration.IsSent;

            checkConfirmed.Text = Declaration.IsConfirmed ? UIResource.Confirmed : UIResource.NotConfirmed;
            checkConfirmed.Font = new System.Drawing.Font(checkSigned.Font, Declaration.IsConfirmed ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);

            // UPO tabs exist only for confirmed declarations. TabPages.Add appends, so after
            // re-adding they come last in the order UPO XML, UPO. The Contains checks keep a page
            // from being added twice.
            if (Declaration.IsConfirmed)
            {
                if (!tabControl1.TabPages.Contains(pageUpoXml))
                {
                    tabControl1.TabPages.Add(pageUpoXml);
                }
                if (!tabControl1.TabPages.Contains(pageUpo))
                {
                    tabControl1.TabPages.Add(pageUpo);
                }

                if (Declaration.Upo != null)
                {
                    // The receipt date is read from DataWplyniecia under the XML-DSig
                    // Signature/Object element. Potwierdzenie and DataWplyniecia carry no prefix
                    // in the XPath, so they match only elements without a namespace. A missing
                    // node or an unparsable date leaves txtCutOffDate unchanged, and an exception
                    // from LoadXml propagates to the caller of UpdateDeclaration.
                    using (var reader = new StreamReader(Declaration.Upo.Content))
                    {
                        var content = reader.ReadToEnd();
                        if (!String.IsNullOrEmpty(content))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.LoadXml(content); 
                            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                            nsmgr.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
                            XmlNode node = xmlDoc.SelectSingleNode("/ds:Signature/ds:Object/Potwierdzenie/DataWplyniecia",
                                                                    nsmgr);
                            if (node != null && !String.IsNullOrEmpty(node.InnerText))
                            {
                                DateTime fill;
                                if (DateTime.TryParse(node.InnerText, out fill))
                                {
                                    // "g" gives the current culture's short date followed by short
                                    // time.
                                    txtCutOffDate.Text = fill.ToString("g");
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Remove does nothing for pages already absent. The cut-off date is reset so it
                // does not carry over from a confirmed declaration.
                tabControl1.TabPages.Remove(pageUpoXml);
                tabControl1.TabPages.Remove(pageUpo);
                txtCutOffDate.ResetText();
            }

            // Only an already selected browser page is rendered now; the others are rendered when
            // selected, through tabControl1_SelectedIndexChanged.
            if (tabControl1.SelectedTab == pageDeclarationXml ||
                    tabControl1.SelectedTab == pageUpoXml ||
            tabControl1.SelectedTab == pageUpo ||
            tabControl1.SelectedTab == pageDeclaration)
            {
                FillWebbrowsers();
            }
            this.ResumeLayout();
		}

        /// <summary>
        /// Builds the period text. With Year above zero: quarter and month both 0 give "rok 2023";
        /// a positive quarter gives a Roman numeral, e.g. 3 with 2023 gives "III kwartał 2023";
        /// otherwise a positive month gives the culture's month name and year. Without a year, both
        /// dates give "od: … do: …", FromDate alone gives that date, and any other case returns
        /// null, leaving the box empty.
        /// </summary>
        private string GetPeriodString(ITaxDeclaration declaration)
        {
            string periodStr = null;
            if (declaration.Year > 0)
            {
                if (declaration.Quarter == 0 && declaration.Month == 0)
                    periodStr = String.Format("rok {0}", declaration.Year);
                else if (declaration.Quarter > 0)
                {
                    // A quarter outside 1 to 4 leaves the name null, producing " kwartał 2023".
                    string quauarterName = null;
                    switch (Declaration.Quarter)
                    {
                        case 1: quauarterName = "I"; break;
                        case 2: quauarterName = "II"; break;
                        case 3: quauarterName = "III"; break;
                        case 4: quauarterName = "IV"; break;
                    }
                    periodStr = String.Format("{0} kwartał {1}", quauarterName, declaration.Year);
                }
                else if (declaration.Month > 0)
                {
                    // Month is nullable here; a value above 12 makes the DateTime constructor
                    // throw ArgumentOutOfRangeException.
                    periodStr = string.Format("{0:MMMM yyyy}",
                                                    new DateTime(Declaration.Year, Declaration.Month.Value, 1));
                }
            }
            else
            {
                if (declaration.FromDate.HasValue && declaration.ToDate.HasValue) periodStr = String.Format("od: {0} do: {1}", declaration.FromDate.Value.ToShortDateString(), declaration.ToDate.Value.ToShortDateString());
                else
                    if (declaration.FromDate.HasValue) periodStr = declaration.FromDate.Value.ToShortDateString();
            }
            return periodStr;
        }

        private void SetTextToBrowser(WebBrowser wb, string text)
        {
            if (string.IsNullOrEmpty(text) || wb == null)
                return;

            if (wb.Document == null)
            {
                wb.DocumentText = text;
            }
            else
            {
                wb.Document.OpenNew(true);
                wb.Document.Write(text);
            }
        }

        /// <summary>
        /// Replaces a details group box's content with a view of a document subject. The box is
        /// looked up by name among tableLayoutPanel4's direct children only; an unknown name does
        /// nothing and a null subject hides the box. The subject's role id is mapped to Taxpayer,
        /// TaxRemitter or None.
        /// </summary>
        void FillGroupBoxDetail(string groupBoxKey, IDocumentSubject taxPayer)
        {
            var groupBoxes = this.tableLayoutPanel4.Controls.Find(groupBoxKey, false);
            if (groupBoxes == null || groupBoxes.Length == 0)
                return;

            if (taxPayer == null)
            {
                groupBoxes[0].Visible = false;
                return;
            }

            TaxPayerRole role;
            if (taxPayer.Role.Id.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxPayer.Guid)
                role = TaxPayerRole.Taxpayer;
            else if (taxPayer.Role.Id.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxRemitter.Guid)
                role = TaxPayerRole.TaxRemitter;
            else
                role = TaxPayerRole.None;

            Control control = null;
            // An employee becomes a NaturalPerson built from NIP, first name, surname, birth date
            // and PESEL; a company becomes a LegalEntity from NIP, name and REGON. Any other
            // subject type builds no control and leaves the box untouched.
            if (taxPayer is DocumentSubjectEmployee)
            {
                var ctl = new NaturalPersonControl();
                ctl.Dock = DockStyle.Fill;
                DocumentSubjectEmployee _tpay = taxPayer as DocumentSubjectEmployee;
                NaturalPerson person = new NaturalPerson(role, _tpay.Nip, _tpay.Subject.Person.Firstname, _tpay.Subject.Person.Surname, _tpay.Subject.Person.BirthDate, _tpay.Pesel);
                ctl.Person = person;
                control = ctl;
            }
            if (taxPayer is DocumentSubjectCompany)
            {
                var ctl = new LegalEntityControl();
                ctl.Dock = DockStyle.Fill;
                DocumentSubjectCompany _tpay = taxPayer as DocumentSubjectCompany;
                LegalEntity entity = new LegalEntity(role, _tpay.Nip, _tpay.Name, _tpay.Regon);
                ctl.Entity = entity;
                control = ctl;
            }

            // Old children are removed before the new control is added. The client area is sized
            // to the control's minimum size plus 20 pixels of height, and the box is made visible,
            // undoing any earlier hide.
            if (control != null)
            {
                var groupBox = (groupBoxes[0] as GroupBox);
                groupBox.Controls.Clear();
                groupBox.Controls.Add(control);
                groupBox.ClientSize = new Size(control.MinimumSize.Width, control.MinimumSize.Height + 20);
                groupBox.Visible = true;
            }
        }

        /// <summary>
        /// Works like the overload above, but for ITaxPayer values that are already NaturalPerson
        /// or LegalEntity objects, shown without conversion; other implementations leave the box as
        /// it was.
        /// </summary>
        void FillGroupBoxDetail(string groupBoxKey, ITaxPayer taxPayer)
        {
            var groupBoxes = this.tableLayoutPanel4.Controls.Find(groupBoxKey, false);
            if (groupBoxes == null || groupBoxes.Length == 0)
                return;

            if (taxPayer == null)
            {
                groupBoxes[0].Visible = false;
                return;
            }

            Control control = null;
            if (taxPayer is NaturalPerson)
            {
                var ctl = new NaturalPersonControl();
                ctl.Dock = DockStyle.Fill;
                ctl.Person = taxPayer as NaturalPerson;
                control = ctl;
            }
            if (taxPayer is LegalEntity)
            {
                var ctl = new LegalEntityControl();
                ctl.Dock = DockStyle.Fill;
                ctl.Entity = taxPayer as LegalEntity;
                control = ctl;
            }

            if (control != null)
            {
                var groupBox = (groupBoxes[0] as GroupBox);
                groupBox.Controls.Clear();
                groupBox.Controls.Add(control);
                groupBox.ClientSize = new Size(control.MinimumSize.Width, control.MinimumSize.Height + 20);
                groupBox.Visible = true;
            }
        }

        /// <summary>
        /// Transforms XML with a stylesheet given as text and returns the HTML, or null when no
        /// attempt succeeds. XsltSettings(true, true) enables document() and embedded script, and
        /// XmlUrlResolver lets the stylesheet fetch external resources, which is where a proxy may
        /// demand authentication.
        /// </summary>
        private string GetHtmlFromXml(string xml, string xslt)
        {
            NetworkCredential credential = null;
            CredentialCache credAll = null;

            // The loop repeats after a proxy challenge for which the user entered credentials. If
            // the dialog is cancelled, credential stays null and the method returns null.
            do
            {
                XslCompiledTransform myXslTrans = null;
                StringBuilder htmlStr = null;
                XmlWriter myWriter = null;
                XsltSettings settings = null;
                XmlReader xslReader = null;
                StringReader sReader = null;
                try
                {
                    var myXPathDoc = new XmlDocument();
                    myXPathDoc.LoadXml(xml);

                    sReader = new StringReader(xslt);
                    xslReader = XmlReader.Create(sReader);
                    myXslTrans = new XslCompiledTransform(true);
                    settings = new XsltSettings(true, true);
                    myXslTrans.Load(xslReader, settings, new XmlUrlResolver());

                    htmlStr = new StringBuilder();
                    myWriter = XmlWriter.Create(htmlStr);
                    XsltArgumentList xslArg = new XsltArgumentList();
                    // The full input document text is also passed to the stylesheet as the
                    // parameter "xmlinput".
                    xslArg.AddParam("xmlinput", String.Empty, myXPathDoc.OuterXml);
                    myXslTrans.Transform(myXPathDoc, xslArg, myWriter);
                    return htmlStr.ToString();
                }
                catch (Exception ex)
                {
                    // This overload looks for the WebException as the inner exception of the load
                    // or transform error; the other overload checks the caught exception itself.
                    var webException = ex.InnerException != null ? ex.InnerException as WebException : null;
                    if (webException != null && webException.Response != null && ((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        // The challenge is answered by resolving the system proxy for the failing
                        // URI, asking the user for credentials and registering them under several
                        // schemes. The cache is then installed on WebRequest.DefaultWebProxy for
                        // the next attempt; it is installed even when the dialog was cancelled.
                        credAll = new CredentialCache();
                        IWebProxy prox = WebRequest.GetSystemWebProxy();
                        Uri firewallurl = prox.GetProxy(webException.Response.ResponseUri);
                        credential = GetAutoriseProxyStream(firewallurl.Host);
                        if (credential != null)
                        {
                            GetCreditalsAll(firewallurl, credential, ref credAll);
                        }
                        WebRequest.DefaultWebProxy.Credentials = credAll;
                    }
                }
                finally
                {
                    // This cleanup also runs after the early return, which is safe because the
                    // HTML string has been produced before finally executes.
                    myXslTrans = null;
                    if (xslReader != null)
                    {
                        xslReader.Close();
                        xslReader = null;
                    }
                    if (sReader != null)
                    {
                        sReader.Close();
                        sReader = null;
                    }
                    htmlStr = null;
                    if (myWriter != null)
                    {
                        myWriter.Close();
                        myWriter = null;
                    }
                    settings = null;
                }
            } while (credential != null);

            return null;
        }

        /// <summary>
        /// Renders a declaration with the stylesheet its own XML points to: "styl.xsl" is appended
        /// to the root element's namespace URI and loaded from there. The result collects errors.
        /// html always receives the builder's text through finally, which may be a not-found or
        /// connection-problem message instead of HTML.
        /// </summary>
        private IResult GetHtmlFromXml(string xml, out string html)
        {
            var result = new CResult("DeclarationControl.GetHtmlFromXml");
            html = String.Empty;
            StringBuilder htmlStr = new StringBuilder();
            NetworkCredential accreditation = null;
            CredentialCache accreditationAll = null;

            do
            {
                try
                {
                    // Because accreditation is reset on each pass, the loop repeats only when this
                    // attempt met a proxy challenge and the user supplied credentials.
                    accreditation = null;
                    var xPathDoc = new XmlDocument();
                    xPathDoc.LoadXml(xml);
                    string namespaceURI = xPathDoc.DocumentElement.NamespaceURI;
                    // A root element without a namespace gives no stylesheet address, so the
                    // resource message becomes html and the result holds no error.
                    if (String.IsNullOrEmpty(namespaceURI))
                    {
                        htmlStr.Append(DeclarationInFilesRes.XslNotFound);
                        return result;
                    }
                    namespaceURI += "styl.xsl";

                    var myXslTrans = new XslCompiledTransform(true);
                    // Here document() is allowed but script is not.
                    myXslTrans.Load(namespaceURI, new XsltSettings(true, false), new XmlUrlResolver());

                    using (var myWriter = XmlWriter.Create(htmlStr))
                    {
                        XsltArgumentList xslArg = new XsltArgumentList();
                        xslArg.AddParam("xmlinput", string.Empty, xPathDoc.OuterXml);
                        myXslTrans.Transform(xPathDoc, xslArg, myWriter);
                    }

                    // Self-closing title tags are expanded because HTML parsers do not treat
                    // "<title/>" as closed and would take the rest of the page as title text.
                    htmlStr.Replace("<title />", "<title></title>");
                    htmlStr.Replace("<title/>", "<title></title>");
                }
                catch (Exception ex)
                {
                    WebException webException = ex as WebException;
                    if (webException != null && webException.Response != null && ((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        accreditationAll = new CredentialCache();
                        IWebProxy prox = WebRequest.GetSystemWebProxy();
                        Uri firewallurl = prox.GetProxy(webException.Response.ResponseUri);
                        accreditation = GetAutoriseProxyStream(firewallurl.Host);
                        if (accreditation != null)
                        {
                            GetCreditalsAll(firewallurl, accreditation, ref accreditationAll);
                        }
                        WebRequest.DefaultWebProxy.Credentials = accreditationAll;
                    }
                    else
                    {
                        // Other errors are recorded in result and a message is appended. The
                        // builder is not cleared, so the message may follow partial output from
                        // the failed transform.
                        result.Add(ex);
                        htmlStr.Append(DeclarationInFilesRes.InternetConnectionProblem);
                    }
                }
                finally
                {
                    html = htmlStr.ToString();
                }
            } while (accreditation != null);

            return result;
        }

		/// <summary>
		/// Renders the selected browser page for the bound declaration. It throws
		/// DocumentRemovedException if the document no longer exists. Each page is rendered only
		/// while its browser is empty. When the content stream is missing, an anonymized
		/// declaration shows a fixed notice instead.
		/// </summary>
		private void FillWebbrowsers()
		{
            bool declExists = true;
            PrilaDex.Documents.Services.FDocuments.DocumentExists(new CIdentifier(Declaration.Id), ref declExists);

            if (declExists)
            {
                using (new WaitCursorScope(this))
                {
                    bool isDeclAnonimized = false;
                    // Anonymization is taken from the document history, which is checked for a
                    // MadeAnonymous operation entry.
                    SCTUtility.Verify(PrilaDex.Documents.FDocumentsHistory.CheckDocumentHistoryEntry(Declaration.Id, DocumentsHierarchy.OperationTypes.MadeAnonymous.Id, ref isDeclAnonimized));

                    if (tabControl1.SelectedTab == pageDeclarationXml)
                    {
                        if (String.IsNullOrEmpty(wbDeclaration.DocumentText))
                        {
                            if (Declaration.OriginalContent != null)
                            {
                                using (var reader = new StreamReader(Declaration.OriginalContent.Content))
                                {
                                    var content = reader.ReadToEnd();
                                    if (!String.IsNullOrEmpty(content))
                                    {
                                        // The declaration XML page and the UPO XML page both use
                                        // the stylesheet text in UIResource.xml. The UPO page uses
                                        // UIResource.upo, and the preview page uses the stylesheet
                                        // named by the document's namespace.
                                        wbDeclaration.DocumentText = GetHtmlFromXml(content, UIResource.xml);
                                    }
                                }
                            }
                            else if (isDeclAnonimized)
                                wbDeclaration.DocumentText = UIResource.DeclarationAnonymized;
                        }
                    }
                    else if (tabControl1.SelectedTab == pageUpoXml)
                    {
                        if (String.IsNullOrEmpty(wbUPO.DocumentText))
                        {
                            if (Declaration.Upo != null)
                            {
                                using (var reader = new StreamReader(Declaration.Upo.Content))
                                {
                                    var content = reader.ReadToEnd();
                                    if (!String.IsNullOrEmpty(content))
                                    {
                                        wbUPO.DocumentText = GetHtmlFromXml(content, UIResource.xml);
                                    }
                                }
                            }
                            else if (isDeclAnonimized)
                                wbUPO.DocumentText = UIResource.DeclarationAnonymized;
                        }
                    }
                    else if (tabControl1.SelectedTab == pageUpo)
                    {
                        if (String.IsNullOrEmpty(wbUPO1.DocumentText))
                        {
                            if (Declaration.Upo != null)
                            {
                                using (var reader = new StreamReader(Declaration.Upo.Content))
                                {
                                    var content = reader.ReadToEnd();
                                    if (!String.IsNullOrEmpty(content))
                                    {
                                        try
                                        {
                                            wbUPO1.DocumentText = GetHtmlFromXml(content, UIResource.upo);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure whose message names one particular schema
                                            // file switches to the offline UPO stylesheet. Any
                                            // other exception is rethrown and shown by the
                                            // tab-change handler.
                                            if (ex.Message.Contains(@"http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/KodyUrzedowSkarbowych_v4-0E.xsd"))
                                            {
                                                wbUPO1.DocumentText = GetHtmlFromXml(content, UIResource.upo_offline);
                                            }
                                            else
                                            {
                                                throw ex;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (isDeclAnonimized)
                                wbUPO1.DocumentText = UIResource.DeclarationAnonymized;
                        }
                    }
                    else if (tabControl1.SelectedTab == pageDeclaration)
                    {
                        // Focusing the browser sends key presses to it, including the Ctrl+P
                        // handled in wbDeclarationXsl_PreviewKeyDown.
                        wbDeclarationXsl.Focus();
                        if (String.IsNullOrEmpty(wbDeclarationXsl.DocumentText))
                        {
                            if (Declaration.OriginalContent != null)
                            {
                                using (var reader = new StreamReader(Declaration.OriginalContent.Content))
                                {
                                    var content = reader.ReadToEnd();
                                    var html = string.Empty;
                                    // The returned result is ignored: any non-empty text in html
                                    // is displayed, including the error messages that overload
                                    // appends.
                                    this.GetHtmlFromXml(content, out html);
                                    if (!String.IsNullOrEmpty(html))
                                    {
                                        wbDeclarationXsl.DocumentText = html;
                                    }
                                }
                            }
                            else if (isDeclAnonimized)                                
                                wbDeclarationXsl.DocumentText = UIResource.DeclarationAnonymized;
                        }
                    }
                }
            }
            else
            {
                throw new DocumentRemovedException("Nie można pokazać szczegółów deklaracji. Dokument został usunięty.");
            }
		}

		/// <summary>
		/// Each tab change renders the newly selected page. A removed document shows the error and
		/// closes the form found two parents up when its type name is DetailsForm; other exceptions
		/// are only shown.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
                FillWebbrowsers();
			}
			catch (DocumentRemovedException dre)
			{
				Messenger.ShowException(dre);
				if (this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.FindForm() != null &&
					this.Parent.Parent.FindForm().GetType().Name == "DetailsForm")
					this.Parent.Parent.FindForm().Close();
			}
			catch (Exception ex)
			{
				Messenger.ShowException(ex);
			}
		}

		/// <summary>
		/// Opens the standard Windows certificate dialog, owned by this control's window, only for
		/// a signed declaration that has a certificate.
		/// </summary>
		private void btnShowCertificate_Click(object sender, EventArgs e)
		{
			if (Declaration != null && Declaration.IsSigned && Declaration.Certificate != null)
				X509Certificate2UI.DisplayCertificate(Declaration.Certificate, this.Handle);
		}

        private void wbDeclarationXsl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.P)
            {
                (sender as WebBrowser).ShowPrintDialog();
            }
        }

        /// <summary>
        /// Each load brings a new DOM document, so the context-menu handler is attached after every
        /// completed load.
        /// </summary>
        private void wbDeclarationXsl_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            var wb = (WebBrowser)sender;
            wb.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
        }

        /// <summary>
        /// The browser's own context menu is allowed only while Shift is held; a false ReturnValue
        /// suppresses it.
        /// </summary>
        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            e.ReturnValue = e.ShiftKeyPressed;
            if (!e.ReturnValue)
                return;
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Opens the same print dialog as Ctrl+P in the preview browser.
            this.wbDeclarationXsl.ShowPrintDialog();
        }

        /// <summary>
        /// Shows a modal credentials dialog titled with the proxy host. It returns the entered
        /// credential on OK and null otherwise; null ends the retry loops in both GetHtmlFromXml
        /// overloads.
        /// </summary>
        private NetworkCredential GetAutoriseProxyStream(string uri)
        {
            NetworkCredential accreditation = null;
            //Uwierzytelnienie proxy
            NetAuthenticateForm auth = new NetAuthenticateForm();
            auth.ConnectionLabel = auth.Text = String.Format("Łączenie z {0}", uri);
            if (auth.ShowDialog() == DialogResult.OK)
            {
                accreditation = auth.Credential;
            }
            return accreditation;
        }

        /// <summary>
        /// Registers one credential for the proxy serving uri under each of five authentication
        /// schemes. Existing entries are removed first because CredentialCache.Add throws on a
        /// duplicate URI and scheme pair. A null cache is created, and the filled cache is both
        /// returned and passed back through ref.
        /// </summary>
        private CredentialCache GetCreditalsAll(Uri uri, NetworkCredential myCredential, ref CredentialCache cache)
        {
            if (cache == null)
                cache = new CredentialCache();
            IWebProxy prox = WebRequest.GetSystemWebProxy();
            // Callers pass an already resolved proxy URI, which is resolved again here; when that
            // address bypasses the proxy, GetProxy returns the address itself.
            Uri firewallurl = prox.GetProxy(uri);
            string[] credTypes = { "Basic", "NTLM", "Digest", "Kerberos", "Negotiate" };
            foreach (String t in credTypes)
            {
                if (cache.GetCredential(firewallurl, t) != null)
                {
                    cache.Remove(firewallurl, t);
                }
                cache.Add(firewallurl, t, myCredential);
            }
            return cache;
        }
    }
}
