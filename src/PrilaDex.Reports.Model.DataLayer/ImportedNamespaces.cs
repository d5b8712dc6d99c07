// Namespaces that 024's UserPermissionService imports and takes no type from.
namespace PrilaDex.Reports.Model.Inventory.Inventory { }
namespace PrilaDex.Reports.Module { }
