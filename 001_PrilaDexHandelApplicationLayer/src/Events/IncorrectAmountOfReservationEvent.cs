using Prism.Events;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;

namespace PrilaDex.Handel.ApplicationLayer.Events
{

     /// <summary>
     /// Publishes not-null event mentioning incorrect amount of <see cref="Reservation"/> when quantityInGroup becomes not equal to 0 otherwise publishes null
     /// </summary>
     public class IncorrectAmountOfReservationEvent : PubSubEvent<IncorrectAmountOfReservation>
     {
     }    
}
