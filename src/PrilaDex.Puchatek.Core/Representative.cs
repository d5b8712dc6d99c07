namespace PrilaDex.Puchatek.Core
{
    /// <summary>A person authorised to act for a client of the document exchange portal.</summary>
    public class Representative
    {
    }
}
