using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.UserMessages;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Wpf.Interaction;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    /// <summary>
    /// DocumentViewModel interface contains minimal amount of required method for operating with Document Part.<p/>
    /// (Purpose is to have loosely coupled parts).
    /// </summary>
    /// <typeparam name="T">Document's DTO</typeparam>
    public interface IDocumentPartViewModel<T> : System.IDisposable where T : class
    {
        /// <summary>
        /// Child parts of this part.
        /// </summary>
        IEnumerable<IDocumentPartViewModel<T>> ChildViewModels { get; }

        /// <summary>
        /// Adds errors to the shared result instead of returning its own.
        /// </summary>
        void Validate(ValidationResult validationResult);

        /// <summary>
        /// Copies this part's state into the DTO; LoadData goes the other way.
        /// </summary>
        void CollectData(T dto);

        void LoadData(T dto);

        /// <summary>
        /// Parameters may be null; they default to null.
        /// </summary>
        void NewDocument(NewDocumentParameters documentParameters = null);

        /// <summary>
        /// Links the part to its master view model.
        /// </summary>
        void Initialize(IDocumentBaseViewModel<T> masterViewModel);

    }
}
