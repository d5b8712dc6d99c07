/*
 * Thin wrappers that pass a ListedDetailedElementLock's Name and LockType to FDALResourceLocks, to
 * take or release that resource lock, and return its result unchanged.
 */
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;

using PrilaDex.Common;

namespace PrilaDex.Tools
{
  public static class ListedDetailedElementLockService
  {
    public static IResult LockResource(ListedDetailedElementLock resource)
    {
      IResult result = FDALResourceLocks.LockResource(resource.Name, resource.LockType);
      return result;
    }

    public static IResult UnlockResource(ListedDetailedElementLock resource)
    {
      IResult result = FDALResourceLocks.UnLockResource(resource.Name, resource.LockType);
      return result;
    }
  }
}
