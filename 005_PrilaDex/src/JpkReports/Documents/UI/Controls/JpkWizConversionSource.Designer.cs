using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    partial class JpkWizConversionSource
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelZrodloJpk;
        private System.Windows.Forms.GroupBox grpZrodloJpk;
        private System.Windows.Forms.GroupBox grpOpis;
        private System.Windows.Forms.FolderBrowserDialog openFolder;
        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox textBoxZrodloJpk;
        private System.Windows.Forms.Button buttonZrodloJpk;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta składników

        /// <summary> 
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować 
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanelZrodloJpk = new System.Windows.Forms.TableLayoutPanel();
            this.grpZrodloJpk = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxZrodloJpk = new System.Windows.Forms.TextBox();
            this.buttonZrodloJpk = new System.Windows.Forms.Button();
            this.grpOpis = new System.Windows.Forms.GroupBox();
            this.openFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanelZrodloJpk.SuspendLayout();
            this.grpZrodloJpk.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelZrodloJpk
            // 
            this.tableLayoutPanelZrodloJpk.ColumnCount = 1;
            this.tableLayoutPanelZrodloJpk.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelZrodloJpk.Controls.Add(this.grpZrodloJpk, 0, 1);
            this.tableLayoutPanelZrodloJpk.Controls.Add(this.grpOpis, 0, 0);
            this.tableLayoutPanelZrodloJpk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelZrodloJpk.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelZrodloJpk.Name = "tableLayoutPanelZrodloJpk";
            this.tableLayoutPanelZrodloJpk.RowCount = 2;
            this.tableLayoutPanelZrodloJpk.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 75.93361F));
            this.tableLayoutPanelZrodloJpk.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24.06639F));
            this.tableLayoutPanelZrodloJpk.Size = new System.Drawing.Size(600, 241);
            this.tableLayoutPanelZrodloJpk.TabIndex = 3;
            // 
            // grpZrodloJpk
            // 
            this.grpZrodloJpk.Controls.Add(this.tableLayoutPanel1);
            this.grpZrodloJpk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpZrodloJpk.Location = new System.Drawing.Point(3, 185);
            this.grpZrodloJpk.Name = "grpZrodloJpk";
            this.grpZrodloJpk.Size = new System.Drawing.Size(594, 53);
            this.grpZrodloJpk.TabIndex = 2;
            this.grpZrodloJpk.TabStop = false;
            this.grpZrodloJpk.Text = "Lokalizacja raportów JPK";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 1.789709F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 98.21029F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 81F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.tableLayoutPanel1.Controls.Add(this.textBoxZrodloJpk, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonZrodloJpk, 3, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(588, 34);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // textBoxZrodloJpk
            // 
            this.textBoxZrodloJpk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxZrodloJpk.Location = new System.Drawing.Point(11, 3);
            this.textBoxZrodloJpk.Name = "textBoxZrodloJpk";
            this.textBoxZrodloJpk.Size = new System.Drawing.Size(464, 20);
            this.textBoxZrodloJpk.TabIndex = 0;
            // 
            // buttonZrodloJpk
            // 
            this.buttonZrodloJpk.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonZrodloJpk.Location = new System.Drawing.Point(495, 3);
            this.buttonZrodloJpk.Name = "buttonZrodloJpk";
            this.buttonZrodloJpk.Size = new System.Drawing.Size(75, 23);
            this.buttonZrodloJpk.TabIndex = 2;
            this.buttonZrodloJpk.Text = "Przeglądaj...";
            this.buttonZrodloJpk.UseVisualStyleBackColor = true;
            this.buttonZrodloJpk.Click += new System.EventHandler(this.buttonZrodloJpk_Click);
            // 
            // grpOpis
            // 
            this.grpOpis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpOpis.Location = new System.Drawing.Point(3, 3);
            this.grpOpis.Name = "grpOpis";
            this.grpOpis.Size = new System.Drawing.Size(594, 176);
            this.grpOpis.TabIndex = 3;
            this.grpOpis.TabStop = false;
            this.grpOpis.Text = "Opis czynności";
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // JpkWizConversionSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelZrodloJpk);
            this.Name = "JpkWizConversionSource";
            this.Size = new System.Drawing.Size(600, 241);
            this.tableLayoutPanelZrodloJpk.ResumeLayout(false);
            this.grpZrodloJpk.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
