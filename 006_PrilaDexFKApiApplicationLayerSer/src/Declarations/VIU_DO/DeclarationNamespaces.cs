/*
 * Holds the XML namespace URI constant for this declaration's type definitions.
 */
namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.VIU_DO
{
    class DeclarationNamespaces
    {
        public const string etd = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/";
    }
}
