/*
 * Shows the same per-file receive progress as FileProgresForm, but with an AdvanceProgresDetails
 * control, which can also show progress and text for the current item. The form is tied to a
 * PoohDocumentsImportWorker passed to the constructor. The worker is started from OnShown, so it
 * begins only once the window is shown. DownloadFinish hands a result back to the worker on the
 * form's UI thread. AddProgressItem records finished items, counting errors and per-document-type
 * successes exactly as in FileProgresForm.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.UI.Forms;

using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.UI;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;


namespace PrilaDex.DocumentsSystem.UI.Forms
{
  public class PoohFileProgresForm : FormWithHelpCtrl
  {
    private AdvanceProgresDetails ucProgresDetails;

    public PoohDocumentsImportWorker Worker
    {
      get
      {
        return worker;
      }
    }

    public void DownloadFinish(IResult res)
    {
      // Invoke runs the delegate on the thread that owns the form's handle and blocks the caller
      // until Worker.DownloadFinish returns, so it needs the handle to exist.
      this.Invoke((MethodInvoker)delegate () { Worker.DownloadFinish(res); });
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // Runs after base.OnShown, so Shown event handlers have finished before the worker starts
      // reporting progress.
      Worker.Start();
    }

    /// <summary>
    /// Maps each document type Guid to its number of successful items; errors are counted only in
    /// _errors.
    /// </summary>
    private Dictionary<Guid, int> _counter = new Dictionary<Guid, int>(); //ilo?ci transfer?w
    private int _errors = 0; //ilosc bl?d?w
    private FileProgressShowDetails _show_details = null;
    private PoohDocumentsImportWorker worker = null;
    private IContainer components = null;

    #region  konstruktor

    public PoohFileProgresForm( int itemsCount, PoohDocumentsImportWorker worker )
    {
      // Stored first, so the Worker property returns it as soon as the form exists.
      this.worker = worker;

      InitializeComponent();

      _show_details = new FileProgressShowDetails();

      ucProgresDetails.InitializeByDetails( _show_details );

      ucProgresDetails.SetItemsCount( itemsCount );
      ucProgresDetails.Title       = "";
      ucProgresDetails.MultiSelect = true; //aby zaznaczac bledy

      //tytul formatki  - "Odbierz pliki"
      Text = PrilaDex.DocumentsSystem.UI.Plugins.TextResources.lblReceiveDocuments;

      //pomoc
      // 150552 - okno stanu plików do odebrania
      HelpProvider.SetHelpKeyword(this, "150552");

      Icon = Messenger.OpeningWindowIcon; 

    }
    #endregion

    public void AddProgressItem( ProgressFile progres, IResult result, Guid docTypeGuid )
    {
      //ustalenie ikony
      if( result.Error )
      {
        // Icon index 0 marks a failed item and 1 a successful one.
        progres.IconIndex = 0; 
        _errors++;
      }
      else
      {
        //uzupelniamy o ilosc zaimportowanych dokumentow danego typu
        progres.IconIndex = 1; 
        // For example, successes of types A, B, A give {A: 2, B: 1}.
        if( !_counter.ContainsKey( docTypeGuid ) )
          _counter.Add( docTypeGuid, 1 );
        else
          _counter[ docTypeGuid ] ++;
      }

      //dodajemy komunikat
      if( result.UsersInfos.Length != 0 )
        progres.Info = result.UsersInfos[ result.UsersInfos.Length - 1 ];

      //dodajemy pozycje
      bool res = ucProgresDetails.AddItem( progres );

      // Sends the running totals after every item, so the summary always shows all items added so
      // far.
      _show_details.SetCountValues( _counter, _errors );
      Refresh();
    }

    public void SetItemProgres(int itemProgres)
    {
      // Forwards the current item's progress value unchanged to the control.
      ucProgresDetails.SetItemProgres(itemProgres);
    }

    public void SetItemProgresInfo(string info)
    {
      ucProgresDetails.SetItemProgresInfo(info);
    }

    #region IDisposable Members


    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion


    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PoohFileProgresForm));
      this.ucProgresDetails = new PrilaDex.DocumentsSystem.UI.Controls.AdvanceProgresDetails();
      this.SuspendLayout();
      // 
      // ucProgresDetails
      // 
      this.ucProgresDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ucProgresDetails.Location = new System.Drawing.Point(0, 0);
      this.ucProgresDetails.MultiSelect = false;
      this.ucProgresDetails.Name = "ucProgresDetails";
      this.ucProgresDetails.Padding = new System.Windows.Forms.Padding(3);
      this.ucProgresDetails.Size = new System.Drawing.Size(473, 355);
      this.ucProgresDetails.TabIndex = 0;
      // 
      // PoohFileProgresForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(473, 355);
      this.Controls.Add(this.ucProgresDetails);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "PoohFileProgresForm";
      this.Text = "FileProgresForm";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
