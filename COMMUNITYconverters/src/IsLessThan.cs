/*
 * A WPF value converter that returns true when the bound value is less than the converter
 * parameter. Both are first parsed as en-US numbers. If either fails to parse, the two are
 * compared as text by ordinal order, ignoring case. Any exception during the comparison yields
 * false, and converting back leaves the source untouched.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class IsLessThan : IValueConverter
    {
        #region VALUECONVERTERS
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool b_valueIs = false;
            // With only a decimal point and a leading sign allowed, whitespace or grouping makes
            // parsing fail, so "1,000" against "1" becomes a text comparison.
            System.Globalization.NumberStyles s_numberStyles = System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign;
            // A fixed culture is used instead of the culture argument, so "1.5" parses on every
            // machine while "1,5" falls back to text comparison.
            System.Globalization.CultureInfo ci_cultureINFO = new System.Globalization.CultureInfo("en-US");
            string s_comparisonType = "N";
            // . . allow a number as the value --> numeric comparison
            try
            {
                double.Parse(value.ToString(), s_numberStyles, ci_cultureINFO);
                double.Parse(parameter.ToString(), s_numberStyles, ci_cultureINFO);
            }
            catch
            {
                // A null value or parameter also ends up here, and the text branch then throws
                // again, so the result is false.
                s_comparisonType = "A";
            }
            // . . perform the required comparison
            try
            {
                if (s_comparisonType == "N")
                {
                    double d_valueIS = double.Parse(value.ToString(), s_numberStyles, ci_cultureINFO);
                    double d_valueShouldBe = double.Parse(parameter.ToString(), s_numberStyles, ci_cultureINFO);
                    // For example, "9" against "10" gives 9 < 10, which is true. Compared as text
                    // it would be false, because '9' sorts after '1'.
                    if (d_valueIS < d_valueShouldBe)
                    {
                        b_valueIs = true;
                    }
                }
                else if (s_comparisonType == "A")
                {
                    string s_valueIS = value.ToString();
                    string s_valueShouldBe = parameter.ToString();
                    // For example, "apple" against "Banana" is true, since case is ignored and 'A'
                    // comes before 'B'.
                    if (String.Compare(s_valueIS, s_valueShouldBe, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        b_valueIs = true;
                    }
                }
            }
            catch
            {
                b_valueIs = false;
            }
            return b_valueIs;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion VALUECONVERTERS
    }
}
