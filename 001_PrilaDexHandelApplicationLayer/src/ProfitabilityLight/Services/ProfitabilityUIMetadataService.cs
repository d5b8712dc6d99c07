/*
 * Adjusts UI metadata for the profitability view. GetUIMetadata builds a Profitability DTO from
 * the arguments, sets its visible name from the document code and returns the factory's result.
 * DataXPaths lists the data path the view definition is updated from.
 */
namespace PrilaDex.Handel.ApplicationLayer.ProfitabilityLight.Services
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Common.Metadata.API.Extensions;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using System.Collections.Generic;

    /// <summary>
    /// Serwis modyfikuje metadane dla definicji ui. 
    /// </summary>
    public class ProfitabilityUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ProfitabilityUIMetadataService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            return ModifyUIMetadata(args);
        }

        /// <summary>
        /// Ścieżki do jakich aktualizowane są dane definicji GUI.
        /// </summary>
        public static IList<string> DataXPaths
        {
            // Builds a new one-element array on each access, holding "Profitability" joined with
            // the root path.
            get
            {
                var dataPaths = new[]
                {
                    XPathExtensions.JoinWithRoot("Profitability")
                };

                return dataPaths;
            }
        }

        /// <summary>
        /// Zmienia tytuł formatki.
        /// </summary>
        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            var dto = metadataDTOFactory.Create<Profitability>(args, true);
            // For example, document code "ABC" gives the title "Rentowność: ABC".
            dto.SetAttribute("VisibleName", "Rentowność: " + dto.DocumentCode.Value);
            return this.metadataDTOFactory.GetResult(dto, args);
        }
    }
}
