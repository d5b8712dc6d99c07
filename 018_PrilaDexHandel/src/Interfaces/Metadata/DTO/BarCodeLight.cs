/*
 * Flat LightDataRow counterpart of BarCode, with UnitTypeGuid as a bare Guid that is Guid.Empty
 * when unset.
 */
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class BarCodeLight : LightDataRow
    {
        public int Id { get; set; }


        public Guid UnitTypeGuid { get; set; }


        public string BarCodeValue { get; set; }


        public bool SendToKSeF { get; set; }
        /// <summary>
        /// LocalProps must list every property, and Props returns that one shared array.
        /// </summary>
        protected static readonly string[] LocalProps = { nameof(Id), nameof(UnitTypeGuid), nameof(BarCodeValue), nameof(SendToKSeF)}; public static string[] Props { get { return LocalProps; } }
    }
}
