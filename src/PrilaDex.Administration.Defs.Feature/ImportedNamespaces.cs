// A namespace the documents system's XML parser imports; none of its types is used by the program's files.
namespace PrilaDex.Administration.Defs.Feature { }
