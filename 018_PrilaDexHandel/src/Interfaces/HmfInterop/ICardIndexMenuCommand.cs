/*
 * Menu command callback that receives the current id, the selected ids and a test flag, and
 * returns a bool.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public delegate bool CardIndexMenuCommand(int currentId, List<int> selectedItemsIds, bool test);
}
