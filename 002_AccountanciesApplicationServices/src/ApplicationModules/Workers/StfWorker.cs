using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Evnedor fixed assets module; ShortName shared with Stf4Sage50cWorker.
    /// </summary>
    public class StfWorker : BaseWorker
    {
        public StfWorker()
        {
            AppCode = ShortName = "STF";
            FullName = "Symfonia ERP Środki Trwałe";
            ExeFileName = "amstSQL.exe";

            ProductLine = ModuleProductLineEnum.Evnedor;
        }
    }
}
