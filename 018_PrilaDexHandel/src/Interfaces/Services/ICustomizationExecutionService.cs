using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Serwis umożliwiający wykonywanie metody i typów customizacyjnych
    /// </summary>
    public interface ICustomizationExecutionService
    {
        /// <summary>
        /// Wywołuje implementacje metod i typów na podstawie podanego typu Customizacyjnego
        /// </summary>
        /// <param name="customizationType"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        object Execute(CustomizationType customizationType, params object[] parameters);

        /// <summary>
        /// Czyści obiekt customizacyjny na podstawie typu customizacyjnego
        /// </summary>
        /// <param name="customizationType"></param>
        void Clear(CustomizationType customizationType);

        /// <summary>
        /// Czyści wszystkie obiekty customizacyjne
        /// </summary>
        void ClearAll();
    }
}
