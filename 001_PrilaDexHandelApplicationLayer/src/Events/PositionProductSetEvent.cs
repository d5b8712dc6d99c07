using PrilaDex.Handel.ApplicationLayer.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Events
{
     /// <summary>
     /// Zdarzenie obsadzenia towaru na pozycji. W wyniku tego zdarzenia realizowane jest m.in. dociągnięcie magazynów domyślnych, wybranie w widoku magazynów domyślnych
     /// </summary>
     public class PositionProductSetEvent
     {
          /// <summary>
          /// Zajęta pozycja
          /// </summary>
          public IDocumentPositionViewModel Position { get; private set; }

          public PositionProductSetEvent(IDocumentPositionViewModel pos)
          {
               Position = pos;
          }
     }
}
