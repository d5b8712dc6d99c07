/*
 * Turns an integer status code into readable text. A few known codes map to fixed Polish messages.
 * Codes 0, 771 and any unlisted code read the message collection on _xFactory.komunikaty and
 * append one line per entry. Any exception while building is swallowed, and the text gathered so
 * far is returned.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService :IIntegrationService
    {


        public string ErrMsg(int er)
        {
            string _errStr = "";
            try
            {

                switch (er)
                {
                    case 0:
                    case 771:
                        // The collection is walked with 1-based indexes up to count() inclusive,
                        // so an empty collection leaves the result empty for these codes.
                        for (int i = 1; i <= _xFactory.komunikaty.count(); i++)
                        {
                            // A true status marks an error and false marks a warning. Each line
                            // reads "level, id, text" and ends in a newline.
                            var _level = (_xFactory.komunikaty.item(i).status) ? "ERR" : "WRN";

                            _errStr = _errStr + string.Format("{0}, {1}, {2}\n",
                                _level, _xFactory.komunikaty.item(i).id, _xFactory.komunikaty.item(i).tresc);
                        }
                        break;

                    case -4101:
                        _errStr = "Nie odnaleziono rekordu w bazie.";
                        break;
                    case -4010:
                        _errStr = "Nieunikalny kod towaru.";
                        break;
                    case -4013:
                        _errStr = "Nie podano nazwy obiektu.";
                        break;
                    case -4201:
                        _errStr = "Nie można zapisac obiektu, w bazie danych istnieje już obiekt posiadający ten sam skrot i charakter.";
                        break;
                    case 4:
                        _errStr = "Nie odnaleziono obiektu.";
                        break;
                    case 275:
                        _errStr = "Nie odnaleziono elementu w kolekcji.";
                        break;

                    default:
                        // For example, code 5 with one warning entry yields the unknown-error
                        // prefix for 5 directly followed by "WRN, id, text\n".
                        _errStr = string.Format("Nieznany błąd nr {0}", er);
                        for (int i = 1; i <= _xFactory.komunikaty.count(); i++)
                        {
                            var _level = (_xFactory.komunikaty.item(i).status) ? "ERR" : "WRN";

                            _errStr = _errStr + string.Format("{0}, {1}, {2}\n",
                                _level, _xFactory.komunikaty.item(i).id, _xFactory.komunikaty.item(i).tresc);
                        }
                        break;
                }
            }

            catch (Exception)
            {  }

            // If reading the collection throws, callers get the partial or empty string instead of
            // an exception.
            return _errStr;
        }


    }
}
