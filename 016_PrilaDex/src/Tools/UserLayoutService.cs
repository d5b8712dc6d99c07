/*
 * Stores, checks and restores a user's saved control layout as XML text in the database
 * configuration store. Each method requires a logged-in user and builds the same entity key from a
 * fixed prefix, the list Guid and the current user's Guid, so layouts are kept apart per list and
 * per user. StoreLayout reads an XML file and saves its text under that key. GetLayout writes the
 * stored text to a new temporary file and returns its path. CheckLayout only reports whether the
 * key exists.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using Symfonia.Common.Users;
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Usługa przechowywania zdefiniowanej przez uzytkknika struktury kontrolki 
    /// </summary>
    public static class UserLayoutService
    {
        private const string ID_LAYOUT_MAP = "47B46EB0-F2E1-47B0-A4E7-BF056089DF7A";

        /// <summary>
        /// Przechowanie zdefiniowanego przez uzytkownika layout'u kontrolki 
        /// </summary> 
        public static IResult StoreLayout(Guid listId, string filename)
        {
            CResult rr = new CResult("UserLayoutService.StoreLayout");
            try
            {
                // With no logged-in user, or when no user id comes back, the method returns a
                // result with no errors and stores nothing.
                if (!FLoginService.IsAnyUserLoggedIn()) return rr;
                IIdentifier userID = null; if (rr.Add(FLoginService.GetCurrentUserId(out userID)).Error) return rr; if (userID == null) return rr;

                // pobranie nazwy na podstawie flag i ID OPERATORA
                string key = ID_LAYOUT_MAP + listId.ToString() + userID.GuidId.ToString();
                bool exists = false; if (rr.Add(FConfig.EntityExists(key, ConfigEntryScope.Database, out exists)).Error) return rr;
                // załadowanie pliku xml 
                XmlDocument xml = new XmlDocument();
                // With no resolver set, the XmlDocument does not fetch external resources, such as
                // DTDs, that the file refers to.
                xml.XmlResolver = null;
                xml.Load(filename);

                // Updates an existing entity, or defines a new one with the XML text as its value.
                if (exists)
                {
                    if (rr.Add(FConfig.SetEntityValue(key, xml.OuterXml, ConfigEntryScope.Database)).Error) return rr;
                }
                else
                {
                    if (rr.Add(FConfig.DefineEntity(key, xml.OuterXml, ConfigEntryScope.Database)).Error) return rr;
                }

                // Saves both the general configuration and the database configuration; a failure
                // in the first save skips the second.
                if (rr.Add(FConfig.SaveConfig()).Error) return rr;
                if (rr.Check(DALFInitialization.SaveDatabaseConfig()).Error) return rr;
            }
            catch (Exception ex)
            {
                rr.Add(ex);
            }
            return rr;
        }

        /// <summary>
        /// Sprawdzenie czy istnieje plik layout'u kontrolki 
        /// </summary> 
        public static bool CheckLayout(Guid listId)
        {
            if (!FLoginService.IsAnyUserLoggedIn()) return false;
            // Any failure or missing user yields false, which callers cannot tell apart from
            // having no stored layout.
            IIdentifier userID = null; if (FLoginService.GetCurrentUserId(out userID).Error) return false; if (userID == null) return false;

            // pobranie nazwy na podstawie flag i ID OPERATORA
            string key = ID_LAYOUT_MAP + listId.ToString() + userID.GuidId.ToString();
            bool exists = false; if (FConfig.EntityExists(key, ConfigEntryScope.Database, out exists).Error) return false;

            return exists;
        }
       
        /// <summary>
        /// Pobranie zdefiniowanej przez uzytkownika layoutu 
        /// </summary> 
        public static IResult GetLayout(Guid listId, out string fileName)
        {
            CResult rr = new CResult("UserLayoutService.GetLayout");
            fileName = null;
            try
            {
                if (!FLoginService.IsAnyUserLoggedIn()) return rr;
                IIdentifier userID = null; if (rr.Add(FLoginService.GetCurrentUserId(out userID)).Error) return rr; if (userID == null) return rr;

                //pobranie nazwy na podstawie flag i ID OPERATORA
                string key = ID_LAYOUT_MAP + listId.ToString() + userID.GuidId.ToString();
                bool exists = false; if (rr.Add(FConfig.EntityExists(key, ConfigEntryScope.Database, out exists)).Error) return rr;
                // When no layout is stored, fileName stays null and the result carries no error.
                if (exists)
                {
                    string stmt = null;  if (rr.Add(FConfig.GetEntityValue<string>(key, ConfigEntryScope.Database, out stmt)).Error) return rr;

                    XmlDocument xml = new XmlDocument();
                    xml.XmlResolver = null;
                    xml.LoadXml(stmt); 

                    // GetTempFileName creates an empty, uniquely named file that Save then
                    // overwrites. This method does not delete the file.
                    string filename = Path.GetTempFileName();
                    xml.Save(filename);

                    fileName = filename;
                } 
            }
            catch (Exception ex)
            {
                rr.Add(ex);
            }
            return rr;
        }
    }
}
