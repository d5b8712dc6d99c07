using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>What a metadata popup window shows: its data and UI metadata, initial data and the service handling its operations.</summary>
    public class PopupServiceArgs
    {
        public string DataMetadata { get; set; }

        public string UiMetadata { get; set; }

        public object InitialData { get; set; }

        /// <summary>The buttons the window offers.</summary>
        public PossibleResults PossibleButtons { get; set; }

        public IDataOperationsService DataOperationsService { get; set; }

        public IUIMetadataService UIMetadataService { get; set; }

        public int? ObjectId { get; set; }

        public Dictionary<string, object> ValuesDict { get; set; }

        public bool DisableUIMetadataCache { get; set; }

        public bool IsExternalPrimaryMetadataStructureSource { get; set; }
    }
}
