/*
 * Fills a contract template with agreement, recipient, supplier, stamp and author data, then asks
 * the user for whatever tags remain. SetAgreementData loads the default active template into
 * _preview, strips RTF formatting inside tags and replaces each known tag, renaming a tag to its
 * diacritic spelling when its value is missing. It then keeps the result in _startPreview and
 * hands the leftover tags to the ctrlValues editor. AfterWizardNextClicked, called afterwards,
 * applies the user's answers to that copy and returns the finished text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Symfonia.Common;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

using PrilaDex.UI;
using PrilaDex.UI.Controls;

using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.Tools;
using System.Linq;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Kontrolka do Wizardu umowa z firmą wysyłkową - parametry dokumentu
    /// </summary>
    public class WizAgreementParameters : UserControl
    {
        /// <summary>
        /// Wrapped tags found in the text after automatic replacement, without duplicates; these
        /// are shown to the user, or blanked with "....." when no answers come back.
        /// </summary>
        private List<string> _tagsForAsk;
        /// <summary>
        /// Template text after all automatic replacements; every AfterWizardNextClicked call starts
        /// from this copy, so earlier answers never leak into a later result.
        /// </summary>
        private string _startPreview;
        /// <summary>
        /// Working template text that SetAgreementData rewrites step by step.
        /// </summary>
        private string _preview;
        /// <summary>
        /// Content type of the template, used both as the file extension and to pick the tag
        /// syntax: "txt" uses plain braces "{name}", any other type uses escaped braces "\{name\}"
        /// as in RTF.
        /// </summary>
        private string _contentType;
        private string _fileName;

        #region Inicjalizacja
        /// <summary>
        /// konstruktor
        /// </summary>
        public WizAgreementParameters()
        {
            InitializeComponent();

            // The caption comes from resources, replacing the designer placeholder.
            grpMain.Text = TextResources.grpParameters;
        }

        #endregion

        #region Metody publiczne

        /// <summary>
        /// Ustawia dane umowy z firmą wysyłkową
        /// </summary>
        public void SetAgreementData(WizAgreementData agreementData)
        {
            //Pobieramy domyslny aktywny szablon
            ITemplateDefinition template;
            // The stamped agreement template is chosen only when a stamp id is set; the template's
            // text and content type are read only when a template is returned.
            SCTUtility.Verify(
                TemplateService.GetDefaultActiveTemplate(
                    agreementData.AgreementStampId != Guid.Empty ? TemplateType.AGREEMENTWITHSTAMP : TemplateType.AGREEMENT,
                    out template
                ));
            if (template != null)
            {
                _preview = TemplateService.GetTemplateText(template);
                _contentType = template.ContentType;
            }

            // Reset on every call so tags from an earlier agreement are not asked again.
            _tagsForAsk = new List<string>();

            ISendingInvoicesAgreement document = agreementData.GeneratedAgreement;
            if(document == null)
                throw new Exception("Brak wygenerowanej umowy");

            // A document without a number gets a random GUID in the name instead; for number
            // "12/A" and content type "rtf" the name is "Umowa 12/A.rtf", which AgreementFileName
            // passes through GetValidFileName.
            _fileName = "Umowa " + (string.IsNullOrEmpty(document.Number) ? Guid.NewGuid().ToString() : document.Number) + "." + _contentType;

            //Usuwamy formatowanie wewnątrz tagów jeśli umowa jest w formacie .rtf
            if(_contentType == "rtf")
                RemoveRtfFormattingInsideTags();

            //podstawienia w tekście umowy
            previewVariableReplace("numer", document.Number);
            // Each value is offered under a short and a long tag name, and a tag absent from the
            // template is skipped; the optional third argument is the spelling with Polish
            // diacritics that the tag is renamed to when the value is missing.
            previewVariableReplace("Numer umowy", document.Number);
            // A missing date passes null, so the tag stays, or is renamed, and is later asked from
            // the user.
            previewVariableReplace("z dnia", document.IssueDate.HasValue ? document.IssueDate.Value.ToShortDateString() : null);
            previewVariableReplace("Data zawarcia umowy", document.IssueDate.HasValue ? document.IssueDate.Value.ToShortDateString() : null);
            previewVariableReplace("umowa-miejscowosc", document.ConcludePlace, "umowa-miejscowość");
            previewVariableReplace("Miejscowosc zawarcia umowy", document.ConcludePlace, "Miejscowość zawarcia umowy");
            previewVariableReplace("Miejscowosc (zawarta w)", document.ConcludePlace, "Miejscowość (zawarta w)");
            previewVariableReplace("umowa-email", document.RecipientEmail);
            previewVariableReplace("Adres e-mail odbioru e-Faktur", document.RecipientEmail);
            previewVariableReplace("data od", document.ValidFromDate.HasValue ? document.ValidFromDate.Value.ToShortDateString() : null);
            previewVariableReplace("Umowa obowiazuje od", document.ValidFromDate.HasValue ? document.ValidFromDate.Value.ToShortDateString() : null, "Umowa obowiązuje od");
            previewVariableReplace("data do", document.ValidToDate.HasValue ? document.ValidToDate.Value.ToShortDateString() : null);
            previewVariableReplace("Umowa obowiazuje do", document.ValidToDate.HasValue ? document.ValidToDate.Value.ToShortDateString() : null, "Umowa obowiązuje do");
            // No value exists for this tag, so the call only renames it to its diacritic form for
            // the user to fill in.
            previewVariableReplace("Termin rozwiazania umowy (w dniach)", null, "Termin rozwiązania umowy (w dniach)");

            //pieczec
            if( (_preview.Contains("{umowa-pieczec}") || _preview.Contains("\\{umowa-pieczec\\}") ||
                 _preview.Contains("{Wzor pieczeci}") || _preview.Contains("\\{Wzor pieczeci\\}")) && 
                agreementData.AgreementStampId != Guid.Empty)
            {                
                // Reached only when a stamp id is set and one of the stamp tags, plain or escaped,
                // occurs in the text.
                ISign sign = null;
                SCTUtility.Verify(FSigns.GetSign(agreementData.AgreementStampId, true, true, out sign));

                // When no sign is found the stamp tags stay in the text and are asked from the
                // user like any other leftover tag.
                if (sign != null)
                {
                    // The sign's certificate is wrapped in X509Certificate2 to read its
                    // Thumbprint, a hex string that is written into the text in place of the stamp
                    // tags.
                    X509Certificate aCert = new X509Certificate(sign.Certificate);
                    X509Certificate2 cert = new X509Certificate2(aCert);
                    previewVariableReplace("umowa-pieczec", cert.Thumbprint, "umowa-pieczęć");
                    previewVariableReplace("Wzor pieczeci", cert.Thumbprint, "Wzór pieczęci");
                }
            }

            //podstawienia odbiorcy umowy
            IRepositoryContractor contractor = null;
            // The contractor is looked up only for a document with a recipient; otherwise all
            // recipient tags remain for the user.
            if (document.Recipient != null)
            {
                SCTUtility.Verify(
                    ContractorService.GetContractor(out contractor, document.Recipient.Id.GuidId));
            }
            if (contractor != null)
            {
                previewVariableReplace("kontrahent-nazwa", contractor.Name);
                previewVariableReplace("Nazwa odbiorcy", contractor.Name);
                previewVariableReplace("kontrahent-siedziba", contractor.City);
                previewVariableReplace("Siedziba odbiorcy", contractor.City);
                previewVariableReplace("kontrahent-NIP", contractor.NIP);
                previewVariableReplace("NIP odbiorcy", contractor.NIP);
                // REGON falls back to PESEL when empty, so a contractor without a REGON still gets
                // an identifier.
                previewVariableReplace("kontrahent-Regon", (string.IsNullOrEmpty(contractor.REGON) ? contractor.PESEL : contractor.REGON));
                previewVariableReplace("Regon lub PESEL odbiorcy", (string.IsNullOrEmpty(contractor.REGON) ? contractor.PESEL : contractor.REGON));
                previewVariableReplace("kontrahent-email", contractor.Email);
            }

            //podstawienia sprzedawcy
            previewVariableReplace("firma-nazwa", CommonDataService.Company.Name);
            previewVariableReplace("Nazwa dostawcy", CommonDataService.Company.Name);
            // The null-conditional yields null when the company has no main postal address, which
            // leaves the tag for the user.
            previewVariableReplace("firma-siedziba", CommonDataService.Company.Contact.MainPostOfficeAddress?.Place);
            previewVariableReplace("Siedziba dostawcy", CommonDataService.Company.Contact.MainPostOfficeAddress?.Place);
            previewVariableReplace("firma-NIP", CommonDataService.Company.NIP);
            previewVariableReplace("NIP dostawcy", CommonDataService.Company.NIP);
            previewVariableReplace("firma-Regon", CommonDataService.Company.REGON);
            // Likewise null when the company has no main tele/IT contact.
            previewVariableReplace("firma-email", CommonDataService.Company.Contact.MainTeleITContact?.Email1);

            //sporządzający
            if (_preview.Contains("{sporzadzajacy}") || _preview.Contains("\\{sporzadzajacy\\}") ||
                _preview.Contains("{Sporzadzajacy}") || _preview.Contains("\\{Sporzadzajacy\\}") )
            {
                // The current user is looked up only when an author tag, in either capitalisation,
                // is present.
                IIdentifier userID = null;
                IPerson currentUserPerson = null;
                SCTUtility.Verify(FLoginService.GetCurrentUserId(out userID));
                SCTUtility.Verify(FPersons.GetPersonByUserId(userID, out currentUserPerson));

                // Written as "Firstname Surname"; with no person found the value is null and the
                // tags are only renamed to their diacritic spelling.
                string subscriber = currentUserPerson != null ? (currentUserPerson.Firstname + " " + currentUserPerson.Surname) : null;
                previewVariableReplace("sporzadzajacy", subscriber, "sporządzający");
                previewVariableReplace("Sporzadzajacy", subscriber, "Sporządzający");
            }
            
            // Taken before leftover tags are collected; AfterWizardNextClicked fills the user's
            // answers into this copy.
            _startPreview = _preview;

            FillUnsupportedTags(contractor);
        }

        /// <summary>
        /// Collects tags left after automatic replacement and initialises ctrlValues with one input
        /// per distinct tag. The regex matches plain braces for txt and escaped ones otherwise;
        /// without Singleline a match cannot span a line break. Each input is keyed by the company
        /// GUID followed by the wrapped tag, the prefix AfterWizardNextClicked strips back off.
        /// </summary>
        private void FillUnsupportedTags(IRepositoryContractor contractor)
        {
            //Znajdz pozostawione tagi z wyjątkiem tych co dostarczamy
            string pattern = _contentType == "txt" ? @"\{(?<content>.*?)\}" : @"\\{(?<content>.*?)\\}";

            foreach (Match match in Regex.Matches(_preview, pattern))
            {
                // The match group holds only the inner name, so it is wrapped again into the same
                // form previewVariableReplace uses.
                string tagVariable = prepareTagVariable(match.Groups["content"].Value);
                if (!_tagsForAsk.Contains(tagVariable))
                    _tagsForAsk.Add(tagVariable);                
            }
            
            //pozostawione tagi do wypełnienia w stronie użytkownika
            if (_tagsForAsk.Count > 0)
            {
                List<IInteligentTextValue> ctrlValuesList = new List<IInteligentTextValue>();
                foreach (var tag in _tagsForAsk)
                {
                    // Supplier and recipient e-mail inputs are prefilled with the company mail and
                    // the contractor's e-mail; their labels are the tag with both brace forms
                    // removed.
                    if (tag == "{Adres e-mail dostawcy}" || tag == "\\{Adres e-mail dostawcy\\}")
                    {
                        var value = tag.Replace(@"\{", "").Replace("{", "").Replace(@"\}", "").Replace("}", "");
                        ctrlValuesList.Add(new InteligentTextValue(CommonDataService.Company.Id.GuidId + tag, value, CommonDataService.Company != null ? CommonDataService.CompanyMail : string.Empty));
                    }
                    else if (tag == "{Adres e-mail odbiorcy}" || tag == "\\{Adres e-mail odbiorcy\\}")
                    {
                        var value = tag.Replace(@"\{", "").Replace("{", "").Replace(@"\}", "").Replace("}", "");
                        ctrlValuesList.Add(new InteligentTextValue(CommonDataService.Company.Id.GuidId + tag, value, contractor != null ? contractor.Email : string.Empty));
                    }
                    else
                    {
                        // Other labels also turn hyphens into spaces, e.g. "\{firma-telefon\}"
                        // shows as "firma telefon"; these inputs get the PERSON config scope.
                        var value = tag.Replace(@"\{", "").Replace("{", "").Replace(@"\}", "").Replace("}", "").Replace("-", " ");
                        ctrlValuesList.Add(new InteligentTextValue(CommonDataService.Company.Id.GuidId + tag, value, ConfigEntryScope.PERSON));
                    }
                }

                // The editor is initialised only when at least one tag is left.
                SCTUtility.Verify(ctrlValues.Initialize(ctrlValuesList));
            }
        }

        /// <summary>
        /// Runs for RTF templates before any replacement, because an RTF tag name may be split by
        /// control words or line breaks, and the literal tag names would then not match. Inside
        /// each escaped tag it removes control words with an optional trailing space and CR/LF
        /// runs, e.g. "\{nu\b0 mer\}" becomes "\{numer\}"; Singleline lets a tag span lines.
        /// </summary>
        private void RemoveRtfFormattingInsideTags()
        {
            _preview = Regex.Replace(_preview, @"\\{(?<content>.*?)\\}",
                m =>
            {
                string tagValue = m.Groups["content"].Value;
                tagValue = Regex.Replace(tagValue, @"(\\[A-Za-z]+[0-9]*\s?)|[\r\n]+", "");
                return @"\{" + tagValue + @"\}";
            }, RegexOptions.Singleline);
        }

        /// <summary>
        /// Wraps a bare name in the syntax of the current content type, e.g. "numer" becomes
        /// "{numer}" for txt and "\{numer\}" otherwise; a name already starting with the opening
        /// brace form is returned unchanged.
        /// </summary>
        private string prepareTagVariable(string variable)
        {
            if (!variable.StartsWith(_contentType == "txt" ? "{" : @"\{"))
                return _contentType == "txt" ? "{" + variable + "}" : @"\{" + variable + @"\}";
            else
                return variable;
        }

        /// <summary>
        /// Replaces every occurrence of a wrapped tag and does nothing when it is absent. An empty
        /// value only renames the tag to alternativeTagVariable when one is given, leaving it for
        /// FillUnsupportedTags to collect.
        /// </summary>
        private void previewVariableReplace(string tagVariable, string tagValue, string alternativeTagVariable = "")
        {
            tagVariable = prepareTagVariable(tagVariable);
            if (!_preview.Contains(tagVariable))
                return;

            if (string.IsNullOrEmpty(tagValue))
            {
                if (!string.IsNullOrEmpty(alternativeTagVariable))
                    _preview = _preview.Replace(tagVariable, prepareTagVariable(alternativeTagVariable));
            }
            else
            {
                // A value starting with a digit, placed right after an RTF control word ending in
                // digits, would merge into that word's numeric parameter, so a space is inserted
                // first: "\fs24\{numer\}" with "17/A" becomes "\fs24 17/A". The plain Replace then
                // handles the remaining occurrences.
                if(Char.IsDigit(tagValue[0]))
                {
                    _preview = Regex.Replace(_preview,
                        @"(?<instruction>\\[A-Za-z]+[0-9]+)(?<variable>" + Regex.Escape(tagVariable) + ")",
                        m =>
                        {
                            return m.Groups["instruction"].Value + " " + tagValue;
                        }
                    );
                }
                _preview = _preview.Replace(tagVariable, tagValue);
            }
        }
        /// <summary>
        /// Replaces variable with value in template, value can be bolded depending on the source string by adding instruction.
        /// </summary>
        /// <param name="template">Value of the template which lack given variable</param>
        /// <param name="variable">Value of variable which is going to be replaced</param>
        /// <param name="value">Value which is going to replace a variable</param>
        private void templateVariableReplace (ref string template, string variable, string value)
        {
            // Same digit handling as previewVariableReplace, applied to the ref string; there is
            // no absence check and no renaming for empty values.
            if (value != null && value.Length > 0 && Char.IsDigit(value[0]))
            {
                template = Regex.Replace(template,
                @"(?<instruction>\\[A-Za-z]+[0-9]+)(?<variable>" + Regex.Escape(variable) + ")",
                m =>
                {
                    return m.Groups["instruction"].Value + " " + value;
                }
                );
            }
            template = template.Replace(variable, value);
        }

        /// <summary>
        /// Builds the final text from the snapshot. Each returned key has the company GUID string
        /// removed to recover the wrapped tag, and an empty answer becomes "....."; when ctrlValues
        /// returns no dictionary, every collected tag is blanked with "....." instead. Calling it
        /// again repeats the work from the same snapshot.
        /// </summary>
        public string AfterWizardNextClicked()
        {
            string editableText = _startPreview;
            Dictionary<string, string> returnValues = null;
            SCTUtility.Verify(ctrlValues.GetReturnValues(out returnValues));
            if (returnValues != null)
            {
                foreach (KeyValuePair<string, string> pair in returnValues)
                {
                    templateVariableReplace(ref editableText, pair.Key.Replace(CommonDataService.Company.Id.GuidId.ToString(), ""), (pair.Value == null || pair.Value == "") ? "....." : pair.Value);
                }
            }
            else
            {
                foreach (string entry in _tagsForAsk)
                {
                    editableText = editableText.Replace(entry, ".....");
                }
            }

            return editableText;
        }

        #endregion

        #region Metody chronione

        /// <summary>
        /// Zwalnianie zasobów
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Właściwości publiczne

        /// <summary>
        /// Nazwa pliku z wygenerowaną umową
        /// </summary>
        public string AgreementFileName
        {
            // The name is built in SetAgreementData and passed through GetValidFileName on every
            // read.
            get { return FileTools.GetValidFileName(_fileName); }
        }
        #endregion

        #region Kod wygenerowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.ctrlValues = new PrilaDex.UI.Controls.InteligentValues();
            this.grpMain.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.pnlMain);
            this.grpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMain.Location = new System.Drawing.Point(0, 0);
            this.grpMain.Name = "grpMain";
            this.grpMain.Padding = new System.Windows.Forms.Padding(8);
            this.grpMain.Size = new System.Drawing.Size(762, 366);
            this.grpMain.TabIndex = 1;
            this.grpMain.TabStop = false;
            this.grpMain.Text = "grpMain";
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Controls.Add(this.ctrlValues);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(8, 21);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(8);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(746, 337);
            this.pnlMain.TabIndex = 0;
            // 
            // ctrlValues
            // 
            this.ctrlValues.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctrlValues.Location = new System.Drawing.Point(0, 0);
            this.ctrlValues.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlValues.Name = "ctrlValues";
            this.ctrlValues.Size = new System.Drawing.Size(746, 133);
            this.ctrlValues.TabIndex = 0;
            // 
            // WizAgreementParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpMain);
            this.Name = "WizAgreementParameters";
            this.Size = new System.Drawing.Size(762, 366);
            this.grpMain.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        private GroupBox grpMain;
        private Panel pnlMain;
        /// <summary>
        /// Input editor for the leftover tags, filled by FillUnsupportedTags and read by
        /// AfterWizardNextClicked.
        /// </summary>
        private InteligentValues ctrlValues;

        #endregion

    }
}
