/*
 * Formats a date-time string from the binding with the format string given as the converter
 * parameter. Parsing and formatting both use the invariant culture, so results do not depend on
 * the user's locale. The special format "hhtick" gives the 12-hour hour followed by a suffix
 * naming which fifth of the hour the minutes fall in. Empty, unset or unparsable values, a missing
 * format, or a non-string value or parameter give "".
 */
using System;

using System.Windows.Data;
using System.Globalization;

namespace COMMUNITYconverters
{
    public class FormatDateTime : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (String.IsNullOrEmpty(value?.ToString()) || value == System.Windows.DependencyProperty.UnsetValue || String.IsNullOrEmpty(parameter?.ToString())) { return ""; }

            string rv = "";
            bool bTick = false;
           
            try
            {
                // The casts need actual strings; any other type throws inside the try and yields
                // "".
                string inputDateString = (string)value;
                string format = (string)parameter;

                // Minutes are split into five 12-minute bands: 0–11 add nothing, 12–23 add ".1",
                // 24–35 ".2", 36–47 ".3" and 48–59 ".4". So 14:40 gives "02.3".
                if (format == "hhtick")
                {
                    format = "hh";
                    bTick = true;
                }

                DateTime myDateOut = DateTime.Parse(inputDateString, DateTimeFormatInfo.InvariantInfo);

                rv = myDateOut.ToString(format, DateTimeFormatInfo.InvariantInfo);


                if (bTick)
                {
                    string tickSuffix = "";
                    int minute = int.Parse(myDateOut.ToString("mm", DateTimeFormatInfo.InvariantInfo));
                    if ((minute >= 0) && (minute < 12))
                    {
                        tickSuffix = "";
                    }
                    else if ((minute >= 12) && (minute < 24))
                    {
                        tickSuffix = ".1";
                    }
                    else if ((minute >= 24) && (minute < 36))
                    {
                        tickSuffix = ".2";
                    }
                    else if ((minute >= 36) && (minute < 48))
                    {
                        tickSuffix = ".3";
                    }
                    else if ((minute >= 48) && (minute < 60))
                    {
                        tickSuffix = ".4";
                    }

                    rv = rv + tickSuffix;
                }
            }
            catch { return ""; }


            return rv;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
