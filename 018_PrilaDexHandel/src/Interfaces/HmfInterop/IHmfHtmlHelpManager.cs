/*
 * Returns help URLs: the index page, or the page for a numeric topic.
 */
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
  public interface IHmfHtmlHelpManager
  {
        string GetHelpIndexURL();
        string GetHelpContextURL(uint topic);
    }
}
