/*
 * A list-detail panel that wraps a StampDetails editor for own stamps. SetElement loads the
 * selected element's sign, or clears and hides the panel. Edits in the inner control reach the
 * panel through DataChanged. Saving goes through FSigns.SaveSign inside a TransScope. Rejecting
 * reloads the sign with FSigns.GetSign. Two flags are kept: the panel's _unsavedChanges and the
 * inner tcMain.UnsavedChanges. Save and reject clear both. Before closing or switching to another
 * sign, the user is asked Yes/No/Cancel about pending edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using PrilaDex.UI.Presentation;
using Symfonia.Common.Defs;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.UI;

namespace PrilaDex.Sign.UI.Controls
{
  public partial class StampDetailsPanel : UserControl, IHelpInfo, IListedDetailedControl, ISizeControlledElement, IAskBeforeClosing
  {
    /// <summary>
    /// Stored by SetElement and called with (RefreshMode.List, null) after a save, so the owning
    /// list can reload.
    /// </summary>
    private NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction;

    public StampDetailsPanel()
    {
      InitializeComponent();
      // Unlocks the name and flags up front. A later Sign assignment re-applies the permission
      // check.
      tcMain.EnableSomeFields();
    }

    #region IHelpInfo Members

    public Size MinimalRequiredSize
    {
      get { return Size.Empty; }
    }

    public string HelpKeyWord
    {
      get { return "150409"; }
    }

    #endregion

    #region IAskBeforeClosing Members

    /// <summary>
    /// Hands the caller a delegate. The prompt and save or reject happen only when the caller
    /// invokes it.
    /// </summary>
    public ReturnEventHandler<bool> CanClose
    {
      get { return _CanClose; }
    }

    #endregion

    #region IControlledWithUnsavedProperty Members

    public Control Control
    {
      get { return this; }
    }

    #endregion

    /// <summary>
    /// Always true at panel level. Per-field editing is limited inside the inner control.
    /// </summary>
    public bool CanEdit
    {
      get { return true; }
    }

    public bool HasUnsavedChanges
    {
      get { return _unsavedChanges; }
    }

    #region Events of Controlled

      public event NotifyEventHandler ElementChanged;

    public event NotifyEventHandler ChangesRejected;

    public event NotifyEventHandler<IListedDetailedElement> ElementSet;

    #endregion

    #region Helping Methods

    /// <summary>
    /// Returns true straight away when no sign is loaded or nothing changed. Yes saves and No
    /// rejects, and either one returns false if it fails, so the panel stays open. Cancel returns
    /// false. Any other answer falls through to true.
    /// </summary>
    private bool _CanClose()
    {
      if (tcMain.Sign != null && _unsavedChanges)
      {
        CResult res = new CResult("StampDetailsWithButtons._CanClose");
        MessengerResult msr = Messenger.AskYesNoCancel(TextResource.StampDataChanged);
        switch (msr)
        {
          case MessengerResult.Yes:
            res.Add(_SaveChanges());
            if (res.Error)
            {
              Messenger.ShowError(res);
              return false;
            }
            break;
          case MessengerResult.No:
            res.Add(_RejectChanges());
            if (res.Error)
            {
              Messenger.ShowError(res);
              return false;
            }
            break;
          case MessengerResult.Cancel:
            return false;
        }
        this.Focus();
      }

      return true;
    }

    /// <summary>
    /// Raises ElementChanged first, then marks the panel as having unsaved changes.
    /// </summary>
    void Ctrl_DataChanged(object sender, EventArgs e)
    {
      if (ElementChanged != null) ElementChanged();
      _unsavedChanges = true;
    }

    /// <summary>
    /// Presentation is applied separately to the panel and to the inner control.
    /// </summary>
    private void StampDetailsWithButtons_Load(object sender, EventArgs e)
    {
      ControlPresentationManager.PerformSimplePresentation(this, SpecificAppElementKind.Control);
      ControlPresentationManager.PerformSimplePresentation(tcMain, SpecificAppElementKind.Control);
    }

    /// <summary>
    /// The inner flag decides whether anything is written. The panel flag is cleared either way. If
    /// SaveSign fails, the method returns before scope.Complete(), and both flags stay set. The
    /// list refresh runs inside the scope, before Complete.
    /// </summary>
    private IResult _SaveChanges()
    {
      CResult res = new CResult("Sign.SaveChanges");

      using (TransScope scope = new TransScope())
      {
        if (tcMain.UnsavedChanges)
        {
          tcMain.FillSignFromControl();
          ISign sign = tcMain.Sign;

          if (res.Add(FSigns.SaveSign(sign, false)).Error)
            return res;

          tcMain.UnsavedChanges = false;
        }
        _unsavedChanges = false;

        if (refreshAction != null)
          refreshAction(RefreshMode.List, null);
        scope.Complete();
      }

      return res;
    }

    /// <summary>
    /// Reloads a fresh copy of the sign by its identifier and assigns it. The Sign setter refills
    /// the fields without raising DataChanged. Exceptions are added to the result instead of
    /// propagating.
    /// </summary>
    private IResult _RejectChanges()
    {
      CResult res = new CResult("Sign.RejectChanges");
      try
      {
        if (tcMain.UnsavedChanges)
        {
          ISign sign;
          if (res.Add(FSigns.GetSign(tcMain.Sign.Identifier, true, true, out sign)).Error)
            return res;
          tcMain.Sign = sign;
          tcMain.UnsavedChanges = false;
        }
        _unsavedChanges = false;
      }
      catch (Exception ex)
      {
        res.Add(ex);
      }
      return res;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The prompt here checks the inner flag, not _unsavedChanges. Yes saves first. No simply lets
    /// the new sign overwrite the edited fields. Cancel keeps the current sign and returns. With no
    /// pending edits, the control is cleared before the new sign is loaded.
    /// </summary>
    public void InitializeBySign(ISign sign)
    {
      if (tcMain.Sign != null && tcMain.UnsavedChanges)
      {
        switch (Messenger.AskYesNoCancel(TextResource.StampDataChanged))
        {
          case MessengerResult.Yes:
            CResult.Verify(_SaveChanges());
            break;

          case MessengerResult.Cancel:
            return;
        }
      }
      else
        tcMain.Sign = null;
      this.Focus();

      tcMain.Sign = sign;
      _unsavedChanges = false;
      // Subscribes the forwarding handler after the sign is loaded, so the load itself is never
      // reported as a change.
      tcMain.DataChanged += new EventHandler(Ctrl_DataChanged);
    }

    #region IListedDetailedControl Members

    private bool _unsavedChanges = false;

    /// <summary>
    /// refreshAction is stored even when loading fails. Only OwnStampElement is shown, and only
    /// after a lookup by Identifier confirms the stamp still exists. A missing stamp sets
    /// stampExists false and forceCancel true and leaves the panel as it was. The control gets the
    /// element's own Sign object, not the copy just fetched. A null element or any other type
    /// clears the panel.
    /// </summary>
    public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool stampExists)
    {
      stampExists = true;
      refreshAction = refreshHandler;

      if (elementToEdit != null && elementToEdit is OwnStampElement)
      {
        ISign signTemp;
        FSigns.GetSign(elementToEdit.Identifier, true, true, out signTemp);
        if (signTemp == null)
        {
          stampExists = false;
          forceCancel = true;
        }
        else
        {
      InitializeBySign((elementToEdit as OwnStampElement).Sign);
      this.Visible = true;
          if (ElementSet != null) ElementSet(elementToEdit);
          forceCancel = false;
        }
      }
      else
        ClearElement(out forceCancel);
    }

    /// <summary>
    /// forceCancel is always false here.
    /// </summary>
    public void ClearElement(out bool forceCancel)   //In the moment does not use "force cancel"
    {
      InitializeBySign(null);
      this.Visible = false;
      if (ElementSet != null) ElementSet(null);
      forceCancel = false;
    }

    /// <summary>
    /// Discards pending edits without asking, shows the result, and reports whether it succeeded.
    /// </summary>
    public bool SetElementUnchanged()
    {
      return Messenger.ShowResult(_RejectChanges()).Success;
    }

    /// <summary>
    /// Saves without any prompt.
    /// </summary>
    public IResult PerformSave()
    {
      return _SaveChanges();
    }

    #endregion

    #endregion
  }
}
