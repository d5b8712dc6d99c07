using Prism.Events;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;

namespace PrilaDex.Handel.ApplicationLayer.Events
{
     #region Events

     /// <summary>
     /// Publishes not-null event mentioning incorrect amount of <see cref="InventoryState"/> when quantityInGroup becomes not equal to 0 otherwise publishes null
     /// </summary>
     public class IncorrectAmountOfInventoryStateEvent : PubSubEvent<IncorrectAmountOfInventoryState>
     {
     }

     #endregion Events
}
