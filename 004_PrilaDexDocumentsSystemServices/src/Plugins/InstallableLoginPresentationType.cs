namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    using PrilaDex.DocumentsSystem.Services.Resources;
    using System;

    /// <summary>
    /// Definicja sposobu przedstawiania formatki loginu.
    /// </summary>
    public class InstallableLoginPresentationType
    {
        #region Internal Fields
        /// <summary>
        /// Wewnętrzny identfikator.
        /// </summary>
        private int id;

        /// <summary>
        /// Opis.
        /// </summary>
        private string description;
        #endregion

        #region Constructor
        /// <summary>
        /// Tworzy nowy obiekt klasy <see cref="InstallableLoginPresentationType"/>.
        /// </summary>
        /// <param name="id">Wewnętrzny identyfikator.</param>
        /// <param name="description">Opis.</param>
        public InstallableLoginPresentationType(int id, string description)
        {
            // Zero is accepted here; only negative identifiers are rejected.
            if (id < 0)
            {
                throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "id");
            }

            // Null or empty descriptions are rejected, so Description and ToString never return
            // null or an empty string.
            if (string.IsNullOrEmpty(description))
            {
                throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "description");
            }

            this.id = id;
            this.description = description;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Pobiera wewnętrzny identyfikator.
        /// </summary>
        public int Id
        {
            get 
            { 
                return this.id; 
            }
        }

        /// <summary>
        /// Pobiera opis.
        /// </summary>
        public string Description
        {
            get 
            { 
                return this.description; 
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Zwraca opis.
        /// </summary>
        /// <returns>Opis obiektu.</returns>
        public override string ToString()
        {
            return this.description;
        }
        #endregion
    }
}
