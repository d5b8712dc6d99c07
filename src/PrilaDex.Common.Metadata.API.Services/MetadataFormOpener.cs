using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// Opens a card index item's form through the Shell's card index forms navigator (the handlers that modules
    /// register). A form that no handler opens is a metadata form: its record (the data name the arguments give, else
    /// the form's name) is read and locked through the engine, shown by the metadata form renderer with the engine's
    /// operations of the record (OK checks and saves it), and unlocked when the form ends.
    /// </summary>
    public class MetadataFormOpener : IMetadataFormOpener
    {
        private static readonly FormState[] ReadOnlyStates = { FormState.View, FormState.Read, FormState.Preview };
        private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;
        private readonly Lazy<IMainDataOperationsService> engine;
        private readonly IPopupUIService popupUIService;

        public MetadataFormOpener(ICardIndexFormsNavigator cardIndexFormsNavigator, Lazy<IMainDataOperationsService> engine, IPopupUIService popupUIService)
        {
            this.cardIndexFormsNavigator = cardIndexFormsNavigator;
            this.engine = engine;
            this.popupUIService = popupUIService;
        }

        public void CardIndexOpenForm(OpenEditFormArgs args)
        {
            if (cardIndexFormsNavigator.OpenForm(args).FormOpened)
                return;
            var dataName = args["DataName"] as string ?? args.FormName;
            var path = dataName.JoinWithRoot();
            var record = new Dictionary<string, object> { ["Id"] = args.ItemId, ["IsEdited"] = !ReadOnlyStates.Contains(args.FormState) };
            object data = null;
            if (args.ItemId > 0)
            {
                var read = engine.Value.ExecuteOperation(new ExecuteOperationArgs(path, CRUDOperations.Read, null, record));
                if (read.HasErrors)
                {
                    popupUIService.ShowError(string.Join(Environment.NewLine, read.Messages.Select(m => m.Message)));
                    return;
                }
                data = read.ResultData;
            }

            // A form opened for viewing has no operations of its own: its OK ends it.
            var readOnly = !(bool)record["IsEdited"];
            if (!readOnly && engine.Value.ExecuteOperation(new ExecuteOperationArgs(path, Operations.Lock, data, record)).ResultData is false)
            {
                popupUIService.ShowError("Rekord jest edytowany przez innego użytkownika.");
                return;
            }
            try
            {
                popupUIService.Show(dataName, readOnly ? PossibleResults.OK : PossibleResults.OKCancel, new PopupServicePresentationArgs { Title = dataName },
                    data.GetXDocument()?.ToString(), readOnly ? null : engine.Value);
            }
            finally
            {
                if (!readOnly)
                    engine.Value.ExecuteOperation(new ExecuteOperationArgs(path, Operations.Unlock, data, record));
            }
        }
    }
}
