using System;
using System.Configuration;
using System.ComponentModel;

namespace PrilaDex.Handel.ApplicationLayer.Providers
{
    /// <summary>
    /// Konkretna implementacja interfejsu IAppSettingProvider
    /// </summary>
    public class AppSettingsProvider : PrilaDex.Common.Interfaces.IAppSettingsProvider
    {
        # region IAppSettingsProvider impleentation

        /// <summary>
        /// Pobierz wartość klucza z sekcji AppSettings - z pliku konfuguracyjnego Handel.exe. 
        /// Żądana wartość musi być przekonwertowalna do typu T zdefiniowanego dla tej metody. 
        /// W przypadku braku żądanej wartości metoda zwraca default(T)
        /// </summary>
        public T Get<T>(string settingName)
        {
            T setting = default(T);
            // Any lookup or conversion failure, such as text not valid for T, is swallowed and the
            // default is returned.
            try
            {
                string settingStr = ConfigurationManager.AppSettings.Get(settingName);
                // Empty values count as missing.
                if (!string.IsNullOrEmpty(settingStr))
                {
                    //pobierz konwerter generyczny dla typu T
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                    // Types whose converter cannot read strings silently keep default(T) instead
                    // of throwing.
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        //konwertuj string=>T
                        setting = (T)converter.ConvertFrom(settingStr);
                    }
                }
            }
            catch (Exception)
            {
                //w przypadku bledow zwroc wartosc domyslna
            }
            return setting;
        }
        #endregion IAppSettingsProvider impleentation

        /// <summary>
        /// A missing, empty or unconvertible setting yields null for bool?, so the feature defaults
        /// to on; only a value the bool converter reads as false turns it off.
        /// </summary>
        public bool UseMetadataAsNewForms 
            => Get<bool?>("UseMetadataAsNewForms") ?? true;

        public bool UseDataMetadataXMLPreview
            => Get<bool>(Handel.Interfaces.Consts.AppSettings.UseDataMetadataXMLPreview);
    }
}
