/*
 * Wraps one plugin's installation record in a seven-slot container, mapping Param1 to Param7 onto
 * an identifier, name, installed version, install date, optional modify date, backing data row and
 * live plugin object. One constructor reads a stored DocumentsSystemPluginsRow, and the other
 * builds an entry from the plugin alone, with no version, no row and the current time as install
 * date. CanUpgrade compares the installed version with the plugin's current version and walks back
 * along its upgrade chain.
 */
using System;
using Symfonia.Common.Defs;
using PrilaDex.ElectronicTaxDeclarations.Tools;
using PrilaDex.DocumentsSystem.Services.DataSet;

namespace PrilaDex.DocumentsSystem.Services
{
  public sealed class InstalledPlugin :
    SevenElementContainer<
      IIdentifier,
      string,
      PluginVersion,
      DateTime,
      DateTime?,
      DocumentsSystemPluginsDataSet.DocumentsSystemPluginsRow,
      IDocumentsSystemPlugin
    >
  {
    internal InstalledPlugin(
      DocumentsSystemPluginsDataSet.DocumentsSystemPluginsRow dataRow,
      IDocumentsSystemPlugin plugin
    )
        : base(
          new CIdentifier(dataRow.Id, dataRow.Guid),
          dataRow.Name,
          new PluginVersion(new Version(dataRow.Version)),
          dataRow.InstallDate,
          null,
          dataRow,
          plugin)
    {
      if (!dataRow.IsModifyDateNull())
      {
        // IsModifyDateNull is checked first because the getter of a typed DataSet column throws
        // when the stored value is DBNull.
        Param5 = dataRow.ModifyDate;
      }
    }

    /// <summary>
    /// InstalledVersion stays null here, so CanUpgrade reports false for such entries.
    /// </summary>
    internal InstalledPlugin(IDocumentsSystemPlugin plugin)
        : base(
          new CIdentifier(plugin.Identifier),
          plugin.Name,
          null,
          DateTime.Now,
          null,
          null,
          plugin)
    {
    }

    public string Name
    {
      get { return Param2; }
    }

    public IDocumentsSystemPlugin Plugin
    {
      get { return Param7; }
      internal set
      {
        Param7 = value;
      }
    }

    public PluginVersion InstalledVersion
    {
      get { return Param3; }
    }

    /// <summary>
    /// Example: installed is 1.0 and current is 1.2, whose DirectUpgradeFrom is 1.1, whose own
    /// DirectUpgradeFrom is 1.0; the walk reaches 1.0 and returns true. If the chain reaches null
    /// first, the result is false.
    /// </summary>
    public bool CanUpgrade
    {
      get
      {
        if ((null != InstalledVersion)
              && (!InstalledVersion.Equals(Plugin.CurrentVersion)))
        {
          return _CanUpgrade(Plugin.CurrentVersion);
        }
        return false;
      }
    }

    public DateTime InstalledDate
    {
      get { return Param4; }
    }

    public DateTime? ModifyDate
    {
      get { return Param5; }
    }

    /// <summary>
    /// Falls back to the install date while no modify date has been set.
    /// </summary>
    public DateTime LastModificationDate
    {
      get
      {
        return ModifyDate.HasValue ? ModifyDate.Value : InstalledDate;
      }
    }

    internal IIdentifier Id
    {
      get { return Param1; }
    }

    internal DocumentsSystemPluginsDataSet.DocumentsSystemPluginsRow DataRow
    {
      get { return Param6; }
    }

    /// <summary>
    /// Recursive: returns true when toCheck equals the installed version, otherwise retries with
    /// toCheck.DirectUpgradeFrom, and returns false once that link is null.
    /// </summary>
    private bool _CanUpgrade(PluginVersion toCheck)
    {
      if (toCheck.Equals(InstalledVersion))
        return true;
      else if (null != toCheck.DirectUpgradeFrom)
      {
        return _CanUpgrade(toCheck.DirectUpgradeFrom);
      }
      else
        return false;
    }
  }
}
