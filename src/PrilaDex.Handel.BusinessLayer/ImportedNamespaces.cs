// Namespaces of the trade business layer (PrilaDex.Handel.*, PrilaDex.HandelBLQueries.*) that the parts
// import and take no type from: an import of such a namespace resolves; the types that the parts' lines
// call are written in the folder named after their namespace (src/<Namespace>/).
namespace PrilaDex.Handel.BusinessLayer.Extensions { }
namespace PrilaDex.Handel.BusinessLayer.Services { }
namespace PrilaDex.Handel.BusinessLayer.Services.GetSetConfigParameters { }
namespace PrilaDex.Handel.BusinessLayer.Helpers { }
namespace PrilaDex.Handel.BusinessLayer.Repositories { }
namespace PrilaDex.Handel.BusinessLayer.Factories.ConfigFactories { }
namespace PrilaDex.Handel.BusinessLayer.Documents.EArchive.Helpers { }
namespace PrilaDex.HandelBLQueries.Contractors.Meta.Entities { }
namespace PrilaDex.Handel.BusinessLayer.Structures.Ksef { }
namespace PrilaDex.Handel.Core.Structures.EArchive { }
namespace PrilaDex.Handel.Core.Interfaces.Repositories.CompositeResults { }
namespace PrilaDex.Handel.Core.Interfaces.Repositories.DocumentExtendedEntities { }
namespace PrilaDex.Handel.BusinessLayer.Scripting { }
namespace PrilaDex.Handel.BusinessLayer.Connectors.Interfaces { }
namespace PrilaDex.Handel.BusinessLayer.Data { }
namespace PrilaDex.Handel.BusinessLayer.DTO.eArchive { }
namespace PrilaDex.Handel.Dal.Entities.Handel { }
namespace PrilaDex.Handel.DAL.Repositories.Documents.BasicDocuments { }
namespace PrilaDex.Handel.ApplicationLayer.Enums.EArchive { }
