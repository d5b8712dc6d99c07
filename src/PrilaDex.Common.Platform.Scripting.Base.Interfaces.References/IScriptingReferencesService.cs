/*
 * Declares how script code obtains assemblies: GetAssemblies returns a set with no input, and the
 * two other methods load assemblies from a given directory.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.References;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.References
{
    public interface IScriptingReferencesService
    {
        IEnumerable<Assembly> GetAssemblies();
        IEnumerable<Assembly> LoadManufacturingAssemblliesFromDirectory(DirectoryInfo di);
        IEnumerable<Assembly> LoadAssembliesFromDirectory(DirectoryInfo di);
    }
}
