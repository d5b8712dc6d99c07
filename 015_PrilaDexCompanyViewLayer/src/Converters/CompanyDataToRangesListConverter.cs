/*
 * Turns a CompanyData validity range into a readable Polish label for WPF bindings, and any other
 * value, including null, into "-". The label starts with a "current" prefix when today lies inside
 * the range, then gives both ends, only the end, or only the start, depending on which dates
 * differ from the open-ended CommonDateTime sentinels.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Common.Tools;
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace PrilaDex.Company.ViewLayer.Converters
{
    public class CompanyDataToRangesListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is CompanyData)
            {
                var item = value as CompanyData;
                // Only today's date part is compared, so a range whose EndDate falls on today
                // still counts as current for the whole day.
                DateTime currentDate = DateTime.Now.Date;

                StringBuilder sb = new StringBuilder();

                //Jeśli data jest zgodna z bieżącą dodaj przedrostek
                if (item.BeginDate.Date <= currentDate
                    && item.EndDate.Date >= currentDate
                    )
                    sb.Append("Aktualny: ");

                // Sentinel checks compare short date strings, so only the calendar day matters.
                // When both dates equal the sentinels nothing is appended, and the result is the
                // prefix alone or an empty string.
                if (item.EndDate.ToShortDateString() != CommonDateTime.MaxValue.ToShortDateString()
                    && item.BeginDate.ToShortDateString() != CommonDateTime.MinValue.ToShortDateString()
                    )
                {//[Od dnia {0} do dnia {1}]
                    sb.Append(string.Format("Od dnia {0} do dnia {1}", item.BeginDate.ToShortDateString(), item.EndDate.ToShortDateString()));
                }
                else if (item.EndDate.ToShortDateString() != CommonDateTime.MaxValue.ToShortDateString())
                {//[Do dnia {0}]
                    sb.Append(string.Format("Do dnia {0}", item.EndDate.ToShortDateString()));
                }
                else if (item.BeginDate.ToShortDateString() != CommonDateTime.MinValue.ToShortDateString())
                {//[Od dnia {0}]
                    sb.Append(string.Format("Od dnia {0}", item.BeginDate.ToShortDateString()));
                }
                return sb.ToString();
            }

            return "-";
        }

        /// <summary>
        /// Returns the label unchanged; nothing is parsed back into CompanyData.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
