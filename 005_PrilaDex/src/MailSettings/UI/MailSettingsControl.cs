/*
 * Hosts the mail configuration editor: a scope combo box (all users or the logged-in user), a
 * MAPI/SMTP choice and four child panels for the SMTP client, message addresses, subject/body and
 * attachment parameters, with Save and Cancel buttons. LoadData reads every setting for a scope
 * from CommonDataService into the controls while IgnoreEvents is set and panel events are
 * detached. Edits in the child panels arrive through OnDataChange, which sets DataChanged and
 * enables the buttons. SaveData writes the chosen scope back and, for SMTP hosts listed in
 * MailOAuthHelper.Providers, starts OAuth authorization in the background. Info and error texts
 * from this control and its panels all end up in the read-only tbSmtpInfo box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

using Symfonia.Common.Defs;
using PrilaDex.Definitions;
using PrilaDex.UI;
using PrilaDex.UI.Presentation;
using PrilaDex.Tools;
using PrilaDex.Resources;
using PrilaDex.DocumentsSystem.Services.OAuth.Facade;

namespace PrilaDex.MailSettings.UI
{
    public partial class MailSettingsControl : UserControl, IHelpInfo, IAskBeforeClosing
    {
        #region HelpKeyWord
        /// <summary>
        /// Fixed help key returned for IHelpInfo.
        /// </summary>
        public string HelpKeyWord
        {
            get
            {
                return "150139";
            }
        }
        #endregion

        /// <summary>
        /// Słownik obiektów definujących poziom konfigurowania ustawień dla użytkowników aplikacji.
        /// </summary>
        private static Dictionary<ConfigEntryScope, string> dictConfigEntryScope;

        #region Metoda GetConfigEntryScopeForItem wyszukuje element o elemencie podanaego w słowniku 'dictConfigEntryScope' i zwraca jego klucz.
        /// <summary>
        /// Reverse lookup from combo text to scope. FirstOrDefault on a dictionary yields a default
        /// pair with a null Value when nothing matches, so empty or unknown text (for example
        /// before any item is selected) maps to ConfigEntryScope.App. The label mapped to User maps
        /// back to User.
        /// </summary>
        private static ConfigEntryScope GetConfigEntryScopeForItem(string itemName)
        {
            var entryItem = dictConfigEntryScope.FirstOrDefault(e => e.Value == itemName);

            return entryItem.Value == null ? ConfigEntryScope.App : entryItem.Key;
        }
        #endregion

        /// <summary>
        /// Flaga określająca konieczność zignorowania eventów.
        /// </summary>
        private bool IgnoreEvents
        { get; set; } = false;

        /// <summary>
        /// Flaga informująca o zmianach w kontrolce.
        /// </summary>
        private bool dataChanged = false;

        #region Własność DataChanged ustawiająca stan dataChanged'a i włączanie buttonów 'Zapisz' i 'Cancel'
        /// <summary>
        /// The setter keeps the toolbar in sync: assigning true enables Save and Cancel, and false
        /// disables them, so every path that resets the flag also greys the buttons.
        /// </summary>
        public bool DataChanged
        {
            get
            {
                return dataChanged;
            }
            set
            {
                dataChanged = value;

                SaveCancelButtonsEnable(DataChanged);
            }
        }
        #endregion

        /// <summary>
        /// Wewnętrzna zmiana flagi informującej o zmianach w kontrolce.
        /// </summary>
        public void DataChangedEvent(object source, EventArgs e)
        {
            // Attached to each child panel's OnDataChange in EventsOn, so any edit in any panel
            // marks the whole control as changed.
            DataChanged = true;
        }

        #region Delegat i event służący do sygnalizacji informacji o wyjątkach.
        public delegate void ShowMessageEvent(object source, string message);
        public event ShowMessageEvent OnShowError;
        /// <summary>
        /// With no subscribers the message is dropped; EventsOn subscribes ShowErrorEvent, so the
        /// text normally lands in tbSmtpInfo.
        /// </summary>
        public virtual void ShowError(string message)
        {
            if (OnShowError != null)
                OnShowError(this, message);
        }
        #endregion
        #region Implementacja OnShowError - zdeterminowanie miejsca wyświetlania informacji o wyjątkach.
        public void ShowErrorEvent(object source, string message)
        {
            // Splitting on '\n' puts each part on its own line of the multiline box and replaces
            // whatever was shown before.
            tbSmtpInfo.Lines = message.Split('\n');
        }
        #endregion


        #region Event służący do sygnalizacji informacji o komunikatach.
        public event ShowMessageEvent OnShowInfo;
        public virtual void ShowInfo(string message)
        {
            if (OnShowInfo != null)
                OnShowInfo(this, message);
        }
        #endregion
        #region Implementacja OnShowInfo - zdeterminowanie miejsca wyświetlania informacji o komunikatach.
        public void ShowInfoEvent(object source, string message)
        {
            tbSmtpInfo.Lines = message.Split('\n');
        }
        #endregion

        /// <summary>
        /// Builds the scope-to-label map once for all instances. The combo items and
        /// GetConfigEntryScopeForItem both rely on these two labels being distinct.
        /// </summary>
        static MailSettingsControl()
        {
            dictConfigEntryScope = new Dictionary<ConfigEntryScope, string>();
            dictConfigEntryScope.Add(ConfigEntryScope.App, "Dla wszystkich użytkowników");
            dictConfigEntryScope.Add(ConfigEntryScope.User, "Dla zalogowanego użytkownika");
        }

        public MailSettingsControl()
        {
            InitializeComponent();

            // LoadData selects the item by exact text through FindStringExact, so it does not
            // depend on the order in which the items are added.
            cbSmtpScopeConfiguration.Items.AddRange(dictConfigEntryScope.Values.ToArray());

            // Tooltips double as help texts: mailSettingsControl_Enter copies the tooltip of the
            // focused control into tbSmtpInfo.
            ttMailSettings.InitialDelay = 200;
            ttMailSettings.ShowAlways = true;

            ttMailSettings.SetToolTip(this.cbSmtpScopeConfiguration, "Czy dana konfiguracja dotyczy wszystkich użytkowników czy tylko aktualnie zalogowanego. \n"
                                                                + "Zapisując aktualną konfigurację 'Dla wszystkich użytkowników' anulujemy ewentualne indywidualne konfiguracje zapisane w ramach zakresu 'Dla zalogowanego użytkownika', przez innych użytkowników. \n"
                                                                + "Tak przysłonięte konfiguracje można odzyskać ustawiając zakres 'Dla zalogowanego użytkownika' i klikając 'Wczytaj konfigurację dla zakresu'.");

            ttMailSettings.SetToolTip(this.rbMapi, "Poczta wysyłana będzie za pomocą intefejsu MAPI.");

            ttMailSettings.SetToolTip(this.rbSmtp, "Poczta wysyłana będzie za pomocą klienta SMTP. ");

            ttMailSettings.SetToolTip(this.btLoadConfigurationForScope, "Wczytaj zapamiętaną w bazie konfigurację dla aktualnie wybranego zakresu. \n"
                                                                + "Jeśli masz niezapisane modyfikacje to zostaną one utracone.");

            // Subscriptions are made after InitializeComponent, so the child panels exist;
            // LoadData later detaches and reattaches them through EventsOff and EventsOn.
            EventsOn();
        }

        #region EventsOn, EventsOff
        /// <summary>
        /// Routes this control's own info and error events, and those of the four child panels, to
        /// tbSmtpInfo, and routes panel edits to DataChangedEvent. It must be paired with EventsOff
        /// so that each event keeps a single subscription.
        /// </summary>
        private void EventsOn()
        {
            OnShowInfo += new ShowMessageEvent(this.ShowInfoEvent);
            OnShowError += new ShowMessageEvent(this.ShowErrorEvent);

            this.mailSettingsSmtpPanel.OnShowError += new MailSettingsSmtpPanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsSmtpPanel.OnShowInfo += new MailSettingsSmtpPanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsSmtpPanel.OnDataChange += new EventHandler(this.DataChangedEvent);

            this.mailSettingsMailMessagePanel.OnShowError += new MailSettingsMailMessagePanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsMailMessagePanel.OnShowInfo += new MailSettingsMailMessagePanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsMailMessagePanel.OnDataChange += new EventHandler(this.DataChangedEvent);

            this.mailSettingsSubjectAndBodyPanel.OnShowError += new MailSettingsSubjectAndBodyPanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsSubjectAndBodyPanel.OnShowInfo += new MailSettingsSubjectAndBodyPanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsSubjectAndBodyPanel.OnDataChange += new EventHandler(this.DataChangedEvent);

            this.mailSettingsAttachmentsSettingsPanel.OnShowError += new MailSettingsAttachmentsSettingsPanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsAttachmentsSettingsPanel.OnShowInfo += new MailSettingsAttachmentsSettingsPanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsAttachmentsSettingsPanel.OnDataChange += new EventHandler(this.DataChangedEvent);
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare by target and
        /// method. The list must mirror EventsOn exactly.
        /// </summary>
        private void EventsOff()
        {
            OnShowInfo -= new ShowMessageEvent(this.ShowInfoEvent);
            OnShowError -= new ShowMessageEvent(this.ShowErrorEvent);

            this.mailSettingsSmtpPanel.OnShowError -= new MailSettingsSmtpPanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsSmtpPanel.OnShowInfo -= new MailSettingsSmtpPanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsSmtpPanel.OnDataChange -= new EventHandler(this.DataChangedEvent);

            this.mailSettingsMailMessagePanel.OnShowError -= new MailSettingsMailMessagePanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsMailMessagePanel.OnShowInfo -= new MailSettingsMailMessagePanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsMailMessagePanel.OnDataChange -= new EventHandler(this.DataChangedEvent);

            this.mailSettingsSubjectAndBodyPanel.OnShowError -= new MailSettingsSubjectAndBodyPanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsSubjectAndBodyPanel.OnShowInfo -= new MailSettingsSubjectAndBodyPanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsSubjectAndBodyPanel.OnDataChange -= new EventHandler(this.DataChangedEvent);

            this.mailSettingsAttachmentsSettingsPanel.OnShowError -= new MailSettingsAttachmentsSettingsPanel.ShowMessageEvent(this.ShowErrorEvent);
            this.mailSettingsAttachmentsSettingsPanel.OnShowInfo -= new MailSettingsAttachmentsSettingsPanel.ShowMessageEvent(this.ShowInfoEvent);
            this.mailSettingsAttachmentsSettingsPanel.OnDataChange -= new EventHandler(this.DataChangedEvent);
        }
        #endregion

        #region Implementacja IAskBeforeClosing
        /// <summary>
        /// Exposes _CanClose through IAskBeforeClosing as a new delegate on each read.
        /// </summary>
        public ReturnEventHandler<bool> CanClose { get { return new ReturnEventHandler<bool>(_CanClose); } }

        /// <summary>
        /// Closing proceeds without a question only when nothing was edited, the combo shows the
        /// stored scope, and the SMTP radio matches the stored use-SMTP flag for that scope.
        /// Example: the stored scope is App with SMTP off and the user picks the User scope without
        /// editing anything; the scope check fails, so the user is asked.
        /// </summary>
        private bool _CanClose()
        {
            var retValue = true;

            // Pytam o zapis, jeśli nastąpiły zmiany w kontrolce, zmienił się zakres konfiguracji lub sposób wysyłania poczty.
            var configEntryScope = PrilaDex.Tools.CommonDataService.MailSettingsConfigEntryScope;
            if (DataChanged || !(configEntryScope == GetConfigEntryScopeForItem(cbSmtpScopeConfiguration.Text) && rbSmtp.Checked == CommonDataService.GetMailSettingsUseSmtp(configEntryScope)))
            {
                retValue = _CanCloseAsk();
            }

            return retValue;
        }
        #endregion

        #region Metoda _CanCloseAsk. Pytanie czy uzytkownik chce zapisać dane przed zamknięciem.
        /// <summary>
        /// Yes saves and returns true only when the result reports success. No reloads the stored
        /// active scope, which discards edits, and returns true. Cancel or any other answer returns
        /// false.
        /// </summary>
        private bool _CanCloseAsk()
        {
            var result = Messenger.AskYesNoCancel("Dane konfiguracji poczty zostały zmienione. \nCzy zapisać zmiany?");
            switch (result)
            {
                case MessengerResult.Yes:
                    return Messenger.ShowResult(SaveData()).Success;
                case MessengerResult.No:
                    LoadData();
                    return true;
                
                default:       
                    return false;
            }
        }
        #endregion

        #region SaveCancelButtonsEnable

        /// <summary>Metoda włączyła lub wyłączająca buttony "Zapisz" i "Cancel"</summary>
        /// <param name="enable">Flaga true/false określająca czy włączyć buttony</param> 
        private void SaveCancelButtonsEnable(bool enable)
        {
            tsbSave.Enabled = enable;
            tsbCancel.Enabled = enable;
        }
        #endregion

        #region LoadData, SaveData
        /// <summary>
        /// Loads the scope that CommonDataService currently holds as active.
        /// </summary>
        public IResult LoadData()
        {
            return LoadData(CommonDataService.MailSettingsConfigEntryScope);
        }
        /// <summary>
        /// Fills every control from the store for the given scope, which may differ from the stored
        /// active scope; the Load button passes the combo's scope. Exceptions are collected in the
        /// returned result instead of being thrown.
        /// </summary>
        public IResult LoadData(ConfigEntryScope mailSettingsConfigEntryScope)
        {
            var result = new CResult("MailSettingsControl.LoadData");
            // The previous flag is restored in finally rather than forced to false, so a caller
            // that already set IgnoreEvents keeps it set.
            var tempIgnoreEvents = IgnoreEvents;

            try
            {
                // Silences the combo and radio handlers and detaches panel events, so filling the
                // controls from code does not mark data as changed or show warnings.
                IgnoreEvents = true;
                EventsOff();

                cbSmtpScopeConfiguration.SelectedIndex = cbSmtpScopeConfiguration.FindStringExact(dictConfigEntryScope[mailSettingsConfigEntryScope]);

                // Checking MAPI first and then assigning SMTP from the store always leaves one
                // radio checked: a stored false keeps MAPI, and a stored true checks SMTP, which
                // unchecks MAPI in the same group.
                rbMapi.Checked = true;
                rbSmtp.Checked = CommonDataService.GetMailSettingsUseSmtp(mailSettingsConfigEntryScope);
                pnlSmtp.Visible = rbSmtp.Checked;

                SmtpClient smtpClient;
                string currentUserId;
                // Besides the client, the store returns a user id; the SMTP panel keeps it, and
                // SaveData passes it back when writing.
                smtpClient = CommonDataService.GetMailSettingsSmtpClient(mailSettingsConfigEntryScope, out currentUserId);
                mailSettingsSmtpPanel.SetSmtpClient(smtpClient, currentUserId);

                var message = CommonDataService.GetMailSettingsSmtpMailMessage(mailSettingsConfigEntryScope);
                mailSettingsMailMessagePanel.SetMailMessage(message);

                mailSettingsSubjectAndBodyPanel.LoadData(mailSettingsConfigEntryScope);

                mailSettingsAttachmentsSettingsPanel.ParameterValues = CommonDataService.GetMailSettingsAttachmentsSettings(mailSettingsConfigEntryScope);

                // Loading a scope other than the stored active one counts as a change, so Save
                // stays enabled and saving switches the active scope; loading the active scope
                // clears the flag.
                DataChanged = !(mailSettingsConfigEntryScope == CommonDataService.MailSettingsConfigEntryScope);
                tbSmtpInfo.Text = "Konfiguracja poczty.";
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            finally
            {
                // Runs after an exception too, so events are always reattached and the buttons
                // reflect DataChanged.
                IgnoreEvents = tempIgnoreEvents;
                EventsOn();
                SaveCancelButtonsEnable(DataChanged);
            }

            return result;
        }

        /// <summary>
        /// Makes the combo's scope the active scope when it differs, then stores values for that
        /// scope. The SMTP client, addresses and attachment settings are written only when
        /// DataChanged is set; the use-SMTP flag and the subject/body panel are saved every time.
        /// </summary>
        public IResult SaveData()
        {
            var result = new CResult("MailSettingsControl.SaveData");

            try
            {
                tbSmtpInfo.Text = "";
                var currentConfigEntryScope = CommonDataService.MailSettingsConfigEntryScope;
                var configEntryScopeToSet = GetConfigEntryScopeForItem(cbSmtpScopeConfiguration.Text);
                if (currentConfigEntryScope != configEntryScopeToSet)
                {
                    CommonDataService.MailSettingsConfigEntryScope = configEntryScopeToSet;
                }
                
                if (DataChanged)
                {
                    var smtpClient = mailSettingsSmtpPanel.GetSmtpClient(out var currentUserId);
                    var message = mailSettingsMailMessagePanel.GetMailMessage();
                    CommonDataService.SetMailSettingsSmtpClient(configEntryScopeToSet, smtpClient, currentUserId);
                    CommonDataService.SetMailSettingsSmtpMailMessage(configEntryScopeToSet, message);

                    CommonDataService.SetMailSettingsAttachmentsSettings(configEntryScopeToSet, mailSettingsAttachmentsSettingsPanel.ParameterValues);                    
                }
                CommonDataService.SetMailSettingsUseSmtp(configEntryScopeToSet, rbSmtp.Checked);

                mailSettingsSubjectAndBodyPanel.SaveData(configEntryScopeToSet);

                // For the User scope, the current user's configuration is saved as an extra step
                // through FUsers.SaveCurrentUserConfig.
                if (configEntryScopeToSet == ConfigEntryScope.User)
                {
                    Symfonia.Common.Users.FUsers.SaveCurrentUserConfig();
                }

                // Wczytanie grantów OAuth jeżeli host SMTP wymaga autoryzacji OAuth
                if (rbSmtp.Checked)
                {
                    // Reads the host and sender from the panels again. Failures here are added to
                    // the result but do not prevent the reset of DataChanged, which follows this
                    // inner try.
                    try
                    {
                        using (var smtpClient = mailSettingsSmtpPanel.GetSmtpClient(out var _))
                        {
                            var smtpHost = smtpClient.Host;
                            var message = mailSettingsMailMessagePanel.GetMailMessage();
                            string fromAddress = message?.From?.Address;

                            if (PrilaDex.DocumentsSystem.Services.OAuth.Facade.MailOAuthHelper.Providers != null && PrilaDex.DocumentsSystem.Services.OAuth.Facade.MailOAuthHelper.Providers.ContainsKey(smtpHost))
                            {
                                // Authorization runs on a thread-pool task that is not awaited, so
                                // SaveData returns before it finishes. The outcome is marshalled
                                // to the UI thread with BeginInvoke because tbSmtpInfo belongs to
                                // that thread.
                                _ = System.Threading.Tasks.Task.Run(async () =>
                                {
                                    try
                                    {
                                        await PrilaDex.DocumentsSystem.Services.OAuth.Facade.MailOAuthHelper.EnsureAuthorizationAsync(smtpHost, fromAddress).ConfigureAwait(false);
                                        // zaktualizuj stan UI jeżeli operacja trwała w tle
                                        this.BeginInvoke(new System.Action(() => tbSmtpInfo.Lines = "Autoryzacja OAuth zakończona.".Split('\n')));
                                    }
                                    catch (Exception exAuthBg)
                                    {
                                        this.BeginInvoke(new System.Action(() => tbSmtpInfo.Lines = string.Format("Autoryzacja OAuth nie powiodła się: {0}", exAuthBg.Message).Split('\n')));
                                    }
                                });
                            }
                        }
                    }
                    catch (Exception exAuth)
                    {
                        result.Add(exAuth);
                    }
                }

                // Reached only when no exception escaped the outer try; a failing write leaves
                // DataChanged set and the buttons enabled.
                DataChanged = false;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        #endregion

        #region Events Methods:

        #region MailSettings_Load:
        /// <summary>
        /// Styles the title and panels through ControlPresentationManager and sets the button texts
        /// and images at load time, replacing the designer texts. The height of the first table row
        /// is set to 27 again.
        /// </summary>
        private void MailSettings_Load(object sender, EventArgs e)
        {
            ControlPresentationManager.PerformSimplePresentation(lblTitle, SpecificAppElementKind.MailSettings_Title);
            ControlPresentationManager.PerformSimplePresentation(pnlTitle, SpecificAppElementKind.MailSettings_Panel_Title);
            ControlPresentationManager.PerformSimplePresentation(pnlBackData, SpecificAppElementKind.MailSettings_Panel_Title);
            ControlPresentationManager.PerformSimplePresentation(pnlAction, SpecificAppElementKind.MailSettings_Panel_Title);
            ControlPresentationManager.PerformSimplePresentation(pnlActionData, SpecificAppElementKind.MailSettings_Panel);
            ControlPresentationManager.PerformSimplePresentation(pnlMain, SpecificAppElementKind.MailSettings_Panel);

            tsbSave.Text = "Zapisz";
            tsbSave.Image = PublicImageResource.Save_16;
            tsbCancel.Text = "Anuluj";
            tsbCancel.Image = PublicImageResource.Cancel_16;

            tlpMain.RowStyles[0].Height = 27;
        }
        #endregion

        /// <summary>
        /// The result, success or errors, is shown to the user through Messenger.
        /// </summary>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            Messenger.ShowResult(SaveData());
        }

        /// <summary>
        /// Discards edits by reloading the stored active scope, not the scope shown in the combo.
        /// </summary>
        private void tsbCancel_Click(object sender, EventArgs e)
        {
            Messenger.ShowResult(LoadData());
        }

        /// <summary>
        /// When MAPI becomes checked, the radios are first set so that rbMapi copies rbSmtp and
        /// rbSmtp takes the opposite. Then, with handlers silenced, MAPI ends up checked exactly
        /// when canSave is true. Example: with no edits, canSave stays true and MAPI is kept. With
        /// edits and the answer Cancel, canSave is false and SMTP stays checked. The answer No
        /// reloads the data first and then still forces MAPI.
        /// </summary>
        private void rbMapi_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreEvents)
                return;

            if (rbMapi.Checked)
            {
                var canSave = true;

                rbMapi.Checked = rbSmtp.Checked;
                rbSmtp.Checked = !rbMapi.Checked;

                if (DataChanged)
                {
                    canSave = _CanCloseAsk();
                }
                try
                {
                    IgnoreEvents = true;
                    if (rbMapi.Checked != canSave)
                    {
                        rbMapi.Checked = canSave;
                        rbSmtp.Checked = !canSave;
                    }
                }
                finally
                {
                    IgnoreEvents = false;

                    var configEntryScope = CommonDataService.MailSettingsConfigEntryScope;
                    // Enables the buttons when there are edits, when the combo scope differs from
                    // the stored scope, or when the radio choice differs from the stored use-SMTP
                    // flag of the stored scope.
                    SaveCancelButtonsEnable(!(!DataChanged && configEntryScope == GetConfigEntryScopeForItem(cbSmtpScopeConfiguration.Text)) || !(rbSmtp.Checked == CommonDataService.GetMailSettingsUseSmtp(configEntryScope)));
                }
            }

            // Runs for both checking and unchecking, so the SMTP panel follows rbSmtp whichever
            // radio raised the event.
            pnlSmtp.Visible = rbSmtp.Checked;
        }

        /// <summary>
        /// Asks no question; it only recomputes the button state with the same rule as the MAPI
        /// handler and shows or hides the SMTP panel.
        /// </summary>
        private void rbSmtp_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreEvents)
                return;

            var configEntryScope = CommonDataService.MailSettingsConfigEntryScope;
            SaveCancelButtonsEnable(!(!DataChanged && configEntryScope == GetConfigEntryScopeForItem(cbSmtpScopeConfiguration.Text)) || !(rbSmtp.Checked == CommonDataService.GetMailSettingsUseSmtp(configEntryScope)));
            pnlSmtp.Visible = rbSmtp.Checked;
        }

/// <summary>
/// Sends a test mail to the configured sender using the unsaved values in the panels. For hosts
/// listed in MailOAuthHelper.Providers the mail goes through SendMailWithOAuthAsync with the stored
/// active scope; otherwise SmtpClient.Send runs synchronously on the UI thread. Because the handler
/// is async void, every exception is caught here and shown in tbSmtpInfo.
/// </summary>
private async void btSmtpTestMail_Click(object sender, EventArgs e)
{
    if (IgnoreEvents) return;
    MailMessage mailMessage = null;
    SmtpClient smtpClient = null;
    string currentUserId = null;
    try
    {
        mailMessage = mailSettingsMailMessagePanel.GetMailMessage();
        // A null message from the panel becomes an exception, so the catch block reports it like
        // any send failure.
        if (mailMessage == null)
        {
            throw new Exception("Nieprawidłowa konfiguracja adresowa.");
        }

        // The sender is also the only recipient, so the success text names that account as the one
        // to check.
        mailMessage.To.Add(mailMessage.From);
        mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
        mailMessage.Body = "Wiadomość testowa wysłana z aplikacji Symfonia.";
        mailMessage.SubjectEncoding = System.Text.Encoding.UTF8;
        // The subject carries the current time, so repeated tests can be told apart in the
        // mailbox.
        mailMessage.Subject = string.Format("Wiadomość Testowa {0}", DateTime.Now);

        smtpClient = mailSettingsSmtpPanel.GetSmtpClient(out currentUserId);
        var smtpHost = smtpClient.Host;
        if (MailOAuthHelper.Providers != null && MailOAuthHelper.Providers.ContainsKey(smtpHost))
        {
            // wyślij testowy mail bezpośrednio przez API z wykorzystaniem OAuth
            await MailOAuthHelper.SendMailWithOAuthAsync(smtpHost, CommonDataService.MailSettingsConfigEntryScope, currentUserId, mailMessage.From.Address, mailMessage.From.DisplayName, mailMessage.To[0].Address, mailMessage.Attachments, mailMessage.Subject, mailMessage.Body);
tbSmtpInfo.Lines = string.Format("Wysłano wiadomość: \n'{0}'. \nSprawdź pocztę na koncie '{1}'.", mailMessage.Subject, mailMessage.To[0].Address).Split('\n');
}
else
{
// standardowy flow SMTP
smtpClient.Send(mailMessage);
tbSmtpInfo.Lines = string.Format("Wysłano wiadomość: \n'{0}'. \nSprawdź pocztę na koncie '{1}'.", mailMessage.Subject, mailMessage.To[0].Address).Split('\n');
}
}
catch (Exception ex)
{
// mailMessage may be null when the panel returned null or threw, hence the null-conditional
// operators; InnerException may also be null.
tbSmtpInfo.Lines = string.Format("Błąd wysyłania wiadomości: '{0}'\n{1}\n{2}", mailMessage?.Subject, ex.Message, ex.InnerException?.Message).Split('\n');
}
finally
{
// Wymagane właściwe zwolnienie IDisposable (SmtpClient i MailMessage)
smtpClient?.Dispose();
// The await has no ConfigureAwait(false), so this runs back on the UI context after an OAuth send
// as well.
mailMessage?.Dispose();
}
}

        
        /// <summary>
        /// Shared Enter handler for the scope combo, the Load button and both radios. A control
        /// without a tooltip yields an empty string, which clears tbSmtpInfo.
        /// </summary>
        private void mailSettingsControl_Enter(object sender, EventArgs e)
        {
            if (IgnoreEvents)
                return;

            var control = sender as Control;
            if (control != null)
            {
                ShowInfo(ttMailSettings.GetToolTip(control));
            }
        }

        /// <summary>
        /// Reacts to a scope pick from the combo. Example: if the stored scope is User and App is
        /// picked, the warning about overriding per-user configurations appears; picking User shows
        /// no warning.
        /// </summary>
        private void cbSmtpScopeConfiguration_TextChanged(object sender, EventArgs e)
        {
            if (IgnoreEvents)
                return;

            var currentConfigEntryScope = CommonDataService.MailSettingsConfigEntryScope;
            var configEntryScopeToSave = GetConfigEntryScopeForItem(cbSmtpScopeConfiguration.Text);

            if (configEntryScopeToSave == ConfigEntryScope.App && currentConfigEntryScope != configEntryScopeToSave)
            {
                Messenger.ShowWarning(string.Format("Zapisując aktualną konfigurację '{0}' \n"
                    + "anulujesz ewentualne konfiguracje zapisane '{1}' \n"
                    + "indywidualnie przez różnych użytkowników.", dictConfigEntryScope[ConfigEntryScope.App], dictConfigEntryScope[ConfigEntryScope.User]));
            }

            // The subject/body panel gets the chosen scope at once, ahead of any save.
            mailSettingsSubjectAndBodyPanel.ConfigEntryScope = configEntryScopeToSave;
            // Same button rule as the radio handlers; the SMTP comparison still uses the stored
            // scope, not the newly picked one.
            SaveCancelButtonsEnable(!(!DataChanged && currentConfigEntryScope == configEntryScopeToSave) || !(rbSmtp.Checked == CommonDataService.GetMailSettingsUseSmtp(currentConfigEntryScope)));
        }

        /// <summary>
        /// Loads the stored values of the picked scope without changing the active scope; because
        /// they differ, LoadData leaves DataChanged set. Unsaved edits are discarded without
        /// asking.
        /// </summary>
        private void btLoadConfigurationForScope_Click(object sender, EventArgs e)
        {
            if (IgnoreEvents)
                return;

            LoadData(GetConfigEntryScopeForItem(cbSmtpScopeConfiguration.Text));
        }
        
        #endregion

    }
}
