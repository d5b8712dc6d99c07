/*
 * Lets the user pick JPK_V7 attributes in a multi-select dictionary dialog, but only with the
 * required permission, and checks whether a comma-separated attribute list contains a given
 * attribute. ChooseAttributes runs the permission check first and returns its message on refusal.
 * It shows the dialog only when the attribute dictionary is found.
 */
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PrilaDex.Forte.Dictionaries.Interfaces.Consts;
using PrilaDex.Forte.Dictionaries.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class JPK_V7ServiceWithGui : IJPK_V7ServiceWithGui
    {
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IDictionaryRepository dictionaryRepository;
        private readonly IDictionaryUIService dictionaryUIService;

        public JPK_V7ServiceWithGui(
            IOperationsPermissionsService permissionsService,
            IDictionaryRepository dictionaryRepository,
            IDictionaryUIService dictionaryUIService)
        {
            this.permissionsService = permissionsService;
            this.dictionaryRepository = dictionaryRepository;
            this.dictionaryUIService = dictionaryUIService;
        }

        /// <summary>
        /// chosenAttributes stays null on refusal and when the dictionary is not found, even though
        /// the latter still reports success; it is set only after the dialog runs.
        /// </summary>
        public (bool success, string message) ChooseAttributes(string currentAttributes, out string chosenAttributes)
        {
            chosenAttributes = null;

            var permissionsCheckResult = CanChangeAttributes();
            bool checkSucceded = permissionsCheckResult.success;
            string permisionCheckMessage = permissionsCheckResult.message;

            if (!checkSucceded)
            {
                return (checkSucceded, permisionCheckMessage);
            }

            // A null current value becomes empty, is passed by ref as the preselection, and
            // receives the user's selection.
            string chosenAttributesString = currentAttributes ?? string.Empty;
            var dictionaryid = dictionaryRepository.GetDictionaryIdByShortcut(DictionaryIdentifiers.Attribute);

            if (dictionaryid != null)
            {
                dictionaryUIService.ShowDictionaryElementsMultiSelectDialog(dictionaryid.Guid, ref chosenAttributesString, String.Empty, String.Empty, deselectionAllowed: false, onlyAppend: false);
                chosenAttributes = chosenAttributesString;
                return (true, "");
            }

            return (true, "");
        }

        private (bool success, string message) CanChangeAttributes()
        {
            // Only the first entry returned for the single permission code is used; a missing
            // entry or Access false means refusal with a message.
            var permission = permissionsService.GetPermissionsData(new List<string>() { "HMF2377" }).FirstOrDefault();
            if (permission?.Access ?? false)
            {
                return (true, "");
            }
            return (false, "Brak prawa do zmiany atrybutów JPK_V7");
        }


        /// <summary>
        /// Entries are split on commas and trimmed, then compared with the trimmed value by exact,
        /// case-sensitive equality; for example "A, B" contains " B" but not "b". Null attributes
        /// give false.
        /// </summary>
        public bool ContainsAttribute(string attributes, string attributeToCheck)
        {
            var attrArray = attributes?.Split(',');
            if (attrArray is null || attrArray.Length == 0) return false;

            attrArray = Array.ConvertAll(attrArray, (x) => x.Trim());

            return attrArray.Contains(attributeToCheck.Trim());
        }
    }


}
