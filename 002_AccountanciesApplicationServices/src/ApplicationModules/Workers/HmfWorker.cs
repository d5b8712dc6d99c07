/*
 * One value is both AppCode and ShortName, so Key becomes the Evnedor registry branch name without
 * spaces, an underscore, then HMF.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Evnedor trade module; ShortName shared with H50_4Sage50cWorker.
    /// </summary>
    public class HmfWorker : BaseWorker
    {
        public HmfWorker()
        {
            AppCode = ShortName = "HMF";
            FullName = "Symfonia ERP Handel";
            ExeFileName = "amhmSQL.exe";

            ProductLine = ModuleProductLineEnum.Evnedor;
        }
    }
}
