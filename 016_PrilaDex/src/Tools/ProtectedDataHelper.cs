/*
 * Protect encodes a string as Base64 of its UTF-8 bytes, and Unprotect reverses that; both return
 * null when their catch block is reached.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace PrilaDex.Tools
{
	internal static class ProtectedDataHelper
	{
		private static byte[] additionalEntropy = { 0, 0, 0, 0, 0 };

		internal static string Protect(string str)
		{
			string protectedString = null;

			try
			{
				protectedString = Convert.ToBase64String(ASCIIEncoding.UTF8.GetBytes(str));
			}
			catch (CryptographicException)
			{}

			return protectedString;
		}

		/// <summary>
		/// Same as the two-argument overload, with the error text discarded.
		/// </summary>
		internal static string Unprotect(string str)
		{
			string error = null;
			return Unprotect(str, ref error);			
		}

		internal static string Unprotect(string str, ref string error)
		{
			string returnStr = null;
			try
			{
				// Reverses Protect by decoding the Base64 text to bytes and reading them as UTF-8.
				returnStr = ASCIIEncoding.UTF8.GetString(Convert.FromBase64String(str));
			}
			catch (CryptographicException ex)
			{
				error = ex.Message;
			}

			return returnStr;
		}
	}
}
