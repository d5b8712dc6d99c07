using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Evnedor document repository; "RDF" is shared with two other lines.
    /// </summary>
    public class RdfWorker : BaseWorker
    {
        public RdfWorker()
        {
            AppCode = ShortName = "RDF";
            FullName = "Symfonia ERP Repozytorium Dokumentów";
            ExeFileName = "RDF.exe";

            ProductLine = ModuleProductLineEnum.Evnedor;
        }
    }
}
