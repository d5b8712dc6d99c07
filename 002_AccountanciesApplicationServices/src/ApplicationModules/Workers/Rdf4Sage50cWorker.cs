/*
 * Symfonia3-line RDF module sharing RDF.exe with RdfWorker, so only ProductLine and Key
 * distinguish the two.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class Rdf4Sage50cWorker : BaseWorker
    {
        public Rdf4Sage50cWorker()
        {
            AppCode = ShortName = "RDF";
            FullName = "Symfonia Repozytorium Dokumentów";
            ExeFileName = "RDF.exe";

            ProductLine = ModuleProductLineEnum.Symfonia3;
        }
    }
}
