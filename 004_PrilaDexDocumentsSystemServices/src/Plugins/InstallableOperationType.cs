namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    using PrilaDex.DocumentsSystem.Services.Resources;
    using System;

    /// <summary>
    /// Definicja rodzaju operacji.
    /// </summary>
    public class InstallableOperationType
    {
        #region Internal Fields
        /// <summary>
        /// Wewnętrzny identyfikator.
        /// </summary>
        private int id;

        /// <summary>
        /// Opis.
        /// </summary>
        private string description;
        #endregion

        #region Constructor
        /// <summary>
        /// Tworzy nowy obiekt klasy <see cref="InstallableOperationType"/>.
        /// </summary>
        /// <param name="id">Wewnętrzny identyfikator.</param>
        /// <param name="description">Opis.</param>
        public InstallableOperationType(int id, string description)
        {
            // Only zero is rejected; negative identifiers are accepted, unlike the login
            // presentation type.
            if (id == 0)
            {
                throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "id");
            }

            // Null or empty descriptions are rejected, so ToString always returns a non-empty
            // text.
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
