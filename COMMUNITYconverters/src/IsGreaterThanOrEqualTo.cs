/*
 * Returns true when the bound value is greater than or equal to the converter parameter. If both
 * parse as en-US decimals with an optional sign, they are compared as numbers. Otherwise they are
 * compared as text with a case-insensitive ordinal comparison. A null on either side gives false.
 */
using System;

using System.Windows.Data;
using System.Globalization;

namespace COMMUNITYconverters
{
    public class IsGreaterThanOrEqualTo : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool rv = false;

            NumberStyles style;
            CultureInfo usCulture;
            // Thousands separators are rejected, so "1,000" is compared as text.
            style = NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign;
            usCulture = new CultureInfo("en-US");
            string ctype = "N";

            double chkValue = 0;

            try
            {
                // Numeric comparison treats "5" and "5.0" as equal and gives true. As text, "5" is
                // shorter and sorts first, which would give false.
                double.Parse(value.ToString(), style, usCulture);
                chkValue = double.Parse(parameter.ToString(), style, usCulture);
            }
            catch
            {
                ctype = "A";
            }


            try
            {
                switch (ctype)
                {
                    case "N":
                        double dblValue = double.Parse(value.ToString(), style, usCulture);
                        if (dblValue >= chkValue) {
                            rv = true;
                        }

                        break;
                    case "A":
                        if (String.Compare(value.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase) >= 0) { rv = true; }
                        break;
                }
            }
            catch { rv = false; }

            return rv;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
