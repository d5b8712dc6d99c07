/*
 * Execute performs no work and returns at once.
 */
namespace Accountancies.ApplicationServices.ApplicationModules.Executors
{
    public class SymfoniaExecutor
    {
        #region Public methods

        public void Execute()
        {
        }

        #endregion
    }
}
