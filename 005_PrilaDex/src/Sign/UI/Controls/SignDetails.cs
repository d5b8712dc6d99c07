/*
 * Shows a sign's certificate data in a form where only the name and the active and default flags
 * can be edited, and reports edits through DataChanged. Assigning Sign fills every control while
 * _initialize blocks change events, and enables the editable fields only if the management
 * permission check passes. FillSignFromControl later writes those three fields back to the same
 * object.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;

using global::Symfonia.Common.Defs;

using System.Text.RegularExpressions;

namespace PrilaDex.Sign.UI.Controls
{
    public partial class SignDetails : UserControl
    {
        /// <summary>
        /// Labels are filled from resources and every input starts disabled; the fingerprint box is
        /// read-only rather than disabled, so its text can still be selected and copied.
        /// </summary>
        public SignDetails ()
        {
            InitializeComponent();
            lblActive.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.Active_f;
            lblDefault.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.Default_f;
            lblEmail.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.Email;
            lblFingerPrint.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.FingerPrint;
            lblName.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.Name;
            lblOwner.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.lblOwner;
            lblValidFrom.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.ValidFrom_f;
            lblValidTo.Text =  PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.ValidTo_f;
            tbOwner.Enabled = false;
            tbEmail.Enabled = false;
            tbFingerPrint.ReadOnly = true;
            tbName.Enabled = false;
            chkActive.Enabled = false;
            chkDefault.Enabled = false;
            dtPicValidFrom.Enabled = false;
            dtPicValidTo.Enabled = false;
            // Only the three inputs that CanEdit can enable raise DataChanged.
            tbName.TextChanged += new EventHandler(tb_TextChanged);
            chkActive.CheckedChanged += new EventHandler(tb_TextChanged);
            chkDefault.CheckedChanged += new EventHandler(tb_TextChanged);
        }
        public event System.EventHandler DataChanged;
        /// <summary>
        /// Ignores changes made while Sign is being assigned. unsavedChanges is set only when
        /// DataChanged has a subscriber, so with no listener it stays false after edits.
        /// </summary>
        private void tb_TextChanged(object sender, System.EventArgs e)
        {
            if ((object)DataChanged != null && !_initialize)
            {
                DataChanged(this, new System.EventArgs());
                unsavedChanges = true;
            }
        }

        Boolean unsavedChanges = false;
        public Boolean UnsavedChanges
        {
            get { return unsavedChanges; }
            set { unsavedChanges = value; }
        }
        /// <summary>
        /// Reads tbName.Enabled as the state of all three editable inputs, since the setter always
        /// changes them together.
        /// </summary>
        Boolean CanEdit
        {
            get { return tbName.Enabled; }
            set
            {
                tbName.Enabled = chkActive.Enabled = chkDefault.Enabled = value;
            }
        }

        /// <summary>
        /// Same effect as setting CanEdit to true, reachable from other types in the assembly.
        /// </summary>
        internal void EnableSomeFields()
        {
            tbName.Enabled = chkActive.Enabled = chkDefault.Enabled = true;
        }

        ISign _sign = null;
        Boolean _initialize = false;
        public ISign Sign
        {
            get { return _sign; }
            set
            {
                _initialize = true;
                _sign = value;
                // Editing stays off for a null sign or when the permission check reports an error.
                if(_sign == null || FSigns.CheckManagementSignPermision(_sign).Error)
                {
                    CanEdit = false;
                }
                else
                {
                    CanEdit = true;
                }
                if (_sign != null)
                {
                    Regex emailReg = new Regex("E=(?<email>[^,\\s]+)", RegexOptions.Compiled);
                    var match = emailReg.Match(_sign.Certificate.Subject);
                    if (match.Length > 0)
                        tbEmail.Text = match.Result("${email}");
                    else
                        tbEmail.Text = "";

                    tbName.Text = _sign.Name;
                    tbOwner.Text = _sign.OwnerName;
                    // Hex string of the certificate's hash.
                    tbFingerPrint.Text = _sign.Certificate.GetCertHashString();
                    chkActive.Checked = _sign.Active;
                    chkDefault.Checked = _sign.Default;
                    dtPicValidFrom.Value = _sign.Validfrom;
                    dtPicValidTo.Value = _sign.Validto;
                }
                else
                {
                    // With no sign every field is cleared and both dates reset to the current
                    // time.
                    tbEmail.Text = tbName.Text = tbOwner.Text = tbFingerPrint.Text = "";
                    chkActive.Checked = chkDefault.Checked = false;
                    dtPicValidFrom.Value = dtPicValidTo.Value = SCTDateTime.Now;
                }
                _initialize = false;
            }
        }

        /// <summary>
        /// Copies back only the three editable fields and does nothing when no sign is assigned; it
        /// leaves UnsavedChanges as it is.
        /// </summary>
        internal void FillSignFromControl()
        {
            if (_sign != null)
            {
                _sign.Name = this.tbName.Text;
                _sign.Active = this.chkActive.Checked;
                _sign.Default = this.chkDefault.Checked;
            }
        }
    }
}
