/*
 * Binds AttachmentTypePortfel to DeclarationType.CIT_EZ, the enum's first member with value 0, as
 * a compile-time constant.
 */
namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>Kinds of CIT/EZ attachments.</summary>
    public static class CITEZTypes
    {
        public const DeclarationType AttachmentTypePortfel = DeclarationType.CIT_EZ;
    }
}
