/*
 * Shows a window that tracks the receiving of files through a ProgresDetails control. The caller
 * builds it with the expected item count, then calls AddProgressItem once per finished file. Each
 * call sets the row icon and updates the error count and the per-document-type success counts. It
 * then adds the row and pushes the running totals into the FileProgressShowDetails object that the
 * control was initialized with.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.UI.Forms;

using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.UI;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;


namespace PrilaDex.DocumentsSystem.UI.Forms
{
  public class FileProgresForm : FormWithHelpCtrl
  {
    private ProgresDetails ucProgresDetails;
    /// <summary>
    /// Key is the document type Guid and the value is how many items of that type succeeded; failed
    /// items never enter this map.
    /// </summary>
    private Dictionary<Guid, int> _counter = new Dictionary<Guid, int>(); //ilo?ci transfer?w
    private int _errors = 0; //ilosc bl?d?w
    private FileProgressShowDetails _show_details = null;
    private System.ComponentModel.IContainer components = null;

    #region  konstruktor

    public FileProgresForm( int itemsCount )
    {
      InitializeComponent();

      // Must exist before InitializeByDetails, because AddProgressItem later updates this same
      // instance with SetCountValues.
      _show_details = new FileProgressShowDetails();

      ucProgresDetails.InitializeByDetails( _show_details );

      ucProgresDetails.SetItemsCount( itemsCount );
      ucProgresDetails.Title       = "";
      // Replaces the designer's MultiSelect = false set in InitializeComponent, which runs
      // earlier.
      ucProgresDetails.MultiSelect = true; //aby zaznaczac bledy

      //tytul formatki  - "Odbierz pliki"
      Text = PrilaDex.DocumentsSystem.UI.Plugins.TextResources.lblReceiveDocuments;

      //pomoc
      // 150552 - okno stanu plików do odebrania
      HelpProvider.SetHelpKeyword(this, "150552");

      // Replaces the resource icon loaded in InitializeComponent, since the constructor body runs
      // after it.
      Icon = Messenger.OpeningWindowIcon; 

    }
    #endregion

    public void AddProgressItem( ProgressFile progres, IResult result, Guid docTypeGuid )
    {
      //ustalenie ikony
      if( result.Error )
      {
        progres.IconIndex = 0; 
        _errors++;
      }
      else
      {
        //uzupelniamy o ilosc zaimportowanych dokumentow danego typu
        progres.IconIndex = 1; 
        // For example, successes of types A, A, B leave the map as {A: 2, B: 1}.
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

      // Passes the cumulative totals on every call, not just the change from this item.
      _show_details.SetCountValues( _counter, _errors );
      Refresh();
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileProgresForm));
      this.ucProgresDetails = new PrilaDex.DocumentsSystem.UI.Controls.ProgresDetails();
      this.SuspendLayout();
      // 
      // ucProgresDetails
      // 
      this.ucProgresDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ucProgresDetails.Location = new System.Drawing.Point(0, 0);
      this.ucProgresDetails.MultiSelect = false;
      this.ucProgresDetails.Name = "ucProgresDetails";
      this.ucProgresDetails.Padding = new System.Windows.Forms.Padding(3);
      this.ucProgresDetails.Size = new System.Drawing.Size(464, 287);
      this.ucProgresDetails.TabIndex = 0;
      // 
      // FileProgresForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(464, 287);
      this.Controls.Add(this.ucProgresDetails);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FileProgresForm";
      this.Text = "FileProgresForm";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
