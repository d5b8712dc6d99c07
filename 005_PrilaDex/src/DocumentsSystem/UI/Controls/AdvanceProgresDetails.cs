/*
 * Shows the progress of a batch of items. Accepted items go into a list, while an overall bar and
 * an "X z Y" label track how many have arrived against the expected count. A second bar and label
 * show the current item's own progress. SetItemsCount should come before AddItem so that the bar's
 * Maximum matches the count shown. An optional details control shares the progress group box with
 * the progress panel, and the details button swaps which of the two is visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
  public partial class AdvanceProgresDetails : UserControl
  {
    private Control _ctrl_details = null;

    public AdvanceProgresDetails()
    {
      InitializeComponent();
      // Error is added first and Info second, so they sit at indexes 0 and 1 of the image list
      // handed to the items list on the next line.
      statusSmallIconList.Images.Add(PrilaDex.UI.Resources.CoreImageResource.Error_16);
      statusSmallIconList.Images.Add(PrilaDex.UI.Resources.CoreImageResource.Info_16);
      ucProgresItemsList.InitializeByImageList(statusSmallIconList);
    }

    public AdvanceProgresDetails(Control ctrlDetails) : this()
    {
      if (ctrlDetails != null)
      {
        _ctrl_details = ctrlDetails;
        // Starts hidden so the progress panel shows first; btnShowDetails_Click later swaps the
        // two.
        _ctrl_details.Visible = false;
        _ctrl_details.Dock = DockStyle.Fill;
        grbProgres.Controls.Add(_ctrl_details);
      }
    }

    public void InitializeByDetails(Control crtl)
    {
      if (_ctrl_details != null)
      {
        // The new control is added hidden, so the panel, the button text and the copy button are
        // first put back to the progress view to match it, then the old control is removed.
        tlpPerform.Visible = true;
        btnShowDetails.Text = "Pokaż podsumowanie";
        btnCopy2Clipboard.Visible = true;
        grbProgres.Controls.Remove(_ctrl_details);
      }
      _ctrl_details = crtl;
      _ctrl_details.Visible = false;
      _ctrl_details.Dock = DockStyle.Fill;
      grbProgres.Controls.Add(_ctrl_details);
    }

    public bool AddItem(IProgressItem item)
    {
      bool result = ucProgresItemsList.AddItem(item);
      if (result)
      {
        // Example: after SetItemsCount(10) and three accepted items, the bar is at 3 and the label
        // reads "3 z 10".
        progresBar.Value = ucProgresItemsList.Count;
        lblCounts.Text = string.Format("{0} z {1}", ucProgresItemsList.Count, progresBar.Maximum);
      }
      return result;
    }

    public void Clear()
    {
      ucProgresItemsList.Clear();
      // Maximum is reset to 100 before Value goes to 0. The counts label keeps its old text until
      // the next SetItemsCount or accepted item.
      progresBar.Maximum = 100;
      progresBar.Value = 0;
    }

    public void SetItemsCount(int count)
    {
      progresBar.Maximum = count;
      lblCounts.Text = string.Format("{0} z {1}", ucProgresItemsList.Count, count);
    }


    public string Title { set { grbProgres.Text = value; } }

    public bool MultiSelect
    {
      get { return ucProgresItemsList.MultiSelect; }
      set { ucProgresItemsList.MultiSelect = value; }
    }

    #region Control events
    private void btnShowDetails_Click(object sender, EventArgs e)
    {
      if (_ctrl_details != null)
      {
        if (_ctrl_details.Visible)
        {
          _ctrl_details.Visible = false;
          tlpPerform.Visible    = true;
          btnShowDetails.Text = "Pokaż podsumowanie";
          btnCopy2Clipboard.Visible = true;
        }
        else
        {
          _ctrl_details.Visible = true;
          _ctrl_details.Refresh();
          tlpPerform.Visible    = false;
          btnShowDetails.Text = "Ukryj podsumowanie";
          btnCopy2Clipboard.Visible = false;
        }
      }
    }

    private void btnCopy2Clipboard_Click(object sender, EventArgs e)
    {
      ucProgresItemsList.CopySelectedItems2Clipboard(false);
    }

    private void btClose_Click(object sender, EventArgs e)
    {
      this.ParentForm.Close();
    }

    #endregion

    #region Public methods (for use with event Progress)
    /// <summary>
    /// Metoda invoke informująca o postępie wykonywanego elementu
    /// </summary>
    public void SetItemProgres(int itemProgres)
    {
      // Invoke runs the update on the control's UI thread and blocks the caller until it finishes,
      // so progress events raised on a worker thread can call this directly.
      this.Invoke((MethodInvoker)(() =>
      {
        this.itemProgressBar.Value = itemProgres;
      }));
    }

    /// <summary>
    /// Metoda invoke przekazująca informację tekstową o postępie wykonywanego elementu
    /// </summary>
    public void SetItemProgresInfo(string info)
    {
      this.Invoke((MethodInvoker)(() =>
      {
        this.lbItemProgress.Text = info;
      }));
    }
    #endregion
  }
}
