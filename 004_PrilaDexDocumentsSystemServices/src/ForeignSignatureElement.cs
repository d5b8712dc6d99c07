/*
 * Wraps one ISign as a foreign-signature list element. Every instance shares one
 * ForeignSignatureElementType, created the first time any instance reads Type and reused after
 * that.
 */
namespace PrilaDex.DocumentsSystem.Services;

public class ForeignSignatureElement : SignatureElement, IListedDetailedElement
{
    private static ForeignSignatureElementType _type = null;

    public override IListedDetailedElementType Type
    {
        get
        {
            if (_type == null)
            {
                _type = new ForeignSignatureElementType();
            }
            return _type;
        }
    }

    internal ForeignSignatureElement(ISign sign):base(sign)
    {
    }
}
