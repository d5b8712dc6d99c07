/*
 * A wizard step that reports the generation of a sign or a stamp under the name given through
 * SignName. ShowPerform shows the in-progress text and disables the button. FinishPerform enables
 * the button and shows either a finished text or an error text. The button either shows the stored
 * error or calls the details handler. Whether "stamp" or "sign" wording is used comes from the
 * askForStampUsed callback when one was passed, otherwise from the stamp flag.
 */
using System;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using PrilaDex.UI;
using Symfonia.Common.Defs;

namespace PrilaDex.Sign.UI.Controls
{
  public partial class WizPerformSignDetails : UserControl, IWizardDetails
  {
    private delegate void SetResourcesCallback();
    private NotifyEventHandler _DetailsHandler;
    private ReturnEventHandler<bool> _askForStampUsed;
    private string _signName = string.Empty;
    private bool _stamp = false;
    private IResult _resError = null;


    public WizPerformSignDetails()
    {
      InitializeComponent();
    }

    /// <summary>
    /// This overload fixes the stamp/sign choice. The next one decides it on each read through a
    /// callback.
    /// </summary>
    public WizPerformSignDetails(NotifyEventHandler detailsHandler, bool stamp)
      : this()
    {
      _DetailsHandler = detailsHandler;
      _stamp = stamp;
    }
    public WizPerformSignDetails(NotifyEventHandler detailsHandler, ReturnEventHandler<bool> askForStampUsed)
      : this()
    {
      _DetailsHandler = detailsHandler;
      _askForStampUsed = askForStampUsed;
    }

    #region IWizardDetails Members

    public void ShowPerform()
    {
      btnDetails.Enabled = false;
      btnDetails.Text = TextResource.ShowDetails;
      if (isStampUsed)
        lblInfo.Text = string.Format(TextResource.StampGen, _signName);
      else
        lblInfo.Text = string.Format(TextResource.SignGen, _signName);
    }

    /// <summary>
    /// A null _resError counts as success. A stored result without an error changes neither the
    /// label nor the button text, and clicking the button then does nothing.
    /// </summary>
    public void FinishPerform()
    {
      btnDetails.Enabled = true;

      if (_resError != null)
      {
        if (_resError.Error)
        {
          if (isStampUsed)
            lblInfo.Text = TextResource.errAddStamp;
          else
            lblInfo.Text = TextResource.errAddSign;
          btnDetails.Text = TextResource.ShowError;
        }
      }
      else
      {
      if (isStampUsed)
        lblInfo.Text = string.Format(TextResource.StampGenFinish, _signName);
      else
        lblInfo.Text = string.Format(TextResource.SignGenFinish, _signName);
      btnDetails.Text = TextResource.ShowDetails;
    }
    }

    public UserControl Control
    {
      get { return this; }
    }

    #endregion

    /// <summary>
    /// Only stores the result unless it is an error. The error text is applied through Invoke, so
    /// the label update runs on the thread that owns the control's handle.
    /// </summary>
    public IResult ResError
    {
      set
      {
        _resError = value;

        if (_resError.Error)
        {
          SetResourcesCallback d = new SetResourcesCallback(SetTextError);       
          this.Invoke(d);
        }
      }
    }

    private void SetTextError()
    {
      if (isStampUsed)
        lblInfo.Text = TextResource.errAddStamp;
      else
        lblInfo.Text = TextResource.errAddSign;
      btnDetails.Text = TextResource.ShowError;
    }

    /// <summary>
    /// A stored result takes priority. The details handler runs only when no result was stored.
    /// </summary>
    private void btnDetails_Click(object sender, EventArgs e)
    {
      if (_resError != null)
      {
        if (_resError.Error)
          Messenger.ShowError(_resError);
      }
      else if (_DetailsHandler != null)
        _DetailsHandler();
    }

    private bool isStampUsed
    {
      get
      {
        if (_askForStampUsed != null)
          return _askForStampUsed();
        return _stamp;
      }
    }

    /// <summary>
    /// Read by ShowPerform and FinishPerform, so it has to be set before they run.
    /// </summary>
    public string SignName
    {
      set { _signName = value; }
    }

    #region IWizardDetails Members

    public Control GetControl()
    {
      return this;
    }

    #endregion
  }
}
