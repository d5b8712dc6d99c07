/*
 * Holds the input for a job that signs one document: its identifier, the signing form and which
 * signatures to select. All three can be set freely after construction. The constructor's only
 * work is to pick a default Selection from the configured product line.
 */
using Symfonia.Common.Defs;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu wysyłającego dokument.
    /// </summary>
    [Serializable]
    public class SignDocumentData : ISignable
    {
        Symfonia.Common.Defs.IIdentifier id;
        ISign sign;
        PrilaDex.SigningSelection selection;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SignDocumentData()
        {
            // Inside the constructor sign has not been assigned yet, so it is always null here and
            // this branch always sets a default selection.
            if (sign == null)
            {
                // The EDeklaracje product line defaults to PDF and any other line defaults to ALL;
                // a later assignment to Selection overrides this default.
                if (Symfonia.Common.Defs.FConfig.ConfigurationProductLine == Symfonia.Common.Defs.EConfigurationProductLine.EDeklaracje)
                    selection = SigningSelection.PDF;
                else
                    selection = SigningSelection.ALL;
            }
        }

        /// <summary>
        /// Identyfikator dokumentu.
        /// </summary>
        public Symfonia.Common.Defs.IIdentifier Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Formularz podpisania.
        /// </summary>
        public ISign Sign
        {
            get
            {
                return this.sign;
            }
            set
            {
                this.sign = value;
            }
        }

        /// <summary>
        /// Sposób wyboru podpisów.
        /// </summary>
        public SigningSelection Selection
        {
            get
            {
                return this.selection;
            }
            set
            {
                this.selection = value;
            }
        }
    }
}
