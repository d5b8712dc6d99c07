using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    /// <summary>
    /// Field lists with which document lines are read and written as BasePositionLight rows.
    /// Each list takes every field of the row, so reindexing, moving, sorting and removing see and write back the whole line.
    /// </summary>
    public static class BasePositionLightPropertyHelper
    {
        public readonly static string[] DoubleProductCheckProperties = BasePositionLight.Props;

        public readonly static string[] GetRemoveOperationProperties = BasePositionLight.Props;

        public readonly static string[] MovePositionProperties = BasePositionLight.Props;

        public readonly static string[] ReindexProperties = BasePositionLight.Props;

        public readonly static string[] RemoveSetWithPriceElementsProperties = BasePositionLight.Props;

        public readonly static string[] RemoveSetsAndElementsProperties = BasePositionLight.Props;

        public readonly static string[] SortPositionProperties = BasePositionLight.Props;

        public readonly static string[] ValidationProperties = BasePositionLight.Props;
    }
}
