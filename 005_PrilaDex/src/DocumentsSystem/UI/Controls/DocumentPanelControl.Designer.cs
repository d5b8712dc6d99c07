namespace PrilaDex.DocumentsSystem.UI.Controls
{
	partial class DocumentPanelControl
	{
		/// <summary>
		/// Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Zwalnia używane zasoby.
		/// </summary>
		/// <param name="disposing">true, jeśli zasoby zarządzane mają zostać zwolnione.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DocumentPanelControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.Name = "DocumentPanelControl";
			this.Size = new System.Drawing.Size( 331, 306 );
			this.Load += new System.EventHandler( this.DocumentPanelControl_Load );
			this.ResumeLayout( false );
		}

		#endregion
	}
}
