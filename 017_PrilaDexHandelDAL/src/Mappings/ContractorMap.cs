/*
 * Converts contractor records in both directions between the common module's IContractor and the
 * business-layer Contractor entity. MapContractor builds a fresh Contractor. It copies the scalar
 * fields, flattens the main phone/e-mail contact and the main postal address, and picks out the
 * main bank account. It also reads the correspondence address and a fixed set of named extended
 * attributes, and parses the tag, catalog and kind shortcuts. MapToCMNContractor goes the other
 * way: Id -1 creates a new common contractor through FContractors.NewContractor, any other Id
 * loads the existing one through GetContractor and merges into it, and both paths finish by
 * setting tag, catalog and kind through FContractors setters. The attribute names and the address
 * names "adres domyślny", "adres korespondencyjny" and "domyślny adres IT" are shared keys that
 * must stay identical in both methods.
 */
namespace PrilaDex.Handel.Dal.Mappings
{
    using System;
    using Symfonia.Common.Subjects.Contractors;
    using PrilaDex.Handel.BusinessLayer.Entities;
    using Symfonia.Common.Subjects.Contacts;
    using Symfonia.Common.Subjects.Persons;
    using Symfonia.Common.Subjects.BankingInfos;
    using Symfonia.Common.StructTree.Struct;

    /// <summary>
    /// Kontrahenci
    /// </summary>
    public class ContractorMap
    {
        /// <summary>
        /// Stała do obsłuki wartości pola dictionary'ego przetrzymującego rozszerzenie encji klasy Contractor dla pola Znacznik
        /// </summary>
        public const int CiZNACZNIK = 8205;

        /// <summary>
        /// Stała do obsłuki wartości pola dictionary'ego przetrzymującego rozszerzenie encji klasy Contractor dla pola Rodzaj
        /// </summary>
        public const int CiRODZAJ = 8209;

        /// <summary>
        /// Stała do obsłuki wartości pola dictionary'ego przetrzymującego rozszerzenie encji klasy Contractor dla pola Katalog
        /// </summary>
        public const int CiKATALOG = 8210;


        /// <summary>
        /// Metoda mapuje typ kontrahenta z modułu wspólnego do obiektu biznesowego typu Contractor
        /// </summary>
        /// <param name="cmnContractor"></param>
        /// <param name="contractor"></param>
        public static void MapContractor(IContractor cmnContractor, out Contractor contractor)
        {
            // A null source yields a null out parameter rather than an empty Contractor, so
            // callers must check the result.
            if (cmnContractor == null)
            {
                contractor = null;
                return;
            }

            contractor = new Contractor();
            // Only the integer part of the common identifier is kept; MapToCMNContractor later
            // loads contractors by this integer together with Guid.Empty.
            contractor.Id = cmnContractor.Id.IntId;

            contractor.Active = cmnContractor.Active;
            contractor.Shortcut = cmnContractor.Shortcut;
            contractor.Name = cmnContractor.Name;
            // Name parts come from the main person; without one they become empty strings, and
            // MapToCMNContractor treats two empty parts as "no person".
            contractor.FirstName = cmnContractor.MainPerson != null ? cmnContractor.MainPerson.Firstname : "";
            contractor.LastName = cmnContractor.MainPerson != null ? cmnContractor.MainPerson.Surname : "";

            contractor.NIP = cmnContractor.NIP;
            contractor.PESEL = cmnContractor.PESEL;

            contractor.REGON = cmnContractor.REGON;
            contractor.VIES = cmnContractor.VIES;
            contractor.VATPayerActive = cmnContractor.VATPayerActive;

            contractor.Limit = cmnContractor.Limit;
            contractor.LimitAmount = cmnContractor.LimitAmount;
            contractor.Negotiation = cmnContractor.Negotiation;
            // Without a kind the id falls back to 0.
            contractor.ContractorKindId = cmnContractor.RodzajKh != null ? cmnContractor.RodzajKh.Id.IntId : 0;

            // Contact and MainTeleITContact are each checked, so a contractor lacking either gets
            // empty strings, not nulls, for all five IT fields.
            contractor.Email = cmnContractor.Contact != null && cmnContractor.Contact.MainTeleITContact != null ? cmnContractor.Contact.MainTeleITContact.Email1 : "";
            contractor.Fax = cmnContractor.Contact != null && cmnContractor.Contact.MainTeleITContact != null ? cmnContractor.Contact.MainTeleITContact.Fax : "";
            contractor.Phone = cmnContractor.Contact != null && cmnContractor.Contact.MainTeleITContact != null ? cmnContractor.Contact.MainTeleITContact.Telephone1 : "";
            contractor.Phone2 = cmnContractor.Contact != null && cmnContractor.Contact.MainTeleITContact != null ? cmnContractor.Contact.MainTeleITContact.Telephone2 : "";
            contractor.WWW = cmnContractor.Contact != null && cmnContractor.Contact.MainTeleITContact != null ? cmnContractor.Contact.MainTeleITContact.WWW : "";

            // Same pattern for the main postal address: a missing Contact or MainPostOfficeAddress
            // gives empty strings for all seven fields.
            contractor.Country = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.Country : "";
            contractor.Province = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.Province : "";
            contractor.City = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.Place : "";
            contractor.Street = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.Street : "";
            contractor.HouseNumber = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.HouseNo : "";
            contractor.FlatNumber = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.ApartmentNo : "";
            contractor.PostalCode = cmnContractor.Contact != null && cmnContractor.Contact.MainPostOfficeAddress != null ? cmnContractor.Contact.MainPostOfficeAddress.PostCode : "";

            // The main account is matched by Guid against the Accounts list and the first match
            // wins; if none matches, BankName and AccountNo keep their defaults.
            if (cmnContractor.BankingInfo != null && cmnContractor.BankingInfo.MainAccount != null)
            {
                foreach (IAccount a in cmnContractor.BankingInfo.Accounts)
                {
                    if (a.Id.GuidId == cmnContractor.BankingInfo.MainAccount.Id.GuidId)
                    {
                        contractor.BankName = a.BankName;
                        contractor.AccountNo = a.AccountNo;
                        break;
                    }
                }
            }
            IPostOfficeAddress poa = null;
            // The correspondence address is looked up by its fixed name in the PostOfficeAddresses
            // dictionary.
            if (cmnContractor.Contact != null && cmnContractor.Contact.PostOfficeAddresses != null)
            {
                // When it is missing, an empty address with that name is created and added to the
                // source contact, so reading a contractor can add an entry to the common object's
                // address collection.
                if (!cmnContractor.Contact.PostOfficeAddresses.TryGetValue("adres korespondencyjny", out poa))
                {
                    poa = new CPostOfficeAddress();
                    poa.AddressName = "adres korespondencyjny";
                    if (cmnContractor.Contact.AddPostOfficeAddress(poa))
                    {
                        // After a successful add the stored instance is read back from the
                        // dictionary, so the fields below come from what the contact actually
                        // holds.
                        poa = cmnContractor.Contact.PostOfficeAddresses["adres korespondencyjny"];
                    }
                }

                contractor.City2 = poa.Place;
                contractor.Street2 = poa.Street;
                contractor.HouseNumber2 = poa.HouseNo;
                contractor.FlatNumber2 = poa.ApartmentNo;
                contractor.PostalCode2 = poa.PostCode;
                contractor.Province2 = poa.Province;
                contractor.Country2 = poa.Country;
            }

            // Attributes are matched by exact, case-sensitive name; these are the six names
            // MapToCMNContractor writes in arEx.
            if (cmnContractor.Element != null && cmnContractor.Element.ExtendedAttributes != null)
            {
                foreach (CExAttribute p in cmnContractor.Element.ExtendedAttributes)
                {
                    // Every check runs for every attribute, so if one name appears more than once
                    // the last occurrence wins.
                    if (p.Name.Equals("parametrFK") && p.Value != null)
                        contractor.Parameter = p.Value.ToString();

                    int i;
                    // MapToCMNContractor stores an IdFK of 0 as an empty string, so TryParse fails
                    // and IdFK keeps its default; for example "" changes nothing while "42" sets
                    // 42.
                    if (p.Name.Equals("idFK") && p.Value != null && Int32.TryParse(p.Value.ToString(), out i))
                        contractor.IdFK = i;
                    if (p.Name.Equals("typCeny") && p.Value != null)
                        contractor.SalesPriceType = p.Value.ToString();
                    if (p.Name.Equals("rodzajCeny") && p.Value != null)
                        contractor.SalesPriceKind = p.Value.ToString();
                    if (p.Name.Equals("rejestr") && p.Value != null)
                        contractor.Registry = p.Value.ToString();
                    int iPayment;
                    // Non-numeric payment form text is skipped by TryParse and PaymentFormId keeps
                    // its default.
                    if (p.Name.Equals("formaPlatnosci") && p.Value != null && Int32.TryParse(p.Value.ToString(), out iPayment))
                        contractor.PaymentFormId = iPayment;
                }
            }

            // Convert.ToInt16 parses the tag's shortcut text: a null shortcut gives 0, while
            // non-numeric text or a value outside -32768..32767 throws instead of being skipped,
            // unlike the catalog parse below.
            if (cmnContractor.ZnacznikKh != null)
                contractor.ContractorTag = Convert.ToInt16(cmnContractor.ZnacznikKh.Shortcut);
            if (cmnContractor.KatalogKh != null)
            {
                int catalogId = 0;
                // TryParse leaves CatalogId untouched when the shortcut is not numeric; "12" sets
                // 12 while "A1" sets nothing.
                if (Int32.TryParse(cmnContractor.KatalogKh.Shortcut, out catalogId))
                    contractor.CatalogId = catalogId;
            }
            if (cmnContractor.RodzajKh != null)
                contractor.ContractorType = cmnContractor.RodzajKh.Shortcut;
        }//MapContractor

        /// <summary>
        /// Metoda mapuje typ Contractor do typu kontrahenta z modułu wspólnego
        /// </summary>
        /// <param name="contractor"></param>
        /// <param name="cmnContractor"></param>
        public static void MapToCMNContractor(Contractor contractor, out IContractor cmnContractor)
        {
            // Null input yields null output and also skips the tag, catalog and kind setters at
            // the end.
            if (contractor == null)
            {
                cmnContractor = null;
                return;
            }

            // The extended attributes are built once and used by both branches; an IdFK of 0
            // becomes an empty string so MapContractor reads it back as not set.
            IExAttribute[] arEx = new CExAttribute[]
            {
                    new CExAttribute("parametrFK",contractor.Parameter),
                    new CExAttribute("idFK",contractor.IdFK!=0?contractor.IdFK.ToString():""),
                    new CExAttribute("typCeny",contractor.SalesPriceType),
                    new CExAttribute("rodzajCeny",contractor.SalesPriceKind),
                    new CExAttribute("rejestr",contractor.Registry),
                    new CExAttribute("formaPlatnosci",contractor.PaymentFormId),
            };

            // Id -1 marks a contractor that does not exist yet in the common module; any other
            // value is treated as an existing id to load.
            if (contractor.Id == -1)
            {
                FContractors.NewContractor(out cmnContractor);
                cmnContractor.Shortcut = contractor.Shortcut;
                // The new object's integer id is set to the entity's Id, which is -1 in this
                // branch.
                cmnContractor.Id.IntId = contractor.Id;
                cmnContractor.Name = contractor.Name;
              
                cmnContractor.NIP = contractor.NIP;
                cmnContractor.PESEL = contractor.PESEL;

                cmnContractor.REGON = contractor.REGON;
                cmnContractor.VIES = contractor.VIES;
                cmnContractor.VATPayerActive = contractor.VATPayerActive;

                cmnContractor.Limit = contractor.Limit;
                cmnContractor.LimitAmount = contractor.LimitAmount;
                cmnContractor.Negotiation = contractor.Negotiation;

                // A new contractor's attributes are replaced outright with arEx; no merging is
                // done here.
                cmnContractor.Element.ExtendedAttributes = arEx;

                // The contact, main address and banking info are created only when NewContractor
                // did not already supply them.
                if (cmnContractor.Contact == null)
                {
                    IContact c;
                    Symfonia.Common.Subjects.Contacts.FContacts.NewContact(out c);
                    cmnContractor.Contact = c;
                }

                if (cmnContractor.Contact.MainPostOfficeAddress == null)
                {
                    cmnContractor.Contact.MainPostOfficeAddress = new CPostOfficeAddress();
                    cmnContractor.Contact.MainPostOfficeAddress.AddressName = "adres domyślny";
                }

                // Null entity fields become empty strings on the main address.
                cmnContractor.Contact.MainPostOfficeAddress.Country = contractor.Country ?? "";
                cmnContractor.Contact.MainPostOfficeAddress.Province = contractor.Province ?? "";
                cmnContractor.Contact.MainPostOfficeAddress.Street = contractor.Street ?? "";
                cmnContractor.Contact.MainPostOfficeAddress.HouseNo = contractor.HouseNumber ?? "";
                cmnContractor.Contact.MainPostOfficeAddress.ApartmentNo = contractor.FlatNumber ?? "";
                cmnContractor.Contact.MainPostOfficeAddress.PostCode = contractor.PostalCode ?? "";
                cmnContractor.Contact.MainPostOfficeAddress.Place = contractor.City ?? "";

                // The correspondence address is always built and added under its fixed name, even
                // when every field is empty, so a later MapContractor can find it by that name.
                IPostOfficeAddress poa = new CPostOfficeAddress();
                poa.AddressName = "adres korespondencyjny";

                poa.Place = contractor.City2 ?? "";
                poa.Street = contractor.Street2 ?? "";
                poa.HouseNo = contractor.HouseNumber2 ?? "";
                poa.ApartmentNo = contractor.FlatNumber2 ?? "";
                poa.PostCode = contractor.PostalCode2 ?? "";
                poa.Province = contractor.Province2 ?? "";
                poa.Country = contractor.Country2 ?? "";

                cmnContractor.Contact.AddPostOfficeAddress(poa);

                // The IT contact is created and filled only if at least one of the five fields is
                // non-empty; otherwise the contact stays without one.
                if ((contractor.Phone != null && contractor.Phone.Length > 0) ||
                    (contractor.Phone2 != null && contractor.Phone2.Length > 0)||
                    (contractor.Fax != null && contractor.Fax.Length > 0) ||
                    (contractor.Email != null && contractor.Email.Length > 0) ||
                    (contractor.WWW != null && contractor.WWW.Length > 0))
                {
                    if (cmnContractor.Contact.MainTeleITContact == null)
                    {
                        cmnContractor.Contact.MainTeleITContact = new CTeleITContact();
                        cmnContractor.Contact.MainTeleITContact.Name = "domyślny adres IT";
                    }

                    cmnContractor.Contact.MainTeleITContact.Email1 = contractor.Email;
                    cmnContractor.Contact.MainTeleITContact.Fax = contractor.Fax;
                    cmnContractor.Contact.MainTeleITContact.Telephone1 = contractor.Phone;
                    cmnContractor.Contact.MainTeleITContact.Telephone2 = contractor.Phone2;
                    cmnContractor.Contact.MainTeleITContact.WWW = contractor.WWW;
                }

                // A banking info object is always ensured, but an account is written only when a
                // bank name or account number is given; that single account gets an empty first
                // constructor argument.
                if (cmnContractor.BankingInfo == null)
                {
                    IBankingInfo bi;
                    FBankingInfos.NewBankingInfo(out bi);
                    cmnContractor.BankingInfo = bi;
                }

                if ((contractor.BankName != null && contractor.BankName.Length > 0) ||
                    (contractor.AccountNo != null && contractor.AccountNo.Length > 0))
                {
                    cmnContractor.BankingInfo.Accounts = new IAccount[] { new CAccount(string.Empty, contractor.BankName, contractor.AccountNo) };
                }

                // A main person is created only when a first or last name is present, with PESEL,
                // NIP and unique code blanked; otherwise MainPerson is set to null.
                IPerson pers = null;
                if ((contractor.FirstName != null && contractor.FirstName.Length > 0) ||
                    (contractor.LastName != null && contractor.LastName.Length > 0))
                {
                    Symfonia.Common.Subjects.Persons.FPersons.NewPerson(out pers);
                    pers.Firstname = contractor.FirstName;
                    pers.Surname = contractor.LastName;
                    pers.Pesel = string.Empty;
                    pers.Nip = string.Empty;
                    pers.UniqueCode = string.Empty;
                }
                cmnContractor.MainPerson = pers;
            }
            else
            {
                // The existing contractor is loaded by integer id with an empty Guid; if nothing
                // is found the merge block below is skipped and cmnContractor stays null.
                FContractors.GetContractor(new Symfonia.Common.Defs.CIdentifier(contractor.Id, Guid.Empty), out cmnContractor);
                if (cmnContractor != null)
                {
                    cmnContractor.Shortcut = contractor.Shortcut;
                    cmnContractor.Name = contractor.Name;
               

                    cmnContractor.NIP = contractor.NIP;
                    cmnContractor.PESEL = contractor.PESEL;

                    cmnContractor.REGON = contractor.REGON;
                    cmnContractor.VIES = contractor.VIES;
                    cmnContractor.VATPayerActive = contractor.VATPayerActive;

                    cmnContractor.Limit = contractor.Limit;
                    cmnContractor.LimitAmount = contractor.LimitAmount;
                    cmnContractor.Negotiation = contractor.Negotiation;

                    // With no existing attributes the new set is used as is; otherwise the lists
                    // are merged.
                    if (cmnContractor.Element.ExtendedAttributes == null || cmnContractor.Element.ExtendedAttributes.Length < 1)
                    {
                        cmnContractor.Element.ExtendedAttributes = arEx;
                    }
                    else
                    {
                        // Existing attributes whose names are not among the six in arEx are kept
                        // in order, then all of arEx is appended, so managed names are replaced
                        // and others survive; for example {x, idFK} becomes {x, parametrFK, idFK,
                        // typCeny, rodzajCeny, rejestr, formaPlatnosci}.
                        System.Collections.Generic.List<IExAttribute> lisEx = new System.Collections.Generic.List<IExAttribute>();
                        foreach (var comEx in cmnContractor.Element.ExtendedAttributes)
                        {
                            bool bFound = false;
                            foreach (var bizEx in arEx)
                            {
                                if (bizEx.Name == comEx.Name)
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            if (!bFound)
                            {
                                lisEx.Add(comEx);
                            }
                        }
                        lisEx.AddRange(arEx);
                        cmnContractor.Element.ExtendedAttributes = lisEx.ToArray();
                    }

                    if (cmnContractor.Contact == null)
                    {
                        IContact c;
                        Symfonia.Common.Subjects.Contacts.FContacts.NewContact(out c);
                        cmnContractor.Contact = c;
                    }

                    // Without a main address, the dictionary entry named "adres domyślny" is
                    // reused if present, else a new one is made; either way it is assigned as the
                    // main address rather than added to the dictionary.
                    if (cmnContractor.Contact.MainPostOfficeAddress == null)
                    {
                        IPostOfficeAddress poa = null;
                        if (!cmnContractor.Contact.PostOfficeAddresses.TryGetValue("adres domyślny", out poa))
                        {
                            poa = new CPostOfficeAddress();
                            poa.AddressName = "adres domyślny";
                        }
                        cmnContractor.Contact.MainPostOfficeAddress = poa;
                    }

                    cmnContractor.Contact.MainPostOfficeAddress.Country = contractor.Country ?? "";
                    cmnContractor.Contact.MainPostOfficeAddress.Province = contractor.Province ?? "";
                    cmnContractor.Contact.MainPostOfficeAddress.Street = contractor.Street ?? "";
                    cmnContractor.Contact.MainPostOfficeAddress.HouseNo = contractor.HouseNumber ?? "";
                    cmnContractor.Contact.MainPostOfficeAddress.ApartmentNo = contractor.FlatNumber ?? "";
                    cmnContractor.Contact.MainPostOfficeAddress.PostCode = contractor.PostalCode ?? "";
                    cmnContractor.Contact.MainPostOfficeAddress.Place = contractor.City;

                    IPostOfficeAddress poa2 = null;
                    // Same lookup-or-add sequence as in MapContractor, so an existing
                    // correspondence address is updated in place.
                    if (!cmnContractor.Contact.PostOfficeAddresses.TryGetValue("adres korespondencyjny", out poa2))
                    {
                        poa2 = new CPostOfficeAddress();
                        poa2.AddressName = "adres korespondencyjny";
                        if (cmnContractor.Contact.AddPostOfficeAddress(poa2))
                        {
                            poa2 = cmnContractor.Contact.PostOfficeAddresses["adres korespondencyjny"];
                        }
                    }


                    poa2.Place = contractor.City2 ?? "";
                    poa2.Street = contractor.Street2 ?? "";
                    poa2.HouseNo = contractor.HouseNumber2 ?? "";
                    poa2.ApartmentNo = contractor.FlatNumber2 ?? "";
                    poa2.PostCode = contractor.PostalCode2 ?? "";
                    poa2.Province = contractor.Province2 ?? "";
                    poa2.Country = contractor.Country2 ?? "";

                    // Unlike the new-contractor branch, an IT contact is always ensured here,
                    // reusing the "domyślny adres IT" entry if present, and all five fields are
                    // overwritten even with null or empty values, so clearing a field in the
                    // entity clears it in the common contact.
                    if (cmnContractor.Contact.MainTeleITContact == null)
                    {
                        ITeleITContact tit = null;
                        if(!cmnContractor.Contact.TeleITContacts.TryGetValue("domyślny adres IT",out tit))
                        {
                            tit = new CTeleITContact();
                            tit.Name = "domyślny adres IT";
                        }
                        cmnContractor.Contact.MainTeleITContact = tit;
                    }

                    cmnContractor.Contact.MainTeleITContact.Email1 = contractor.Email;
                    cmnContractor.Contact.MainTeleITContact.Fax = contractor.Fax;
                    cmnContractor.Contact.MainTeleITContact.Telephone1 = contractor.Phone;
                    cmnContractor.Contact.MainTeleITContact.Telephone2 = contractor.Phone2;
                    cmnContractor.Contact.MainTeleITContact.WWW = contractor.WWW;

                    // With no banking info yet, one is created only if there is a bank name or
                    // account number to store.
                    if (cmnContractor.BankingInfo == null)
                    {
                        if ((contractor.BankName != null && contractor.BankName.Length > 0) ||
                            (contractor.AccountNo != null && contractor.AccountNo.Length > 0))
                        {
                            IBankingInfo bi;
                            FBankingInfos.NewBankingInfo(out bi);
                            bi.Accounts = new IAccount[] { new CAccount(string.Empty, contractor.BankName, contractor.AccountNo) };
                            cmnContractor.BankingInfo = bi;
                        }
                    }
                    else
                    {
                        // Otherwise the account list is rebuilt. Accounts are carried over only
                        // when a main account exists: non-main accounts are kept unchanged, the
                        // main one takes the new name and number, or is left out when both are
                        // empty.
                        System.Collections.Generic.List<IAccount> lisAcc = new System.Collections.Generic.List<IAccount>();
                        bool accFound = false;
                        if (cmnContractor.BankingInfo.MainAccount != null)
                        {
                            foreach (CAccount a in cmnContractor.BankingInfo.Accounts)
                            {
                                if (a.Id.GuidId == cmnContractor.BankingInfo.MainAccount.Id.GuidId)
                                {
                                    accFound = true;
                                    if (string.IsNullOrEmpty(contractor.BankName) && string.IsNullOrEmpty(contractor.AccountNo))
                                    {
                                        continue;
                                    }
                                    a.AccountNo = contractor.AccountNo;
                                    a.BankName = contractor.BankName;
                                }
                                lisAcc.Add(a);
                            }
                        }
                        // If no main account was matched, a new account with the entity's values
                        // is appended even when they are empty; for example with MainAccount null
                        // the rebuilt list holds only this new account.
                        if (!accFound)
                        {
                            lisAcc.Add(new CAccount(string.Empty, contractor.BankName, contractor.AccountNo));
                        }
                        cmnContractor.BankingInfo.Accounts = lisAcc.ToArray();
                    }

                    // Empty first and last names detach and delete the existing person; otherwise
                    // the existing person is updated, or a new one is created with blank PESEL,
                    // NIP and unique code.
                    IPerson cmnPerson = cmnContractor.MainPerson;
                    if (string.IsNullOrEmpty(contractor.FirstName) && string.IsNullOrEmpty(contractor.LastName))
                    {
                        if (cmnPerson != null)
                        {
                            // The person is first detached from the contractor, then its own
                            // record is removed, and clearing cmnPerson makes MainPerson null
                            // below.
                            FContractors.RemovePersonFromContractor(cmnPerson.PersonId, cmnContractor.Id);
                            Symfonia.Common.Subjects.Persons.FPersons.RemovePerson(cmnPerson.PersonId);
                            cmnPerson = null;
                        }
                    }
                    else
                    {
                        if (cmnPerson == null)
                        {
                            Symfonia.Common.Subjects.Persons.FPersons.NewPerson(out cmnPerson);
                            cmnPerson.Pesel = string.Empty;
                            cmnPerson.Nip = string.Empty;
                            cmnPerson.UniqueCode = string.Empty;
                        }
                        cmnPerson.Firstname = contractor.FirstName;
                        cmnPerson.Surname = contractor.LastName;
                    }

                    cmnContractor.MainPerson = cmnPerson;
                }
            }

            // Tag, catalog and kind are written after both branches as text; for example a
            // ContractorTag of 3 is sent as "3", which MapContractor's Convert.ToInt16 reads back
            // as 3.
            if (contractor != null)
                FContractors.SetZnacznikKh(cmnContractor, contractor.ContractorTag.ToString());

            if (contractor?.CatalogId != null)
                FContractors.SetKatalogKh(cmnContractor, contractor.CatalogId.ToString());

            if (contractor?.ContractorType != null)
                FContractors.SetRodzajKh(cmnContractor, contractor.ContractorType);
        }//MapToCMNContractor
    }//ContractorMap
}
