using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// Reads the operation id of the running product from a permission text
    /// ("{'Symfonia':'1000','SymfoniaERP':'...'}").
    /// </summary>
    public interface IOperationIdFromStringDecoder
    {
        OperationId Decode(string permission);
    }
}
