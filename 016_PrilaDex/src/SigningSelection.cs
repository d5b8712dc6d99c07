namespace PrilaDex
{
    /// <summary>
    /// What the user chose to sign.
    /// </summary>
    public enum SigningSelection
    {
        Data,
        Visualisation,
        VisualisationOrData,
        NotChoosed,
        // Members below are the names parts 004/005 use; names for the same choice share its value.
        OnlyXml = Data,
        Invoice = Data,
        signXMLOption2 = Data,
        EDF_SigningSelectionOnlyXMLData = Data,
        OnlyPdf = Visualisation,
        PDF = Visualisation,
        Visualization = Visualisation,
        signXMLOption1 = Visualisation,
        EDF_SigningSelectionOnlyPDFVisualisation = Visualisation,
        Both = VisualisationOrData,
        ALL = VisualisationOrData,
        InvoiceAndVisualisation = VisualisationOrData,
        signXMLBoth = VisualisationOrData,
        EDF_SigningSelectionBothPDFifExistsElsePlusXML = VisualisationOrData,
        NotSpecified = NotChoosed,
        doNotSign = NotChoosed,
        EDF_SigningSelectionANY = NotChoosed,
        SignUseIntegratedBroker = 4,
        Default = SignUseIntegratedBroker,
        // Names the documents (005) sign wizards use: each document signed as its own settings say, an agreement
        // signed in its data or visualisation.
        FromDocument = NotChoosed,
        ForEachDocument = NotChoosed,
        Agreement = VisualisationOrData
    }
}
