/*
 * Symfonia3-line module with AppCode F50 but ShortName FKF; its AppCode and product line keep it
 * apart from FkfWorker.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class Fkf4Sage50cWorker : BaseWorker
    {
        public Fkf4Sage50cWorker()
        {
            AppCode = "F50";
            ShortName = "FKF";
            FullName = "Symfonia Finanse i Księgowość";
            ExeFileName = "Sage50.exe";

            ProductLine = ModuleProductLineEnum.Symfonia3;
        }
    }
}
