/*
 * Republishes change events from the FK dictionary-elements service as generic data notifications
 * named FKDictionaryElement, with the dictionary's shortcut attached as related Dictionary data.
 * The constructor subscribes to ElementChanged. Each event is then translated and passed to
 * whatever handlers are attached to DataChanged.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class FKDictionaryDataNotificationsServicePlugin : IDataNotificationsServicePlugin
    {
        /// <summary>
        /// Backing delegate for the explicit DataChanged accessors; it is null while no handler is
        /// attached.
        /// </summary>
        private DataNotificationHandler DataChangedHandlers;
        private readonly IFKDictionaryElementsService fkDictionaryElementsService;

        public event DataNotificationHandler DataChanged
        {
            add
            {
                DataChangedHandlers += value;
            }
            remove
            {
                DataChangedHandlers -= value;
            }
        }

        public FKDictionaryDataNotificationsServicePlugin(IFKDictionaryElementsService fkDictionaryElementsService)
        {
            this.fkDictionaryElementsService = fkDictionaryElementsService;

            fkDictionaryElementsService.ElementChanged += new System.EventHandler<FKDictionaryElementChangedEventArgs>(FkDictionaryElementsRepository_ElementChanged);
        }

        private void FkDictionaryElementsRepository_ElementChanged(object sender, FKDictionaryElementChangedEventArgs e)
        {
            // With no handlers attached, the change is dropped, not queued.
            if (DataChangedHandlers == null)
            {
                return;
            }

            DataChangedHandlers(new DataNotificationEventArgs()
            {
                DataName = "FKDictionaryElement",
                RelatedDataName = "Dictionary",
                IdsList = e.IdsList,
                ChangeType = e.ChangeType,
                RelatedData = new PrilaDex.Common.Metadata.API.DTO.Dictionary
                {
                    Shortcut = e.DictionaryShortcut
                }
            });
        }

        /// <summary>
        /// Lists the data name this plugin emits; a new array is built on every read.
        /// </summary>
        public static IList<string> DataNames
        {
            get
            {
                return new[]
                {
                    "FKDictionaryElement"
                };
            }
        }
    }
}
