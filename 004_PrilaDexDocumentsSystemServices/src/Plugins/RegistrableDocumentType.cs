namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    using PrilaDex.Documents.Services;
    using Symfonia.Common.Defs;
    using Symfonia.Common.StructTree.Struct;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Abstrakcyjna klasa bazowa dla typu dokumentu umożliwiającego jego rejestrację.
    /// </summary>
    public abstract class RegistrableDocumentType: IRegistrableDocumentType
    {
        #region Public Properties
        /// <summary>
        /// Pobiera UUID identyfikujący rodzaj dokumentu.
        /// </summary>
        public abstract Guid UniqueId { get; }

        /// <summary>
        /// Pobiera typ obiektu Provider (provider implementuje IDocument).
        /// </summary>
        public virtual Type DocumentProvider
        {
            get
            {
                // Null means the document type supplies no provider; derived types override to
                // supply one.
                return null;
            }
        }

        /// <summary>
        /// Pobiera typ control'i dla formy z wstęgą.
        /// </summary>
        public virtual Type NewDocumentControl
        {
            get
            {
                // Null means no control for the ribbon form; derived types override it when they
                // have one.
                return null;
            }
        }

        /// <summary>
        /// Pobiera typ control'i dla pozostałych formatek.
        /// </summary>
        public virtual Type DocumentControl
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Pobiera listę obsługiwanych akcji dla typu dokumentu, metoda zwraca null w przypadku, gdy dokument nie obsługuje akcji specyficznych.
        /// </summary>
        public virtual IEnumerable<RegistrableSupportedDocumentAction> Actions
        {
            get
            {
                // Null, not an empty list, signals that the document has no specific actions, so
                // callers must check for null.
                return null;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Protected because only derived document types create instances.
        /// </summary>
        protected RegistrableDocumentType()
        {
        }
        #endregion
    }
}
