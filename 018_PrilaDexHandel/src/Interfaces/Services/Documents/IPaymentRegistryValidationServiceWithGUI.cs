using System;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do wyszukiwania i weryfikacji rejestru płatności.
    /// </summary>
    public interface IPaymentRegistryValidationServiceWithGUI
    {
        ///<summary> 
        ///Weryfikuje czy rejest płtności wskazany id <paramref name="paymentRegistryId"/> jest prawidłowy.
        ///<para> Rejest płatności będzie uznawany za prawidłowy, gdy:</para>
        ///<para> - konto bankowe powiązane w definicji rejetru jest prawidłowe.</para>
        ///<para> - definicja kasy powiązana jest prawidłowa.</para> 
        ///<para> W przypadku nieprawidłowego konta bankowego, wyszukuje inne prawidłowe konto bankowe dla wydziału.</para>
        ///<para> W przypadku nieprawidłowej definicji kasy, wyszukuje inną prawidłową definicję kasy dla wydziału.</para> 
        ///</summary>
        ///<param name="paymentRegistryId">id definicji rejestru płatności</param>
        ///<param name="departmentId">id wydziału dokumentu</param>
        ///<param name="message">Nagłówek okna komunikatu</param> 
        ///<returns>Id wybranej definicji rejestru płątności dopasowanej dla wydziału</returns>
        Int32 DepartmentValidatedPaymentRegistryId(int paymentRegistryId, int departmentId, string message);

        ///<summary> 
        ///Weryfikuje czy rejest płtności wskazany id <paramref name="paymentRegistryId"/> jest prawidłowy.
        ///<para> Rejest płatności będzie uznawany za prawidłowy, gdy:</para>
        ///<para> - konto bankowe powiązane w definicji rejetru jest prawidłowe.</para>
        ///<para> - definicja kasy powiązana jest prawidłowa.</para> 
        ///<para> W przypadku nieprawidłowego konta bankowego, zwraca definicję rejestru płatności, bez zmian.</para>
        ///<para> W przypadku nieprawidłowej dekfinicji kasy, wyszukuje inną prawidłową definicję kasy dla wydziału.</para> 
        ///</summary>
        ///<param name="paymentRegistryId">id definicji rejestru płatności</param>
        ///<param name="departmentId">id wydziału dokumentu</param>
        ///<param name="message">Nagłówek okna komunikatu</param> 
        ///<returns>Id wybranej definicji rejestru płątności dopasowanej dla wydziału</returns>
        Int32 ValidatedPaymentRegistryId(int paymentRegistryId, int departmentId, string message);
    }
}
