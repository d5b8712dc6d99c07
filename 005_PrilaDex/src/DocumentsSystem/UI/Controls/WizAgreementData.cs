/*
 * Collects the data for a new agreement on one wizard page and turns it into an agreement object.
 * The constructor prepares the contractor and stamp combo boxes, localized captions and stamp
 * availability. SetAgreementKind must run before the other calls: it fills the direction,
 * objection, source and external file fields and shows or hides inputs to match.
 * AfterWizardNextClicked then validates only the visible inputs, takes the contractor from the
 * combo box and checks for conflicting agreements. GeneratedAgreement reads the same fields and
 * controls to build the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem.Services;
using Container = System.ComponentModel.Container;
using Symfonia.Common.Defs;
using System.IO;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    public partial class WizAgreementData : UserControl
    {
        #region Members
        /// <summary>
        /// Holds the contractor from the constructor or the Contractor setter.
        /// AfterWizardNextClicked replaces it with the combo box selection when that selection has
        /// contractor data. When it is not null, it is used as the recipient and for the conflict
        /// check.
        /// </summary>
        private IRepositoryContractor _contractor = null;
        private Guid _directionGuid;
        private Guid _sourceGuid;
        private DateTime? _validToDate = null;
        /// <summary>
        /// Set by SetAgreementKind and read by GeneratedAgreement, which attaches the file only
        /// when the path is non-empty and the file exists.
        /// </summary>
        private string _outsideFileName;
        private bool _objection;
        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Only builds the controls: the combo boxes are not initialized and the captions keep
        /// their designer texts.
        /// </summary>
        public WizAgreementData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts every kind field at its empty value, so IsAgreementCreate stays false until
        /// SetAgreementKind is called.
        /// </summary>
        public WizAgreementData(IRepositoryContractor contractor)
        {
            InitializeComponent();
            _directionGuid = Guid.Empty;
            _sourceGuid = Guid.Empty;
            _outsideFileName = string.Empty;
            _objection = false;
            _contractor = contractor;
            // A contractor given up front hides the contractor picker, and AfterWizardNextClicked
            // then skips the "contractor empty" error because it tests the picker's visibility.
            if (_contractor != null)
                ContractorVisible = false;

            cbx_Contractor.InitializeByType(new ContractorElementType(false,true), true, false);
            cbx_Stamp.InitializeByType(new OwnStampElementType(), false, false);
            // Replaces the zero margins set by the designer.
            cbx_Stamp.Margin = new Padding(3, 3, 3, 3);
            cbx_Contractor.Margin = new Padding(3, 3, 3, 3);

            lblCity.Text = TextResources.lblCity;
            lblContractor.Text = TextResources.lblContractor;
            lblDocDate.Text = TextResources.lblDocDate;
            lblEmail.Text = TextResources.lblEmail;
            lblReceptionWay.Text = TextResources.lblReceptionWay;
            lblStamp.Text = TextResources.lblStamp;
            lblStartDate.Text = TextResources.lblStartDate;
            grpMain.Text = TextResources.grpAgreementData;
            lblNumber.Text = TextResources.lblNumber;

            bool useStamp = false;

            // If the parameter cannot be read, stamps are treated as disabled instead of using
            // whatever was written to useStamp.
            if (ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out useStamp).Error)
                useStamp = false;

            cbx_Stamp.Enabled = useStamp;

            CResult result = new CResult("WizAgreementData.WizAgreementData");
            PrilaDex.DocumentsSystem.Services.OwnStampElement ownStampElement;
            result.Check(FSigns.GetDefaultStampElement(out ownStampElement));
            // The default stamp is preselected only when one was found, stamps are enabled and the
            // lookup reported no error.
            if (ownStampElement != null && useStamp)
                if (!result.Error)
                    cbx_Stamp.SelectedElement = ownStampElement;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns false when any check fails. Each failed check marks its control in errProvider,
        /// so several errors can show at once. The conflict warnings are informational and do not
        /// change the result.
        /// </summary>
        public bool AfterWizardNextClicked()
        {
            bool result = true;

            // Removes marks left by an earlier attempt so only the current failures are shown.
            errProvider.Clear();

            if (cbx_Contractor.SelectedElement != null && cbx_Contractor.SelectedElement is ContractorElement)
            {
                ContractorElement item = cbx_Contractor.SelectedElement as ContractorElement;
                if (item.ContractorData != null)
                    _contractor = (item.ContractorData);
            }
            else if (cbx_Contractor.Visible)
            {
                // The error is raised only when nothing usable is selected and the picker is
                // visible; a hidden picker relies on the contractor passed in.
                errProvider.SetError(cbx_Contractor, TextResources.errContractorEmpty);
                result = false;
            }

            // Trimming first means whitespace-only input counts as empty. Fields hidden by
            // SetAgreementKind are never required.
            if (String.IsNullOrEmpty(tbNumber.Text.Trim()) && tbNumber.Visible)
            {
                errProvider.SetError(tbNumber, TextResources.errNumberEmpty);
                result = false;
            }

            if (string.IsNullOrWhiteSpace(tbCity.Text.Trim()) && tbCity.Visible)
            {
                errProvider.SetError(tbCity, "Miejscowość nie może być pusta");
                result = false;
            }

            if (string.IsNullOrWhiteSpace(tbEmail.Text.Trim()) && tbEmail.Visible)
            {
                errProvider.SetError(tbEmail, "Email nie może być pusty");
                result = false;
            }

            // The conflict check runs only when a contractor is known and the service does not
            // report the source as the one it tests for. The checked period runs from the chosen
            // start date to SCTDateTime.MaxValue.
            if (_contractor != null && !AgreementService.IsAgreementFromBiznesPortal(_sourceGuid))
            {
                CResult sctResult = CResult.New("Sprawdzenie istniejących aktywnych umów");
                // Any exception raised during the check is collected into sctResult and reported
                // below as an error that blocks the step.
                try
                {
                    List<IAgreementInfo> forCancell, forConfirm, forDelete, forComplete;
                    SCTUtility.Verify(AgreementService.CheckConflictedAgreements(new CIdentifier(_contractor.Identifier),
                        _directionGuid, AgreementStartDate, SCTDateTime.MaxValue, _objection,
                        null, out forCancell, out forConfirm, out forDelete, out forComplete));
                    // Only agreements that must be confirmed block creation; the three lists after
                    // it only produce warnings.
                    if (forConfirm != null && forConfirm.Count > 0)
                    {
                        Messenger.ShowError(UIAgreementManagementPlugin.PrepareMessageForConflictingAgreements(
                            "Nie można utworzyć", 
                            null,
                            "Zmień datę początku obowiązywania, usuń lub dezaktywuj inne umowy z danego okresu.", 
                            forConfirm, AgreementNumber, IsObjection, _directionGuid));
                        errProvider.SetError(dtStartDate, "Istnieje konflikt z istniejącą umową");
                        result = false;
                    }
                    if (forCancell != null && forCancell.Count > 0)
                    {
                        // The shown end date is the day before the new start date, formatted as
                        // dd-MM-yyyy.
                        Messenger.ShowWarning( UIAgreementManagementPlugin.PrepareMessageForConflictingAgreements(
                            "Utworzenie", 
                            string.Format(" spowoduje zakończenie istniejących umów z dniem {0}" ,
                                AgreementStartDate.AddDays(-1).ToString("dd-MM-yyyy")),
                            null, 
                            forCancell, AgreementNumber, IsObjection, _directionGuid));
                    }
                    if (forDelete != null && forDelete.Count > 0)
                    {
                        Messenger.ShowWarning(UIAgreementManagementPlugin.PrepareMessageForConflictingAgreements(
                            "Utworzenie", 
                            string.Format(" spowoduje usunięcie istniejących umów (data rozpoczęcia umowy będzie większa od daty zakończenia umowy) "), 
                            null, 
                            forDelete, AgreementNumber, IsObjection, _directionGuid));
                    }
                    if (forComplete != null && forComplete.Count > 0)
                    {
                        // Stays empty when the direction is neither My nor Theirs, and the message
                        // then names no kind.
                        string completeKind = "";
                        if (_directionGuid.Equals(AgreementDirection.Elements.My.Guid))
                        {
                            completeKind = "wysyłkę";
                        }
                        else if (_directionGuid.Equals(AgreementDirection.Elements.Theirs.Guid))
                        {
                            completeKind = "odbieranie";
                        }

                        Messenger.ShowWarning(UIAgreementManagementPlugin.PrepareMessageForConflictingAgreements(
                            "Utworzenie",
                            string.Format(" spowoduje zakończenie obustronnej umowy typu zgoda z dniem {0} \r\noraz utworzenie umowy rodzaju \'Zgoda na {1}\'",
                            AgreementStartDate.AddDays(-1).ToString("dd-MM-yyyy"), completeKind),
                            null, 
                            forComplete, AgreementNumber, IsObjection, _directionGuid));
                    }
                }
                catch (Exception ex)
                {
                    sctResult.Add(ex);
                }
                if (sctResult.Error)
                {
                    Messenger.ShowError(sctResult);
                    result = false;
                }
            }

            return result;
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Builds a new object on every read, marked active, unsigned, unsent and unconfirmed, from
        /// the current control values.
        /// </summary>
        public ISendingInvoicesAgreement GeneratedAgreement
        {
            get
            {
                SendingInvoicesAgreement result = new SendingInvoicesAgreement();

                result.Number = tbNumber.Text.Trim();
                result.ConcludePlace = tbCity.Text.Trim();
                result.ValidFromDate = dtStartDate.Value;
                if (_validToDate.HasValue)
                {
                    result.ValidToDate = _validToDate;
                }
                result.IsActive = true;
                result.IsSigned = false;
                result.IsSent = false;
                result.IsConfirmed = false;

                result.AgreementDirectionId = new CIdentifier(_directionGuid);
                result.AgreementSourceId = new CIdentifier(_sourceGuid);

                result.IsObjection = _objection;

                // An external file is attached only for agreements that are not created in the
                // program.
                if (!IsAgreementCreate && !string.IsNullOrEmpty(_outsideFileName) && File.Exists(_outsideFileName))
                {
                    result.SignablePdfContent = new AttachmentFile(new AttachmentContentType(new CIdentifier(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid)), _outsideFileName);
                }

                // SetAgreementKind clears a hidden email box, so a hidden email never reaches the
                // agreement.
                if (!String.IsNullOrEmpty(tbEmail.Text.Trim()))
                    result.RecipientEmail = tbEmail.Text.Trim();
                if (_contractor != null)
                {
                    result.Recipient = new DocumentSubjectContractor(new CIdentifier(_contractor.Identifier));
                }

                result.IssueDate = dtDocDate.Value;

                return result;
            }
        }
        /// <summary>
        /// Loads the kind settings from the kind page and adjusts which inputs are shown. Call it
        /// before AfterWizardNextClicked and GeneratedAgreement, which both rely on these fields.
        /// </summary>
        public void SetAgreementKind(WizAgreementKind ctrlAgreementKind)
        {
            ctrlAgreementKind.GetKindSettings(out _directionGuid, out _objection, out _sourceGuid, out _outsideFileName);

            // The email is hidden for the My direction and for objections. Its text is cleared so
            // GeneratedAgreement does not pick up an earlier value.
            if (_directionGuid.Equals(AgreementDirection.Elements.My.Guid) || _objection)
            {
                lblEmail.Visible = false;
                tbEmail.Visible = false;
                tbEmail.Text = String.Empty;
            }
            else
            {
                lblEmail.Visible = true;
                tbEmail.Visible = true;
            }

            if (IsAgreementCreate)
            {
                lblDocDate.Visible = true;
                dtDocDate.Visible = true;
                lblStamp.Visible = true;
                cbx_Stamp.Visible = true;
                lblCity.Visible = true;
                tbCity.Visible = true;
            }
            else
            {
                // For agreements not created here, city, document date and stamp are hidden and
                // reset, so validation skips them.
                lblCity.Visible = false;
                tbCity.Visible = false;
                tbCity.Text = string.Empty;
                lblDocDate.Visible = false;
                dtDocDate.Visible = false;
                lblStamp.Visible = false;
                cbx_Stamp.Visible = false;
                // Clearing the selection makes AgreementStampId return Guid.Empty.
                cbx_Stamp.SelectedElement = null;
            }
        }
        public string AgreementNumber { get { return tbNumber.Text.Trim(); } }
        public string AgreementCity { get { return tbCity.Text.Trim(); } }
        public string AgreementEmail { get { return tbEmail.Text.Trim(); } }
        public DateTime AgreementStartDate { get { return dtStartDate.Value; } }
        public DateTime AgreementDocDate { get { return dtDocDate.Value; } }
        public IRepositoryContractor AgreementContractor { get { return _contractor; } }
        /// <summary>
        /// Is false while _sourceGuid is still Guid.Empty, that is, before SetAgreementKind has
        /// run.
        /// </summary>
        public bool IsAgreementCreate { get { return _sourceGuid.Equals(AgreementSources.Elements.Created.Guid); } }
        /// <summary>
        /// Write-only; hides or shows the picker and its label together.
        /// </summary>
        public bool ContractorVisible { set { cbx_Contractor.Visible = value; lblContractor.Visible = value; } }
        public Guid AgreementStampId { get { return cbx_Stamp.SelectedElement != null ? cbx_Stamp.SelectedElement.Identifier : Guid.Empty; } }
        public bool IsObjection { get { return _objection; } }

        /// <summary>
        /// A value set here can be replaced by the combo box selection in AfterWizardNextClicked.
        /// </summary>
        public IRepositoryContractor Contractor
        {
            get { return _contractor; }
            set { _contractor = value; }
        }
        #endregion
    }
}
