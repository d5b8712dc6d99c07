/*
 * Names the customisable KSeF areas, XML generation (0) and XML import (1).
 */
namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum CustomizationType
    {
        KSeFXmlGeneration,
        KSeFXmlImport,

    }
}
