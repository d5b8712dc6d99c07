/*
 * Checks accounts against the ITG session for the current year. Each of the three account checks
 * sets the session's year from the date provider, looks the account up through InfoKonta and
 * applies its own rules on type and flags. For each dictionary level of the account, it then
 * confirms that the matching segment of the account number names an existing employee, contractor,
 * bank account, office or dictionary element. IsITGYearDataValid only tests whether the year can
 * be read.
 */
#region

using MXDokFKForte;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.DAL.ITG;
using PrilaDex.FK.Api.Interfaces;
using System;

using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
#endregion

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public class ITGService : IITGService
    {
        private IDateProvider dateProvider;
        private ITGInitializer itg;
        private IShowMessage showMessage;

        /// <summary>
        /// The ITG session date is set to the current posting date only when an initializer is
        /// given.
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
        /// Accepts only an existing account with Listek set, of type tknBilans, with the fkMagazyn
        /// flag, not of subtype pkBufora, whose dictionary segments all resolve; an empty or null
        /// account is rejected at once.
        /// </summary>
        public bool IsStorageAccountValid(string account)
        {
            if (String.IsNullOrEmpty(account))
                return false;

            InfoKonta infoKonto = new InfoKontaClass();

            // The year is set before opening InfoKonta so the lookup runs against the provider's
            // current year.
            itg.ITG.FirmaInfo.SetRok(dateProvider.GetCurrentYearId());
            infoKonto.Open(itg.ITG);
            infoKonto.Info(account);

            // An IdPK of 0 rejects the account before any other rule is checked.
            if (infoKonto.IdPK() == 0)
            {
                return false;
            }
            else if (infoKonto.Listek == false)
            {
                return false;
            }
            else if (infoKonto.Typ != (int)MXDokFKForte.TypKonta.tknBilans)
            {
                return false;
            }
            else if ((infoKonto.Flagi & (int)FlagiKonta.fkMagazyn) != (int)FlagiKonta.fkMagazyn)
            {
                return false;
            }
            else if (infoKonto.Podtyp == (int)MXDokFKForte.PodtypKonta.pkBufora)
            {
                return false;
            }
            else
            {
                // Segments come from splitting on '-', and dictionary level i is checked against
                // segment i+1, so for 'A-B-C' with two levels B and C are checked; levels of 0 or
                // less are skipped.
                string[] slownikiPozycje = account.Split('-');

                int[] slowniki = infoKonto.Slownik();

                for (int i = 0; i < slowniki.Length; i++)
                {
                    if (slowniki[i] > 0)
                    {
                        // Four dictionary kinds have their own lookups; any other positive id is
                        // looked up as a generic dictionary element under that id.
                        switch (slowniki[i])
                        {
                            case (int)PozSlowniki.Pracownik:
                                if (!ERPHelper.EmployeeExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.Kontrahent:
                                if (!ERPHelper.ContractorExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.RachunekBankowy:
                                if (!ERPHelper.BankAccountExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.Urzad:
                                if (!DbHelper.OfficeExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;

                            default:
                                if (!ERPHelper.DictElementExistsByPos(slowniki[i], slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;

                        }

                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Like the storage check but without the type and pkBufora rules: an existing account with
        /// Listek set and the fkMagazyn flag, whose dictionary segments resolve.
        /// </summary>
        public bool IsTransferOppositeAccountValid(string account)
        {
            if (String.IsNullOrEmpty(account))
                return false;

            InfoKonta infoKonto = new InfoKontaClass();

            itg.ITG.FirmaInfo.SetRok(dateProvider.GetCurrentYearId());
            infoKonto.Open(itg.ITG);
            infoKonto.Info(account);

            if (infoKonto.IdPK() == 0)
            {
                return false;
            }
            else if (infoKonto.Listek == false)
            {
                return false;
            }
            else if ((infoKonto.Flagi & (int)FlagiKonta.fkMagazyn) != (int)FlagiKonta.fkMagazyn)
            {
                return false;
            }
            else
            {
                // Segment i+1 of the '-'-split account is checked for each positive dictionary
                // level i, as in IsStorageAccountValid.
                string[] slownikiPozycje = account.Split('-');

                int[] slowniki = infoKonto.Slownik();

                for (int i = 0; i < slowniki.Length; i++)
                {
                    if (slowniki[i] > 0)
                    {
                        switch (slowniki[i])
                        {
                            case (int)PozSlowniki.Pracownik:
                                if (!ERPHelper.EmployeeExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.Kontrahent:
                                if (!ERPHelper.ContractorExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.RachunekBankowy:
                                if (!ERPHelper.BankAccountExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.Urzad:
                                if (!DbHelper.OfficeExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;

                            default:
                                if (!ERPHelper.DictElementExistsByPos(slowniki[i], slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;

                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Requires an existing account with Listek set and of type tknWynik; the fkMagazyn flag is
        /// not checked here, and dictionary segments are resolved as in the other checks.
        /// </summary>
        public bool IsRateDifferenceAccountValid(string account)
        {
            if (String.IsNullOrEmpty(account))
                return false;

            InfoKonta infoKonto = new InfoKontaClass();

            itg.ITG.FirmaInfo.SetRok(dateProvider.GetCurrentYearId());
            infoKonto.Open(itg.ITG);
            infoKonto.Info(account);

            if (infoKonto.IdPK() == 0)
            {
                return false;
            }
            else if (infoKonto.Listek == false)
            {
                return false;
            }
            else if (infoKonto.Typ != (int)TypKonta.tknWynik)
            {
                return false;
            }
            else
            {
                string[] slownikiPozycje = account.Split('-');

                int[] slowniki = infoKonto.Slownik();

                // The first failing dictionary lookup returns false; reaching the end of the loop
                // means every level resolved.
                for (int i = 0; i < slowniki.Length; i++)
                {
                    if (slowniki[i] > 0)
                    {
                        switch (slowniki[i])
                        {
                            case (int)PozSlowniki.Pracownik:
                                if (!ERPHelper.EmployeeExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.Kontrahent:
                                if (!ERPHelper.ContractorExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.RachunekBankowy:
                                if (!ERPHelper.BankAccountExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;
                            case (int)PozSlowniki.Urzad:
                                if (!DbHelper.OfficeExistsByPos(slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;

                            default:
                                if (!ERPHelper.DictElementExistsByPos(slowniki[i], slownikiPozycje[i + 1]))
                                {
                                    return false;
                                }
                                break;

                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Returns false when reading the year info for yearId throws any exception, and true
        /// otherwise.
        /// </summary>
        public bool IsITGYearDataValid(short yearId)
        {
            try
            {
                RokInfo rokInfo = itg.ITG.FirmaInfo.get_Rok(yearId);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
