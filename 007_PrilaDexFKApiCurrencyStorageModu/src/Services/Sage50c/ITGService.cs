/*
 * Checks, through the shared ITG COM object, whether an account string may serve as a storage,
 * transfer-opposite or rate-difference account, and whether a year id exists in the company data.
 * The three account checks follow one path. Empty input fails, the company year is set to the
 * current year id, and the account is looked up with InfoKonta. Leaf, type and flag rules are then
 * tested, and each positive dictionary slot of the account is matched against its segment of the
 * string. The first failed rule returns false.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using MXDokSage50;
using PrilaDex.FK.Api.DAL.Sage50.ITG;
using PrilaDex.FK.Api.Interfaces;
using System;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services.Sage50c
{
    public class ITGService: IITGService
    {
        IDateProvider dateProvider;
        ITGInitializer itg;
        IShowMessage showMessage;
        /// <summary>
        /// With an initializer present, its CurrentDate is aligned with the posting date before any
        /// check runs.
        /// </summary>
        public ITGService(IDateProvider dateProvider, ITGInitializer itg, IShowMessage showMessage)
        {
            this.dateProvider = dateProvider;
            this.itg = itg;
            this.showMessage = showMessage;
            if (this.itg != null)
                this.itg.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();
        }
        /// <summary>
        /// Storage accounts have the strictest rules. The account must exist (IdPK not 0), have
        /// Listek set, be of type konto_syntetyczne, carry flaga_op, and not have Podtyp
        /// konto_Podtyp_Bilansowe.
        /// </summary>
        public bool IsStorageAccountValid(string account)
        {
            if (string.IsNullOrEmpty(account))
                return false;

            var infoKonta = new InfoKonta();
            // The company year is set on the shared FirmaInfo before InfoKonta is opened and
            // queried, and it stays set after the call.
            this.itg.ITG.FirmaInfo.SetRok(dateProvider.GetCurrentYearId());
            infoKonta.Open(this.itg.ITG);
            infoKonta.Info(account);
            if (infoKonta.IdPK() == 0)
            {
                return false;
            }
            if (infoKonta.Listek == false)
            {
                return false;
            }
            if (infoKonta.Typ != (int)MXDokSage50.TKontoTyp.konto_syntetyczne)
            {
                return false;
            }
            // Flagi is masked with flaga_op and compared to it, so the test passes whenever that
            // bit is set, whatever the other flags hold.
            if (!(infoKonta.Flagi & (int)MXDokSage50.TKontaFlagi.flaga_op) .Equals( (int)MXDokSage50.TKontaFlagi.flaga_op))
            {
                return false;
            }
            if(infoKonta.Podtyp == (int)TKontoPodtyp.konto_Podtyp_Bilansowe)
            {
                return false;
            }
            // Slot i is checked against segment i+1, so segment 0 is matched to no slot, and empty
            // segments are kept, unlike in AccountModel.SetItems. For "201-2-5" with slots
            // [ogoloneSlownikiKontrahent, 0], only "2" is checked, by ContractorExistsByPos, and
            // the zero slot is skipped.
            var posList = account.Split('-');
            var dicts = infoKonta.Slownik();

            // The loop runs over the dictionary slots, so segments beyond the last slot are not
            // checked.
            for (int i = 0; i < dicts.Length; ++i)
            {
                if (dicts[i] > 0)
                {
                    // Four dictionary kinds use dedicated helpers. Any other positive dictionary
                    // number is passed with its segment to DictElementExistsByPos.
                    switch (dicts[i])
                    {
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiPracownik:
                            if (!ERPHelper.EmployeeExistsByPos(posList[i + 1])){
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiKontrahent:
                            if (!ERPHelper.ContractorExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiRachunekBankowy:
                            if (!ERPHelper.BankAccountExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiJednostkaOrganizacyjna:
                            if (!DbHelper.OfficeExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        default:
                            if (!ERPHelper.DictElementExistsByPos(dicts[i], posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same path as the storage check but without the Typ and Podtyp rules: an existing account
        /// with Listek and flaga_op set passes if every dictionary segment is found.
        /// </summary>
        public bool IsTransferOppositeAccountValid(string account)
        {
            if (string.IsNullOrEmpty(account))
                return false;

            var infoKonta = new InfoKonta();
            this.itg.ITG.FirmaInfo.SetRok(dateProvider.GetCurrentYearId());
            infoKonta.Open(this.itg.ITG);
            infoKonta.Info(account);
            if (infoKonta.IdPK() == 0)
            {
                return false;
            }
            if (infoKonta.Listek == false)
            {
                return false;
            }
           
            if (!(infoKonta.Flagi & (int)MXDokSage50.TKontaFlagi.flaga_op).Equals((int)MXDokSage50.TKontaFlagi.flaga_op))
            {
                return false;
            }
            var posList = account.Split('-');
            var dicts = infoKonta.Slownik();

            for (int i = 0; i < dicts.Length; ++i)
            {
                if (dicts[i] > 0)
                {
                    switch (dicts[i])
                    {
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiPracownik:
                            if (!ERPHelper.EmployeeExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiKontrahent:
                            if (!ERPHelper.ContractorExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiRachunekBankowy:
                            if (!ERPHelper.BankAccountExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiJednostkaOrganizacyjna:
                            if (!DbHelper.OfficeExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        default:
                            if (!ERPHelper.DictElementExistsByPos(dicts[i], posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rate-difference accounts must be of type konto_finansowe, and flaga_op and Podtyp are
        /// not checked. The dictionary segments are verified as in the other two checks.
        /// </summary>
        public bool IsRateDifferenceAccountValid(string account)
        {
            if (string.IsNullOrEmpty(account))
                return false;

            var infoKonta = new InfoKonta();
            this.itg.ITG.FirmaInfo.SetRok(dateProvider.GetCurrentYearId());
            infoKonta.Open(this.itg.ITG);
            infoKonta.Info(account);
            if (infoKonta.IdPK() == 0)
            {
                return false;
            }
            if (infoKonta.Listek == false)
            {
                return false;
            }
            if (infoKonta.Typ != (int)MXDokSage50.TKontoTyp.konto_finansowe)
            {
                return false;
            }
            var posList = account.Split('-');
            var dicts = infoKonta.Slownik();

            for (int i = 0; i < dicts.Length; ++i)
            {
                if (dicts[i] > 0)
                {
                    switch (dicts[i])
                    {
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiPracownik:
                            if (!ERPHelper.EmployeeExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiKontrahent:
                            if (!ERPHelper.ContractorExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiRachunekBankowy:
                            if (!ERPHelper.BankAccountExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        case (short)MXDokSage50.TSlowniki.ogoloneSlownikiJednostkaOrganizacyjna:
                            if (!DbHelper.OfficeExistsByPos(posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                        default:
                            if (!ERPHelper.DictElementExistsByPos(dicts[i], posList[i + 1]))
                            {
                                return false;
                            }
                            break;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Any exception from indexing FirmaInfo.Rok with the year id counts as invalid; a
        /// successful lookup returns true with no further checks.
        /// </summary>
        public bool IsITGYearDataValid(short yearId)
        {
            MXDokSage50.RokInfo rokInfo = null;

            try
            {
                rokInfo = this.itg.ITG.FirmaInfo.Rok[yearId];
            }
            catch
            {
                return false;
            }

            return true;

        }
    }
}
