// Namespaces under PrilaDex.FK.Api that the parts' using lines name and that hold none of the types they use.
namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO { }
namespace PrilaDex.FK.Api.Interfaces.Models.Keys { }
namespace PrilaDex.FK.Api.Interfaces.Messages { }
namespace PrilaDex.FK.Api.Interfaces.DAL { }
namespace PrilaDex.FK.Api.Interfaces.BL { }
namespace PrilaDex.FK.Api.DAL { }
namespace PrilaDex.FK.Api.DAL.Sage50.Wrappers { }
namespace PrilaDex.FK.Api.BusinessLayer.Extensions { }
namespace PrilaDex.FK.Api.BusinessLayer.Services.StorageLogic { }
namespace PrilaDex.FK.Api.BusinessLayer.Services.InventoryLogic { }
namespace PrilaDex.FK.Api.ApplicationLayer.Server.Helpers { }
