using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Evnedor HR module; same names as Kip4KipWorker, differs by line.
    /// </summary>
    public class KipWorker : BaseWorker
    {
        public KipWorker()
        {
            AppCode = ShortName = "KIP";
            FullName = "Symfonia ERP Kadry i Płace";
            ExeFileName = "SageKiP.exe";

            ProductLine = ModuleProductLineEnum.Evnedor;
        }
    }
}
