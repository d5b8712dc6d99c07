// Namespace that 004 DocumentsSystemManager imports; none of the types it uses from it is missing, so it is only declared.
namespace PrilaDex.DocumentsSystem.Services.BO { }
