using System;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Identifiers of the documents system's functional parameters, read through
    /// ParametersService.GetBoolParameterValue (the application line registers their definitions).
    /// The Guid values were chosen here: no file of the program shows them.
    /// </summary>
    public static class ParametersFuncionality
    {
        /// <summary>Sign with e-stamps instead of personal e-signatures.</summary>
        public static readonly Guid EDF_UseStampsForSigning = new Guid("ed16da75-9929-4921-92ba-39523eea5b1d");
        /// <summary>Allow sending documents that are not signed.</summary>
        public static readonly Guid EDF_Allow_Sending_NotSigned = new Guid("4ff71edc-f8a4-4fc4-b04b-24c2aedeec1d");
        /// <summary>Sending a document acts as sign and send.</summary>
        public static readonly Guid EDF_SendActsAsSignAndSend = new Guid("7f2e1e00-c6f7-4e41-893b-23551dbec87f");
        /// <summary>Block sending the same document more than once.</summary>
        public static readonly Guid EDF_Block_MultipleSend = new Guid("31c6a3b7-cc17-441c-b87d-e88bc01254a2");
        /// <summary>Agreements are presumed (the presumed-agreement mode).</summary>
        public static readonly Guid EDF_Presumed_Agreement_Mode = new Guid("6787b89e-18cd-4c32-acf0-f14037c3d9b8");
        /// <summary>Sign the document's data (XML).</summary>
        public static readonly Guid EDF_Use_Data = new Guid("37d17298-2262-4640-a7e4-066ba7b8fbf7");
        /// <summary>Sign the document's visualisation (PDF).</summary>
        public static readonly Guid EDF_Use_Visualisation = new Guid("8ca505f7-a153-47e7-8cb9-44245a7055a2");
        /// <summary>Accept imported (received) documents automatically.</summary>
        public static readonly Guid RDF_ImportedDocumentsAutoAccept = new Guid("a1993923-09da-4701-8d7b-a31a2a415436");
    }
}
