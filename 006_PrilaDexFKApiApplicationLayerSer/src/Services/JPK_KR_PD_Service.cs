/*
 * Reads, copies and corrects the per-year JPK_KR_PD settings kept by the metadata service under
 * module code FKF, with arrangement references resolved through the accounting arrangement
 * repository. Every read and update goes through GetJPKSettingsDTO or a metadata Update call that
 * throws InvalidOperationException on a null or error result. Copying between years maps each
 * arrangement by name, because arrangement ids differ per year. Clearing runs after an arrangement
 * is deleted, so no setting keeps pointing at it.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
  public class JPK_KR_PD_Service : IJPK_KR_PD_Service
  {
    private readonly IMetadataDTOGenericService _metadataDTOService;
    private readonly IGenericRepository<AccountingArrangementDTO> _accountingArrangementsRepository;
    public JPK_KR_PD_Service(IMetadataDTOGenericService metadataDTOService, IGenericRepository<AccountingArrangementDTO> accountingArrangementsRepository)
    {
      this._metadataDTOService = metadataDTOService;
      this._accountingArrangementsRepository = accountingArrangementsRepository;
    }
    /// <summary>
    /// A null settings object, a null wrapper and a stored value of 0 all yield false. A null int?
    /// compared with &gt; 0 evaluates to false.
    /// </summary>
    public bool IsBalanceArrangementSet(int yearId)
    {
      JPK_KR_PD_Settings jPKSettingsDTO = GetJPKSettingsDTO(yearId);
      if (jPKSettingsDTO == null)
        return false;
      IDictionaryTypeWrapper<int> balanceArrangement = jPKSettingsDTO.BalanceArrangement;
      int? value = balanceArrangement != null ? new int?(((ISimpleTypeWrapper<int>)balanceArrangement).Value) : new int?();
      return value > 0;
    }
    public bool IsProfitAndLossArrangementSet(int yearId)
    {
      JPK_KR_PD_Settings jPKSettingsDTO = GetJPKSettingsDTO(yearId);
      if (jPKSettingsDTO == null)
        return false;
      IDictionaryTypeWrapper<int> profitAndLossArrangement = jPKSettingsDTO.ProfitAndLossArrangement;
      int? value = profitAndLossArrangement != null ? new int?(((ISimpleTypeWrapper<int>)profitAndLossArrangement).Value) : new int?();
      return value > 0;
    }
    /// <summary>
    /// The year id is the record key, and the FKF module code scopes the read.
    /// </summary>
    public JPK_KR_PD_Settings GetJPKSettingsDTO(int yearId)
    {
      JPK_KR_PD_Settings settings;
      OperationResult initial = this._metadataDTOService.Read<JPK_KR_PD_Settings>(out settings, yearId, new Dictionary<string, object>()
      {
        {
          "ModuleCode",
          (object) "FKF"
        }
      });
      // A null result counts as an error. The exception text joins a fixed header and the first
      // message, if any, with a newline.
      if (initial?.IsError ?? true)
        throw new InvalidOperationException(string.Join(Environment.NewLine, "Błąd odczytu ustawień JPK_KR_PD:", initial?.Messages?.FirstOrDefault<DataFieldMessage>()?.Message));
      return settings;
    }
    /// <summary>
    /// When the source year has no unit type, nothing is copied and the destination is left
    /// unchanged.
    /// </summary>
    public void CopyJPKSettings(int sourceYearId, int destYearId)
    {
      JPK_KR_PD_Settings jpkSettingsDto = this.GetJPKSettingsDTO(sourceYearId);
      ISimpleTypeWrapper<string> unitType = (ISimpleTypeWrapper<string>) jpkSettingsDto.UnitType;
      if (unitType.Value == null)
        return;
      // The destination record is read first and then overwritten field by field, so its other
      // fields are kept when the whole object is updated.
      JPK_KR_PD_Settings jpkSettings = this.GetJPKSettingsDTO(destYearId);
      ((ISimpleTypeWrapper<int>) jpkSettings.BalanceArrangement).Value = this.GetSuitableArrangementId(AccountingArrangementType.Bilance, sourceYearId, ((ISimpleTypeWrapper<int>) jpkSettingsDto.BalanceArrangement).Value, destYearId);
      ((ISimpleTypeWrapper<int>) jpkSettings.ProfitAndLossArrangement).Value = this.GetSuitableArrangementId(AccountingArrangementType.RachunekWynikow, sourceYearId, ((ISimpleTypeWrapper<int>) jpkSettingsDto.ProfitAndLossArrangement).Value, destYearId);
      ((ISimpleTypeWrapper<string>) jpkSettings.UnitType).Value = unitType.Value;
      // Unlike the arrangements, the flat-rate flag and the unit type are copied as plain values.
      jpkSettings.FlatRateTaxPayer.Value = jpkSettingsDto.FlatRateTaxPayer.Value;
      OperationResult operationResult = this._metadataDTOService.Update<JPK_KR_PD_Settings>(jpkSettings, new Dictionary<string, object>()
      {
        {
          "ModuleCode",
          (object) "FKF"
        },
        {
          "Id",
          (object) destYearId
        }
      }, true);
      if (operationResult?.IsError ?? true)
        throw new InvalidOperationException(string.Join(Environment.NewLine, "Błąd kopiowania ustawień JPK_KR_PD:", operationResult?.Messages?.FirstOrDefault<DataFieldMessage>()?.Message));
    }
    /// <summary>
    /// Resolves a source-year arrangement id to the destination-year arrangement of the same type
    /// with the same name. For example, source id 4 whose name matches destination id 9 gives 9.
    /// The result is 0 when the source arrangement or any same-named destination arrangement is
    /// missing.
    /// </summary>
    private int GetSuitableArrangementId(AccountingArrangementType arrangementType, int sourceYearId, int sourceArrangementId, int destYearId)
    {
      // If ReadByPK yields null, the one-element list holds null and FirstOrDefault returns null,
      // which leads to 0.
      AccountingArrangementDTO arrangementDTO = this.GetAccountingArrangements(arrangementType, sourceYearId, new int?(sourceArrangementId)).FirstOrDefault<AccountingArrangementDTO>();
      if (arrangementDTO == null)
        return 0;
      string sourceName = arrangementDTO.Name;
      // When several destination arrangements share the name, the first one the repository returns
      // wins.
      AccountingArrangementDTO destArrangement = this.GetAccountingArrangements(arrangementType, destYearId).FirstOrDefault<AccountingArrangementDTO>((Func<AccountingArrangementDTO, bool>) (a => a.Name == sourceName));
      return destArrangement == null ? 0 : destArrangement.Id;
    }
    private IEnumerable<AccountingArrangementDTO> GetAccountingArrangements(
      AccountingArrangementType type,
      int yearId,
      int? accountingArrangementId = null)
    {
      // A lookup by key does not filter on type; only the unkeyed branch applies the type filter.
      if (accountingArrangementId.HasValue)
        return (IEnumerable<AccountingArrangementDTO>) new List<AccountingArrangementDTO>()
        {
          this._accountingArrangementsRepository.ReadByPK((object) yearId, (object) accountingArrangementId)
        };
      // The enums are compared through their integer values.
      return this._accountingArrangementsRepository.Read(dto => dto.YearId == yearId && (int) dto.Type == (int) type, null);
    }
    /// <summary>
    /// Resets to 0 any arrangement reference in the year's settings that equals the deleted id. The
    /// balance and profit-and-loss references are checked independently, so both can be cleared in
    /// one call.
    /// </summary>
    public void CheckAndUpdateJPKSettings(int yearId, int deletedArrangementId)
    {
      JPK_KR_PD_Settings jpkSettingsDto = this.GetJPKSettingsDTO(yearId);
      // Settings without a unit type are treated as not configured and are skipped.
      if (((ISimpleTypeWrapper<string>) jpkSettingsDto.UnitType).Value == null)
        return;
      if (((ISimpleTypeWrapper<int>) jpkSettingsDto.BalanceArrangement).Value == deletedArrangementId)
        ((ISimpleTypeWrapper<int>) jpkSettingsDto.BalanceArrangement).SetValue(0);
      if (((ISimpleTypeWrapper<int>) jpkSettingsDto.ProfitAndLossArrangement).Value == deletedArrangementId)
        ((ISimpleTypeWrapper<int>) jpkSettingsDto.ProfitAndLossArrangement).SetValue(0);
      // The update is written only when at least one reference was actually reset.
      if (!((MetadataDTOWrapper) jpkSettingsDto).IsChanged)
        return;
      this.UpdateJPKSettings(yearId, jpkSettingsDto);
    }
    /// <summary>
    /// The year id serves as the record key, alongside the FKF module code. A null or error result
    /// throws.
    /// </summary>
    public void UpdateJPKSettings(int yearId, JPK_KR_PD_Settings settings)
    {
      OperationResult operationResult = this._metadataDTOService.Update<JPK_KR_PD_Settings>(settings, new Dictionary<string, object>()
      {
        {
          "ModuleCode",
          (object) "FKF"
        },
        {
          "Id",
          (object) yearId
        }
      }, true);
      if (operationResult?.IsError ?? true)
        throw new InvalidOperationException(string.Join(Environment.NewLine, "Błąd aktualizacji ustawień JPK_KR_PD:", operationResult?.Messages?.FirstOrDefault<DataFieldMessage>()?.Message));
    }
  }
}
