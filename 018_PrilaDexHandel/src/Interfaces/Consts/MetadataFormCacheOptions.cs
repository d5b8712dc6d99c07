/*
 * Holds four string constants, each equal to its own name, that identify the available metadata
 * form cache modes.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
  public static class MetadataFormCacheOptions
  {
    public const string Disabled = "Disabled";
    public const string PreallocateOnLogon = "PreallocateOnLogon";
    public const string PreallocateOnCardIndexOpen = "PreallocateOnCardIndexOpen";
    public const string RevertOnClose = "RevertOnClose";
  }
}
