/*
 * Flat LightDataRow form of DocumentNumber: the five fields as auto-properties, plus a static name
 * list whose order matches their declaration.
 */
using System;

using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Metadane LighDateRow klasy DocumentNumber
    /// </summary>
    public class DocumentNumberLight : LightDataRow
    {
        #region Definicje właściwości
        public global::System.Int32 NumberInSeries { get; set; }
        /// <summary>
        /// Number is a reference type, so unlike the other four fields it starts as null rather
        /// than a zero or false default.
        /// </summary>
        public global::System.String Number { get; set; }
        public global::System.Int32 DepartmentInSeries { get; set; }
        public global::System.Int16 Period { get; set; }
        public global::System.Boolean IsIssued { get; set; }
        #endregion
        #region Instancja
        /// <summary>
        /// Lista właściwości naszej klasy.
        /// </summary>
        protected readonly static string[] LocalProps =
        {
            "NumberInSeries",
            "Number",
            "DepartmentInSeries",
            "Period",
            "IsIssued"
        };


        /// <summary>
        /// Właściwości naszej klasy.
        /// </summary>
        public static string[] Props
        {
            // Hands out the shared LocalProps array, not a copy, so any change a caller makes to
            // it is seen by every later reader.
            get { return LocalProps; }
        }
        #endregion
    }
}
