/*
 * Keeps a map from declaration key to model class and creates a new model instance for a key on
 * request. Models must be registered with RegisterDeclarationModel before GetDeclarationModel can
 * produce them. An unknown key yields null rather than an exception, and the caller handles that
 * case.
 */
using System;
using System.Collections.Generic;

using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    /// <summary>
    /// Fabryka modeli deklaracji.
    /// </summary>
    public class DeclarationModelProvider : IDeclarationModelProvider
    {
        #region Private Fields

        /// <summary>
        /// Holds types, not instances, so each lookup builds a new model. Keys use the dictionary's
        /// default string comparison, which is ordinal and case-sensitive.
        /// </summary>
        private IDictionary<String, Type> declarationModels;
        #endregion

        #region Constructors

        public DeclarationModelProvider()
        {
            this.declarationModels = new Dictionary<String, Type>();
        }
        #endregion

        #region Public Methods

        public IDeclarationModel GetDeclarationModel(string declarationKey)
        {
            Type modelType;
            if (this.declarationModels.TryGetValue(declarationKey, out modelType))
            {
                // Activator.CreateInstance needs a public parameterless constructor on the
                // registered type and throws MissingMethodException without one.
                IDeclarationModel result = (IDeclarationModel)Activator.CreateInstance(modelType);
                if (result == null)
                {
                    throw new ModelForEDeclarationException("Brak modelu danych do obsługi generowania e-Deklaracji typu '" + declarationKey + "'");
                }
                return result;
            }
            // Nie obsługujemy deklaracji typu 'declarationKey'
            // Przypadek monitorowany w kodzie biznesowym, nie zgłaszamy wyjątku
            return null;
        }

        /// <summary>
        /// Dodaje do fabryki klasę modelu deklaracji.
        /// </summary>
        /// <typeparam name="T">Klasa modelu deklaracji.</typeparam>
        /// <param name="key">Klucz encji definicji deklaracji.</param>
        public void RegisterDeclarationModel<T>(string key)
            where T : IDeclarationModel
        {
            // The first registration for a key wins and later ones are ignored without error. For
            // example, registering type A and then type B under the same key keeps A.
            if (!this.declarationModels.ContainsKey(key))
                this.declarationModels.Add(key, typeof(T));
        }
        #endregion
    }
}
