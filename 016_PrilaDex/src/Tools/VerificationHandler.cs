using Symfonia.Common.Defs;

namespace PrilaDex.Tools
{
	/// <summary>
	/// It is used to verify controlled event
	/// </summary>
	/// <param name="parameter">parameter which has created controlled event</param>
	/// <param name="verified">returned value</param>
	public delegate IResult VerificationHandler(string parameter, out bool verified);
}
