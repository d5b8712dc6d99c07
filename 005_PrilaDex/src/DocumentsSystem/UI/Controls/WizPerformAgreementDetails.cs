/*
 * Wizard step panel for agreement generation. The host supplies three callbacks that the Preview,
 * Sign and Print buttons invoke. It sets IsAgreementCreated before calling ShowPerform, so the
 * buttons reflect whether an agreement exists. It then reports the outcome through ResError and
 * FinishPerform.
 */
using System;
using System.Windows.Forms;

using PrilaDex.UI;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
	public partial class WizPerformAgreementDetails : UserControl, IWizardDetails
	{
		/// <summary>
		/// Stays null until the host assigns ResError; FinishPerform treats null as success and
		/// shows the finished text.
		/// </summary>
		private global::Symfonia.Common.Defs.IResult _resError = null;

		private NotifyEventHandler _PreviewHandler;
		private NotifyEventHandler _SignHandler;
		private NotifyEventHandler _PrintHandler;

		private bool _isAgreementCreated;

		public WizPerformAgreementDetails(NotifyEventHandler PreviewHandler, NotifyEventHandler SignHandler, NotifyEventHandler PrintHandler)
		{
			InitializeComponent();

			_PreviewHandler = PreviewHandler;
			_SignHandler = SignHandler;
			_PrintHandler = PrintHandler;

			btnSign.Text = Plugins.TextResources.btnSign;
		    btnPrint.Text = Plugins.TextResources.btnPrint;
		    btnPreview.Text = Plugins.TextResources.btnPreview;
		}


		#region IWizardDetails Members

		public void ShowPerform()
		{
			lblInfo.Text = Plugins.TextResources.lblAgreementGen;
            btnPreview.Enabled = _isAgreementCreated;
            btnPrint.Enabled = _isAgreementCreated;
			btnSign.Enabled = IsSignButtonEnabled();
		}

		public void FinishPerform()
		{
			if (_resError != null)
			{
				if (_resError.Error)
				{
					lblInfo.Text = Plugins.TextResources.lblAgreementGen;
					btnPreview.Enabled = false;
                    btnPrint.Enabled = false;
					btnSign.Enabled = false;
				}
			}
			else
				lblInfo.Text = Plugins.TextResources.lblAgreementGenFinish;
		}

		public global::Symfonia.Common.Defs.IResult ResError
		{
			set
			{
				_resError = value;

				// Invoke runs SetTextError on the control's UI thread, so the setter may be called
				// from a worker thread. On error it shows the error text and disables all three
				// buttons.
				if (_resError.Error)
				{
					SetResourcesCallback d = new SetResourcesCallback(SetTextError);
					this.Invoke(d);
				}
			}
		}

		public UserControl Control
		{
			get
			{
				return this;
			}
		}

		#endregion

		public bool IsAgreementCreated
		{
			get
			{
				return _isAgreementCreated;
			}
			set
			{
				_isAgreementCreated = value;
			}
		}

		/// <summary>
		/// Sign is enabled only for a created agreement and a user holding the agreement-sign
		/// permission. A user with no person record can still sign when stamps are configured for
		/// signing; a failed parameter read counts as no stamps.
		/// </summary>
		private bool IsSignButtonEnabled()
		{
			if (!_isAgreementCreated)
				return false;
			else if (!PrilaDex.Tools.SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSign))
				return false;
			else if (PrilaDex.Tools.CommonDataService.CurrentPerson == null)
			{
				bool useStamp = false;

                if (PrilaDex.Tools.ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out useStamp).Error)
					useStamp = false;

				return useStamp;
			}
			else
				return true;
		}

		delegate void SetResourcesCallback();
		private void SetTextError()
		{
			lblInfo.Text = Plugins.TextResources.errGenAgreement;
			btnPreview.Enabled = false;
            btnPrint.Enabled = false;
			btnSign.Enabled = false;
		}

		/// <summary>
		/// Each button forwards to its callback only when one was supplied, so a null handler makes
		/// the button do nothing.
		/// </summary>
		private void btnPreview_Click(object sender, EventArgs e)
		{
			if (_PreviewHandler != null)
				_PreviewHandler();
		}

		private void btnSign_Click(object sender, EventArgs e)
		{
			if (_SignHandler != null)
				_SignHandler();
		}

        private void btnPrint_Click(object sender, EventArgs e)
        {
		    if (_PrintHandler != null)
		        _PrintHandler();
		}

		#region IWizardDetails Members


		public void ShowPerform(string title)
		{

		}

		public System.Windows.Forms.Control GetControl()
		{
			return this;
		}

		#endregion
	}
}
