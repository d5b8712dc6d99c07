namespace PrilaDex.JPK.ApplicationLayer.Upload
{
    public class DaneAutoryzujace
    {
    }
}
