using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    public static class DeclarationFieldValueExtensions
    {
        /// <summary>The member of T named after the field's form item ("P_" and the item number: field 1460 is P_46),
        /// or defaultValue when T has no such member.</summary>
        public static T FieldNameToEnum<T>(this DeclarationFieldValueDTO field, T defaultValue) where T : struct
        {
            return Enum.TryParse("P_" + (field.FieldNumber - 1000) / 10, out T value) ? value : defaultValue;
        }
    }
}
