// Namespaces of the documents repository that the documents system's services import; types the parts call
// are written in the folder of their namespace.
namespace PrilaDex.DocumentsRepository.BO { }
namespace PrilaDex.DocumentsRepository.Services { }
namespace PrilaDex.DocumentsRepository.Definitions { }
