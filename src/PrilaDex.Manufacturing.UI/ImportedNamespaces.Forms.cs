// Namespaces that the scheduler window (020 UIScheduler.6.cs) names in its using aliases and takes no
// type from: an alias to such a namespace resolves. No segment hides a name the files use.
namespace PrilaDex.Manufacturing.UI.Menu.WMS { }
namespace PrilaDex.Manufacturing.UI.Menu.Production.Simulation { }
namespace PrilaDex.Manufacturing.Reports.WMS { }
namespace PrilaDex.Manufacturing.Api.EntryExit.StockMovement { }
namespace PrilaDex.Manufacturing.Api.EntryExit.ProductionMaking { }
namespace PrilaDex.Manufacturing.Api.EntryExit.ProductionOrder { }
namespace PrilaDex.Manufacturing.Core.Business.Routes { }
