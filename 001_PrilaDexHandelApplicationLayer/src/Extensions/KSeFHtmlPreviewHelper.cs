/*
 * Builds the parameter dictionary for an HTML preview of a KSeF document from a grid row, reading
 * the row through a thread-safe wrapper.
 */
using PrilaDex.Common.Application.Extensions;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Extensions
{
     public class KSeFHtmlPreviewHelper
     {
          public static Dictionary<string, object> GetAdditionalParameters(object currentRow)
          {
               SafeGridRow safeRow = currentRow.GetThreadSafeRow();
               // An invalid row gives null instead of a dictionary, so callers must check for it.
               // EmptyDocument and PreviewType are always set to the same fixed values.
               if (safeRow.IsValid)
               {
                    return new Dictionary<string, object>
                    {
                         ["Id"] = safeRow["Id"],
                         ["Guid"] = safeRow["GuidKsef"],
                         ["DocumentNumber"] = safeRow["Code"],
                         ["DocumentNumberKSeF"] = safeRow["NumberKsef"],
                         ["EmptyDocument"] = true,
                         ["PreviewType"] = "KSeFDocument"
                    };
               }
               return null;
          }
     }
}
