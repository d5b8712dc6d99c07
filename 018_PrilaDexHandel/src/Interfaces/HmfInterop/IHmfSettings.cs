/*
 * Declares one hook, OnCloseSettings, whose bool result implementations define.
 */
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfSettings
    {
        bool OnCloseSettings();
    }
}
