// 023 SenderVM imports this namespace; none of its types is used by a first-commit file,
// so it is declared here only so that its using line resolves.
namespace PrilaDex.Common.Controls.PopupWindow
{
}
