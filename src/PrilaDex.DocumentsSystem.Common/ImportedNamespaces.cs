// Namespace that 016 PersonalizedUserService and 005 SalesDocHomePageElement import; none of the
// types they use from it is missing, so it is only declared.
namespace PrilaDex.DocumentsSystem.Common { }
