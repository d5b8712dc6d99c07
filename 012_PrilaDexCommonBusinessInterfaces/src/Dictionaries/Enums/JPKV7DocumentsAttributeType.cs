/*
 * Byte-sized filter for JPKV7 document attributes: sale, purchase or any.
 */
namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Enums
{
    public enum JPKV7DocumentsAttributeType : byte
    {
        Sale = 0,
        Purchase = 1,
        Any = 2
    }
}
