/*
 * Lays out the documents window and keeps it in step with UIManager. A button is added for each
 * group UIManager registers; a click or an active-group change shows that group's navigation on
 * the left and its list on the right, while a group's own Selected event refreshes only the list.
 * A group's FinishInitialization runs once, on its first show. Status-bar labels keep their click
 * callback in Tag, and waiter labels are tracked by Guid so the wait cursor stays until every
 * waiter is hidden. A login request from FLoginService opens a form for the user name and
 * password.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.UI.Forms;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Start.Documents
{
    /// <summary>
    /// The host's main window of the documents system: one button per navigation group that UIManager
    /// registers (in order), the active group's navigation on the left and the list it provides on the
    /// right, the status bar that ApplicationStarter feeds, and the messenger's dialogs (IMessengerPlugin).
    /// When an operation needs a logged user, it asks for the log-on name and password and hands them to
    /// FLoginService.
    /// </summary>
    public class DocumentsMainWindow : Form, IMessengerPlugin
    {
        private readonly FlowLayoutPanel _groupButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
        private readonly Panel _navigation = new Panel { Dock = DockStyle.Fill };
        private readonly Panel _list = new Panel { Dock = DockStyle.Fill };
        private readonly StatusStrip _status = new StatusStrip();
        /// <summary>
        /// Status labels of running waiters, by the id StartWaiterForm returned; the cursor goes
        /// back to default only when this is empty.
        /// </summary>
        private readonly Dictionary<Guid, ToolStripStatusLabel> _waiters = new Dictionary<Guid, ToolStripStatusLabel>();
        /// <summary>
        /// Groups whose FinishInitialization has run; HashSet.Add returning true marks a group's
        /// first show.
        /// </summary>
        private readonly HashSet<INavigationGroup> _finished = new HashSet<INavigationGroup>();
        private INavigationGroup _shown;

        public DocumentsMainWindow()
        {
            Text = "Dokumenty";
            Size = new Size(1100, 700);
            StartPosition = FormStartPosition.CenterScreen;
            Panel left = new Panel { Dock = DockStyle.Left, Width = 260 };
            left.Controls.Add(_navigation);
            left.Controls.Add(_groupButtons);
            // WinForms docks the controls added later first, so the status strip takes the bottom,
            // the left panel the left edge, the splitter sits beside it and the list fills the
            // rest; in the left panel the buttons likewise take the bottom before the navigation
            // fills what remains.
            Controls.Add(_list);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(left);
            Controls.Add(_status);

            // These two handlers are on static UIManager events and are detached in OnFormClosed.
            UIManager.NavigationGroupRegistered += _AddGroup;
            UIManager.ActiveGroupChanged += ShowGroup;
            FLoginService.LoginRequired += (s, e) => _LogOn();
            // Every item added to the strip gets a click handler that runs its Tag when the Tag is
            // an EventHandler, so SetStatus changes what a click does just by replacing Tag;
            // waiter labels have no Tag and do nothing.
            _status.ItemAdded += (s, e) => e.Item.Click += (item, a) => (((ToolStripItem)item).Tag as EventHandler)?.Invoke(item, a);
        }

        /// <summary>The groups shown by their buttons, in the order UIManager registered them.</summary>
        public IEnumerable<string> GroupNames
        {
            get { return _groupButtons.Controls.OfType<Button>().Select(b => b.Text); }
        }

        public INavigationGroup ShownGroup
        {
            get { return _shown; }
        }

        public void ShowHomePage()
        {
            // With no group registered, nothing is shown and _shown stays as it was.
            INavigationGroup first = UIManager.NavigationGroups.FirstOrDefault();
            if (first != null)
                ShowGroup(first);
        }

        private void _AddGroup(INavigationGroup group)
        {
            Button button = new Button { Text = group.Name, TextAlign = ContentAlignment.MiddleLeft, Width = 250, Height = 30 };
            // The button calls ShowGroup directly, without going through UIManager's active group.
            button.Click += (s, e) => ShowGroup(group);
            _groupButtons.Controls.Add(button);
            // Selected rebuilds only the list; the navigation panel and ShownGroup are left
            // unchanged.
            group.Selected += () => _ShowList(group);
        }

        /// <summary>Shows the group's navigation (finishing its set-up the first time) and its list.</summary>
        public void ShowGroup(INavigationGroup group)
        {
            try
            {
                if (_finished.Add(group))
                    group.FinishInitialization();
                // Clear removes the previous navigation control without disposing it, so the same
                // control can be added again when its group is shown later.
                _navigation.Controls.Clear();
                if (group.NavigationControl != null)
                {
                    group.NavigationControl.Dock = DockStyle.Fill;
                    _navigation.Controls.Add(group.NavigationControl);
                }
                // An exception from the group's set-up or its controls is shown through Messenger
                // instead of reaching the caller or the UIManager event.
                _shown = group;
                _ShowList(group);
            }
            catch (Exception e)
            {
                Messenger.ShowException(e);
            }
        }

        private void _ShowList(INavigationGroup group)
        {
            _list.Controls.Clear();
            // The list control is requested on every show; null leaves the list panel empty.
            Control list = group.ProvideListControl();
            if (list != null)
            {
                list.Dock = DockStyle.Fill;
                list.Visible = true;
                _list.Controls.Add(list);
            }
        }

        /// <summary>ApplicationStarter's status notifier: shows the items (by ID, replacing an item with the same ID); a click runs the item's CallBack.</summary>
        public void SetStatus(List<StatusItem> items, bool clean)
        {
            // Without clean, earlier items stay, including waiter labels and kept spaces.
            if (clean)
                _status.Items.Clear();
            foreach (StatusItem item in items)
            {
                // The strip's string indexer finds an item by Name, so an ID matching a space's
                // StatusItemID fills that space; two calls with ID "X" update one label, while an
                // empty ID adds a new label on every call.
                ToolStripItem label = string.IsNullOrEmpty(item.ID) ? null : _status.Items[item.ID];
                if (label == null)
                {
                    label = new ToolStripStatusLabel { Name = item.ID };
                    _status.Items.Add(label);
                }
                label.Text = item.Label;
                label.Image = item.Image;
                label.ToolTipText = item.Tip;
                label.Tag = item.CallBack;
            }
        }

        /// <summary>ApplicationStarter's space notifier: a place kept on the status bar.</summary>
        public void AddStatusSpace(StatusPanelSettings space, bool leftSide)
        {
            // AutoSize is off so the given Width holds; Name lets SetStatus fill this place later
            // by the same ID.
            ToolStripStatusLabel label = new ToolStripStatusLabel { Name = space.StatusItemID, AutoSize = false, Width = space.Width, BorderSides = space.BorderSides, TextAlign = space.TextAlign };
            // Left spaces go to index 0, so a space added later stands before the ones added
            // earlier.
            if (leftSide)
                _status.Items.Insert(0, label);
            else
                _status.Items.Add(label);
        }

        private void _LogOn()
        {
            List<IInteligentTextValue> values = new List<IInteligentTextValue>
            {
                new InteligentTextValue("login", "Użytkownik", string.Empty),
                new InteligentTextValue("password", "Hasło", true, string.Empty)
            };
            Dictionary<string, string> answer;
            // On cancel nothing happens; the keys "login" and "password" are the names given to
            // the form values above.
            if (GetFormValues("Logowanie", null, values, out answer) == MessengerResult.OK)
                Messenger.ShowResult(FLoginService.LogOn(answer["login"], new CUserPassword(answer["password"]), false));
        }

        #region IMessengerPlugin

        public MessengerResult ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success, string failure, bool alwaysShowAsError,
            bool showSuccessWarnings, bool skipResultMessage, out IResult result)
        {
            // The result handed back is always the data that came in.
            result = data;
            bool error = data != null && data.Error;
            bool warnings = data != null && data.State != EResultStatus.Success;
            // No dialog at all when there is no error, nothing forces one, no warnings are to be
            // shown and the success text is empty; e.g. data with warnings, showSuccessWarnings
            // false and success "" returns OK silently.
            if (!error && !alwaysShowAsError && (!warnings || !showSuccessWarnings) && string.IsNullOrEmpty(success))
                return MessengerResult.OK;
            // Failure text is used for errors or forced errors; otherwise the success text, even
            // when there are only warnings.
            string text = error || alwaysShowAsError ? failure : success;
            // The heading text is followed by the data's UsersInfos, one per line, with empty and
            // repeated lines dropped.
            if (!skipResultMessage && data != null)
                text = string.Join(Environment.NewLine, new[] { text }.Concat(data.UsersInfos).Where(t => !string.IsNullOrEmpty(t)).Distinct());
            // Without a given icon, anything that is not an error gets the warning icon, including
            // a plain success message.
            return ShowMessage(buttons ?? MessengerButtons.OK, icon ?? (error || alwaysShowAsError ? MessengerIcon.Error : MessengerIcon.Warning), text, false, null, out bool remember);
        }

        public MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message, bool showAnswerMemory, string personalizedAnswerMessage, out bool rememberAnswer)
        {
            rememberAnswer = false;
            // Any buttons value not matched here is shown as a single OK button.
            MessageBoxButtons b = buttons == MessengerButtons.OKCancel ? MessageBoxButtons.OKCancel
                : buttons == MessengerButtons.YesNo ? MessageBoxButtons.YesNo
                : buttons == MessengerButtons.YesNoCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.OK;
            MessageBoxIcon i = icon == MessengerIcon.Error ? MessageBoxIcon.Error
                : icon == MessengerIcon.Warning ? MessageBoxIcon.Warning
                : icon == MessengerIcon.Question ? MessageBoxIcon.Question : MessageBoxIcon.Information;
            // The box is owned by this window and titled with its Text.
            switch (MessageBox.Show(this, message, Text, b, i))
            {
                case DialogResult.Yes: return MessengerResult.Yes;
                case DialogResult.No: return MessengerResult.No;
                case DialogResult.Cancel: return MessengerResult.Cancel;
                // OK and every other dialog result map to OK.
                default: return MessengerResult.OK;
            }
        }

        public MessengerResult GetCredentials(Uri uri, out NetworkCredential credential)
        {
            credential = null;
            List<IInteligentTextValue> values = new List<IInteligentTextValue>
            {
                new InteligentTextValue("user", "Użytkownik", string.Empty),
                new InteligentTextValue("password", "Hasło", true, string.Empty)
            };
            Dictionary<string, string> answer;
            // The URI text serves as the form label; a null URI gives an empty one.
            MessengerResult result = GetFormValues(uri == null ? string.Empty : uri.ToString(), null, values, out answer);
            if (result == MessengerResult.OK)
                credential = new NetworkCredential(answer["user"], answer["password"]);
            return result;
        }

        public MessengerResult GetFormValues(string label, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnDatas)
        {
            // Any dialog result other than OK counts as Cancel.
            return InteligentValuesForm.ShowFormValues(label, helpKeyWord, values, out returnDatas) == DialogResult.OK ? MessengerResult.OK : MessengerResult.Cancel;
        }

        public Guid StartWaiterForm(string message, int latencyMiliseconds)
        {
            Guid id = Guid.NewGuid();
            ToolStripStatusLabel label = new ToolStripStatusLabel(message);
            // Each call gets its own Guid, so nested waiters can run side by side.
            _waiters[id] = label;
            _status.Items.Add(label);
            Cursor = Cursors.WaitCursor;
            return id;
        }

        public void HideWaiterForm(Guid identifier)
        {
            ToolStripStatusLabel label;
            if (_waiters.TryGetValue(identifier, out label))
            {
                _status.Items.Remove(label);
                _waiters.Remove(identifier);
            }
            // Checked even for an unknown id, so the cursor resets once no waiter is left.
            if (_waiters.Count == 0)
                Cursor = Cursors.Default;
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            UIManager.NavigationGroupRegistered -= _AddGroup;
            UIManager.ActiveGroupChanged -= ShowGroup;
            base.OnFormClosed(e);
        }
    }
}
