// A namespace that using lines of the first commit import; the files that import it use none of
// its types, so it is declared empty.
namespace PrilaDex.Handel.Interfaces.Scripting.KsefValidation.Models
{
}
