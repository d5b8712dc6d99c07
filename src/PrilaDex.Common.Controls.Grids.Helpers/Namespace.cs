// 017's repositories import this namespace; none of its types is used by a first-commit file,
// so it is declared here only so that their using line resolves.
namespace PrilaDex.Common.Controls.Grids.Helpers
{
}
