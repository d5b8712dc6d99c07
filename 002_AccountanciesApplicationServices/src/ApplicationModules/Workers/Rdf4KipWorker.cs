/*
 * Kip-line RDF module; three workers share ShortName RDF, and Key separates them by product line
 * branch name.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class Rdf4KipWorker : BaseWorker
    {
        public Rdf4KipWorker()
        {
            AppCode = ShortName = "RDF";
            FullName = "Symfonia ERP Repozytorium Dokumentów";
            ExeFileName = "Repozytorium Dokumentów.exe";

            ProductLine = ModuleProductLineEnum.Kip;
        }
    }
}
