using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories.WorkParameters
{
    /// <summary>
    /// Repozytorium służące do dostępu do definicji grup i parametrów pracy
    /// </summary>
    public interface IWorkParameterDefinitionsRepository
    {
        /// <summary>
        /// Zwraca graf wszystkich zdefiniowanych grup i parametrów pracy
        /// </summary>
        /// <returns>Graf wszystkich zdefiniowanych grup i parametrów pracy</returns>
        WorkParametersGraph GetDefinitionsGraph();
    }
}
