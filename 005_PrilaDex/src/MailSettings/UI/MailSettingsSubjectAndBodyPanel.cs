/*
 * A WinForms panel that edits the subject and body mail templates for each entry in
 * TemplateTypesInfos, reading and writing them through CommonDataService for a ConfigEntryScope.
 * SetMailTemplates turns stored texts into TemplateText objects in two dictionaries, one for
 * subjects and one for bodies, both keyed by the entry's display name. When the combo box
 * selection changes, its handler points the two selected TemplateText fields at the matching pair
 * and copies their text into the text boxes. Edits in the text boxes flow back into
 * TemplateText.Current, which drives the Cancel and Default button states and raises OnDataChange.
 * GetMailTemplates collects only texts that differ from their defaults, and SaveData stores them
 * and reloads them as the new baseline. The selection fields are null until LoadData, or a combo
 * selection after SetMailTemplates, fills them, so the text and button handlers depend on that
 * order.
 */
using System;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Defs;
using PrilaDex.DocumentsRepository;
using PrilaDex.Tools;

namespace PrilaDex.MailSettings.UI
{
    /// <summary>
    /// Hosts call LoadData and SaveData, and subscribe to OnShowInfo, OnShowError and OnDataChange
    /// to receive hints and change notices.
    /// </summary>
    public class MailSettingsSubjectAndBodyPanel : UserControl
    {
        /// <summary>
        /// Informacje o typach szablonów.
        /// </summary>
        public static List<TemplateTypesInfo> TemplateTypesInfos = new List<TemplateTypesInfo>
        {
            new TemplateTypesInfo(
                "Wysyłka przez formatkę firmy",
                "tytuł i treść widomości gdy IsZarzadzeniePKWiUUseCustomTemplate == false",
                TemplateType.MailMessageSubjectUmowaDokumentyToUzupelnienia,
                TemplateType.MailMessageBodyUmowaDokumentyToUzupelnienia),
                
            new TemplateTypesInfo(
                "Wysyłka przez formatkę użytkownika",
                "tytuł i treść widomości gdy IsZarzadzeniePKWiUUseCustomTemplate == true",
                TemplateType.MailMessageSubjectUmowaDokumentyToUzupelnieniaUserDefined,
                TemplateType.MailMessageBodyUmowaDokumentyToUzupelnieniaUserDefined)
        };

        /// <summary>
        /// Owns the tooltip, so Dispose releases it together with the container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the tag help shown on hover; MailMessage_Enter also reads it back and forwards it
        /// as info text.
        /// </summary>
        private ToolTip ttMailSettings;
        private TextBox tbMailMessageBodyTemplate;
        private TextBox tbMailMessageSubjectTemplate;
        private Label lbMailMessageBodyTemplate;
        private Label lbMailMessageSubjectTemplate;
        private ComboBox cbMailMessageTemplateNames;
        private Label lbMailMessageTemplate;
        private Button btMailMessageTemplateCancel;
        private Button btMailMessageTemplateDefault;

        public delegate void ShowMessageEvent(object source, string message);
        public event ShowMessageEvent OnShowError;
        /// <summary>
        /// Raises OnShowError only when a handler is attached; otherwise the message is dropped.
        /// </summary>
        public virtual void ShowError(string message)
        {
            if (OnShowError != null)
                OnShowError(this, message);
        }

        public event ShowMessageEvent OnShowInfo;
        public virtual void ShowInfo(string message)
        {
            if (OnShowInfo != null)
                OnShowInfo(this, message);
        }

        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can also assign or
        /// invoke it directly.
        /// </summary>
        public EventHandler OnDataChange;

        /// <summary>
        /// Forwards edits to the host but stays silent while IgnoreEvents is set, so programmatic
        /// refreshes of the text boxes are not reported as user changes.
        /// </summary>
        public virtual void DataChange(object sender, EventArgs e)
        {
            if ((OnDataChange != null) && (!IgnoreEvents))
            {
                OnDataChange(this, e);
            }
        }

        /// <summary>
        /// ConfigEntryScope do odczytu i zapisu danych.
        /// Jeżeli nie zostanie ustawiony przy LoadData, to przyjmuje wartość CommonDataService.MailSettingsConfigEntryScope
        /// </summary>
        public ConfigEntryScope? ConfigEntryScope { get; set; } = null;

        /// <summary>
        /// Set to true only inside cbMailMessageTemplate_SelectedIndexChanged.
        /// </summary>
        private bool IgnoreEvents { get; set; } = false;

        public MailSettingsSubjectAndBodyPanel()
        {
            InitializeComponent();

            // This tag list is appended to both text box tooltips; it is display text only and is
            // not parsed here.
            string tags = @"
{numer}       	 - numer dokumentu
{numery}      	 - numery dokumentów
{umowa}       	 - numer umowy
{z dnia}      	 - data sporządzenia dokumentu
{kontrahent}  	 - odbiorca dokumentu
{firma}       	 - nazwa naszej firmy
{wysyłający}  	 - kto wysyła dokument (jeśli user nie ma skojarzonych danych osoby, ze słownika osób, to wstawi nadawcę z SMTP)
{data od}     	 - początek okresu obowiązywania umowy
{data do}     	 - koniec okresu obowiązywania umowy
{wystawiający}	 - kto wystawia dokument (jeśli user wystawiający nie ma skojarzonych danych osoby, ze słownika osób, to nic nie wstawi)";
            ttMailSettings.SetToolTip(cbMailMessageTemplateNames, "Wybór szablonu dla tytułu i treści widomości. \n");
            ttMailSettings.SetToolTip(tbMailMessageSubjectTemplate, "Szablon tytułu widomości. \nMożna używać następujących tagów: " + tags);
            ttMailSettings.SetToolTip(tbMailMessageBodyTemplate, "Szablon treści widomości. \nMożna używać następujących tagów: " + tags);

            // Combo items come from TemplateTypesInfos at construction, in list order. Their names
            // are the keys used to look up both dictionaries, so an entry added to the list after
            // construction gets no item.
            cbMailMessageTemplateNames.Items.AddRange(TemplateTypesInfos.Select(t => t.Name).ToArray());
        }

        #region IDisplayDataControl
        /// <summary>
        /// Falls back to the shared mail settings scope when no scope was set earlier;
        /// LoadData(scope) then stores that scope, so later parameterless calls reuse it.
        /// </summary>
        public IResult LoadData()
        {
            return LoadData(ConfigEntryScope ?? CommonDataService.MailSettingsConfigEntryScope);
        }

        public IResult LoadData(ConfigEntryScope mailSettingsConfigEntryScope)
        {
            var result = new CResult("MailSettingsSubjectAndBodyPanel.LoadData");
            try
            {
                string selectedTemplateName = cbMailMessageTemplateNames.Text;

                ConfigEntryScope = mailSettingsConfigEntryScope;

                // zczytanie z bazy
                var templateSubjects = CommonDataService.GetMailSettingsSubjectTemplates(mailSettingsConfigEntryScope);
                var templateBodies = CommonDataService.GetMailSettingsBodyTemplates(mailSettingsConfigEntryScope);
                // Rebuilds both dictionaries with the stored texts as each TemplateText's
                // Oryginal, discarding unsaved edits held in the previous objects.
                SetMailTemplates(templateSubjects, templateBodies);

                cbMailMessageTemplateNames.FindStringExact(selectedTemplateName);

                // When nothing is selected (the first load), choosing item 0 fires
                // SelectedIndexChanged through the designer wiring. When an item is already
                // selected, the index does not change, so the handler is called directly to point
                // the text boxes at the rebuilt TemplateText objects.
                if (cbMailMessageTemplateNames.SelectedIndex == -1)
                {
                    cbMailMessageTemplateNames.SelectedIndex = 0;
                }
                else
                {
                    cbMailMessageTemplate_SelectedIndexChanged(null, null);
                }
            }
            catch (Exception e)
            {
                // Errors are collected into the result instead of being thrown, so callers must
                // inspect the returned IResult.
                result.Add(e);
            }

            return result;
        }

        public IResult SaveData()
        {
            return SaveData(ConfigEntryScope ?? CommonDataService.MailSettingsConfigEntryScope);
        }

        public IResult SaveData(ConfigEntryScope mailSettingsConfigEntryScope)
        {
            var result = new CResult("MailSettingsSubjectAndBodyPanel.SaveData");
            try
            {
                ConfigEntryScope = mailSettingsConfigEntryScope;

                // Only texts that differ from their default are collected, so a template that was
                // cleared or reset to its default is absent from the saved dictionaries.
                GetMailTemplates(out var templateSubjects, out var templateBodies);

                // save
                CommonDataService.SetMailSettingsSubjectTemplates(mailSettingsConfigEntryScope, templateSubjects);
                CommonDataService.SetMailSettingsBodyTemplates(mailSettingsConfigEntryScope, templateBodies);

                // setujemy nowe wartości, aby ewnt. defaulty się nie sypnęły 
                SetMailTemplates(templateSubjects, templateBodies);

                // After SetMailTemplates has reloaded the saved texts, they are the new Oryginal
                // baseline, so Cancel now reverts to what was just saved. This call re-points the
                // selected fields at the rebuilt objects before the buttons are recomputed.
                cbMailMessageTemplate_SelectedIndexChanged(null, null);

                SetEnabledButtons();
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }
        #endregion IDisplayDataControl

        #region prywatne

        /// <summary>
        /// Tracks one template text in three versions: Default from TemplateService, Oryginal as
        /// loaded from storage (null when nothing was stored), and Current as edited.
        /// </summary>
        internal class TemplateText
        {
            public TemplateText(TemplateType templateType, string @default)
            {
                TemplateType = templateType;
                Default = @default;
                Current = @default;
            }

            /// <summary>
            /// Used when a stored value exists; Current starts at the stored text, so the template
            /// begins as unchanged.
            /// </summary>
            public TemplateText(TemplateType templateType, string @default, string oryginal)
            {
                TemplateType = templateType;
                Default = @default;
                Oryginal = oryginal;
                Current = oryginal;
            }

            #region props
            public TemplateType TemplateType { get; private set; }
            public string Default { get; private set; } = null;
            public string Oryginal { get; private set; } = null;
            private string current = null;
            public string Current
            {
                get => current;
                set
                {
                    current = value;

                    // Clearing the cached flags makes IsDefault and IsOryginal recompute lazily
                    // against the new text on their next read.
                    isDefault = null;
                    isOryginal = null;
                }
            }

            private bool? isDefault = null;
            public bool IsDefault
            {
                get
                {
                    if (!isDefault.HasValue)
                    {
                        // Empty text counts as default, so clearing a text box behaves like
                        // resetting it. Example: Default "A" with Current "" or "A" gives true,
                        // and with Current "B" gives false.
                        isDefault = string.IsNullOrEmpty(Current) || Current == Default;
                    }

                    return isDefault.Value;
                }
            }

            private bool? isOryginal = null;
            public bool IsOryginal
            {
                get
                {
                    if (!isOryginal.HasValue)
                    {
                        // Compares with Oryginal, or with Default when nothing was stored.
                        // Example: Oryginal "B", Default "A" and Current "A" gives IsOryginal
                        // false while IsDefault is true, which enables Cancel and disables
                        // Default.
                        isOryginal = string.IsNullOrEmpty(Current) || Current == (Oryginal ?? Default);
                    }

                    return isOryginal.Value;
                }
            }
            #endregion props

            #region methods
            public string GetText()
            {
                // Falls back to Oryginal and then Default only when Current is null; an empty
                // Current is returned as it is.
                return Current ?? Oryginal ?? Default;
            }
            #endregion methods
        }

        private TemplateText selectedTemplateTextSubject = null;
        private TemplateText selectedTemplateTextBody = null;
        /// <summary>
        /// Keyed by TemplateTypesInfo.Name (the combo box text), not by TemplateType.
        /// </summary>
        private Dictionary<string, TemplateText> dictTemplateTextSubjects = null;
        private Dictionary<string, TemplateText> dictTemplateTextBodies = null;


        /// <summary>
        /// Output keys are TemplateType.ToString(), the same form SetMailTemplates looks up, so the
        /// dictionaries round-trip through CommonDataService. SetMailTemplates must have run first,
        /// because both source dictionaries start as null.
        /// </summary>
        public void GetMailTemplates(out Dictionary<string, string> mailTemplateSubjects, out Dictionary<string, string> mailTemplateBodies)
        {
            mailTemplateSubjects = new Dictionary<string, string>();
            mailTemplateBodies = new Dictionary<string, string>();

            foreach (var kvp in dictTemplateTextSubjects)
            {
                if (!kvp.Value.IsDefault)
                {
                    mailTemplateSubjects.Add(kvp.Value.TemplateType.ToString(), kvp.Value.GetText());
                }
            }

            foreach (var kvp in dictTemplateTextBodies)
            {
                if (!kvp.Value.IsDefault)
                {
                    mailTemplateBodies.Add(kvp.Value.TemplateType.ToString(), kvp.Value.GetText());
                }
            }
        }

        /// <summary>
        /// Builds one subject entry and one body entry for each TemplateTypesInfo. Dictionary.Add
        /// throws on a repeated key, so names in the list must be unique. Input keys that match no
        /// listed template type are ignored.
        /// </summary>
        public void SetMailTemplates(Dictionary<string, string> mailTemplateSubjects, Dictionary<string, string> mailTemplateBodies)
        {
            dictTemplateTextSubjects = new Dictionary<string, TemplateText>();
            dictTemplateTextBodies = new Dictionary<string, TemplateText>();

            foreach (var templateTypesInfo in TemplateTypesInfos)
            {
                var strTemplateType = templateTypesInfo.TemplateTypeSubject.ToString();
                // A null input dictionary counts as having no stored value, so the entry is built
                // from its default alone.
                if (mailTemplateSubjects?.TryGetValue(strTemplateType, out var tempaleteValue) ?? false)
                {
                    dictTemplateTextSubjects.Add(templateTypesInfo.Name, new TemplateText(templateTypesInfo.TemplateTypeSubject, TemplateService.GetSafeDefaultActiveTemplate(templateTypesInfo.TemplateTypeSubject), tempaleteValue));
                }
                else
                {
                    dictTemplateTextSubjects.Add(templateTypesInfo.Name, new TemplateText(templateTypesInfo.TemplateTypeSubject, TemplateService.GetSafeDefaultActiveTemplate(templateTypesInfo.TemplateTypeSubject)));
                }

                var strTemplateType2 = templateTypesInfo.TemplateTypeBody.ToString();
                if (mailTemplateBodies?.TryGetValue(strTemplateType2, out var tempaleteValue2) ?? false)
                {
                    dictTemplateTextBodies.Add(templateTypesInfo.Name, new TemplateText(templateTypesInfo.TemplateTypeBody, TemplateService.GetSafeDefaultActiveTemplate(templateTypesInfo.TemplateTypeBody), tempaleteValue2));
                }
                else
                {
                    dictTemplateTextBodies.Add(templateTypesInfo.Name, new TemplateText(templateTypesInfo.TemplateTypeBody, TemplateService.GetSafeDefaultActiveTemplate(templateTypesInfo.TemplateTypeBody)));
                }                
            }
        }

        /// <summary>
        /// Treats subject and body together. Cancel is enabled if either text differs from its
        /// loaded text, and Default is enabled if either differs from its default.
        /// </summary>
        private void SetEnabledButtons()
        {
            var isOryginal = selectedTemplateTextSubject.IsOryginal && selectedTemplateTextBody.IsOryginal;
            var isDefault = selectedTemplateTextSubject.IsDefault && selectedTemplateTextBody.IsDefault;

            btMailMessageTemplateCancel.Enabled = !isOryginal;
            btMailMessageTemplateDefault.Enabled = !isDefault;
        }

        /// <summary>
        /// Forwards the tooltip of the focused control, including the tag help, to the host as an
        /// info message.
        /// </summary>
        private void MailMessage_Enter(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control != null)
            {
                ShowInfo(ttMailSettings.GetToolTip(control));
            }
        }

        private void cbMailMessageTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Restores the previous flag in finally instead of clearing it, so a nested call keeps
            // events suppressed and an exception cannot leave suppression on.
            var oldStateIgnoreEvents = IgnoreEvents;
            IgnoreEvents = true;

            try
            {
                // Both fields become null when the combo text matches no key, for example before
                // any item is selected.
                selectedTemplateTextSubject = GetTemplateTextForName(dictTemplateTextSubjects, cbMailMessageTemplateNames.Text);
                selectedTemplateTextBody = GetTemplateTextForName(dictTemplateTextBodies, cbMailMessageTemplateNames.Text);

                // Setting Text fires the TextChanged handlers, which write the text back into
                // Current and refresh the buttons; IgnoreEvents keeps that from reaching
                // OnDataChange.
                tbMailMessageSubjectTemplate.Text = selectedTemplateTextSubject.GetText();
                tbMailMessageBodyTemplate.Text = selectedTemplateTextBody.GetText();
            }
            finally
            {
                IgnoreEvents = oldStateIgnoreEvents;
            }
        }

        /// <summary>
        /// Each keystroke updates the selected TemplateText, so edits survive switching to another
        /// template until LoadData rebuilds the dictionaries.
        /// </summary>
        private void tbMailMessageSubjectTemplate_TextChanged(object sender, EventArgs e)
        {
            selectedTemplateTextSubject.Current = tbMailMessageSubjectTemplate.Text;
            SetEnabledButtons();
            DataChange(this, e);
        }

        private void tbMailMessageBodyTemplate_TextChanged(object sender, EventArgs e)
        {
            selectedTemplateTextBody.Current = tbMailMessageBodyTemplate.Text;
            SetEnabledButtons();
            DataChange(this, e);
        }

        /// <summary>
        /// Reverts to Oryginal; when nothing was stored, Current becomes null and GetText shows
        /// Default. This handler does not call DataChange itself: the TextChanged handlers fired by
        /// the assignments report the change when the text actually differs.
        /// </summary>
        private void btMailMessageTemplateCancel_Click(object sender, EventArgs e)
        {
            selectedTemplateTextSubject.Current = selectedTemplateTextSubject.Oryginal;
            selectedTemplateTextBody.Current = selectedTemplateTextBody.Oryginal;

            tbMailMessageSubjectTemplate.Text = selectedTemplateTextSubject.GetText();
            tbMailMessageBodyTemplate.Text = selectedTemplateTextBody.GetText();

            SetEnabledButtons();
        }

        /// <summary>
        /// Unlike Cancel, this reports a change explicitly, even if the text boxes already held the
        /// defaults.
        /// </summary>
        private void btMailMessageTemplateDefault_Click(object sender, EventArgs e)
        {
            selectedTemplateTextBody.Current = selectedTemplateTextBody.Default;
            selectedTemplateTextSubject.Current = selectedTemplateTextSubject.Default;

            tbMailMessageSubjectTemplate.Text = selectedTemplateTextSubject.GetText();
            tbMailMessageBodyTemplate.Text = selectedTemplateTextBody.GetText();

            SetEnabledButtons();
            DataChange(this, e);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        private TemplateText GetTemplateTextForName(Dictionary<string, TemplateText> dictTemplateText, string templateTypeName)
        {
            TemplateText mailTemplateText = null;
            dictTemplateText.TryGetValue(templateTypeName, out mailTemplateText);

            return mailTemplateText;
        }
        #endregion prywatne

        /// <summary>
        /// Disposes the component container, which releases the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the TextChanged, SelectedIndexChanged, Enter and Click
        /// handlers that drive the panel, so renaming a handler requires updating it here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttMailSettings = new System.Windows.Forms.ToolTip(this.components);
            this.tbMailMessageBodyTemplate = new System.Windows.Forms.TextBox();
            this.tbMailMessageSubjectTemplate = new System.Windows.Forms.TextBox();
            this.lbMailMessageBodyTemplate = new System.Windows.Forms.Label();
            this.lbMailMessageSubjectTemplate = new System.Windows.Forms.Label();
            this.cbMailMessageTemplateNames = new System.Windows.Forms.ComboBox();
            this.lbMailMessageTemplate = new System.Windows.Forms.Label();
            this.btMailMessageTemplateCancel = new System.Windows.Forms.Button();
            this.btMailMessageTemplateDefault = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbMailMessageBodyTemplate
            // 
            this.tbMailMessageBodyTemplate.Location = new System.Drawing.Point(120, 54);
            this.tbMailMessageBodyTemplate.Multiline = true;
            this.tbMailMessageBodyTemplate.Name = "tbMailMessageBodyTemplate";
            this.tbMailMessageBodyTemplate.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbMailMessageBodyTemplate.Size = new System.Drawing.Size(590, 180);
            this.tbMailMessageBodyTemplate.TabIndex = 77;
            this.tbMailMessageBodyTemplate.TextChanged += new System.EventHandler(this.tbMailMessageBodyTemplate_TextChanged);
            this.tbMailMessageBodyTemplate.Enter += new System.EventHandler(this.MailMessage_Enter);
            // 
            // tbMailMessageSubjectTemplate
            // 
            this.tbMailMessageSubjectTemplate.Location = new System.Drawing.Point(120, 29);
            this.tbMailMessageSubjectTemplate.Name = "tbMailMessageSubjectTemplate";
            this.tbMailMessageSubjectTemplate.Size = new System.Drawing.Size(590, 20);
            this.tbMailMessageSubjectTemplate.TabIndex = 76;
            this.tbMailMessageSubjectTemplate.TextChanged += new System.EventHandler(this.tbMailMessageSubjectTemplate_TextChanged);
            this.tbMailMessageSubjectTemplate.Enter += new System.EventHandler(this.MailMessage_Enter);
            // 
            // lbMailMessageBodyTemplate
            // 
            this.lbMailMessageBodyTemplate.AutoSize = true;
            this.lbMailMessageBodyTemplate.Location = new System.Drawing.Point(43, 57);
            this.lbMailMessageBodyTemplate.Name = "lbMailMessageBodyTemplate";
            this.lbMailMessageBodyTemplate.Size = new System.Drawing.Size(73, 13);
            this.lbMailMessageBodyTemplate.TabIndex = 75;
            this.lbMailMessageBodyTemplate.Text = "Treść e-maila:";
            // 
            // lbMailMessageSubjectTemplate
            // 
            this.lbMailMessageSubjectTemplate.AutoSize = true;
            this.lbMailMessageSubjectTemplate.Location = new System.Drawing.Point(45, 32);
            this.lbMailMessageSubjectTemplate.Name = "lbMailMessageSubjectTemplate";
            this.lbMailMessageSubjectTemplate.Size = new System.Drawing.Size(71, 13);
            this.lbMailMessageSubjectTemplate.TabIndex = 74;
            this.lbMailMessageSubjectTemplate.Text = "Tytuł e-maila:";
            // 
            // cbMailMessageTemplateNames
            // 
            this.cbMailMessageTemplateNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMailMessageTemplateNames.FormattingEnabled = true;
            this.cbMailMessageTemplateNames.Location = new System.Drawing.Point(120, 3);
            this.cbMailMessageTemplateNames.Name = "cbMailMessageTemplateNames";
            this.cbMailMessageTemplateNames.Size = new System.Drawing.Size(590, 21);
            this.cbMailMessageTemplateNames.TabIndex = 79;
            this.cbMailMessageTemplateNames.SelectedIndexChanged += new System.EventHandler(this.cbMailMessageTemplate_SelectedIndexChanged);
            this.cbMailMessageTemplateNames.Enter += new System.EventHandler(this.MailMessage_Enter);
            // 
            // lbMailMessageTemplate
            // 
            this.lbMailMessageTemplate.AutoSize = true;
            this.lbMailMessageTemplate.Location = new System.Drawing.Point(63, 6);
            this.lbMailMessageTemplate.Name = "lbMailMessageTemplate";
            this.lbMailMessageTemplate.Size = new System.Drawing.Size(53, 13);
            this.lbMailMessageTemplate.TabIndex = 80;
            this.lbMailMessageTemplate.Text = "Szablony:";
            // 
            // btMailMessageTemplateCancel
            // 
            this.btMailMessageTemplateCancel.Location = new System.Drawing.Point(592, 240);
            this.btMailMessageTemplateCancel.Name = "btMailMessageTemplateCancel";
            this.btMailMessageTemplateCancel.Size = new System.Drawing.Size(119, 23);
            this.btMailMessageTemplateCancel.TabIndex = 82;
            this.btMailMessageTemplateCancel.Text = "Anuluj zmiany";
            this.btMailMessageTemplateCancel.UseVisualStyleBackColor = true;
            this.btMailMessageTemplateCancel.Click += new System.EventHandler(this.btMailMessageTemplateCancel_Click);
            // 
            // btMailMessageTemplateDefault
            // 
            this.btMailMessageTemplateDefault.Location = new System.Drawing.Point(467, 240);
            this.btMailMessageTemplateDefault.Name = "btMailMessageTemplateDefault";
            this.btMailMessageTemplateDefault.Size = new System.Drawing.Size(119, 23);
            this.btMailMessageTemplateDefault.TabIndex = 83;
            this.btMailMessageTemplateDefault.Text = "Przywróć domyślny";
            this.btMailMessageTemplateDefault.UseVisualStyleBackColor = true;
            this.btMailMessageTemplateDefault.Click += new System.EventHandler(this.btMailMessageTemplateDefault_Click);
            // 
            // MailSettingsSubjectAndBodyPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btMailMessageTemplateDefault);
            this.Controls.Add(this.btMailMessageTemplateCancel);
            this.Controls.Add(this.lbMailMessageTemplate);
            this.Controls.Add(this.cbMailMessageTemplateNames);
            this.Controls.Add(this.tbMailMessageBodyTemplate);
            this.Controls.Add(this.tbMailMessageSubjectTemplate);
            this.Controls.Add(this.lbMailMessageBodyTemplate);
            this.Controls.Add(this.lbMailMessageSubjectTemplate);
            this.Name = "MailSettingsSubjectAndBodyPanel";
            this.Size = new System.Drawing.Size(715, 266);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Pairs a display name with the subject and body TemplateType whose texts are edited and
        /// stored under it.
        /// </summary>
        public class TemplateTypesInfo
        {
            public TemplateTypesInfo(string name, string description, TemplateType templateTypeSubject, TemplateType templateTypeBody)
            {
                Name = name;
                Description = description;
                TemplateTypeSubject = templateTypeSubject;
                TemplateTypeBody = templateTypeBody;
            }

            public string Name { get; private set; }
            public string Description { get; private set; }
            public TemplateType TemplateTypeSubject { get; private set; }
            public TemplateType TemplateTypeBody { get; private set; }
        }
    }
}
