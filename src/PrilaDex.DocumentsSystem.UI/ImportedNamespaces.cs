// Namespaces that 005's documents-system UI files import and take no type from: an import of such a
// namespace resolves; types the parts call are written in the folder of their namespace.
namespace PrilaDex.DocumentsRepository.Definitions.Implementation { }
namespace PrilaDex.DocumentsRepository.UI { }
namespace PrilaDex.DocumentsRepository.BO.DataContracts { }
namespace PrilaDex.DocumentsRepository.BO.Enumerates { }
namespace PrilaDex.DocumentsSystem.BO.ImportExport { }
namespace PrilaDex.DocumentsSystem.Services.HomeElements { }
namespace PrilaDex.DocumentsSystem.Services.Configuration { }
namespace PrilaDex.DocumentsSystem.Services.Proxies { }
namespace PrilaDex.DocumentsSystem.Services.DocumentsWizard { }
namespace PrilaDex.DocumentsSystem.Services.Types { }
namespace PrilaDex.DocumentsSystem.Definitions.Services { }
namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Groups { }
namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Features { }
namespace PrilaDex.DocumentsSystem.UI.Forms.Extenders { }
namespace PrilaDex.DocumentsSystem.UI.Controls.DeclarationControlTabs { }
namespace PrilaDex.DocumentsDb.Common { }
namespace PrilaDex.UI.ListControl { }
namespace PrilaDex.UI.Repository { }
namespace PrilaDex.UI.Controls.Texts { }
namespace PrilaDex.UI.Tools { }
namespace PrilaDex.UI.Common { }
namespace PrilaDex.UI.Labels { }
