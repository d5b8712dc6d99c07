/*
 * A wizard form on BaseSignFrom that collects the validity period and a company e-mail for a new
 * sign or stamp. The bool constructor picks the feminine or masculine label texts. It also
 * defaults the period to run from now to one year ahead, with no date before the current time.
 * ValidateControl adds an end-not-before-start check to the base checks. Sign builds a fresh CSign
 * from the entered values.
 */
using System;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Sign.UI.Controls;

namespace PrilaDex.Sign.UI.Controls
{
  public partial class WizStampDetails : PrilaDex.Sign.UI.Controls.BaseSignFrom
  {
    /// <summary>
    /// Labels keep their designer text and the dates keep their control defaults.
    /// </summary>
    public WizStampDetails()
    {
      InitializeComponent();
    }

    public WizStampDetails(bool stamp)
      : base(stamp)
    {
      InitializeComponent();

      if (stamp)
      {
        this.lblValidFrom.Text = TextResource.ValidFrom_f;
        this.lblValidTo.Text = TextResource.ValidTo_f;
      }
      else
      {
        this.lblValidFrom.Text = TextResource.ValidFrom_m;
        this.lblValidTo.Text = TextResource.ValidTo_m;
      }

      this.lblEmail.Text = TextResource.Email;

      // Example: opened at a given moment, From shows that moment and To shows the same date one
      // year later. Neither picker accepts an earlier date.
      dtPicValidTo.Value = SCTDateTime.Now.AddYears(1);
      dtPicValidFrom.MinDate = SCTDateTime.Now;
      dtPicValidTo.MinDate = SCTDateTime.Now;
    }

    /// <summary>
    /// Base validation runs first, and any failure there or in the date check makes the result
    /// false.
    /// </summary>
    public bool ValidateControl()
    {
      bool ctlOK = true;
      ctlOK = base.ValidateControl();
      if (dtPicValidTo.Value < dtPicValidFrom.Value)
      {
        errProvider.SetError(dtPicValidTo, "Data końcowa nie może być mniejsza od początkowej");
        ctlOK = false;
      }
      return ctlOK;
    }

    /// <summary>
    /// Each read creates a new object with an empty Guid. The name, dates and default flag come
    /// from the form, and the remaining arguments are fixed values.
    /// </summary>
    public ISign Sign
    {
      get
      {
        return new CSign(Guid.Empty, SignName, dtPicValidFrom.Value, dtPicValidTo.Value, true, SignDefault, false,
                Guid.Empty, string.Empty, string.Empty, true, true);
      }
    }

    public string FirmEmail
    {
      get { return tbEmail.Text; }
      set { tbEmail.Text = value; }
    }

  }
}
