namespace PrilaDex.DocumentsSystem.UI.Controls
{
	partial class DeclarationControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeclarationControl));
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.iDeclarationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pnlDefault = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.pageMain = new System.Windows.Forms.TabPage();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtEmpName = new System.Windows.Forms.TextBox();
            this.txtDecName = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lSentDate = new System.Windows.Forms.Label();
            this.lNrRef = new System.Windows.Forms.Label();
            this.txtSentDate = new System.Windows.Forms.TextBox();
            this.txtRefId = new System.Windows.Forms.TextBox();
            this.lblCutOffDate = new System.Windows.Forms.Label();
            this.txtCutOffDate = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lSubject = new System.Windows.Forms.Label();
            this.lIssuer = new System.Windows.Forms.Label();
            this.lValidFrom = new System.Windows.Forms.Label();
            this.lValidTo = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.txtIssuer = new System.Windows.Forms.TextBox();
            this.txtValidTo = new System.Windows.Forms.TextBox();
            this.txtNotBefore = new System.Windows.Forms.TextBox();
            this.btnShowCertificate = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.lCreatedTime = new System.Windows.Forms.Label();
            this.txtCreatedTime = new System.Windows.Forms.TextBox();
            this.lModule = new System.Windows.Forms.Label();
            this.txtModule = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblEmpName = new System.Windows.Forms.Label();
            this.checkSigned = new PrilaDex.Documents.UI.CheckBoxImage();
            this.checkSent = new PrilaDex.Documents.UI.CheckBoxImage();
            this.checkConfirmed = new PrilaDex.Documents.UI.CheckBoxImage();
            this.pageDetails = new System.Windows.Forms.TabPage();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.groupTaxRemitter = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.txtPurpose = new System.Windows.Forms.TextBox();
            this.lPurpose = new System.Windows.Forms.Label();
            this.txtForPeriod = new System.Windows.Forms.TextBox();
            this.lForPeriod = new System.Windows.Forms.Label();
            this.lType = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            this.groupTaxPayer = new System.Windows.Forms.GroupBox();
            this.pageAttachments = new System.Windows.Forms.TabPage();
            this.pageDeclarationXml = new System.Windows.Forms.TabPage();
            this.pnlDeclaration = new System.Windows.Forms.Panel();
            this.wbDeclaration = new System.Windows.Forms.WebBrowser();
            this.pageDeclaration = new System.Windows.Forms.TabPage();
            this.wbDeclarationXsl = new System.Windows.Forms.WebBrowser();
            this.pageUpoXml = new System.Windows.Forms.TabPage();
            this.wbUPO = new System.Windows.Forms.WebBrowser();
            this.pageUpo = new System.Windows.Forms.TabPage();
            this.wbUPO1 = new System.Windows.Forms.WebBrowser();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.iDeclarationBindingSource)).BeginInit();
            this.pnlDefault.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.pageMain.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.pageDetails.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.pageDeclarationXml.SuspendLayout();
            this.pnlDeclaration.SuspendLayout();
            this.pageDeclaration.SuspendLayout();
            this.pageUpoXml.SuspendLayout();
            this.pageUpo.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListStatus
            // 
            this.imageListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatus.ImageStream")));
            this.imageListStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStatus.Images.SetKeyName(0, "deklaracja_czysta.png");
            this.imageListStatus.Images.SetKeyName(1, "deklaracja_status_OK zielony.png");
            this.imageListStatus.Images.SetKeyName(2, "deklaracja_status4.png");
            this.imageListStatus.Images.SetKeyName(3, "podpisana_deklaracja.png");
            this.imageListStatus.Images.SetKeyName(4, "wyslana_deklaracja.png");
            this.imageListStatus.Images.SetKeyName(5, "deklaracja_status5.png");
            this.imageListStatus.Images.SetKeyName(6, "potwierdzenie_deklaracja.png");
            this.imageListStatus.Images.SetKeyName(7, "deklaracja_status6.png");
            this.imageListStatus.Images.SetKeyName(8, "Declaration32.png");
            this.imageListStatus.Images.SetKeyName(9, "Valid32.png");
            this.imageListStatus.Images.SetKeyName(10, "Invalid32.png");
            this.imageListStatus.Images.SetKeyName(11, "Signed32.png");
            this.imageListStatus.Images.SetKeyName(12, "Sent32.png");
            this.imageListStatus.Images.SetKeyName(13, "Rejected32.png");
            this.imageListStatus.Images.SetKeyName(14, "Confirmed32.png");
            this.imageListStatus.Images.SetKeyName(15, "NoDoc32.png");
            // 
            // iDeclarationBindingSource
            // 
            this.iDeclarationBindingSource.DataSource = typeof(PrilaDex.ElectronicTaxDeclarations.Documents.TaxDeclaration);
            // 
            // pnlDefault
            // 
            this.pnlDefault.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlDefault.Controls.Add(this.tabControl1);
            this.pnlDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDefault.Location = new System.Drawing.Point(0, 0);
            this.pnlDefault.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlDefault.Name = "pnlDefault";
            this.pnlDefault.Size = new System.Drawing.Size(620, 837);
            this.pnlDefault.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.pageMain);
            this.tabControl1.Controls.Add(this.pageDetails);
            this.tabControl1.Controls.Add(this.pageAttachments);
            this.tabControl1.Controls.Add(this.pageDeclarationXml);
            this.tabControl1.Controls.Add(this.pageDeclaration);
            this.tabControl1.Controls.Add(this.pageUpoXml);
            this.tabControl1.Controls.Add(this.pageUpo);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabControl1.MinimumSize = new System.Drawing.Size(615, 431);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(620, 837);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // pageMain
            // 
            this.pageMain.BackColor = System.Drawing.SystemColors.Window;
            this.pageMain.Controls.Add(this.pnlMain);
            this.pageMain.Location = new System.Drawing.Point(4, 29);
            this.pageMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageMain.Name = "pageMain";
            this.pageMain.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageMain.Size = new System.Drawing.Size(612, 804);
            this.pageMain.TabIndex = 0;
            this.pageMain.Text = "Ogólne";
            this.pageMain.UseVisualStyleBackColor = true;
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlMain.Controls.Add(this.tableLayoutPanel1);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(4, 5);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(604, 794);
            this.pnlMain.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 188F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.txtEmpName, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtDecName, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.txtStatus, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.lCreatedTime, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtCreatedTime, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lModule, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtModule, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblEmpName, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkSigned, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkSent, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.checkConfirmed, 0, 9);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 12;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(604, 778);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // txtEmpName
            // 
            this.txtEmpName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmpName.BackColor = System.Drawing.SystemColors.Window;
            this.txtEmpName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEmpName.Location = new System.Drawing.Point(192, 147);
            this.txtEmpName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtEmpName.Name = "txtEmpName";
            this.txtEmpName.ReadOnly = true;
            this.txtEmpName.Size = new System.Drawing.Size(408, 19);
            this.txtEmpName.TabIndex = 16;
            // 
            // txtDecName
            // 
            this.txtDecName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDecName.BackColor = System.Drawing.SystemColors.Window;
            this.txtDecName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDecName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iDeclarationBindingSource, "DocumentNameToModulesRecognition", true));
            this.txtDecName.Location = new System.Drawing.Point(192, 109);
            this.txtDecName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDecName.Name = "txtDecName";
            this.txtDecName.ReadOnly = true;
            this.txtDecName.Size = new System.Drawing.Size(408, 19);
            this.txtDecName.TabIndex = 15;
            // 
            // groupBox2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox2, 2);
            this.groupBox2.Controls.Add(this.tableLayoutPanel3);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(4, 490);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Size = new System.Drawing.Size(596, 143);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "UPO - Urzędowe Potwierdzenie Odbioru";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 172F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.lSentDate, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.lNrRef, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtSentDate, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtRefId, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.lblCutOffDate, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.txtCutOffDate, 1, 2);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(588, 114);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // lSentDate
            // 
            this.lSentDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lSentDate.AutoSize = true;
            this.lSentDate.Location = new System.Drawing.Point(4, 9);
            this.lSentDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lSentDate.Name = "lSentDate";
            this.lSentDate.Size = new System.Drawing.Size(112, 20);
            this.lSentDate.TabIndex = 0;
            this.lSentDate.Text = "Data wysłania:";
            // 
            // lNrRef
            // 
            this.lNrRef.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lNrRef.AutoSize = true;
            this.lNrRef.Location = new System.Drawing.Point(4, 47);
            this.lNrRef.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lNrRef.Name = "lNrRef";
            this.lNrRef.Size = new System.Drawing.Size(118, 20);
            this.lNrRef.TabIndex = 2;
            this.lNrRef.Text = "Nr referencyjny:";
            // 
            // txtSentDate
            // 
            this.txtSentDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSentDate.BackColor = System.Drawing.SystemColors.Window;
            this.txtSentDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSentDate.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iDeclarationBindingSource, "SentDate", true));
            this.txtSentDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSentDate.Location = new System.Drawing.Point(176, 9);
            this.txtSentDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSentDate.Name = "txtSentDate";
            this.txtSentDate.ReadOnly = true;
            this.txtSentDate.Size = new System.Drawing.Size(408, 19);
            this.txtSentDate.TabIndex = 1;
            // 
            // txtRefId
            // 
            this.txtRefId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRefId.BackColor = System.Drawing.SystemColors.Window;
            this.txtRefId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRefId.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iDeclarationBindingSource, "ReferenceNumber", true));
            this.txtRefId.Location = new System.Drawing.Point(176, 47);
            this.txtRefId.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtRefId.Name = "txtRefId";
            this.txtRefId.ReadOnly = true;
            this.txtRefId.Size = new System.Drawing.Size(408, 19);
            this.txtRefId.TabIndex = 3;
            // 
            // lblCutOffDate
            // 
            this.lblCutOffDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCutOffDate.AutoSize = true;
            this.lblCutOffDate.Location = new System.Drawing.Point(4, 85);
            this.lblCutOffDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCutOffDate.Name = "lblCutOffDate";
            this.lblCutOffDate.Size = new System.Drawing.Size(124, 20);
            this.lblCutOffDate.TabIndex = 4;
            this.lblCutOffDate.Text = "Data wpłynięcia:";
            // 
            // txtCutOffDate
            // 
            this.txtCutOffDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCutOffDate.BackColor = System.Drawing.SystemColors.Window;
            this.txtCutOffDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCutOffDate.Location = new System.Drawing.Point(176, 85);
            this.txtCutOffDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtCutOffDate.Name = "txtCutOffDate";
            this.txtCutOffDate.ReadOnly = true;
            this.txtCutOffDate.Size = new System.Drawing.Size(408, 19);
            this.txtCutOffDate.TabIndex = 5;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox1.Location = new System.Drawing.Point(70, 6);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 49);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // txtName
            // 
            this.txtName.AccessibleDescription = "";
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.BackColor = System.Drawing.SystemColors.Window;
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iDeclarationBindingSource, "Number", true));
            this.txtName.Location = new System.Drawing.Point(192, 21);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(408, 19);
            this.txtName.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox1, 2);
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(4, 257);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(596, 185);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Podpis elektroniczny użyty do podpisania deklaracji";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 171F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel2.Controls.Add(this.lSubject, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lIssuer, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lValidFrom, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lValidTo, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.txtSubject, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtIssuer, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtValidTo, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.txtNotBefore, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.btnShowCertificate, 2, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(588, 156);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // lSubject
            // 
            this.lSubject.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lSubject.AutoSize = true;
            this.lSubject.Location = new System.Drawing.Point(4, 9);
            this.lSubject.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lSubject.Name = "lSubject";
            this.lSubject.Size = new System.Drawing.Size(121, 20);
            this.lSubject.TabIndex = 0;
            this.lSubject.Text = "Wystawiony dla:";
            // 
            // lIssuer
            // 
            this.lIssuer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lIssuer.AutoSize = true;
            this.lIssuer.Location = new System.Drawing.Point(4, 47);
            this.lIssuer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lIssuer.Name = "lIssuer";
            this.lIssuer.Size = new System.Drawing.Size(139, 20);
            this.lIssuer.TabIndex = 2;
            this.lIssuer.Text = "Wystawiony przez:";
            // 
            // lValidFrom
            // 
            this.lValidFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lValidFrom.AutoSize = true;
            this.lValidFrom.Location = new System.Drawing.Point(4, 85);
            this.lValidFrom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lValidFrom.Name = "lValidFrom";
            this.lValidFrom.Size = new System.Drawing.Size(83, 20);
            this.lValidFrom.TabIndex = 4;
            this.lValidFrom.Text = "Ważny od:";
            // 
            // lValidTo
            // 
            this.lValidTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lValidTo.AutoSize = true;
            this.lValidTo.Location = new System.Drawing.Point(4, 125);
            this.lValidTo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lValidTo.Name = "lValidTo";
            this.lValidTo.Size = new System.Drawing.Size(83, 20);
            this.lValidTo.TabIndex = 6;
            this.lValidTo.Text = "Ważny do:";
            // 
            // txtSubject
            // 
            this.txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSubject.BackColor = System.Drawing.SystemColors.Window;
            this.txtSubject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel2.SetColumnSpan(this.txtSubject, 2);
            this.txtSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSubject.Location = new System.Drawing.Point(175, 9);
            this.txtSubject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.ReadOnly = true;
            this.txtSubject.Size = new System.Drawing.Size(409, 19);
            this.txtSubject.TabIndex = 1;
            // 
            // txtIssuer
            // 
            this.txtIssuer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIssuer.BackColor = System.Drawing.SystemColors.Window;
            this.txtIssuer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel2.SetColumnSpan(this.txtIssuer, 2);
            this.txtIssuer.Location = new System.Drawing.Point(175, 47);
            this.txtIssuer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtIssuer.Name = "txtIssuer";
            this.txtIssuer.ReadOnly = true;
            this.txtIssuer.Size = new System.Drawing.Size(409, 19);
            this.txtIssuer.TabIndex = 3;
            // 
            // txtValidTo
            // 
            this.txtValidTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValidTo.BackColor = System.Drawing.SystemColors.Window;
            this.txtValidTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtValidTo.Location = new System.Drawing.Point(175, 125);
            this.txtValidTo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtValidTo.Name = "txtValidTo";
            this.txtValidTo.ReadOnly = true;
            this.txtValidTo.Size = new System.Drawing.Size(259, 19);
            this.txtValidTo.TabIndex = 7;
            // 
            // txtNotBefore
            // 
            this.txtNotBefore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNotBefore.BackColor = System.Drawing.SystemColors.Window;
            this.txtNotBefore.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNotBefore.Location = new System.Drawing.Point(175, 85);
            this.txtNotBefore.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtNotBefore.Name = "txtNotBefore";
            this.txtNotBefore.ReadOnly = true;
            this.txtNotBefore.Size = new System.Drawing.Size(259, 19);
            this.txtNotBefore.TabIndex = 5;
            // 
            // btnShowCertificate
            // 
            this.btnShowCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowCertificate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnShowCertificate.Location = new System.Drawing.Point(442, 113);
            this.btnShowCertificate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnShowCertificate.Name = "btnShowCertificate";
            this.tableLayoutPanel2.SetRowSpan(this.btnShowCertificate, 2);
            this.btnShowCertificate.Size = new System.Drawing.Size(142, 38);
            this.btnShowCertificate.TabIndex = 8;
            this.btnShowCertificate.Text = "Pokaż &certyfikat";
            this.btnShowCertificate.UseVisualStyleBackColor = false;
            this.btnShowCertificate.Click += new System.EventHandler(this.btnShowCertificate_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 687);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.TabIndex = 11;
            this.label1.Text = "Status:";
            // 
            // txtStatus
            // 
            this.txtStatus.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.txtStatus, 2);
            this.txtStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtStatus.Location = new System.Drawing.Point(4, 712);
            this.txtStatus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtStatus.Multiline = true;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new System.Drawing.Size(596, 61);
            this.txtStatus.TabIndex = 12;
            // 
            // lCreatedTime
            // 
            this.lCreatedTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lCreatedTime.AutoSize = true;
            this.lCreatedTime.Location = new System.Drawing.Point(4, 185);
            this.lCreatedTime.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lCreatedTime.Name = "lCreatedTime";
            this.lCreatedTime.Size = new System.Drawing.Size(129, 20);
            this.lCreatedTime.TabIndex = 5;
            this.lCreatedTime.Text = "Data utworzenia:";
            // 
            // txtCreatedTime
            // 
            this.txtCreatedTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCreatedTime.BackColor = System.Drawing.SystemColors.Window;
            this.txtCreatedTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCreatedTime.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iDeclarationBindingSource, "CreatedDate", true));
            this.txtCreatedTime.Location = new System.Drawing.Point(192, 185);
            this.txtCreatedTime.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtCreatedTime.Name = "txtCreatedTime";
            this.txtCreatedTime.ReadOnly = true;
            this.txtCreatedTime.Size = new System.Drawing.Size(408, 19);
            this.txtCreatedTime.TabIndex = 6;
            // 
            // lModule
            // 
            this.lModule.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lModule.AutoSize = true;
            this.lModule.Location = new System.Drawing.Point(4, 71);
            this.lModule.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lModule.Name = "lModule";
            this.lModule.Size = new System.Drawing.Size(57, 20);
            this.lModule.TabIndex = 3;
            this.lModule.Text = "Moduł:";
            // 
            // txtModule
            // 
            this.txtModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModule.BackColor = System.Drawing.SystemColors.Window;
            this.txtModule.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtModule.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iDeclarationBindingSource, "Module", true));
            this.txtModule.Location = new System.Drawing.Point(192, 71);
            this.txtModule.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtModule.Name = "txtModule";
            this.txtModule.ReadOnly = true;
            this.txtModule.Size = new System.Drawing.Size(408, 19);
            this.txtModule.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 109);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(131, 20);
            this.label2.TabIndex = 13;
            this.label2.Text = "Nazwa deklaracji:";
            // 
            // lblEmpName
            // 
            this.lblEmpName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEmpName.AutoSize = true;
            this.lblEmpName.BackColor = System.Drawing.SystemColors.Window;
            this.lblEmpName.Location = new System.Drawing.Point(4, 147);
            this.lblEmpName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEmpName.Name = "lblEmpName";
            this.lblEmpName.Size = new System.Drawing.Size(164, 20);
            this.lblEmpName.TabIndex = 14;
            this.lblEmpName.Text = "Nazwisko pracownika:";
            // 
            // checkSigned
            // 
            this.checkSigned.AutoSize = true;
            this.checkSigned.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkSigned.Checked = false;
            this.tableLayoutPanel1.SetColumnSpan(this.checkSigned, 2);
            this.checkSigned.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iDeclarationBindingSource, "IsSigned", true));
            this.checkSigned.FlatAppearance.BorderSize = 0;
            this.checkSigned.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.checkSigned.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.checkSigned.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkSigned.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.checkSigned.ImageIndex = 0;
            this.checkSigned.Location = new System.Drawing.Point(4, 219);
            this.checkSigned.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkSigned.Name = "checkSigned";
            this.checkSigned.NoneUncheckedImage = true;
            this.checkSigned.ReadOnly = true;
            this.checkSigned.Size = new System.Drawing.Size(275, 28);
            this.checkSigned.TabIndex = 17;
            this.checkSigned.Text = "DEKLARACJA NIEPODPISANA";
            this.checkSigned.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkSigned.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkSigned.UseVisualStyleBackColor = true;
            // 
            // checkSent
            // 
            this.checkSent.AutoSize = true;
            this.checkSent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkSent.Checked = false;
            this.tableLayoutPanel1.SetColumnSpan(this.checkSent, 2);
            this.checkSent.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iDeclarationBindingSource, "IsSent", true));
            this.checkSent.FlatAppearance.BorderSize = 0;
            this.checkSent.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.checkSent.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.checkSent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkSent.ImageIndex = 0;
            this.checkSent.Location = new System.Drawing.Point(4, 452);
            this.checkSent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkSent.Name = "checkSent";
            this.checkSent.NoneUncheckedImage = true;
            this.checkSent.ReadOnly = true;
            this.checkSent.Size = new System.Drawing.Size(251, 28);
            this.checkSent.TabIndex = 18;
            this.checkSent.Text = "DEKLARACJA NIEWYSŁANA";
            this.checkSent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkSent.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkSent.UseVisualStyleBackColor = true;
            // 
            // checkConfirmed
            // 
            this.checkConfirmed.AutoSize = true;
            this.checkConfirmed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkConfirmed.Checked = false;
            this.tableLayoutPanel1.SetColumnSpan(this.checkConfirmed, 2);
            this.checkConfirmed.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iDeclarationBindingSource, "IsConfirmed", true));
            this.checkConfirmed.FlatAppearance.BorderSize = 0;
            this.checkConfirmed.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.checkConfirmed.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.checkConfirmed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkConfirmed.ImageIndex = 0;
            this.checkConfirmed.Location = new System.Drawing.Point(4, 643);
            this.checkConfirmed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkConfirmed.Name = "checkConfirmed";
            this.checkConfirmed.NoneUncheckedImage = true;
            this.checkConfirmed.ReadOnly = true;
            this.checkConfirmed.Size = new System.Drawing.Size(302, 28);
            this.checkConfirmed.TabIndex = 19;
            this.checkConfirmed.Text = "DEKLARACJA NIEPOTWIERDZONA";
            this.checkConfirmed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkConfirmed.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkConfirmed.UseVisualStyleBackColor = true;
            // 
            // pageDetails
            // 
            this.pageDetails.BackColor = System.Drawing.SystemColors.Window;
            this.pageDetails.Controls.Add(this.pnlDetails);
            this.pageDetails.Location = new System.Drawing.Point(4, 29);
            this.pageDetails.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageDetails.Name = "pageDetails";
            this.pageDetails.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageDetails.Size = new System.Drawing.Size(612, 804);
            this.pageDetails.TabIndex = 4;
            this.pageDetails.Text = "Szczegóły";
            this.pageDetails.UseVisualStyleBackColor = true;
            // 
            // pnlDetails
            // 
            this.pnlDetails.AutoScroll = true;
            this.pnlDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlDetails.Controls.Add(this.tableLayoutPanel4);
            this.pnlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetails.Location = new System.Drawing.Point(4, 5);
            this.pnlDetails.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Size = new System.Drawing.Size(604, 794);
            this.pnlDetails.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.groupTaxRemitter, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.groupBox3, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.groupTaxPayer, 0, 2);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 4;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(604, 631);
            this.tableLayoutPanel4.TabIndex = 1;
            // 
            // groupTaxRemitter
            // 
            this.groupTaxRemitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupTaxRemitter.Location = new System.Drawing.Point(4, 165);
            this.groupTaxRemitter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupTaxRemitter.Name = "groupTaxRemitter";
            this.groupTaxRemitter.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupTaxRemitter.Size = new System.Drawing.Size(596, 31);
            this.groupTaxRemitter.TabIndex = 4;
            this.groupTaxRemitter.TabStop = false;
            this.groupTaxRemitter.Text = "Płatnik";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tableLayoutPanel5);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(4, 5);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Size = new System.Drawing.Size(596, 150);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Nagłówek deklaracji";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.txtPurpose, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.lPurpose, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.txtForPeriod, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.lForPeriod, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.lType, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.txtType, 1, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(588, 121);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // txtPurpose
            // 
            this.txtPurpose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPurpose.BackColor = System.Drawing.SystemColors.Window;
            this.txtPurpose.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPurpose.Location = new System.Drawing.Point(120, 85);
            this.txtPurpose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtPurpose.Name = "txtPurpose";
            this.txtPurpose.ReadOnly = true;
            this.txtPurpose.Size = new System.Drawing.Size(464, 19);
            this.txtPurpose.TabIndex = 5;
            // 
            // lPurpose
            // 
            this.lPurpose.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lPurpose.AutoSize = true;
            this.lPurpose.Location = new System.Drawing.Point(4, 85);
            this.lPurpose.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lPurpose.Name = "lPurpose";
            this.lPurpose.Size = new System.Drawing.Size(99, 20);
            this.lPurpose.TabIndex = 4;
            this.lPurpose.Text = "Cel złożenia:";
            // 
            // txtForPeriod
            // 
            this.txtForPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtForPeriod.BackColor = System.Drawing.SystemColors.Window;
            this.txtForPeriod.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtForPeriod.Location = new System.Drawing.Point(120, 47);
            this.txtForPeriod.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtForPeriod.Name = "txtForPeriod";
            this.txtForPeriod.ReadOnly = true;
            this.txtForPeriod.Size = new System.Drawing.Size(464, 19);
            this.txtForPeriod.TabIndex = 3;
            // 
            // lForPeriod
            // 
            this.lForPeriod.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lForPeriod.AutoSize = true;
            this.lForPeriod.Location = new System.Drawing.Point(4, 47);
            this.lForPeriod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lForPeriod.Name = "lForPeriod";
            this.lForPeriod.Size = new System.Drawing.Size(75, 20);
            this.lForPeriod.TabIndex = 2;
            this.lForPeriod.Text = "Za okres:";
            // 
            // lType
            // 
            this.lType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lType.AutoSize = true;
            this.lType.Location = new System.Drawing.Point(4, 9);
            this.lType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lType.Name = "lType";
            this.lType.Size = new System.Drawing.Size(108, 20);
            this.lType.TabIndex = 0;
            this.lType.Text = "Typ deklaracji:";
            // 
            // txtType
            // 
            this.txtType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtType.BackColor = System.Drawing.SystemColors.Window;
            this.txtType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtType.Location = new System.Drawing.Point(120, 9);
            this.txtType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.Size = new System.Drawing.Size(464, 19);
            this.txtType.TabIndex = 1;
            // 
            // groupTaxPayer
            // 
            this.groupTaxPayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupTaxPayer.Location = new System.Drawing.Point(4, 206);
            this.groupTaxPayer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupTaxPayer.Name = "groupTaxPayer";
            this.groupTaxPayer.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupTaxPayer.Size = new System.Drawing.Size(596, 31);
            this.groupTaxPayer.TabIndex = 5;
            this.groupTaxPayer.TabStop = false;
            this.groupTaxPayer.Text = "Podatnik";
            // 
            // pageAttachments
            // 
            this.pageAttachments.Location = new System.Drawing.Point(4, 22);
            this.pageAttachments.Name = "pageAttachments";
            this.pageAttachments.Padding = new System.Windows.Forms.Padding(3);
            this.pageAttachments.Size = new System.Drawing.Size(405, 518);
            this.pageAttachments.TabIndex = 7;
            this.pageAttachments.Text = "Załączniki";
            this.pageAttachments.UseVisualStyleBackColor = true;
            // 
            // pageDeclarationXml
            // 
            this.pageDeclarationXml.Controls.Add(this.pnlDeclaration);
            this.pageDeclarationXml.Location = new System.Drawing.Point(4, 29);
            this.pageDeclarationXml.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageDeclarationXml.Name = "pageDeclarationXml";
            this.pageDeclarationXml.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageDeclarationXml.Size = new System.Drawing.Size(612, 804);
            this.pageDeclarationXml.TabIndex = 2;
            this.pageDeclarationXml.Text = "Deklaracja XML";
            this.pageDeclarationXml.UseVisualStyleBackColor = true;
            // 
            // pnlDeclaration
            // 
            this.pnlDeclaration.AutoScroll = true;
            this.pnlDeclaration.Controls.Add(this.wbDeclaration);
            this.pnlDeclaration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDeclaration.Location = new System.Drawing.Point(4, 5);
            this.pnlDeclaration.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlDeclaration.Name = "pnlDeclaration";
            this.pnlDeclaration.Size = new System.Drawing.Size(604, 794);
            this.pnlDeclaration.TabIndex = 0;
            // 
            // wbDeclaration
            // 
            this.wbDeclaration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbDeclaration.Location = new System.Drawing.Point(0, 0);
            this.wbDeclaration.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wbDeclaration.MinimumSize = new System.Drawing.Size(30, 31);
            this.wbDeclaration.Name = "wbDeclaration";
            this.wbDeclaration.Size = new System.Drawing.Size(604, 794);
            this.wbDeclaration.TabIndex = 0;
            // 
            // pageDeclaration
            // 
            this.pageDeclaration.Controls.Add(this.wbDeclarationXsl);
            this.pageDeclaration.Location = new System.Drawing.Point(4, 29);
            this.pageDeclaration.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageDeclaration.Name = "pageDeclaration";
            this.pageDeclaration.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageDeclaration.Size = new System.Drawing.Size(612, 804);
            this.pageDeclaration.TabIndex = 6;
            this.pageDeclaration.Text = "Deklaracja (podgląd)";
            this.pageDeclaration.UseVisualStyleBackColor = true;
            // 
            // wbDeclarationXsl
            // 
            this.wbDeclarationXsl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbDeclarationXsl.IsWebBrowserContextMenuEnabled = false;
            this.wbDeclarationXsl.Location = new System.Drawing.Point(4, 5);
            this.wbDeclarationXsl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wbDeclarationXsl.MinimumSize = new System.Drawing.Size(30, 31);
            this.wbDeclarationXsl.Name = "wbDeclarationXsl";
            this.wbDeclarationXsl.Size = new System.Drawing.Size(604, 794);
            this.wbDeclarationXsl.TabIndex = 0;
            this.wbDeclarationXsl.WebBrowserShortcutsEnabled = false;
            this.wbDeclarationXsl.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbDeclarationXsl_DocumentCompleted);
            this.wbDeclarationXsl.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.wbDeclarationXsl_PreviewKeyDown);
            // 
            // pageUpoXml
            // 
            this.pageUpoXml.Controls.Add(this.wbUPO);
            this.pageUpoXml.Location = new System.Drawing.Point(4, 29);
            this.pageUpoXml.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageUpoXml.Name = "pageUpoXml";
            this.pageUpoXml.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageUpoXml.Size = new System.Drawing.Size(612, 804);
            this.pageUpoXml.TabIndex = 3;
            this.pageUpoXml.Text = "UPO XML";
            this.pageUpoXml.UseVisualStyleBackColor = true;
            // 
            // wbUPO
            // 
            this.wbUPO.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbUPO.Location = new System.Drawing.Point(4, 5);
            this.wbUPO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wbUPO.MinimumSize = new System.Drawing.Size(30, 31);
            this.wbUPO.Name = "wbUPO";
            this.wbUPO.Size = new System.Drawing.Size(604, 794);
            this.wbUPO.TabIndex = 1;
            // 
            // pageUpo
            // 
            this.pageUpo.Controls.Add(this.wbUPO1);
            this.pageUpo.Location = new System.Drawing.Point(4, 29);
            this.pageUpo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageUpo.Name = "pageUpo";
            this.pageUpo.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pageUpo.Size = new System.Drawing.Size(612, 804);
            this.pageUpo.TabIndex = 5;
            this.pageUpo.Text = "UPO";
            this.pageUpo.UseVisualStyleBackColor = true;
            // 
            // wbUPO1
            // 
            this.wbUPO1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbUPO1.Location = new System.Drawing.Point(4, 5);
            this.wbUPO1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wbUPO1.MinimumSize = new System.Drawing.Size(30, 31);
            this.wbUPO1.Name = "wbUPO1";
            this.wbUPO1.Size = new System.Drawing.Size(604, 794);
            this.wbUPO1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(294, 34);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = global::PrilaDex.DocumentsSystem.UI.DisplayResource.print_16;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeyDisplayString = "Ctrl+P";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(293, 30);
            this.toolStripMenuItem1.Text = "Drukuj deklaracje";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // DeclarationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnlDefault);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(615, 431);
            this.Name = "DeclarationControl";
            this.Size = new System.Drawing.Size(620, 837);
            ((System.ComponentModel.ISupportInitialize)(this.iDeclarationBindingSource)).EndInit();
            this.pnlDefault.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.pageMain.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.pageDetails.ResumeLayout(false);
            this.pnlDetails.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.pageDeclarationXml.ResumeLayout(false);
            this.pnlDeclaration.ResumeLayout(false);
            this.pageDeclaration.ResumeLayout(false);
            this.pageUpoXml.ResumeLayout(false);
            this.pageUpo.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.pageDeclaration.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.BindingSource iDeclarationBindingSource;
		private System.Windows.Forms.ImageList imageListStatus;
		private System.Windows.Forms.Panel pnlDefault;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage pageMain;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TextBox txtEmpName;
		private System.Windows.Forms.TextBox txtDecName;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.Label lSentDate;
		private System.Windows.Forms.Label lNrRef;
		private System.Windows.Forms.TextBox txtSentDate;
		private System.Windows.Forms.TextBox txtRefId;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label lSubject;
		private System.Windows.Forms.Label lIssuer;
		private System.Windows.Forms.Label lValidFrom;
		private System.Windows.Forms.Label lValidTo;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.TextBox txtIssuer;
		private System.Windows.Forms.TextBox txtValidTo;
		private System.Windows.Forms.TextBox txtNotBefore;
		private System.Windows.Forms.Button btnShowCertificate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.Label lCreatedTime;
		private System.Windows.Forms.TextBox txtCreatedTime;
		private System.Windows.Forms.Label lModule;
		private System.Windows.Forms.TextBox txtModule;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblEmpName;
		private System.Windows.Forms.TabPage pageDetails;
		private System.Windows.Forms.Panel pnlDetails;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.GroupBox groupTaxRemitter;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
		private System.Windows.Forms.TextBox txtPurpose;
		private System.Windows.Forms.Label lPurpose;
		private System.Windows.Forms.TextBox txtForPeriod;
		private System.Windows.Forms.Label lForPeriod;
		private System.Windows.Forms.Label lType;
		private System.Windows.Forms.TextBox txtType;
		private System.Windows.Forms.GroupBox groupTaxPayer;
		private System.Windows.Forms.TabPage pageDeclarationXml;
		private System.Windows.Forms.Panel pnlDeclaration;
		private System.Windows.Forms.TabPage pageUpoXml;
		private System.Windows.Forms.WebBrowser wbUPO;
		private System.Windows.Forms.TabPage pageUpo;
		private System.Windows.Forms.WebBrowser wbUPO1;
        private PrilaDex.Documents.UI.CheckBoxImage checkSigned;
        private PrilaDex.Documents.UI.CheckBoxImage checkSent;
        private PrilaDex.Documents.UI.CheckBoxImage checkConfirmed;
        private System.Windows.Forms.WebBrowser wbDeclaration;
        private System.Windows.Forms.Label lblCutOffDate;
        private System.Windows.Forms.TextBox txtCutOffDate;
        private System.Windows.Forms.TabPage pageDeclaration;
        private System.Windows.Forms.WebBrowser wbDeclarationXsl;
        private System.Windows.Forms.TabPage pageAttachments;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
	}
}
