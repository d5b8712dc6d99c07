/*
 * Provides a control that edits a tax declaration inside the document UI, by exposing it through
 * IDocumentControl. Documents assigned through Document are cast to ITaxDeclaration2 and handed to
 * the base Declaration property. SetDocument wraps a plain IDocument in a TaxDeclaration. Saving
 * validation is reported as a CResult instead of throwing an exception.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Features;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Groups;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.ElectronicTaxDeclarations.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI
{
    public class EDeclarationDocControl : PrilaDex.DocumentsSystem.UI.Controls.DeclarationControl, IDocumentControl
    {
        #region members
        TaxDeclaration declaration = null;
        #endregion

        #region ctor
        public EDeclarationDocControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.Name = "EDeclarationDocControl";
            this.ResumeLayout(false);
        }
        #endregion

        #region IDocumentControl Members

        public IDocument Document
        {
            get
            {
                return declaration;
            }
            set
            {
                // When value does not implement ITaxDeclaration2, "as" produces null, and the base
                // property receives null.
                Declaration = value as ITaxDeclaration2;
            }
        }

        private void SetDocument(IDocument document)
        {
            // A null document leaves the field null; otherwise a new TaxDeclaration wraps the
            // document.
            declaration = document == null ? null : new TaxDeclaration(document);

            Declaration = declaration;
        }

        #region DocumentChanged
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        public void SetDocumentUnchanged()
        {
        }

        public Control DocumentControl
        {
            get { return this; }
        }

        /// <summary>
        /// Raises DocumentChanged with the current Document. Nothing happens when there are no
        /// subscribers.
        /// </summary>
        public void ForceDocumentChanged()
        {
            if (DocumentChanged != null)
                DocumentChanged(this, new DocumentChangedEventArgs(Document));
        }

        protected virtual void OnDocumentChanged(DocumentChangedEventArgs args)
        {
            if (DocumentChanged != null)
                DocumentChanged(this, args);
        }
        #endregion

        public Size MinimalRequiredSize
        {
            // Fixed minimum size of 415 by 550, the same whatever the declaration.
            get { return new Size(415, 550); }
        }

        public IResult SavingValidate()
        {
            // Validation failures are collected into this result. A false return from Validate
            // adds an error message, and an exception from Validate is added as well, so the
            // caller always receives a result.
            CResult result = new CResult("SavingValidate");
            try
            {
                //Perform one time validation
                if (!Validate())
                {
                    result.Add(new Exception("Dokument zawiera błędy."));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
        #endregion
    }
}
