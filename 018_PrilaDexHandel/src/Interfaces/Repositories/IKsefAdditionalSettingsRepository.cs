/*
 * Reads and updates KSeF additional settings by setting type, and gives the schema variant number
 * for a document.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalSettingsRepository
  {
    KsefAdditionalSetting GetBySettingType(KsefAdditionalSettingsEnum ksefAdditionalSettingsEnum);
    void Update(KsefAdditionalSetting setting);
    int GetSchemaVariant(int documentId);
    }
}
