using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Evnedor finance module; shares ShortName "FKF" with Fkf4Sage50cWorker.
    /// </summary>
    public class FkfWorker : BaseWorker
    {
        public FkfWorker()
        {
            AppCode = ShortName = "FKF";
            FullName = "Symfonia ERP Finanse i Księgowość";
            ExeFileName = "amfkSQL.exe";

            ProductLine = ModuleProductLineEnum.Evnedor;
        }
    }
}
