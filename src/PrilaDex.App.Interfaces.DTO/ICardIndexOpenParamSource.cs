using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// A card index as a source of the parameters it was opened with.
    /// </summary>
    public interface ICardIndexOpenParamSource
    {
        IDictionary<string, object> OpenParams { get; }

        void SetParams(IDictionary<string, object> dictParams);

        object GetOpenParam(string name);
    }
}
