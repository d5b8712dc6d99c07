namespace PrilaDex.Common.Interfaces.Cryptography
{
    public interface ISymmetricCryptographyService
    {
    }
}
