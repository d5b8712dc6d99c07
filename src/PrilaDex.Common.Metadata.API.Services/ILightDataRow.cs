using System;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A light row that carries the Guid of the record it stands for.</summary>
    public interface ILightDataRow
    {
        Guid Guid { get; set; }
    }
}
