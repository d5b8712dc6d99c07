/*
 * Lets an operator assign RFID card numbers to a selected set of production workers one at a time,
 * paging through them with previous and next buttons. Pending codes are kept per worker ID in a
 * dictionary, and the text box's change handler rewrites that dictionary on every edit, so paging
 * brings back each worker's pending value. The constructor reads the required card length and an
 * optional prefix from the production panel settings table. Input is checked for length, prefix
 * and duplicates as it arrives, and Save copies the valid codes onto the worker objects and lists
 * the rejected ones.
 */
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraPrinting;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.UIBase;

namespace PrilaDex.Manufacturing.UI.UI
{
    public class UIManageWorkerRfidForm : DevExpress.XtraEditors.XtraForm
    {
        private XPCollection<ProductionWorker> _selectedProductionWorkers;
        private XPCollection<ProductionWorker> _allProductionWorkers;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TextBox_CardNumber;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Label label_CountItems;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        /// <summary>
        /// Index into _selectedProductionWorkers of the worker being shown; Prev and Next wrap it
        /// around both ends.
        /// </summary>
        int _currentItem = 0;
        /// <summary>
        /// Both stay -1 when the length setting cannot be read or parsed; rfidTotalLength is the
        /// digit length plus the prefix length.
        /// </summary>
        int rfidLengthSetting = -1;
        int rfidTotalLength = -1;
        string rfidPrefixSetting = null;

        /// <summary>
        /// Pending card code per worker ID, seeded with each worker's stored CardNumber; Save reads
        /// from here, not from the text box.
        /// </summary>
        Dictionary<int, string> enteredRfidCodesForWorkers = new Dictionary<int, string>();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The collection must hold at least one worker, since First() throws on an empty sequence
        /// and its Session is used to load every worker.
        /// </summary>
        public UIManageWorkerRfidForm(XPCollection<ProductionWorker> productionWorkers)
        {
            InitializeComponent();
            _currentItem = 0;

            _selectedProductionWorkers = productionWorkers;
            // Loads every ProductionWorker in the same session so the duplicate check also sees
            // workers outside the selection.
            _allProductionWorkers = new XPCollection<ProductionWorker>(productionWorkers.First().Session);

            foreach(ProductionWorker worker in _selectedProductionWorkers)
            {
                enteredRfidCodesForWorkers.Add(worker.ID, worker.CardNumber);
            }

            // Runs before the TextChanged handler is attached, so filling the box here does not
            // trigger validation.
            ShowCurrentWorker();


            var RFIDLength = Globals.BISession.DBSystemSession.ExecuteScalar("SELECT TOP 1 [Value] FROM mf.ProductionPanelSettings where [Name] = @settingName", new[] { "settingName" }, new object[] { Module.Defs.RFID_Length });
            if (RFIDLength != null && int.TryParse(RFIDLength.ToString(), out int lengthTemp))
                rfidLengthSetting = lengthTemp;

            var RFIDPrefix = Globals.BISession.DBSystemSession.ExecuteScalar("SELECT TOP 1 [Value] FROM mf.ProductionPanelSettings where [Name] = @settingName", new[] { "settingName" }, new object[] { Module.Defs.RFID_Prefix });
            if (RFIDPrefix != null && !string.IsNullOrEmpty(RFIDPrefix.ToString()))
                rfidPrefixSetting = RFIDPrefix.ToString();

            if (rfidLengthSetting == -1)
            {
                XtraMessageBox.Show("Błąd wczytywania wartości ustawienia dot. długości poprawnego numeru kart RFID");
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            // Example: length setting 10 and prefix "AB" give 12; with no prefix the total equals
            // the length setting.
            rfidTotalLength = rfidLengthSetting + (string.IsNullOrEmpty(rfidPrefixSetting) ? 0 : rfidPrefixSetting.Count());

            TextBox_CardNumber.TextChanged += TextBox_CardNumber_TextChanged;
            TextBox_CardNumber.Focus();
        }

        private void TextBox_CardNumber_TextChanged(object sender, EventArgs e)
        {
            // Checks run only once the text reaches exactly the full length, so partial input
            // while a reader is still typing is allowed.
            if (TextBox_CardNumber.Text.Length == rfidTotalLength)
            {
                if (!string.IsNullOrEmpty(rfidPrefixSetting) && TextBox_CardNumber.Text.StartsWith(rfidPrefixSetting) == false)
                {
                    XtraMessageBox.Show("Błędny numer karty, ustalony prefiks nie jest zgodny, spróbuj jeszcze raz.");
                    TextBox_CardNumber.Text = string.Empty;
                }

                // A card already stored on any other worker in the session counts as taken; the
                // current worker's own stored card does not.
                bool existingWorkerWithCard = _allProductionWorkers.Where(x => x.CardNumber == TextBox_CardNumber.Text && x.ID != _selectedProductionWorkers[_currentItem].ID).Count() > 0;
                // Also rejects a code already entered but not yet saved for another selected
                // worker.
                bool existingWorkerWithCardInOtherChanged = enteredRfidCodesForWorkers.Where(x => x.Value == TextBox_CardNumber.Text && x.Key != _selectedProductionWorkers[_currentItem].ID).Count() > 0;

                if (existingWorkerWithCardInOtherChanged || existingWorkerWithCard)
                {
                    XtraMessageBox.Show("Inny pracownik już posiada przypisaną tą kartę.");
                    TextBox_CardNumber.Text = string.Empty;
                }
            }
            else if (TextBox_CardNumber.Text.Length > rfidTotalLength && rfidTotalLength != -1)
            {
                XtraMessageBox.Show("Błędny numer karty, wprowadzono zbyt długi ciąg znaków, spróbuj jeszcze raz.");
                TextBox_CardNumber.Text = string.Empty;
            }

            // Runs on every change, including the clears above and the text set by
            // ShowCurrentWorker, so the dictionary always mirrors the box for the current worker.
            enteredRfidCodesForWorkers[_selectedProductionWorkers[_currentItem].ID] = TextBox_CardNumber.Text;
        }

        private void ShowCurrentWorker()
        {
            labelUserName.Text = _selectedProductionWorkers[_currentItem].Name;
            label_CountItems.Text = string.Format("{0} z {1} zaznaczonych", _currentItem + 1, _selectedProductionWorkers.Count());
            // Setting Text raises TextChanged, which writes the same value back to the dictionary
            // for this worker.
            TextBox_CardNumber.Text = enteredRfidCodesForWorkers[_selectedProductionWorkers[_currentItem].ID];

            TextBox_CardNumber.Focus();
        }

        private void Prev_Click(object sender, EventArgs e)
        {
            // Example: with 3 workers, pressing back from index 0 goes to index 2.
            _currentItem--;
            if (_currentItem < 0)
                _currentItem = _selectedProductionWorkers.Count - 1;

            ShowCurrentWorker();
        }

        private void Next_Click(object sender, EventArgs e)
        {
            _currentItem++;
            if (_currentItem >= _selectedProductionWorkers.Count)
                _currentItem = 0;

            ShowCurrentWorker();
        }

        private void Clear_Click(object sender, EventArgs e)
        {
            TextBox_CardNumber.Text = string.Empty;
            TextBox_CardNumber.Focus();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            string falseResult = string.Empty;

            // Walks every selected worker, including ones never shown, since the dictionary was
            // seeded from all of them.
            foreach (var dictPair in enteredRfidCodesForWorkers)
            {
                var currentBulkChangeWorker = _selectedProductionWorkers.FirstOrDefault(x => x.ID == dictPair.Key);

                // An empty code clears the worker's card number, which is how the X button removes
                // a card.
                if (!string.IsNullOrEmpty(dictPair.Value))
                {
                    // A code is accepted only at the exact total length and, when a prefix is set,
                    // only if it starts with that prefix; otherwise the worker keeps its current
                    // card number.
                    if(dictPair.Value.Length != rfidTotalLength)
                        falseResult += string.Format("{0}: Podany numer karty nie jest poprawny, wymagana ilość znaków to {1} ({2} + {3} prefiks), przekazano {4}.\r\n", currentBulkChangeWorker.Name, rfidTotalLength, rfidLengthSetting, (string.IsNullOrEmpty(rfidPrefixSetting) ? 0 : rfidPrefixSetting.Count()) ,dictPair.Value.Length);
                    else if(!string.IsNullOrEmpty(rfidPrefixSetting) && dictPair.Value.StartsWith(rfidPrefixSetting) == false)
                        falseResult += currentBulkChangeWorker.Name + ": Podany numer karty nie jest poprawny, niezgodny prefix karty, spodziewano się '"+ rfidPrefixSetting + ".'\r\n";
                    else
                    {
                        currentBulkChangeWorker.CardNumber = dictPair.Value;
                    }
                }
                else
                    currentBulkChangeWorker.CardNumber = string.Empty;
            }

            // Rejected entries are collected into one message, one line per worker.
            if(!string.IsNullOrEmpty(falseResult))
                XtraMessageBox.Show(falseResult, "Wykryto niepoprawne wartości", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

            // The dialog returns OK even when some entries were rejected; the valid ones have
            // already been assigned.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and binds the buttons to Prev, Next, Clear, Save and Cancel. The card
        /// box caps input at 33 characters.
        /// </summary>
        private void InitializeComponent()
        {
            FormResourceManager resources = new FormResourceManager(typeof(UIManageWorkerRfidForm));
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.labelUserName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.TextBox_CardNumber = new System.Windows.Forms.TextBox();
            this.button5 = new System.Windows.Forms.Button();
            this.label_CountItems = new System.Windows.Forms.Label();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button3
            // 
            this.button3.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.button3.Location = new System.Drawing.Point(97, 68);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(88, 35);
            this.button3.TabIndex = 0;
            this.button3.Text = "<";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.Prev_Click);
            // 
            // button4
            // 
            this.button4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.button4.Location = new System.Drawing.Point(611, 68);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(88, 35);
            this.button4.TabIndex = 1;
            this.button4.Text = ">";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.Next_Click);
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Font = new System.Drawing.Font("Tahoma", 14F);
            this.labelUserName.Location = new System.Drawing.Point(335, 72);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(0, 23);
            this.labelUserName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 14F);
            this.label2.Location = new System.Drawing.Point(82, 200);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(121, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Numer karty:";
            // 
            // TextBox_CardNumber
            // 
            this.TextBox_CardNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.TextBox_CardNumber.Location = new System.Drawing.Point(233, 201);
            this.TextBox_CardNumber.MaxLength = 33;
            this.TextBox_CardNumber.Name = "TextBox_CardNumber";
            this.TextBox_CardNumber.Size = new System.Drawing.Size(412, 26);
            this.TextBox_CardNumber.TabIndex = 4;
            // 
            // button5
            // 
            this.button5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.button5.Location = new System.Drawing.Point(644, 200);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(45, 32);
            this.button5.TabIndex = 5;
            this.button5.Text = "X";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.Clear_Click);
            // 
            // label_CountItems
            // 
            this.label_CountItems.AutoSize = true;
            this.label_CountItems.Location = new System.Drawing.Point(105, 32);
            this.label_CountItems.Name = "label_CountItems";
            this.label_CountItems.Size = new System.Drawing.Size(29, 13);
            this.label_CountItems.TabIndex = 6;
            this.label_CountItems.Text = "Ilość";
            // 
            // button6
            // 
            this.button6.Font = new System.Drawing.Font("Tahoma", 9F);
            this.button6.Location = new System.Drawing.Point(278, 370);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(284, 34);
            this.button6.TabIndex = 7;
            this.button6.Text = "Zapisz wszystkie wprowadzone zmiany";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.Save_Click);
            // 
            // button7
            // 
            this.button7.Font = new System.Drawing.Font("Tahoma", 9F);
            this.button7.Location = new System.Drawing.Point(576, 370);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(123, 34);
            this.button7.TabIndex = 7;
            this.button7.Text = "Anuluj";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // UIManageWorkerRfidForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.label_CountItems);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.TextBox_CardNumber);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("UIManageWorkerRfidForm.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UIManageWorkerRfidForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Zarządzaj kartami";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
