/*
 * Keeps per-user UI layout values (side bar width, button bar height, per-document-type detail
 * ratios) in a user-scoped configuration entity stored as XML. UISettings holds every user's
 * UIUserSettings in a Guid-keyed dictionary, which XmlSerializer cannot write. It therefore copies
 * the dictionary into a list of DataItem pairs before serializing and rebuilds it after
 * deserializing. UISettingsService is a static front that loads the logged-on user's entry once
 * and then serves and edits it in memory. Login events drive the cycle: the entry is loaded on
 * logon, written back to configuration while the user is logging off, and dropped after logoff.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System.Xml.Serialization;
using System.IO;
using Symfonia.Common.DAL;
namespace PrilaDex.Tools
{
    [Serializable]
    public class UISettings
    {
        /// <summary>
        /// The serialized form of the settings; it is filled only around serialization and is empty
        /// the rest of the time.
        /// </summary>
        public List<DataItem<Guid, UIUserSettings>> userSettingsList;
        
        /// <summary>
        /// The working form that all lookups use; it is private, so XmlSerializer never writes it.
        /// </summary>
        Dictionary<Guid, UIUserSettings> userSettings;
        [XmlIgnore]
        public Dictionary<Guid, UIUserSettings> UserSettings
        {
          get { return userSettings; }
        }


        public UISettings()
		{
            userSettings = new Dictionary<Guid, UIUserSettings>();
            userSettingsList = new List<DataItem<Guid, UIUserSettings>>();
		}

        /// <summary>
        /// Keeps the first settings seen for a user and ignores later ones with the same UserId,
        /// unlike UpdateValue, which replaces them.
        /// </summary>
        public void Add(UIUserSettings settings)
        {
            if (!userSettings.ContainsKey(settings.UserId))
            {
                userSettings.Add(settings.UserId, settings);
            }
        }

        /// <summary>
        /// Looks up the entry of the user currently logged in; gives null when that user has no
        /// stored entry.
        /// </summary>
        internal UIUserSettings GetCurrentSettings()
        {
            if (userSettings.ContainsKey(CurrentLoginData.UserId.GuidId))
            {
                return userSettings[CurrentLoginData.UserId.GuidId]; 
            }
            else
            {
                return null;
            }
        }

        internal void UpdateValue(UIUserSettings value)
        {
            if (value != null)
            {
                if (userSettings.ContainsKey(value.UserId))
                {
                    userSettings[value.UserId] = value;
                }
                else
                {
                    userSettings.Add(value.UserId, value);
                }
            }
        }

        /// <summary>
        /// Appends every dictionary entry to userSettingsList so XmlSerializer can write the pairs.
        /// </summary>
        internal void PrepareSerialization()
        {
            if (userSettingsList != null)
            {
                foreach (KeyValuePair<Guid, UIUserSettings> keyValue in userSettings)
                {
                    userSettingsList.Add(new DataItem<Guid, UIUserSettings>(keyValue.Key, keyValue.Value));
                }
            }
        }

        /// <summary>
        /// Rebuilds the dictionary from the deserialized pairs, keeping the first entry when a key
        /// repeats. Clearing the list afterwards stops old pairs being written again by the next
        /// PrepareSerialization.
        /// </summary>
        internal void AfterDeserialization()
        {
            if (userSettingsList != null)
            {
                userSettings = new Dictionary<Guid, UIUserSettings>();
                foreach (DataItem<Guid, UIUserSettings> item in userSettingsList)
                {
                    if (!userSettings.ContainsKey(item.Key))
                    {
                        userSettings.Add(item.Key, item.Value);
                    }
                }
                userSettingsList.Clear();
            }            
        }

        /// <summary>
        /// A null container gives an empty string, which DeserializeObject turns back into an empty
        /// UISettings. Only the current user's settings get their own PrepareSerialization call;
        /// other users' entries are written as they are.
        /// </summary>
        internal static string SerializeObject(UISettings settings)
        {
            if (settings == null)
                return string.Empty;
            settings.PrepareSerialization();
            if (settings.GetCurrentSettings() != null)
            {
                settings.GetCurrentSettings().PrepareSerialization();
            }            
            XmlSerializer serializer = new XmlSerializer(typeof(UISettings));
            StringWriter textWriter = new StringWriter();
            serializer.Serialize(textWriter, settings);
            string result = textWriter.ToString();
            return result;
        }

        /// <summary>
        /// Null or empty XML gives a fresh empty container instead of an exception; otherwise this
        /// mirrors SerializeObject by restoring the dictionary and the current user's entry.
        /// </summary>
        internal static UISettings DeserializeObject(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return new UISettings();
            XmlSerializer serializer = new XmlSerializer(typeof(UISettings));
            StringReader stringReader = new StringReader(xml);
            UISettings result = (UISettings)serializer.Deserialize(stringReader);
            if (result != null)
            {
                result.AfterDeserialization();
                if (result.GetCurrentSettings() != null)
                {
                    result.GetCurrentSettings().AfterDeserialization();
                }
            }
            return result;
        }
    }
    
    public static class UISettingsService
    {
        /// <summary>
        /// The Guid's string form is the name of the configuration entity that holds all users'
        /// XML.
        /// </summary>
        static readonly Guid uiSettings = new Guid("688DC5B4-EF41-48de-BA0C-5E65CEBAF5FB");
        static UIUserSettings uiAppSettings;
        /// <summary>
        /// Once true, Initialize does nothing, so settings are read from configuration at most once
        /// per logon until ResetSettings clears this flag.
        /// </summary>
        static bool isUserLoggedOn = false;

        /// <summary>
        /// The getter loads settings lazily and gives -1 when none exist. The setter only changes
        /// the in-memory object and does nothing when nothing is loaded; the value reaches
        /// configuration at log-off.
        /// </summary>
        public static float CurrentLeftBarSize
        {
            get 
            {
                Initialize();
                if (CurrentAppSettings != null)
                {
                    return CurrentAppSettings.LeftBarWidth;                        
                }
                else return -1f;
            }
            set 
            {
                if (CurrentAppSettings != null)
                {               
                    CurrentAppSettings.LeftBarWidth = value;
                }
            }
        }

        public static float CurrentButtonBarSize
        {
            get
            {
                Initialize();
                if (CurrentAppSettings != null)
                {
                    return CurrentAppSettings.ButtonBarHeight;
                }
                else return -1f;
            }
            set
            {
                if (CurrentAppSettings != null)
                {
                    CurrentAppSettings.ButtonBarHeight = value;
                }
            }
        }        

        /// <summary>
        /// Clears the in-memory state after logoff so the next Initialize loads the next user's
        /// entry.
        /// </summary>
        static void ResetSettings()
        {
            if (CurrentAppSettings != null)
            {
                CurrentAppSettings.ResetList();
            }
            uiAppSettings = null;
            isUserLoggedOn = false;
        }
        /// <summary>
        /// Loads settings at once in case a user is already logged in, then follows later login
        /// changes.
        /// </summary>
        static UISettingsService()
        {
            Initialize();
            FLoginService.UserLoggedOff += new ResultEventHandler<EventArgs>(FLoginService_UserLoggedOff);
            FLoginService.UserLoggedOn += new ResultEventHandler<EventArgs>(FLoginService_UserLoggedOn);
            FLoginService.UserLoggingOff += new ResultEventHandler<EventArgs>(FLoginService_UserLoggingOff);
        }

        /// <summary>
        /// Assigning to CurrentAppSettings runs its private setter, which saves the in-memory
        /// settings. This has to happen before logoff completes because serialization picks the
        /// entry through CurrentLoginData.UserId.
        /// </summary>
        static IResult FLoginService_UserLoggingOff(object sender, EventArgs args)
        {
            CResult result = new CResult("UISettingsService.FLoginService_UserLoggingOff");
            try
            {
                CurrentAppSettings = uiAppSettings;
            }
            catch (Exception ex)
            {                
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// If the entity is missing it is first defined with an empty value. An empty stored value
        /// leaves uiAppSettings null while isUserLoggedOn stays true, so a later
        /// SetCurrentDocumentDetailsRatio creates a new object.
        /// </summary>
        static void Initialize()
        {
            if (!isUserLoggedOn)
            {
                isUserLoggedOn = FLoginService.IsAnyUserLoggedIn();
                if (isUserLoggedOn)
                {                    
                    bool entityExists = false;
                    SCTUtility.Verify(FConfig.EntityExists(uiSettings.ToString(), ConfigEntryScope.User, out entityExists));

                    if (!entityExists)
                        SCTUtility.Verify(FConfig.DefineEntity(uiSettings.ToString(), string.Empty, ConfigEntryScope.User));
                    
                    string value = null;
                    SCTUtility.Verify(FConfig.GetEntityValue(uiSettings.ToString(), ConfigEntryScope.User, out value));
                    if (!string.IsNullOrEmpty(value))
                    {
                        UISettings settings = UISettings.DeserializeObject(value);
                        if (settings != null)
                        {
                            uiAppSettings = settings.GetCurrentSettings();
                        }
                    }
                }
            }
        }

        static IResult FLoginService_UserLoggedOn(object sender, EventArgs args)
        {
            CResult result = new CResult("UISettingsService.FLoginService_UserLoggedOn");
            try
            {
                Initialize();
            }
            catch (Exception ex)
            {                
                result.Add(ex);
            }
            return result;
        }

        static IResult FLoginService_UserLoggedOff(object sender, EventArgs args)
        {
            CResult result = new CResult("UISettingsService.FLoginService_UserLoggedOff");
            try
            {
                ResetSettings();                
            }
            catch (Exception ex)
            {                
                result.Add(ex);
            }
            return result;
        }
               
        /// <summary>
        /// Reads return the cached object without loading; callers that need loading go through
        /// Initialize first.
        /// </summary>
        public static UIUserSettings CurrentAppSettings
        {
            get
            {
                return uiAppSettings;
            }
            // A read-modify-write cycle: it reads the XML of all users, merges this user's entry
            // by UserId, writes the XML back and saves the database configuration. A null value
            // writes nothing.
            private set
            {
                if (value != null)
                {
                    bool entityExists = false;
                    SCTUtility.Verify(FConfig.EntityExists(uiSettings.ToString(), ConfigEntryScope.User, out entityExists));

                    if (!entityExists)
                        SCTUtility.Verify(FConfig.DefineEntity(uiSettings.ToString(), string.Empty, ConfigEntryScope.User));

                    string storedValue = null;
                    SCTUtility.Verify(FConfig.GetEntityValue(uiSettings.ToString(), ConfigEntryScope.User, out storedValue));
                    UISettings newSettings = null;
                    // With nothing stored yet, the new XML contains only this user's entry.
                    if (string.IsNullOrEmpty(storedValue))
                    {
                        newSettings = new UISettings();
                        newSettings.Add(value);                        
                    }
                    else
                    {
                        newSettings = UISettings.DeserializeObject(storedValue);
                        if (newSettings != null)
                        {
                            newSettings.UpdateValue(value);
                        }
                    }
                    SCTUtility.Verify(FConfig.SetEntityValue(uiSettings.ToString(), UISettings.SerializeObject(newSettings), ConfigEntryScope.User));
                    SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());                    
                }
            }
        }

        /// <summary>
        /// Gives -1 when no user is logged on or nothing is loaded; otherwise the ratio comes from
        /// the user's own settings object.
        /// </summary>
        public static float GetCurrentDocumentDetailsRatio(Guid documentTypeGuid)
        {
            if (!isUserLoggedOn || CurrentAppSettings == null)
            {
                return -1f;
            }
            return CurrentAppSettings.GetDocumentDetailsRatio(documentTypeGuid);
        }

        /// <summary>
        /// Does nothing before logon. Without loaded settings it starts a new in-memory object
        /// holding this one ratio, which the UserLoggingOff handler later saves.
        /// </summary>
        public static void SetCurrentDocumentDetailsRatio(Guid documentTypeGuid, float ratio)
        {
            if (!isUserLoggedOn)
            {
                return;
            }
            if (CurrentAppSettings == null && isUserLoggedOn)
            {
                uiAppSettings = new UIUserSettings();
                uiAppSettings.SetDocumentDetailsRatio(documentTypeGuid, ratio);
            }
            else
            {
                CurrentAppSettings.SetDocumentDetailsRatio(documentTypeGuid, ratio);
            }
        }
    }

    /// <summary>
    /// A serializable key/value pair that stands in for dictionary entries in the XML.
    /// </summary>
    [Serializable]
    public class DataItem<T, U>
    {
        T key;
        U value;
        public DataItem(T key, U value)
        {
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer, which creates the object first
        /// and then sets Key and Value.
        /// </summary>
        public DataItem() { }

        /// <summary>
        /// Klucz
        /// </summary>
        public T Key { get { return key; } set { key = value; } }

        /// <summary>
        /// Wartość
        /// </summary>
        public U Value { get { return value; } set { this.value = value; } }

    }
}
