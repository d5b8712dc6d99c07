// Namespaces of the documents system that 001's trade document services import and take no type from yet:
// an import of such a namespace resolves; types the parts call are written in the folder of their namespace.
namespace PrilaDex.DocumentsSystem.Definitions { }
namespace PrilaDex.DocumentsSystem.Definitions.DTO { }
