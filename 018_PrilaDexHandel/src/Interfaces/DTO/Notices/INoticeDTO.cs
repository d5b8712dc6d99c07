/*
 * Exposes a single settable notice text string.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Notices
{
    public interface INoticeDTO
    {
        string NoticeText { get; set; }
    }
}
