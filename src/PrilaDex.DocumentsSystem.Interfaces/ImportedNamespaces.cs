// Namespace that 004 PersonalizedUsersWizardService and 005 DocumentsSystem.UI/PersonalizedUserUIManagementPlugin imports; none of the types it uses from it is missing, so it is only declared.
namespace PrilaDex.DocumentsSystem.Interfaces { }
