namespace PrilaDex.DocumentsSystem
{
    public interface ITaxDeclaration2
    {
    }
}
