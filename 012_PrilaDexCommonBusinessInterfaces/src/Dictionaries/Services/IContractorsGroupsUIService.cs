/*
 * Declares a contract for one dialog method that returns a nullable bool and passes two strings by
 * reference.
 */
using System;

namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Services
{
    public interface IContractorsGroupsUIService
    {
        /// <summary>
        /// Because both parameters are ref, an implementation can read the caller's strings and
        /// replace them.
        /// </summary>
        Nullable<bool> ShowMultiSelectDialog(
           ref String selectedDocumentAttributes,
           ref String selectedDocumentAttributesIds);
    }
}
