using System;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services.Facades;
using Symfonia.Common.Defs;
using DefPermissionsDataTable = Symfonia.Common.Users.DSDefPermissions.DefPermissionsDataTable;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// The permissions of a documents-system user: the rights editor with a box that grants or withdraws all
    /// of them at once. Set to a user it reads the user's permissions; SaveRights stores the table as it
    /// stands, RejectChanges reads it again.
    /// </summary>
    public class UserRightEditor : UserControl
    {
        private readonly RightsEditor editor;
        private readonly CheckBox all;
        private bool showing;

        public UserRightEditor()
        {
            editor = new RightsEditor { Dock = DockStyle.Fill, AutoScroll = true };
            all = new CheckBox { Text = "Wszystkie uprawnienia", Dock = DockStyle.Top, ThreeState = true, AutoCheck = false };
            all.Click += (s, e) =>
            {
                editor.SelectionState = editor.SelectionState == UserRightEditorState.allChecked ? UserRightEditorState.noneChecked : UserRightEditorState.allChecked;
                Changed();
            };
            editor.PermisionChanged += Changed;
            Controls.Add(editor);
            Controls.Add(all);
        }

        /// <summary>Raised when a permission is granted or withdrawn.</summary>
        public event NotifyEventHandler PermissionChanged;

        /// <summary>Whether all, none or some of the permissions are granted; setting it grants or withdraws all.</summary>
        public UserRightEditorState SelectionState
        {
            get { return editor.SelectionState; }
            set
            {
                editor.SelectionState = value;
                ShowState();
            }
        }

        public IIdentifier UserId
        {
            get { return editor.UserId; }
            set
            {
                editor.UserId = value;
                ShowState();
            }
        }

        public DefPermissionsDataTable Table
        {
            get { return editor.Table; }
            set
            {
                editor.Table = value;
                ShowState();
            }
        }

        public IResult SaveRights()
        {
            CResult result = new CResult("UserRightEditor.SaveRights");
            if (UserId != null && Table != null)
                result.Check(ListedUserService.SetPermissionForUser(UserId, Table));
            return result;
        }

        public IResult RejectChanges()
        {
            UserId = UserId;
            return new CResult("UserRightEditor.RejectChanges");
        }

        private void Changed()
        {
            ShowState();
            if (!showing)
                PermissionChanged?.Invoke();
        }

        private void ShowState()
        {
            showing = true;
            try
            {
                UserRightEditorState state = editor.SelectionState;
                all.Enabled = state != UserRightEditorState.unknown;
                all.CheckState = state == UserRightEditorState.allChecked ? CheckState.Checked
                    : state == UserRightEditorState.mixed ? CheckState.Indeterminate : CheckState.Unchecked;
            }
            finally
            {
                showing = false;
            }
        }
    }
}
