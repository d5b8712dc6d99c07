/*
 * A mutable value type carrying an advance invoice's id, shortcut, date and two flags: whether it
 * is in the buffer and whether it is final.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
  public struct AdvanceInvoiceDTO
  {
    public int Id { get; set; }
    public string Shortcut { get; set; }
    public DateTime Date { get; set; }
    public bool InBuffer { get; set; }
    public bool IsFinal { get; set; }
  }
}
