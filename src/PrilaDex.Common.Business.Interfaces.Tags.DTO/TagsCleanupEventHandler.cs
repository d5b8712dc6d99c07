/*
 * Event handler delegate taking a sender and plain EventArgs, so it carries no extra data.
 */
namespace PrilaDex.Common.Business.Interfaces.Tags.DTO
{
    public delegate void TagsCleanupEventHandler(object sender, System.EventArgs e);
}
