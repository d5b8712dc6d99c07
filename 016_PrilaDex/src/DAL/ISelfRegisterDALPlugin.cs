using Symfonia.Common.Defs;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.DAL;

namespace PrilaDex.DAL
{
	/// <summary>
	/// Represents DAL Plugin that register it self, usually adds some application tables etc anytime the schemas are verified.
	/// </summary>
	public interface ISelfRegisterDALPlugin : IDALPlugin
	{
		/// <summary>
		/// Register plugin mainly in dictionaries like fyle defs, tables, fields etc.
		/// </summary>
		IResult RegisterPlugin();
	}
}
