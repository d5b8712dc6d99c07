/*
 * Joins the given lines with the platform newline and trims leading and trailing whitespace from
 * the combined text.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.Helpers
{
    public class StringHelper
    {
        public static string JoinLines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines).Trim(); 
        }
    }
}
