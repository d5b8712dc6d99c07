/*
 * Plain data holder with settable properties: a template name, an integer type and a catalog Guid.
 */
using System;

namespace PrilaDex.Handel.ApplicationLayer.Events
{
     public class RefreshRepXTemplatesEvent
     {
          public string Name { get; set; }
          public int Type { get; set; }
          public Guid Catalog { get; set; }
     }
}
