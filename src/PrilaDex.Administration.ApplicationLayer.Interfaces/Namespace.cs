// The namespace that 010 CompanyListUIService names in a using line; none of the types it reads
// from there is left in the first commit, so it is declared empty.
namespace PrilaDex.Administration.ApplicationLayer.Interfaces
{
}
