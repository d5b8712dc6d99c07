/*
 * Shows one of several sign-parameter sub-panels inside a group box and exposes the chosen panel's
 * values through one set of properties. The constructor builds all four sub-panels with the same
 * stamp flag and stacks them, docked to fill, in pnlMain. It then calls SwitchPanel, which keeps a
 * single panel visible and sets the matching caption. _selectedPanel is the shared state:
 * validation and every getter branch on it, so callers must switch to a panel before reading
 * FilePath, Password, Certificate, Sign or SignName. An optional person picker above the panels
 * adds its own check to ValidateControl.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.DocumentsSystem;
using PrilaDex.Tools;
using PrilaDex.Controls;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.UI.Controls;

using global::Symfonia.Common.Defs;

namespace PrilaDex.Sign.UI.Controls
{
    public partial class NewSignParams : UserControl
    {
        /// <summary>
        /// Passed to every sub-panel and picks stamp or sign captions; when false, SwitchPanel
        /// never stays on panel 0.
        /// </summary>
        private Boolean _stamp;
        /// <summary>
        /// True only when the person row is shown; ValidateControl then requires a chosen person.
        /// </summary>
        private Boolean _person;
        private WizStampDetails stampDetailsPanel;
        private SignFromFile signFromFile;
        private SignFromReader signFromReader;
        private SignFromStore signFromStore;
        /// <summary>
        /// Index of the visible sub-panel: 0 stamp details, 1 file, 2 store, -1 none. Starting at
        /// -1 sends the constructor's SwitchPanel call to the default branch, so all panels stay
        /// hidden with the empty caption until a caller picks one.
        /// </summary>
        private int _selectedPanel = -1;

        public NewSignParams(Boolean stamp, Boolean choosePerson)
        {
            InitializeComponent();

            // The person row appears only when the caller asks for it and the current user holds
            // the foreign sign access right; otherwise row 0 is collapsed to height 0 so pnlMain
            // fills the whole table.
            if (choosePerson && SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.EDF_Permission_ForeignSignAccess))
            {
                // 27 matches the absolute row height set in the designer layout.
                tlpMain.RowStyles[0].Height = 27;
                cb_Person.InitializeByType(new PrilaDex.DocumentsSystem.Services.PersonElementType(), true, true);
                _person = true;
            }
            else
            {
                tlpMain.RowStyles[0].Height = 0;
                _person = false;
            }

            _stamp = stamp;
            if(!_stamp && _selectedPanel == 0)
            {
                _selectedPanel++;
            }
            // All sub-panels are created up front and kept in pnlMain, so switching only flips
            // Visible and values entered in a hidden panel are still there when the user switches
            // back.
            stampDetailsPanel = new WizStampDetails(_stamp);
            signFromFile = new SignFromFile(_stamp);
            signFromReader = new SignFromReader(_stamp);
            signFromStore = new SignFromStore(_stamp);

            pnlMain.Controls.Add(stampDetailsPanel);
            stampDetailsPanel.Dock = DockStyle.Fill;
            stampDetailsPanel.Location = new System.Drawing.Point(0, 0);
            stampDetailsPanel.Name = "stampDetailsPanel";
            stampDetailsPanel.Size = new System.Drawing.Size(762, 353);
            stampDetailsPanel.Visible = false;
            stampDetailsPanel.TabIndex = 0;

            pnlMain.Controls.Add(signFromFile);
            signFromFile.Dock = DockStyle.Fill;
            signFromFile.Location = new System.Drawing.Point(0, 0);
            signFromFile.Name = "signFromFile";
            signFromFile.Size = new System.Drawing.Size(762, 353);
            signFromFile.Visible = false;
            signFromFile.TabIndex = 0;

            pnlMain.Controls.Add(signFromReader);
            signFromReader.Dock = DockStyle.Fill;
            signFromReader.Location = new System.Drawing.Point(0, 0);
            signFromReader.Name = "signFromFile";
            signFromReader.Size = new System.Drawing.Size(762, 353);
            signFromReader.Visible = false;
            signFromReader.TabIndex = 0;

            pnlMain.Controls.Add(signFromStore);
            signFromStore.Dock = DockStyle.Fill;
            signFromStore.Location = new System.Drawing.Point(0, 0);
            signFromStore.Name = "signFromStore";
            signFromStore.Size = new System.Drawing.Size(762, 353);
            signFromStore.Visible = false;
            signFromStore.TabIndex = 0;

            SwitchPanel(_selectedPanel);
        }

        /// <summary>
        /// Shows the sub-panel for index and returns true, or hides them all and returns false for
        /// any index outside 0 to 2. Without a stamp, index 0 is shifted to 1, so SwitchPanel(0)
        /// shows the file panel and SelectedPanelIndex then reads 1.
        /// </summary>
        public Boolean SwitchPanel(int index)
        {
            var result = false;
            if(!_stamp && index == 0)
            {
                index++;
            }
            _selectedPanel = index;
            switch (_selectedPanel)
            {
                case 0:
                    if (_stamp)
                        grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpGenStampParams;
                    else
                        grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpGenSignParams;
                    stampDetailsPanel.Visible = true;
                    signFromFile.Visible = false;
                    signFromReader.Visible = false;
                    signFromStore.Visible = false;
                    result = true;
                    break;
                case 1:
                    if (_stamp)
                        grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpStampParamsFile;
                    else
                        grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpSignParamsFile; 
                    stampDetailsPanel.Visible = false;
                    signFromFile.Visible = true;
                    signFromReader.Visible = false;
                    signFromStore.Visible = false;
                    result = true;
                    break;
                case 2:
                    if (_stamp)
                        grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpStampParamsStore;
                    else
                        grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpSignParamsStore; 
                    stampDetailsPanel.Visible = false;
                    signFromFile.Visible = false;
                    signFromReader.Visible = false;
                    signFromStore.Visible = true;
                    result = true; 
                    break;
                // Any other value, such as 3 or -5, is normalised to -1 so the getters below
                // return their empty defaults.
                default:
                    _selectedPanel = -1;
                    grpMain.Text = PrilaDex.DocumentsSystem.UI.temp.signs.Resources.TextResource.grpEmpty;
                    stampDetailsPanel.Visible = false;
                    signFromFile.Visible = false;
                    signFromReader.Visible = false;
                    signFromStore.Visible = false;
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Clears earlier error marks, then asks the visible sub-panel to validate; with no panel
        /// selected the result is false. The person check runs afterwards in every case, so the
        /// panel's errors and the missing-person mark can appear together.
        /// </summary>
        public Boolean ValidateControl()
        {
            Boolean result = true;
            errorProvider.Clear();
            switch (_selectedPanel)
            {
                case 0:
                    result = stampDetailsPanel.ValidateControl();
                    break;
                case 1:
                    result = signFromFile.ValidateControl();
                    break;
                case 2:
                    result = signFromStore.ValidateControl();
                    break;
                default:
                    result = false;
                    break;
            }

            if (_person)
            {
                if (cb_Person.SelectedElement == null)
                {
                    errorProvider.SetError(cb_Person, "Osoba nie została wybrana");
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Reflects the index after SwitchPanel's adjustment, or -1 when no panel is shown.
        /// </summary>
        public Int32 SelectedPanelIndex
        {
            get { return _selectedPanel; }
        }

        /// <summary>
        /// Only the stamp details panel yields an ISign; for every other index this is null, and
        /// file or store data is read through FilePath, Password and Certificate instead.
        /// </summary>
        public ISign Sign
        {
            get 
            {
                ISign ss = null;
                switch(_selectedPanel)
                {
                    case 0:
                        ss = stampDetailsPanel.Sign;
                        break;
                    default:
                        ss = null;
                        break;
                }
                return ss;
            }
        }

        /// <summary>
        /// Empty unless the file panel is selected, so a path left in a hidden file panel is not
        /// returned.
        /// </summary>
        public String FilePath
        {
            get
            {
                return (_selectedPanel == 1 ? signFromFile.FilePath : String.Empty);
            }
        }
        /// <summary>
        /// Forwarded to the file panel whichever panel is selected, so it can be set before
        /// switching.
        /// </summary>
        public bool PasswordVisible
        {
            set
            {
                signFromFile.PasswordVisible = value;
            }
        }
        /// <summary>
        /// Same rule as FilePath: empty unless panel 1 is selected.
        /// </summary>
        public String Password
        {
            get
            {
                return (_selectedPanel == 1 ? signFromFile.Password : String.Empty);
            }
        }
        /// <summary>
        /// Empty for -1. Panel 0 reads through the Sign property, so the stamp details panel must
        /// already hold a sign when this is read.
        /// </summary>
        public String SignName
        {
            get
            {
                String result = String.Empty;
                switch (_selectedPanel)
                {
                    case 0:
                        result = this.Sign.Name; 
                        break;
                    case 1:
                        result = signFromFile.SignName;
                        break;
                    case 2:
                        result = signFromStore.SignName;
                        break;
                }
                return result;
            }
        }
        /// <summary>
        /// False for -1; panel 0 has the same precondition as SignName.
        /// </summary>
        public Boolean SignDefault
        {
            get
            {
                Boolean result = false;
                switch (_selectedPanel)
                {
                    case 0:
                        result = this.Sign.Default;
                        break;
                    case 1:
                        result = signFromFile.SignDefault;
                        break;
                    case 2:
                        result = signFromStore.SignDefault;
                        break;
                }
                return result;
            }
        }
        /// <summary>
        /// Only the store panel supplies a certificate; every other index gives null.
        /// </summary>
        public X509Certificate Certificate
        {
            get
            {
                X509Certificate cert = null;
                switch (_selectedPanel)
                {
                    case 2:
                        cert = signFromStore.Certificate;
                        break;
                    default:
                        cert = null;
                        break;
                }
                return cert;
            }
        }

        /// <summary>
        /// Passes straight through to the stamp details panel without checking the selected index.
        /// </summary>
        public String FirmEmail
        {
            get
            {
                return stampDetailsPanel.FirmEmail;
            }
            set
            {
                stampDetailsPanel.FirmEmail = value;
            }
        }

        /// <summary>
        /// Guid.Empty stands for no person selected.
        /// </summary>
        public Guid SelectedPersonGuid
        {
            get 
            {
                if (cb_Person.SelectedElement == null)
                    return Guid.Empty;
                else
                    return cb_Person.SelectedElement.Identifier;
            }
        }
    }
}
