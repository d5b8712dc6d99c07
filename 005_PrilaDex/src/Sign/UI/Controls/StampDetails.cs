/*
 * A user control that shows one sign's data and writes the editable part back into it. Assigning
 * Sign fills every field while _initialize is set, so those programmatic changes do not count as
 * edits. Later changes to the name or either checkbox raise DataChanged and mark UnsavedChanges.
 * FillSignFromControl copies only the name and the Active and Default flags back into the same
 * ISign. The e-mail, fingerprint and dates are display only.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.Sign.UI.Controls
{
  public partial class StampDetails : UserControl
  {
    public StampDetails()
    {
      InitializeComponent();

      this.lblActive.Text = TextResource.Active_f;
      this.lblDefault.Text = TextResource.Default_f;
      this.lblEmail.Text = TextResource.Email;
      this.lblFingerPrint.Text = TextResource.FingerPrint;
      this.lblName.Text = TextResource.Name;
      this.lblValidFrom.Text = TextResource.ValidFrom_f;
      this.lblValidTo.Text = TextResource.ValidTo_f;
            
      // Start with every field locked. The name box and the two checkboxes are unlocked later
      // through CanEdit or EnableSomeFields. The fingerprint box is read-only rather than
      // disabled.
      this.tbEmail.Enabled = false;
      this.tbFingerPrint.ReadOnly = true;
      this.tbName.Enabled = false;

      this.chkActive.Enabled = false;
      this.chkDefault.Enabled = false;

      this.dtPicValidFrom.Enabled = false;
      this.dtPicValidTo.Enabled = false;

      // Only these three controls can produce edits that FillSignFromControl copies back, so only
      // they are wired to the change handler.
      this.tbName.TextChanged += new System.EventHandler(tb_TextChanged);
      this.chkActive.CheckedChanged += new System.EventHandler(tb_TextChanged);
      this.chkDefault.CheckedChanged += new System.EventHandler(tb_TextChanged);
    }

    #region "CanEdit"

    /// <summary>
    /// The getter reads only tbName.Enabled. The setter switches the name box and both checkboxes
    /// together, so the three stay in step.
    /// </summary>
    private bool CanEdit
    {
      get { return tbName.Enabled; }
      set { tbName.Enabled = chkActive.Enabled = chkDefault.Enabled = value; }
    }

#endregion

  private ISign _sign = null;
    
    public event EventHandler DataChanged;
    bool unsavedChanges = false;

    /// <summary>
    /// Changes made while the Sign setter is running are ignored. If nothing is subscribed to
    /// DataChanged, an edit does not set unsavedChanges either.
    /// </summary>
    private void tb_TextChanged(object sender, EventArgs e)
    {
      if (DataChanged != null && !_initialize)
      {
        DataChanged(this, new EventArgs());
        unsavedChanges = true;
      }
    }

    public bool UnsavedChanges
    {
      get { return unsavedChanges; }
      set { unsavedChanges = value; }
    }

    #region oth fields

    bool _initialize = false;

    /// <summary>
    /// Same effect as setting CanEdit to true. The next Sign assignment overwrites it with the
    /// permission check.
    /// </summary>
    internal void EnableSomeFields()
    {
      tbName.Enabled = chkActive.Enabled = chkDefault.Enabled = true;
    }

    #endregion

    public ISign Sign
    {
      get { return _sign; }
      set
      {
        _initialize = true;

        _sign = value;

        // Edit rights are re-read from the current user's stamps-management permission on every
        // assignment, including a null one.
        CanEdit = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement);

        if (_sign != null)
        {
          // Captures the run of non-space characters after "E=" that is followed by whitespace. If
          // there is no match, for example when E= ends the subject with nothing after it, the
          // e-mail box is cleared.
          Regex emailRegex = new Regex(@"E=(?<email>\S+)\s", RegexOptions.Compiled);
          Match m = emailRegex.Match(_sign.Certificate.Subject);
          if (m.Length > 0)
            tbEmail.Text = m.Result("${email}");
          else
            tbEmail.Text = "";
          tbName.Text = _sign.Name;
          tbFingerPrint.Text = _sign.Certificate.GetCertHashString();

          chkActive.Checked = _sign.Active;
          chkDefault.Checked = _sign.Default;
          dtPicValidFrom.Value = _sign.Validfrom;
          dtPicValidTo.Value = _sign.Validto;
        }
        else
        {
          // With no sign, all texts are emptied, both flags are cleared and both dates show the
          // current time.
          tbEmail.Text = tbName.Text = tbFingerPrint.Text = "";
          chkActive.Checked = chkDefault.Checked = false;
          dtPicValidFrom.Value = SCTDateTime.Now;
          dtPicValidTo.Value = SCTDateTime.Now;
        }

        _initialize = false;
      }
    }

    /// <summary>
    /// Does nothing when no sign is loaded.
    /// </summary>
    internal void FillSignFromControl()
    {
      if (_sign != null)
      {
        _sign.Name = tbName.Text;
        _sign.Active = chkActive.Checked;
        _sign.Default = chkDefault.Checked;
      }
    }
  }
}
