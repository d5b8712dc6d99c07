/*
 * Turns classification-definition changes into data-change notifications for the metadata layer.
 * The constructor subscribes to a static FClasifications event. When a definition changes, the
 * handler maps its GUID to the data paths that depend on it; only the contractors'
 * additional-fields definition maps to anything, namely "Contractor". If a path was found, the
 * handler raises DataChanged with an Updated notification carrying those paths. Subscribers attach
 * through the custom DataChanged accessors, which store them in a private delegate field.
 */
using PrilaDex.Common.Business.Interfaces.Classifications.Consts;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using System.Collections.Generic;
using System.Linq;
using DataChangeType = PrilaDex.Common.Metadata.API.Events.DataChangeType;
using ClasificationsConsts = PrilaDex.Handel.Interfaces.Consts.Clasifications;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Classifications
{
    public class ClasificationDefinitionNotificationServicePlugin : IDataNotificationsServicePlugin
    {
        public static IList<string> DataNames
        {
            get
            {
                return new[]
                {
                    "ClasificationDefinition"
                };
            }
        }

        public ClasificationDefinitionNotificationServicePlugin()
        {
            // The event is static, so every instance that is constructed receives each definition
            // change through its own handler.
            FClasifications.ChangedClasificationDef += FClasifications_ChangedClasificationDef;
        }

        private void FClasifications_ChangedClasificationDef(object sender, FClasifications.ChangedClasificationDefEventArgs e)
        {
            var classificationDefinitionGuid = e.Id.GuidId;
            string[] dataXPath = null;

            if (classificationDefinitionGuid == ClasificationsConsts.ContractorsAdditonalFieldsClasificationDefinitionGuid)
            {
                dataXPath = new string[] { "Contractor" };
            }

            // An unmatched GUID leaves dataXPath null, so no notification is raised for it. With
            // no subscribers, the null-conditional Invoke does nothing.
            if (dataXPath is not null && dataXPath.Any())
            {
                this.DataChangedHandlers?.Invoke(
                    new DataNotificationEventArgs
                    {
                        DataName = "ClasificationDefinition",
                        RelatedDataName = "DataXPath",
                        RelatedData = dataXPath,
                        ChangeType = DataChangeType.Updated,
                    });
            }
        }

        /// <summary>
        /// Backing delegate for DataChanged; it stays null until the first handler is added.
        /// </summary>
        private DataNotificationHandler DataChangedHandlers;

        public event DataNotificationHandler DataChanged
        {
            add
            {
                this.DataChangedHandlers += value;
            }

            remove
            {
                this.DataChangedHandlers -= value;
            }
        }
    }
}
