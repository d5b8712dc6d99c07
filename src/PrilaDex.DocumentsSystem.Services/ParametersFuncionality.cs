using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Identifiers of the documents system's yes/no parameters, read and saved through
    /// PrilaDex.Tools.ParametersService.
    /// </summary>
    public static class ParametersFuncionality
    {
        /// <summary>Parametr: podpisywanie dokumentów pieczęcią firmy zamiast podpisu osoby.</summary>
        public static readonly Guid EDF_UseStampsForSigning = new Guid("0d143e83-781d-4efb-87f4-ed1652dc258a");

        /// <summary>Parametr: podpisywanie danych dokumentu (XML).</summary>
        public static readonly Guid EDF_Use_Data = new Guid("374fd0a3-b4e1-42aa-a1b9-a55ca2865e25");

        /// <summary>Parametr: podpisywanie wizualizacji dokumentu.</summary>
        public static readonly Guid EDF_Use_Visualisation = new Guid("a7dfe3be-a495-4f4a-bc79-1a33592e9119");

        /// <summary>Parametr: wysyłanie dokumentów niepodpisanych.</summary>
        public static readonly Guid EDF_Allow_Sending_NotSigned = new Guid("d090aefd-779d-4781-ba9d-2ccc7888e469");

        /// <summary>Parametr: wysyłanie jako podpisz i wyślij.</summary>
        public static readonly Guid EDF_SendActsAsSignAndSend = new Guid("ae5b1682-066d-4e7c-ad7f-33a4f93aa228");

        /// <summary>Parametr: blokada ponownej wysyłki dokumentu.</summary>
        public static readonly Guid EDF_Block_MultipleSend = new Guid("4f5aa7a2-6a7a-404c-b902-191306c52fb7");

        /// <summary>Parametr: tryb domniemanej zgody na e-faktury.</summary>
        public static readonly Guid EDF_Presumed_Agreement_Mode = new Guid("ee2fff6f-848d-406f-a851-e7924c260e47");

        /// <summary>Parametr: automatyczna akceptacja dokumentów importowanych.</summary>
        public static readonly Guid RDF_ImportedDocumentsAutoAccept = new Guid("293dbda3-89ce-45a3-a8e2-c2222d83780e");
    }
}
