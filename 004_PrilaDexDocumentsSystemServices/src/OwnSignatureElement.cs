/*
 * Wraps one ISign as an own-signature list element. Every instance shares one
 * OwnSignatureElementType, created the first time any instance reads Type and reused after that.
 */
namespace PrilaDex.DocumentsSystem.Services;

public class OwnSignatureElement : SignatureElement, IListedDetailedElement
{
    private static OwnSignatureElementType _type = null;

    public override IListedDetailedElementType Type
    {
        get
        {
            if (_type == null)
            {
                _type = new OwnSignatureElementType();
            }
            return _type;
        }
    }

    internal OwnSignatureElement(ISign sign):base(sign)
    {
    }
}
