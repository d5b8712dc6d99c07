namespace PrilaDex.Common.Interfaces.Cryptography
{
    /// <summary>
    /// Encrypts data that the program stores (KSeF documents ...) with the program's symmetric
    /// key, and decrypts it again.
    /// </summary>
    public interface ISymmetricCryptographyService
    {
        byte[] Encrypt(byte[] data);

        byte[] Decrypt(byte[] data);
    }
}
