/*
 * Stores, looks up, creates and removes signing certificates ("signs") that are kept in SignDS
 * tables. Each sign is one of four kinds, set by two flags: stamp or signature, and own or
 * foreign. Own stamps join to SignsFirmDataOwnStamps, own signatures to a Persons row through
 * SignsPersonsOwnSignatures, and foreign stamps and signatures to a Contractors row through their
 * own junction tables. _GetSigns builds one joined DAL query per kind and maps each row into a
 * CSign with an X509 certificate, restoring any stored RSA key after symmetric decryption.
 * _SaveSign upserts the Signs row, adds the missing junction row and clears the default flag on
 * sibling signs. Public entry points mostly check a SecurityManager right and then call these
 * private workers, with errors collected in CResult rather than thrown.
 */
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// All state is static and shared by every caller in the process: the four feature-to-column
    /// maps, the initialization flags and the cached current user and person identifiers at the end
    /// of the class.
    /// </summary>
    public static class FSigns
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Maps a filter feature identifier to the SignDS column it filters on, for own stamps.
        /// DALTools.PrepareFeaturesConditions uses these maps to turn filter values into
        /// conditions. The map stays null until Initialize has run InitializeFeaturesDataColumns.
        /// </summary>
        private static Dictionary<Guid, DataColumn> featuresDataColumns_OwnStamp;
        /// <summary>
        /// Holds the same five stamp features as the own-stamp map, plus the contractor feature
        /// mapped to the Contractors Guid column, because foreign stamps belong to a contractor.
        /// </summary>
        private static Dictionary<Guid, DataColumn> featuresDataColumns_ForeignStamp;

        /// <summary>
        /// Holds the signature features for own signatures, including source and the person's first
        /// name, surname and Guid, because own signatures are joined to Persons.
        /// </summary>
        private static Dictionary<Guid, DataColumn> featuresDataColumns_OwnSignature;
        /// <summary>
        /// Holds the signature features for foreign signatures. It keeps source but replaces the
        /// person columns with the contractor Guid column, matching the Contractors join used for
        /// that kind.
        /// </summary>
        private static Dictionary<Guid, DataColumn> featuresDataColumns_ForeignSignature;

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Rebuilds all four maps from scratch, so a repeated call replaces them rather than adding
        /// to them. Dictionary.Add throws on a repeated key, so each feature identifier may appear
        /// only once per map, or Initialize records the exception and stays uninitialized.
        /// </summary>
        private static void InitializeFeaturesDataColumns()
        {
            // These typed tables are created only to supply DataColumn objects for the maps. The
            // tables used by an actual query are passed to PrepareFeaturesConditions separately.
            SignDS.SignsDataTable signsTable = new SignDS.SignsDataTable();
            SignDS.PersonsDataTable personsTable = new SignDS.PersonsDataTable();
            SignDS.ContractorsDataTable contractorsTable = new SignDS.ContractorsDataTable();

            featuresDataColumns_OwnStamp = new Dictionary<Guid, DataColumn>();
            featuresDataColumns_OwnStamp.Add(StampNameFeature._identifier, signsTable.NameColumn);
            featuresDataColumns_OwnStamp.Add(StampValidFromFeature._identifier, signsTable.ValidFromColumn);
            featuresDataColumns_OwnStamp.Add(StampValidToFeature._identifier, signsTable.ValidToColumn);
            featuresDataColumns_OwnStamp.Add(StampActiveFeature._identifier, signsTable.IsActiveColumn);
            featuresDataColumns_OwnStamp.Add(StampDefaultFeature._identifier, signsTable.IsDefaultColumn);

            featuresDataColumns_ForeignStamp = new Dictionary<Guid, DataColumn>();
            featuresDataColumns_ForeignStamp.Add(StampNameFeature._identifier, signsTable.NameColumn);
            featuresDataColumns_ForeignStamp.Add(StampValidFromFeature._identifier, signsTable.ValidFromColumn);
            featuresDataColumns_ForeignStamp.Add(StampValidToFeature._identifier, signsTable.ValidToColumn);
            featuresDataColumns_ForeignStamp.Add(StampActiveFeature._identifier, signsTable.IsActiveColumn);
            featuresDataColumns_ForeignStamp.Add(StampDefaultFeature._identifier, signsTable.IsDefaultColumn);
            // Only the two foreign maps reference the contractor table. A contractor filter passed
            // for an own sign finds no entry in the map used for that kind.
            featuresDataColumns_ForeignStamp.Add(StampContractorFeature._identifier, contractorsTable.GuidColumn);

            featuresDataColumns_OwnSignature = new Dictionary<Guid, DataColumn>();
            featuresDataColumns_OwnSignature.Add(SignatureNameFeature._identifier, signsTable.NameColumn);
            featuresDataColumns_OwnSignature.Add(SignatureValidFromFeature._identifier, signsTable.ValidFromColumn);
            featuresDataColumns_OwnSignature.Add(SignatureValidToFeature._identifier, signsTable.ValidToColumn);
            featuresDataColumns_OwnSignature.Add(SignatureActiveFeature._identifier, signsTable.IsActiveColumn);
            featuresDataColumns_OwnSignature.Add(SignatureDefaultFeature._identifier, signsTable.IsDefaultColumn);
            featuresDataColumns_OwnSignature.Add(SignatureSourceFeature._identifier, signsTable.SourceColumn);
            // The person columns exist only in the own-signature map, because only that query
            // branch joins Persons.
            featuresDataColumns_OwnSignature.Add(SignaturePersonFirstnameFeature._identifier, personsTable.FirstnameColumn);
            featuresDataColumns_OwnSignature.Add(SignaturePersonSurameFeature._identifier, personsTable.SurnameColumn);
            featuresDataColumns_OwnSignature.Add(SignaturePersonFeature._identifier, personsTable.GuidColumn);

            featuresDataColumns_ForeignSignature = new Dictionary<Guid, DataColumn>();
            featuresDataColumns_ForeignSignature.Add(SignatureNameFeature._identifier, signsTable.NameColumn);
            featuresDataColumns_ForeignSignature.Add(SignatureValidFromFeature._identifier, signsTable.ValidFromColumn);
            featuresDataColumns_ForeignSignature.Add(SignatureValidToFeature._identifier, signsTable.ValidToColumn);
            featuresDataColumns_ForeignSignature.Add(SignatureActiveFeature._identifier, signsTable.IsActiveColumn);
            featuresDataColumns_ForeignSignature.Add(SignatureDefaultFeature._identifier, signsTable.IsDefaultColumn);
            featuresDataColumns_ForeignSignature.Add(SignatureSourceFeature._identifier, signsTable.SourceColumn);
            featuresDataColumns_ForeignSignature.Add(SignatureContractorFeature._identifier, contractorsTable.GuidColumn);



        }

        /// <summary>
        /// Returns signs of one kind, chosen by bStamp and bOwn, optionally narrowed by feature
        /// filters and by sign Guids. The signs list is assigned before the try, so callers get a
        /// non-null list even on error. A null signIdentifiers list means no Guid restriction. An
        /// empty list returns success with no signs and no query. Any exception is recorded in the
        /// result, and signs already mapped before the failure stay in the list.
        /// </summary>
        internal static IResult _GetSigns(bool bStamp, bool bOwn, out List<ISign> signs, List<IListedDetailedElementFeatureGroupValue> filters, List<Guid> signIdentifiers)
        {
            CResult result = new CResult("FSigns._GetSigns");
            signs = new List<ISign>();

            try
            {
                // The feature maps must exist before PrepareFeaturesConditions reads them, so
                // initialization is triggered here instead of relying on callers.
                result.CheckAndVerify(FSigns.Initialize());
                if (signIdentifiers != null && signIdentifiers.Count == 0) return result;

                SignDS dsSigns = new SignDS();
                SignDS.SignsDataTable tblSigns = dsSigns.Signs;

                // Each branch below adds its own subject columns, joins and optional feature
                // filter. The shared Signs columns and conditions are appended afterwards, and
                // everything goes out as a single request.
                List<ICondition> conditions = new List<ICondition>();
                List<IResultColumn> resultCols = new List<IResultColumn>();
                List<IJoinCriteria> joinCriteria = new List<IJoinCriteria>();
                ICondition featureFilter = null;

                // Podpisy własne pieczęcie 
                if (bOwn & bStamp)
                {
                    // For own stamps the query joins only this link table and adds no subject
                    // columns, so the mapping loop leaves the subject Guid and name at their
                    // defaults for this kind.
                    DataTable tblSignsStamps = dsSigns.SignsFirmDataOwnStamps;

                    // The single & is the non-short-circuit boolean AND. With two plain bools it
                    // gives the same result as &&, and the following branches rely on that.
                    if (filters != null) result.CheckAndVerify(DALTools.PrepareFeaturesConditions(filters, featuresDataColumns_OwnStamp, out featureFilter, tblSignsStamps, tblSigns));


                    // An inner join keeps only Signs rows that have a link row of this kind. This
                    // is what separates the four kinds, because they all share the one Signs
                    // table.
                    joinCriteria.Add(new CJoinCriteria(tblSigns.IdColumn, tblSignsStamps.Columns["SignId"], SSJoinType.Inner));
                }
                // podpis own bez pieczeci
                else if (bOwn && !bStamp)
                {
                    // The permission is read once per call. When granted, the person restriction
                    // on the join below is left out, and a user without a person record is allowed
                    // to continue.
                    bool CanSeeForeign = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess);
                    // The current user's person Guid is resolved only when no user is cached yet
                    // or the logged-in user has changed. For example, a second call by the same
                    // user skips this block, and a call after a switch to another user resolves it
                    // again. Comparing the nullable Guid with a Guid is false when the cache is
                    // null, but the null test above handles that case first.
                    if (currSTUsersGuid == null || Symfonia.Common.Defs.CurrentLoginData.UserId.GuidId != currSTUsersGuid)
                    {
                        if (CommonDataService.CurrentPerson == null)
                        {
                            if (!CanSeeForeign)
                            {
                                // The exception is caught by the outer handler and added to the
                                // result. No query runs and signs stays empty.
                                throw new Exception($"Bieżący użytkownik nie posiada osoby!");
                            }
                        }
                        else
                        {
                            currSTPersonsGuid = CommonDataService.CurrentPerson.Id.GuidId;
                        }

                        // Records which user the cached person Guid belongs to, so later calls by
                        // the same user reuse it.
                        currSTUsersGuid = Symfonia.Common.Defs.CurrentLoginData.UserId.GuidId;
                    }

                    DataTable tblSignsPersonsSign = dsSigns.SignsPersonsOwnSignatures;
                    DataTable tblPersons = dsSigns.Persons;

                    // Person columns are aliased with a Subj_ prefix. The mapping loop reads them
                    // back by these aliases, so the names must match there.
                    resultCols.Add(new CResultColumn(tblPersons.Columns["Id"], "Subj_Id"));
                    resultCols.Add(new CResultColumn(tblPersons.Columns["Guid"], "Subj_Guid"));
                    resultCols.Add(new CResultColumn(tblPersons.Columns["Firstname"], "Subj_Firstname"));
                    resultCols.Add(new CResultColumn(tblPersons.Columns["Surname"], "Subj_Surname"));

                    // The link table, Persons and Signs are passed so that filter conditions can
                    // be built against any of the three joined tables.
                    if (filters != null) result.CheckAndVerify(DALTools.PrepareFeaturesConditions(filters, featuresDataColumns_OwnSignature, out featureFilter, tblSignsPersonsSign, tblPersons, tblSigns));

                    joinCriteria.Add(new CJoinCriteria(tblSigns.IdColumn, tblSignsPersonsSign.Columns["SignId"], SSJoinType.Inner));
                    
                    // This list stays empty for users with the foreign-sign right. Otherwise it
                    // holds one Guid condition, which limits the person join to the current user's
                    // own person.
                    List<ICondition> joincrits = new List<ICondition>();
                    if (!CanSeeForeign)
                        joincrits.Add(new CCondition(tblPersons.Columns["Guid"], currSTPersonsGuid));
                     
                    // Because the restriction sits on an inner join, rows for other persons are
                    // dropped from the result entirely, not just left with empty subject columns.
                    joinCriteria.Add(new CJoinCriteria(tblSignsPersonsSign.Columns["SubjectId"], tblPersons.Columns["Id"], SSJoinType.Inner, joincrits.ToArray()));
                                        
                }
                // Obcy stampel
                else if (!bOwn & bStamp)
                {
                    // Foreign stamps hang off a contractor, so the subject columns come from
                    // Contractors, and a single Name column replaces the person's two name parts.
                    DataTable tblContractorsForeignStamps = dsSigns.SignsContractorsForeignStamps;
                    DataTable tblContractors = dsSigns.Contractors;

                    resultCols.Add(new CResultColumn(tblContractors.Columns["Id"], "Subj_Id"));
                    resultCols.Add(new CResultColumn(tblContractors.Columns["Guid"], "Subj_Guid"));
                    resultCols.Add(new CResultColumn(tblContractors.Columns["Name"], "Subj_Name"));

                    if (filters != null) result.CheckAndVerify(DALTools.PrepareFeaturesConditions(filters, featuresDataColumns_ForeignStamp, out featureFilter, tblContractorsForeignStamps, tblContractors, tblSigns));

                    joinCriteria.Add(new CJoinCriteria(tblSigns.IdColumn, tblContractorsForeignStamps.Columns["SignId"], SSJoinType.Inner));
                    joinCriteria.Add(new CJoinCriteria(tblContractorsForeignStamps.Columns["SubjectId"], tblContractors.Columns["Id"], SSJoinType.Inner));
                }
                // Obcy podpis
                else
                {
                    DataTable tblContractrosForeignSignatures = dsSigns.SignsContractrosForeignSignatures;
                    DataTable tblContractors = dsSigns.Contractors;

                    resultCols.Add(new CResultColumn(tblContractors.Columns["Id"], "Subj_Id"));
                    resultCols.Add(new CResultColumn(tblContractors.Columns["Guid"], "Subj_Guid"));
                    resultCols.Add(new CResultColumn(tblContractors.Columns["Name"], "Subj_Name"));

                    if (filters != null) result.CheckAndVerify(DALTools.PrepareFeaturesConditions(filters, featuresDataColumns_ForeignSignature, out featureFilter, tblContractrosForeignSignatures, tblContractors, tblSigns));

                    joinCriteria.Add(new CJoinCriteria(tblSigns.IdColumn, tblContractrosForeignSignatures.Columns["SignId"], SSJoinType.Inner));
                    joinCriteria.Add(new CJoinCriteria(tblContractrosForeignSignatures.Columns["SubjectId"], tblContractors.Columns["Id"], SSJoinType.Inner));
                }

                // These Signs columns are common to every kind and are aliased Sign_ for the
                // mapping loop. The Sign_Cert and Sign_CertPK aliases carry the certificate bytes
                // and the stored key bytes.
                resultCols.Add(new CResultColumn(tblSigns.IdColumn, "Sign_Id"));
                resultCols.Add(new CResultColumn(tblSigns.GuidColumn, "Sign_Guid"));
                resultCols.Add(new CResultColumn(tblSigns.NameColumn, "Sign_Name"));
                resultCols.Add(new CResultColumn(tblSigns.ValidFromColumn, "Sign_ValidFrom"));
                resultCols.Add(new CResultColumn(tblSigns.ValidToColumn, "Sign_ValidTo"));
                resultCols.Add(new CResultColumn(tblSigns.IsActiveColumn, "Sign_IsActive"));
                resultCols.Add(new CResultColumn(tblSigns.IsDefaultColumn, "Sign_IsDefault"));
                resultCols.Add(new CResultColumn(tblSigns.IsQualifiedColumn, "Sign_IsQualified"));
                resultCols.Add(new CResultColumn(tblSigns.SourceColumn, "Sign_Source"));
                resultCols.Add(new CResultColumn(tblSigns.CertificateRawDataColumn, "Sign_Cert"));
                resultCols.Add(new CResultColumn(tblSigns.CertificatePKDataColumn, "Sign_CertPK"));

                // The feature filter exists only when filters were given. The Guid condition is
                // added only for a non-empty identifier list, because the empty case already
                // returned at the start.
                if (featureFilter != null) conditions.Add(featureFilter);
                if (signIdentifiers != null && signIdentifiers.Count > 0)
                {
                    conditions.Add(new CCondition(tblSigns.GuidColumn, SSOperationType.In, signIdentifiers));
                }

                IDALRequest request = new CDALRequest(resultCols, joinCriteria, conditions);
                IDALResult requestResult = DALFExec.ExecuteCmd(request);
                // When the request fails, the method returns before the loop, so signs stays
                // empty.
                result.Check(requestResult);
                if (result.Error) return result;

                DataTable tblResult = requestResult.ResultDataTable;
                foreach (DataRow dtRow in tblResult.Rows)
                {
                    // These defaults survive only for own stamps, whose query has no Subj_
                    // columns.
                    Int32 subjId = Int32.MinValue;
                    Guid subjGuid = Guid.Empty;
                    String subjectName = "";
                    if (bOwn & bStamp)
                    {
                    }
                    else
                    {
                        subjId = Convert.ToInt32(dtRow["Subj_Id"]);
                        subjGuid = (Guid)dtRow["Subj_Guid"];

                        if (bOwn && !bStamp)
                        {
                            // The name is built as first name, a space, then surname. First name X
                            // and surname Y give "X Y". A NULL first name becomes null through as
                            // and is concatenated as empty, giving " Y".
                            subjectName = (dtRow["Subj_Firstname"] as String) + " " + dtRow["Subj_Surname"];
                        }
                        else
                        {
                            subjectName = dtRow["Subj_Name"] as String;
                        }
                    }

                    // The direct casts require non-NULL values in Sign_Guid, the two dates and the
                    // three flags. A DBNull in any of them throws InvalidCastException, which ends
                    // the loop through the outer catch and leaves the signs mapped so far in the
                    // list.
                    CSign sign = new CSign((Guid)dtRow["Sign_Guid"], dtRow["Sign_Name"] as String, (DateTime)dtRow["Sign_ValidFrom"], (DateTime)dtRow["Sign_ValidTo"], (bool)dtRow["Sign_IsActive"], (bool)dtRow["Sign_IsDefault"], (bool)dtRow["Sign_IsQualified"], subjGuid, subjectName, dtRow["Sign_Source"] as String, bOwn, bStamp);
                    // The certificate is built from the raw DER bytes stored with the sign. The
                    // private key is attached separately below.
                    System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(dtRow["Sign_Cert"] as byte[]);

                    // potrzeba odczytać z bazy i zdekołnwertować
                    byte[] rsaXp = dtRow["Sign_CertPK"] as byte[];
                    // _SaveSign stores the key as UTF-8 bytes of encrypted XML, and an empty byte
                    // array when there is no key. An empty array therefore decodes to an empty
                    // string and skips the key restore.
                    Encoding utf8 = System.Text.UTF8Encoding.UTF8;
                    string xmlrsa = utf8.GetString(rsaXp);
                    System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create();
                    if (!string.IsNullOrEmpty(xmlrsa))
                    {
                        // DecryptString works through ref and replaces xmlrsa in place. When
                        // decryption fails, xmlrsa is reset to the stored text as it is, the
                        // decryptor's user messages are copied into the result, and that text is
                        // then loaded as key XML.
                        var dd = Symfonia.Common.Defs.FCrypt.Symmetric.DecryptString(ref xmlrsa);
                        if (!dd.Success)
                        {
                            xmlrsa = utf8.GetString(rsaXp);
                            foreach (ISCTUserInfo i in dd.SCTUserInfos)
                                result.Add(i);
                        }

                        // FromXmlString reads the RSA parameters in the same XML form that
                        // ToXmlString(true) writes in _SaveSign. Attaching the key makes
                        // HasPrivateKey true for the returned certificate.
                        rsa.FromXmlString(xmlrsa);
                        cert.PrivateKey = rsa;
                    }

                    sign.Certificate = cert;

                    signs.Add(sign);
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Creates an unsaved sign with an empty Guid and blank text fields. _SaveSign skips the
        /// database lookup for an empty Guid, so saving such a sign inserts a new row.
        /// </summary>
        private static IResult _NewSign(bool bStamp, bool bOwn, out ISign sign)
        {
            sign = null;
            CResult result = new CResult("FSigns._NewSign");

            try
            {
                sign = new CSign(Guid.Empty, string.Empty, SCTDateTime.Now, SCTDateTime.Now, false, false, false, Guid.Empty, string.Empty, string.Empty, bOwn, bStamp);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Loads one sign by Guid through _GetSigns with no filters. An empty Guid returns success
        /// with sign null, and a Guid that does not match a row of the requested kind also leaves
        /// sign null without an error, so callers must test for null.
        /// </summary>
        private static IResult _GetSign(Guid signIdentifier, bool bStamp, bool bOwn, out ISign sign)
        {
            sign = null;
            CResult result = new CResult("FSigns._GetSign");

            try
            {
                if (signIdentifier == Guid.Empty) return result;

                List<ISign> lstSigns = null;
                List<Guid> lstIdentifiers = new List<Guid>();
                lstIdentifiers.Add(signIdentifier);

                // The identifier list has exactly one entry, so at most the first returned row is
                // used. lstSigns is non-null even when _GetSigns fails, which keeps the Count
                // check below safe from a null list.
                result.CheckAndVerify(_GetSigns(bStamp, bOwn, out lstSigns, null, lstIdentifiers));

                if (lstSigns.Count > 0)
                {
                    sign = lstSigns[0];
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Inserts or updates the Signs row for a sign, ensures its link row for the sign's kind
        /// exists, and clears the default flag on sibling signs when this one becomes default. The
        /// Signs save happens before the link work, so the database Id is available for the link
        /// rows.
        /// </summary>
        private static IResult _SaveSign(ISign sign, bool copyPrivateKey = false)
        {
            CResult result = new CResult("FSigns._SaveSign");

            try
            {
                SignDS dsSigns = new SignDS();
                SignDS.SignsDataTable tblSigns = dsSigns.Signs;
                SignDS.SignsRow drSign = null;

                if (sign.Identifier != Guid.Empty)
                {
                    // The row is looked up by the sign's Guid. When nothing matches, drSign stays
                    // null and the sign is inserted as a new row below.
                    CDALRequest request = new CDALRequest(tblSigns, new CCondition(tblSigns.GuidColumn, sign.Identifier));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblSigns.Rows.Count > 0) drSign = tblSigns.Rows[0] as SignDS.SignsRow;
                }

                System.Text.Encoding utf8 = System.Text.UTF8Encoding.UTF8;
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = sign.Certificate as System.Security.Cryptography.X509Certificates.X509Certificate2;
                if (copyPrivateKey && (sign.Certificate as System.Security.Cryptography.X509Certificates.X509Certificate2).HasPrivateKey)
                {
                    cert.PrivateKey = (sign.Certificate as System.Security.Cryptography.X509Certificates.X509Certificate2).PrivateKey;
                }
                // When there is no private key, this empty array is what gets stored. _GetSigns
                // treats an empty value as "no key".
                byte[] private_key = new byte[0];

                if (cert.HasPrivateKey)
                {
                    try
                    {

                        // konwertuje klucz prywatny do formatu xml
                        string xmlRsa = cert.PrivateKey.ToXmlString(true);

                        result.Add(Symfonia.Common.Defs.FCrypt.Symmetric.EncryptString(ref xmlRsa));
                        //zmienna xmlRsa przechowuje wartość zakodowaną
                        private_key = utf8.GetBytes(xmlRsa);

                        if (sign.Source == "Z magazynu certyfikatów")
                        {
                            if (PrilaDex.MessengerResult.Yes == PrilaDex.Messenger.AskYesNo("Czy chcesz zapisać klucz prywatny w bazie danych?\nZapisanie klucza do bazy umożliwi podpisywanie dokumentów danym podpisem z dowolnej lokalizacji.\nW przeciwnym wypadku, na każdej z końcówek należy umieścić w magazynie certyfikatów,\ndany certyfikat zawierający klucz prywatny."))
                            {
                                xmlRsa = "";
                                private_key = new byte[0];
                            }
                        }
                    }
                    catch (Exception ex) { }
                }

                // resetDefault is set only when this save turns the sign into a default one. A new
                // row saved as default sets it. For an existing row, stored false and requested
                // true sets it, while true and true leaves it false, so nothing is reset.
                bool resetDefault = false;
                Guid tmpGuid = Guid.NewGuid();

                if (drSign == null)
                {
                    drSign = tblSigns.AddSignsRow(tmpGuid, sign.Name, sign.Validfrom, sign.Validto, sign.Active, sign.Default, sign.Qualified, sign.Source, sign.CertificateData, private_key);
                    if (sign.Default) resetDefault = true;
                }
                else
                {
                    if (!drSign.IsDefault && sign.Default) resetDefault = true;

                    tmpGuid = drSign.Guid;

                    drSign.Name = sign.Name;
                    drSign.ValidFrom = sign.Validfrom;
                    drSign.ValidTo = sign.Validto;
                    drSign.IsActive = sign.Active;
                    drSign.IsDefault = sign.Default;
                    drSign.IsQualified = sign.Qualified;
                    drSign.Source = sign.Source;
                    drSign.CertificateRawData = sign.CertificateData;
                    drSign.CertificatePKData = private_key;
                }

                // The Id is read only after this save, because the link rows and the sibling
                // queries below need the database Id of the Signs row.
                result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblSigns));

                Int32 iSignId = drSign.Id;

                List<Int32> signIdsToResetDefault = new List<Int32>();

                // Own stamps link only to the firm table and have no subject. The sibling search
                // therefore covers every other own-stamp link, company-wide, not a per-owner
                // subset.
                if (sign.Own && sign.Stamp)
                {
                    SignDS.SignsFirmDataOwnStampsDataTable tblFirmDataOwnStamps = dsSigns.SignsFirmDataOwnStamps;
                    CDALRequest request = new CDALRequest(tblFirmDataOwnStamps, new CCondition(tblFirmDataOwnStamps.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    // A link row is added only when none exists for this sign, so repeated saves
                    // of the same stamp do not duplicate it.
                    if (tblFirmDataOwnStamps.Rows.Count < 1)
                    {
                        tblFirmDataOwnStamps.AddSignsFirmDataOwnStampsRow(Guid.NewGuid(), drSign);
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblFirmDataOwnStamps));
                    }
                    if (resetDefault)
                    {
                        tblFirmDataOwnStamps = new SignDS.SignsFirmDataOwnStampsDataTable();
                        request = new CDALRequest(tblFirmDataOwnStamps, new CCondition(tblFirmDataOwnStamps.SignIdColumn, SSOperationType.NotEqual, iSignId));
                        result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                        foreach (SignDS.SignsFirmDataOwnStampsRow drFirmDataDefStamp in tblFirmDataOwnStamps.Rows)
                        {
                            signIdsToResetDefault.Add(drFirmDataDefStamp.SignId);
                        }
                    }
                }
                else if (sign.Own && !sign.Stamp)
                {
                    // An own signature is tied to the person whose Guid is in OwnerIdentifier. If
                    // no such person exists, the exception below is recorded in the result, while
                    // the Signs row written above stays saved.
                    CDALRequest request = new CDALRequest(dsSigns.Persons, new CCondition(dsSigns.Persons.GuidColumn, sign.OwnerIdentifier));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));

                    if (dsSigns.Persons.Rows.Count < 1) throw new Exception("Nie odnaleziono rekordu o podanym identyfikatorze");

                    SignDS.PersonsRow drPersonsSing = dsSigns.Persons.Rows[0] as SignDS.PersonsRow;
                    Int32 iPersonId = drPersonsSing.Id;

                    SignDS.SignsPersonsOwnSignaturesDataTable tblPersonsOwnSignatures = dsSigns.SignsPersonsOwnSignatures;
                    // The lookup matches on both person and sign, so saving an existing signature
                    // again finds its link and adds nothing.
                    request = new CDALRequest(tblPersonsOwnSignatures, new CCondition(tblPersonsOwnSignatures.SubjectIdColumn, iPersonId), new CCondition(tblPersonsOwnSignatures.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblPersonsOwnSignatures.Rows.Count < 1)
                    {
                        tblPersonsOwnSignatures.AddSignsPersonsOwnSignaturesRow(Guid.NewGuid(), drSign, drPersonsSing);
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblPersonsOwnSignatures));
                    }
                    if (resetDefault)
                    {
                        tblPersonsOwnSignatures = new SignDS.SignsPersonsOwnSignaturesDataTable();
                        // Siblings here are the same person's other signatures, so each person
                        // keeps their own default independently of other persons.
                        request = new CDALRequest(tblPersonsOwnSignatures, new CCondition(tblPersonsOwnSignatures.SubjectIdColumn, iPersonId), new CCondition(tblPersonsOwnSignatures.SignIdColumn, SSOperationType.NotEqual, iSignId));
                        result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                        foreach (SignDS.SignsPersonsOwnSignaturesRow drPersonsOwnSignature in tblPersonsOwnSignatures.Rows)
                        {
                            signIdsToResetDefault.Add(drPersonsOwnSignature.SignId);
                        }
                    }
                }
                else if (!sign.Own && sign.Stamp)
                {
                    CDALRequest request = new CDALRequest(dsSigns.Contractors, new CCondition(dsSigns.Contractors.GuidColumn, sign.OwnerIdentifier));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));

                    if (dsSigns.Contractors.Rows.Count < 1) throw new Exception("Nie odnaleziono rekordu o podanym identyfikatorze");

                    SignDS.ContractorsRow drContractorsStamp = dsSigns.Contractors.Rows[0] as SignDS.ContractorsRow;
                    Int32 iContractorId = drContractorsStamp.Id;

                    SignDS.SignsContractorsForeignStampsDataTable tblContractorsForeignStamps = dsSigns.SignsContractorsForeignStamps;
                    request = new CDALRequest(tblContractorsForeignStamps, new CCondition(tblContractorsForeignStamps.SubjectIdColumn, iContractorId), new CCondition(tblContractorsForeignStamps.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblContractorsForeignStamps.Rows.Count < 1)
                    {
                        tblContractorsForeignStamps.AddSignsContractorsForeignStampsRow(Guid.NewGuid(), drSign, drContractorsStamp);
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblContractorsForeignStamps));
                    }
                }
                else
                {
                    CDALRequest request = new CDALRequest(dsSigns.Contractors, new CCondition(dsSigns.Contractors.GuidColumn, sign.OwnerIdentifier));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));

                    if (dsSigns.Contractors.Rows.Count < 1) throw new Exception("Nie odnaleziono rekordu o podanym identyfikatorze");

                    SignDS.ContractorsRow drContractotsSign = dsSigns.Contractors.Rows[0] as SignDS.ContractorsRow;
                    Int32 iContractorId = drContractotsSign.Id;

                    SignDS.SignsContractrosForeignSignaturesDataTable tblContractorsForeignSignatures = dsSigns.SignsContractrosForeignSignatures;
                    request = new CDALRequest(tblContractorsForeignSignatures, new CCondition(tblContractorsForeignSignatures.SubjectIdColumn, iContractorId), new CCondition(tblContractorsForeignSignatures.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblContractorsForeignSignatures.Rows.Count < 1)
                    {
                        tblContractorsForeignSignatures.AddSignsContractrosForeignSignaturesRow(Guid.NewGuid(), drSign, drContractotsSign);
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblContractorsForeignSignatures));
                    }
                }

                // Only siblings that are currently default are loaded and cleared. For example, if
                // a person has signs 5, 7 and 9 and 7 is default, saving 5 as the new default
                // collects 7 and 9, loads only 7, sets its flag to false and saves it.
                if (resetDefault && signIdsToResetDefault.Count > 0)
                {
                    tblSigns = new SignDS.SignsDataTable();
                    CDALRequest request = new CDALRequest(tblSigns, new CCondition(tblSigns.IdColumn, SSOperationType.In, signIdsToResetDefault), new CCondition(tblSigns.IsDefaultColumn, true));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    foreach (SignDS.SignsRow drDefStamps in tblSigns)
                    {
                        drDefStamps.IsDefault = false;
                    }
                    // The save is skipped when no sibling was default, which avoids an empty save
                    // command.
                    if (tblSigns.Rows.Count > 0)
                    {
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblSigns));
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Wraps MakeCert to generate a certificate with the given subject name, validity window
        /// and key length (len is passed as CertLen). stamp is assigned only on success. On failure
        /// the caller's ref value is left as it was.
        /// </summary>
        private static IResult _GenerateCertificate(string nazwa, DateTime start, DateTime end, int len, ref System.Security.Cryptography.X509Certificates.X509Certificate stamp)
        {
            CResult result = new CResult("FSigns._GenerateCertificate");

            try
            {
                MakeCert generatedStamp = new MakeCert();
                generatedStamp.Name = nazwa;
                generatedStamp.StartDate = start;
                generatedStamp.EndDate = end;
                generatedStamp.CertLen = len;
                result.AddAndVerify(generatedStamp.GenerateCert());
                if (result.Success) stamp = generatedStamp.Certificate;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// The public delete first checks the management right for the sign's kind, then deletes by
        /// Guid. A failed check returns before anything is removed.
        /// </summary>
        internal static IResult DeleteSign(ISign sign)
        {
            CResult result = new CResult("FSigns.DeleteSign");

            try
            {
                if (result.Check(CheckManagementSignPermision(sign)).Error) return result;

                if (result.Check(DeleteSign(sign.Identifier)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Deletes a sign and its links by Guid. All four link tables are searched because the Guid
        /// alone does not say which kind the sign is. Link rows are removed before the Signs row,
        /// so no link is left pointing at a deleted Id. In each link table only the first matching
        /// row is deleted. An empty or unknown Guid returns success without changes.
        /// </summary>
        private static IResult DeleteSign(Guid identifier)
        {
            CResult result = new CResult("FSigns._DeleteSign");

            try
            {
                if (identifier == Guid.Empty) return result;

                Int32 iSignId = 0;
                SignDS.SignsDataTable tblSigns = new SignDS.SignsDataTable();
                CDALRequest request = new CDALRequest(tblSigns, new CCondition(tblSigns.GuidColumn, identifier));
                result.CheckAndVerify(DALFExec.ExecuteCmd(request));

                if (tblSigns.Rows.Count > 0)
                {
                    SignDS.SignsRow drSign = tblSigns.Rows[0] as SignDS.SignsRow;
                    iSignId = drSign.Id;

                    SignDS.SignsContractrosForeignSignaturesDataTable tblContractorsForeignSignatures = new SignDS.SignsContractrosForeignSignaturesDataTable();
                    request = new CDALRequest(tblContractorsForeignSignatures, new CCondition(tblContractorsForeignSignatures.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblContractorsForeignSignatures.Rows.Count > 0)
                    {
                        tblContractorsForeignSignatures.Rows[0].Delete();
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblContractorsForeignSignatures));
                    }

                    SignDS.SignsContractorsForeignStampsDataTable tblSignsContractorsForeignStamps = new SignDS.SignsContractorsForeignStampsDataTable();
                    request = new CDALRequest(tblSignsContractorsForeignStamps, new CCondition(tblSignsContractorsForeignStamps.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblSignsContractorsForeignStamps.Rows.Count > 0)
                    {
                        tblSignsContractorsForeignStamps.Rows[0].Delete();
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblSignsContractorsForeignStamps));
                    }

                    SignDS.SignsPersonsOwnSignaturesDataTable tblPersonsOwnSignatures = new SignDS.SignsPersonsOwnSignaturesDataTable();
                    request = new CDALRequest(tblPersonsOwnSignatures, new CCondition(tblPersonsOwnSignatures.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblPersonsOwnSignatures.Rows.Count > 0)
                    {
                        tblPersonsOwnSignatures.Rows[0].Delete();
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblPersonsOwnSignatures));
                    }

                    SignDS.SignsFirmDataOwnStampsDataTable tblFirmDataOwnStamps = new SignDS.SignsFirmDataOwnStampsDataTable();
                    request = new CDALRequest(tblFirmDataOwnStamps, new CCondition(tblFirmDataOwnStamps.SignIdColumn, iSignId));
                    result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                    if (tblFirmDataOwnStamps.Rows.Count > 0)
                    {
                        tblFirmDataOwnStamps.Rows[0].Delete();
                        result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblFirmDataOwnStamps));
                    }


                    tblSigns.Rows[0].Delete();
                    result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblSigns));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Registers every dataset that GetDataSetsForUpgradeByVersion returns for a null version,
        /// which is one SignDS, and stops at the first registration error.
        /// </summary>
        public static IResult RegisterEntities()
        {
            CResult result = new CResult("FSigns.RegisterEntities");

            try
            {
                foreach (System.Data.DataSet set in GetDataSetsForUpgradeByVersion(null))
                {
                    if (result.Check(DALFRegistration.RegisterEntitiesDefault(set, false)).Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// A null version returns the full set of datasets for registration. The one recognised
        /// upgrade version also returns SignDS. Any other version returns an empty list, so there
        /// is nothing to upgrade.
        /// </summary>
        public static IList<System.Data.DataSet> GetDataSetsForUpgradeByVersion(Tools.SystemVersion upgradeVersion)
        {
            List<System.Data.DataSet> retList = new List<System.Data.DataSet>();

            if (upgradeVersion == null)
            {
                retList.Add(new SignDS());
            }
            else if (upgradeVersion.Equals(Tools.UpgradeVersionManager.SystemVersionForte_2012))
            {
                retList.Add(new SignDS());
            }

            return retList;
        }

        /// <summary>
        /// The BoolLock serves both as the monitor object and as the flag, and casting it to bool
        /// reads its state. A C# lock is re-entrant on the same thread, so _initializing is what
        /// stops a nested call made during initialization from running it again.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);
        private static bool _initializing = false;

        /// <summary>
        /// Runs InitializeFeaturesDataColumns at most once successfully, and later calls return at
        /// once. If initialization throws, the finally block clears _initializing, _initialized
        /// stays false, the exception goes into the result, and the next call tries again.
        /// </summary>
        public static IResult Initialize()
        {
            CResult result = new CResult("ApplicationStarter.Initialize");

            try
            {
                lock (_initialized)
                {
                    if (_initializing || (bool)_initialized) return result;

                    try
                    {
                        _initializing = true;

                        InitializeFeaturesDataColumns();

                        _initialized.State = true;
                    }
                    finally
                    {
                        _initializing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Passing null identifiers returns all own stamps that match the filters.
        /// </summary>
        public static IResult GetOwnStamps(out List<ISign> stamps, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            return _GetSigns(true, true, out stamps, filters, null);
        }

        /// <summary>
        /// Passing null identifiers returns all foreign stamps that match the filters.
        /// </summary>
        public static IResult GetForeignStamps(out List<ISign> stamps, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            return _GetSigns(true, false, out stamps, filters, null);
        }

        /// <summary>
        /// An application parameter decides whether stamps or signatures are used for signing. The
        /// own sign of that kind is then chosen: its default if one exists, otherwise through the
        /// selection UI.
        /// </summary>
        public static IResult GetOwnOneSignChooseWhenNoDefault(out ISign signature)
        {
            signature = null;
            CResult result = new CResult("FSigns.GetOneSignChooseWhenNoDefault");

            try
            {
                Boolean bStamp = Tools.ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
                if (result.Check(GetOneSign(bStamp, true, out signature, null, GetSignOptions.ChooseWhenNoDefault)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Looks up the default own stamp without any UI. When there is no default, GetOneSign adds
        /// a SignatureNotChoosedException, so the result carries an error and stamp stays null.
        /// </summary>
        public static IResult GetDefaultStampElement(out OwnStampElement stamp)
        {
            CResult result = new CResult("_GetDefaultStampElement");
            stamp = null;
            try
            {
                ISign signature = null;
                result.Check(GetOneSign(true, true, out signature, null, GetSignOptions.NoUI));
                if (result.Error || signature == null) return result;

                stamp = new OwnStampElement(signature);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// When the sign's certificate carries no private key, the method searches every store
        /// location and store name for a certificate with the same thumbprint. It then replaces
        /// signature with a new CSign built on the certificate it found. A certificate that already
        /// has a key is left unchanged. When nothing matches, the exception is recorded in the
        /// result.
        /// </summary>
        public static IResult GetCardCertToSigning(ref ISign signature)
        {
            CResult result = new CResult("GetCardCert");

            try
            {
                if (signature == null) throw new Exception("Nie wybrano certyfikatu");

                System.Security.Cryptography.X509Certificates.X509Certificate2 mainCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(signature.Certificate);
                System.Security.Cryptography.X509Certificates.X509Certificate2 foundSert = null;
                if (mainCert.PrivateKey == null)
                {
                    bool ret = false;
                    foreach (System.Security.Cryptography.X509Certificates.StoreLocation strLoc in Enum.GetValues(typeof(System.Security.Cryptography.X509Certificates.StoreLocation)))
                    {
                        foreach (String strName in Enum.GetNames(typeof(System.Security.Cryptography.X509Certificates.StoreName)))
                        {
                            System.Security.Cryptography.X509Certificates.X509Store store = null;
                            try
                            {
                                store = new System.Security.Cryptography.X509Certificates.X509Store(strName, strLoc);
                                // OpenExistingOnly makes opening a store that does not exist
                                // throw. The catch below turns such stores into skipped
                                // iterations, and finally closes every store that was opened.
                                store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.OpenExistingOnly);
                                foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 x509 in store.Certificates)
                                {
                                    // A match without a private key is still remembered but the
                                    // search goes on. Only a match with a key stops it, so a
                                    // key-less copy is used only when no copy with a key is found.
                                    if (x509.Thumbprint == mainCert.Thumbprint)
                                    {
                                        foundSert = x509;
                                        if (x509.HasPrivateKey)
                                        {
                                            ret = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { }
                            finally
                            {
                                if (store != null) store.Close();
                            }
                            // The inner break only leaves the certificate loop. These two checks
                            // carry the stop out through the store-name and store-location loops
                            // as well.
                            if (ret)
                            {
                                break;
                            }
                        }
                        if (ret)
                        {
                            break;
                        }
                    }

                    if (foundSert != null)
                    {
                        CSign sn = new CSign(signature, foundSert);
                        signature = sn;
                    }
                    else
                    {
                        throw new Exception("Nie odnaleziono karty z certyfikatem");
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Chooses one sign according to options. ChooseWhenCountNotEq1 takes the only sign if
        /// exactly one exists. ChooseWhenNoDefault and NoUI take the default sign if there is one.
        /// NoUI never opens the UI and reports SignatureNotChoosedException when nothing was found.
        /// AlwaysUI and the two Choose options otherwise fall through to the UI. An option not
        /// listed returns success with signature null.
        /// </summary>
        public static IResult GetOneSign(bool bStamp, bool bOwn, out ISign signature, List<IListedDetailedElementFeatureGroupValue> filters, GetSignOptions options)
        {
            signature = null;
            CResult result = new CResult("_GetOwnSign");

            try
            {
                if (options == GetSignOptions.ChooseWhenCountNotEq1
                    || options == GetSignOptions.ChooseWhenNoDefault
                    || options == GetSignOptions.NoUI)
                {
                    List<ISign> tempSigns;
                    // This automatic lookup passes true for own, so it reads own signs of the
                    // requested stamp or signature kind whatever bOwn is. bOwn is used only by the
                    // UI call below.
                    result.Check(_GetSigns(bStamp, true, out tempSigns, filters, null));
                    if (result.Error) return result;
                    // With ChooseWhenCountNotEq1 and, say, three signs, this test fails and the
                    // else-if does not apply to that option either, so control reaches the UI
                    // block.
                    if (tempSigns.Count == 1 && options == GetSignOptions.ChooseWhenCountNotEq1)
                    {
                        signature = tempSigns[0];
                        return result;
                    }
                    else if (options == GetSignOptions.ChooseWhenNoDefault || options == GetSignOptions.NoUI)
                    {
                        foreach (ISign sign in tempSigns)
                        {
                            if (sign.Default)
                            {
                                signature = sign;
                                return result;
                            }
                        }
                    }

                    if (options == GetSignOptions.NoUI)
                    {
                        if (signature == null) result.Add(new SignatureNotChoosedException(bStamp));
                        return result;
                    }
                }

                if (options == GetSignOptions.AlwaysUI
                    || options == GetSignOptions.ChooseWhenCountNotEq1
                    || options == GetSignOptions.ChooseWhenNoDefault)
                {
                    List<ISign> tempSigns;
                    // The UI call returns the selected signs. Exactly one selection becomes the
                    // result, and zero or several selections leave signature null and add
                    // SignatureNotChoosedException.
                    if (result.Check(SignWizardService.GetSignsFromUI(out tempSigns, filters, true, bOwn, bStamp)).Error) return result;

                    if(tempSigns.Count == 1) signature = tempSigns[0];

                    if (signature == null) result.Add(new SignatureNotChoosedException(bStamp));

                    return result;
                }

            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;


        }

        /// <summary>
        /// Passing null identifiers returns all own signatures that match the filters.
        /// </summary>
        public static IResult GetOwnSignatures(out List<ISign> signatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            return _GetSigns(false, true, out signatures, filters, null);
        }

        /// <summary>
        /// Passing null identifiers returns all foreign signatures that match the filters.
        /// </summary>
        public static IResult GetForeignSignatures(out List<ISign> signatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            return _GetSigns(false, false, out signatures, filters, null);
        }

        /// <summary>
        /// Checks the management right for the sign's kind and then marks the stored sign as
        /// default. The sign's own stamp and own flags decide which kind is reloaded.
        /// </summary>
        public static IResult SetAsDefault(ISign sign)
        {
            CResult result = new CResult("FSigns.SetAsDefault");

            try
            {
                if (result.Check(CheckManagementSignPermision(sign)).Error) return result;

                if (result.Check(SetAsDefault(sign.Identifier, sign.Stamp, sign.Own)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Reloads the sign so that unsaved edits in the caller's object are not written, sets
        /// Default and saves it. _SaveSign then clears the sibling defaults. If the Guid finds no
        /// sign of that kind, sign is null, and setting Default throws NullReferenceException,
        /// which is recorded in the result.
        /// </summary>
        private static IResult SetAsDefault(Guid Identifier, bool bStamp, bool bOwn)
        {
            CResult result = new CResult("FSigns.SetAsDefault");

            try
            {
                ISign sign = null;

                CResult.Verify(_GetSign(Identifier, bStamp, bOwn, out sign));
                sign.Default = true;
                CResult.Verify(_SaveSign(sign));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Public read of one sign with no permission check. It shares _GetSign's behaviour that an
        /// empty or unknown Guid gives success with sign null.
        /// </summary>
        public static IResult GetSign(Guid Identifier, bool bStamp, bool bOwn, out ISign sign)
        {
            CResult result = new CResult("FSigns.GetSign");
            sign = null;

            try
            {
                result.CheckAndVerify(_GetSign(Identifier, bStamp, bOwn, out sign));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// stamp is initialised to null before the generator runs, so callers see null when
        /// generation fails.
        /// </summary>
        public static IResult GenerateNewCertificate(string nazwa, DateTime start, DateTime end, int len, out System.Security.Cryptography.X509Certificates.X509Certificate stamp)
        {
            CResult result = new CResult("FSigns.GenerateNewCertificate");
            stamp = null;
            try
            {
                result.CheckAndVerify(_GenerateCertificate(nazwa, start, end, len, ref stamp));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Builds an unsaved CSign around a freshly generated certificate, with a new Guid, the
        /// validity dates and the stamp flag. Name, owner, default, source and the own flag are
        /// left for the caller to set. stamp stays null when generation fails or produces no
        /// certificate.
        /// </summary>
        private static IResult _GenerateNewStamp(String x500nazwa, DateTime start, DateTime end, int len, out CSign stamp)
        {
            CResult result = new CResult("FSigns.GenerateNewStamp");
            stamp = null;

            try
            {
                System.Security.Cryptography.X509Certificates.X509Certificate tmpCert = null;
                result.CheckAndVerify(_GenerateCertificate(x500nazwa, start, end, len, ref tmpCert));

                if (result.Success && tmpCert != null)
                {
                    stamp = new CSign();
                    stamp.Identifier = Guid.NewGuid();
                    stamp.Certificate = tmpCert;
                    stamp.Validfrom = start;
                    stamp.Validto = end;
                    stamp.Stamp = true;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Generates a certificate whose subject is built from company data, fills in the remaining
        /// own-stamp fields and saves it with _SaveSign. generatedSign is set only when the save
        /// succeeds. If generation fails, stamp is null, and the next assignment throws
        /// NullReferenceException, which is recorded in the result.
        /// </summary>
        public static IResult GenerateAndSaveNewOwnStamp(Symfonia.Common.Subjects.Company.ICompany firma, String stampEmail, String friendlyName, DateTime start, DateTime end, int len, bool bDefault, out ISign generatedSign)
        {
            CResult result = new CResult("FSigns.GenerateNewStamp");
            generatedSign = null;

            try
            {
                CSign stamp = null;

                // The subject string takes CN from the company Name, or from ShortName when Name
                // is null or empty, so Name empty and ShortName X give CN=X. O is always
                // ShortName. E uses stampEmail, or the company's first e-mail when stampEmail is
                // empty. The L and C parts come from the postal address object and its Country,
                // formatted by their string conversion.
                result.CheckAndVerify(_GenerateNewStamp(String.Format("CN={0} O={1} L={2} SERIALNUMBER=NIP:{3} E={4} C={5}", (firma.Name != null && firma.Name != string.Empty ? firma.Name : firma.ShortName), firma.ShortName, firma.Contact.MainPostOfficeAddress, firma.NIP, string.IsNullOrEmpty(stampEmail) ? firma.Contact.MainTeleITContact.Email1 : stampEmail, firma.Contact.MainPostOfficeAddress.Country), start, end, len, out stamp));

                stamp.Qualified = false;
                stamp.Source = "wygenerowana w RDF";
                stamp.Active = true;
                // For own stamps, _SaveSign links only to the firm table and does not read
                // OwnerIdentifier, so the company Guid set here is kept only on the in-memory
                // sign.
                stamp.OwnerIdentifier = firma.Id.GuidId;
                stamp.Default = bDefault;
                stamp.Name = friendlyName;
                stamp.Own = true;
                stamp.Stamp = true;

                result.Check(_SaveSign(stamp));
                if (result.Success) generatedSign = stamp;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Creates and saves a sign of any kind from an existing certificate. An X509Certificate2
        /// view is created only to read NotBefore and NotAfter as the validity dates, while the
        /// certificate object passed in is what is stored on the sign. The sign starts active and
        /// not qualified, and createdSign is set only when the save succeeds.
        /// </summary>
        private static IResult _AddSignFromCert(System.Security.Cryptography.X509Certificates.X509Certificate cert, String signatureName, Guid ownerGuid, bool bDefault, bool bStamp, bool bOwn, String source, out ISign createdSign)
        {
            CResult result = new CResult("FSigns._AddSignFromCert");
            createdSign = null;

            try
            {
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert2 = null;
                if (cert is System.Security.Cryptography.X509Certificates.X509Certificate2) cert2 = cert as System.Security.Cryptography.X509Certificates.X509Certificate2;
                else cert2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(cert);

                CSign signature = new CSign();
                signature.Identifier = Guid.NewGuid();
                signature.Certificate = cert;
                signature.Validfrom = cert2.NotBefore;
                signature.Validto = cert2.NotAfter;
                signature.Active = true;
                signature.OwnerIdentifier = ownerGuid;
                signature.Default = bDefault;
                signature.Name = signatureName;
                signature.Own = bOwn;
                signature.Stamp = bStamp;
                signature.Qualified = false;
                signature.Source = source;

                result.Check(_SaveSign(signature));
                if (result.Success) createdSign = signature;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Of the four Add*FromCert entry points, only this one checks a right before saving. The
        /// other three call _AddSignFromCert directly.
        /// </summary>
        public static IResult AddContractorSignatureFromCert(System.Security.Cryptography.X509Certificates.X509Certificate cert, String signatureName, Guid contractorIdentifier, bool setAsDefault, string source, out ISign createdSign)
        {
            CResult result = new CResult("FSign.AddContractorSignatureFromCert");
            createdSign = null;
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement)).Error) return result;
                if (result.Add(_AddSignFromCert(cert, signatureName, contractorIdentifier, setAsDefault, false, false, source, out createdSign)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        public static IResult AddContractorStampFromCert(System.Security.Cryptography.X509Certificates.X509Certificate cert, String signatureName, Guid contractorIdentifier, bool setAsDefault, string source, out ISign createdSign)
        {
            return _AddSignFromCert(cert, signatureName, contractorIdentifier, setAsDefault, true, false, source, out createdSign);
        }

        public static IResult AddOwnSignatureFromCert(System.Security.Cryptography.X509Certificates.X509Certificate cert, String signatureName, Guid userIdentifier, bool setAsDefault, string source, out ISign createdSign)
        {
            return _AddSignFromCert(cert, signatureName, userIdentifier, setAsDefault, false, true, source, out createdSign);
        }

        public static IResult AddOwnStampFromCert(System.Security.Cryptography.X509Certificates.X509Certificate cert, String signatureName, Guid companyIdentifier, bool setAsDefault, string source, out ISign createdSign)
        {
            return _AddSignFromCert(cert, signatureName, companyIdentifier, setAsDefault, true, true, source, out createdSign);
        }

        /// <summary>
        /// Picks the right to check from the sign's kind. An own signature needs ForeignSignAccess,
        /// an own stamp needs StampsManagement, and any foreign sign needs
        /// ContractorStampsManagement. Only after the check passes is the sign saved.
        /// </summary>
        public static IResult SaveSign(ISign sign, bool copyPrivateKey = false)
        {
            CResult result = new CResult("FSigns.SaveSign");

            try
            {
                if (sign.Own && !sign.Stamp)
                {
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess)).Error) return result;
                }
                else if (sign.Own)
                {
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement)).Error) return result;
                }
                else
                {
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement)).Error) return result;
                }

                result.CheckAndVerify(_SaveSign(sign, copyPrivateKey));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Checks the management right for the sign's kind and then flips its active flag in the
        /// database.
        /// </summary>
        public static IResult InvertActivity(ISign sign)
        {
            CResult result = new CResult("FSigns.InvertSignActivity");

            try
            {
                if (result.Check(CheckManagementSignPermision(sign)).Error) return result;
                if (result.Check(InvertActivity(sign.Identifier)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Reloads the row by Guid and negates IsActive, so a stored true becomes false and the
        /// reverse. The value held in the caller's sign object is ignored. An unknown Guid changes
        /// nothing and returns success.
        /// </summary>
        private static IResult InvertActivity(Guid Identifier)
        {
            CResult result = new CResult("FSigns.InvertActivity");

            try
            {
                SignDS.SignsDataTable tblSigns = new SignDS.SignsDataTable();
                CDALRequest request = new CDALRequest(tblSigns, new CCondition(tblSigns.GuidColumn, Identifier));
                result.CheckAndVerify(DALFExec.ExecuteCmd(request));
                if (tblSigns.Rows.Count > 0)
                {
                    SignDS.SignsRow drSign = tblSigns.Rows[0] as SignDS.SignsRow;
                    drSign.IsActive = !drSign.IsActive;
                    result.CheckAndVerify(DALFExec.ExecuteCmd("SCTReservedCommandSave", tblSigns));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// A null sign is reported as an error in the result. Otherwise the right depends on the
        /// kind: any foreign sign needs ContractorStampsManagement, an own stamp needs
        /// StampsManagement, and an own signature needs SignsManagement.
        /// </summary>
        public static IResult CheckManagementSignPermision(ISign sign)
        {
            CResult result = new CResult("FSigns.CheckDeleteSingPermision");

            try
            {
                if (sign == null)
                {
                    throw new Exception("Brak podpisu");
                }

                if (!sign.Own)
                {
                    if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement)).Error) return result;
                }
                else if (sign.Stamp)
                {
                    if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement)).Error) return result;
                }
                else
                {
                    if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignsManagement)).Error) return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// First collects which kinds occur in the sequence, then checks each needed right once, in
        /// the order stamps, signatures, contractor signs, and stops at the first failure. For
        /// example, two own stamps and one contractor signature check StampsManagement and then
        /// ContractorStampsManagement. An empty sequence checks nothing and succeeds.
        /// </summary>
        public static IResult CheckManagementSignsPermision(IEnumerable<ISign> elements)
        {
            CResult result = new CResult("FSigns.CheckDeleteSingsPermision");

            try
            {
                Boolean bStamp = false;
                Boolean bOwn = false;
                Boolean bContractor = false;

                foreach (ISign dmsDoc in elements)
                {
                    if (!dmsDoc.Own)
                    {
                        bContractor = true;
                    }
                    else if (dmsDoc.Stamp)
                    {
                        bStamp = true;
                    }
                    else
                    {
                        bOwn = true;
                    }
                }

                if (bStamp && result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement)).Error) return result;
                if (bOwn && result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignsManagement)).Error) return result;
                if (bContractor && result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement)).Error) return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        #endregion

        #region PRIVATE STATIC FIELDS

        /// <summary>
        /// This cache is used only by the own-signature branch of _GetSigns. currSTUsersGuid
        /// records which logged-in user the cached person Guid was resolved for. Both fields are
        /// static, so every caller in the process shares them, and both are null until the first
        /// own-signature query.
        /// </summary>
        private static Guid? currSTUsersGuid = null;
        private static Guid? currSTPersonsGuid = null;

        #endregion
    }
}
