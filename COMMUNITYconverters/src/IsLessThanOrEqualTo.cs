using System;
using System.Windows;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class IsLessThanOrEqualTo : IValueConverter
    {
        #region VALUECONVERTERS
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool b_valueIs = false;
            // Only a decimal point and a leading sign are allowed, so spaces or thousands
            // separators make parsing fail and force text comparison; "1,000" is compared as text.
            System.Globalization.NumberStyles s_numberStyles = System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign;
            // A fixed culture keeps "." as the decimal point whatever the culture argument is.
            System.Globalization.CultureInfo ci_cultureINFO = new System.Globalization.CultureInfo("en-US");
            string s_comparisonType = "N";
            // . . allow a number as the value --> numeric comparison
            try
            {
                // Both sides must parse for a numeric comparison; a null value or parameter throws
                // here and falls through to text mode.
                double.Parse(value.ToString(), s_numberStyles, ci_cultureINFO);
                double.Parse(parameter.ToString(), s_numberStyles, ci_cultureINFO);
            }
            catch
            {
                s_comparisonType = "A";
            }
            // . . perform the required comparison
            try
            {
                if (s_comparisonType == "N")
                {
                    double d_valueIS = double.Parse(value.ToString(), s_numberStyles, ci_cultureINFO);
                    double d_valueShouldBe = double.Parse(parameter.ToString(), s_numberStyles, ci_cultureINFO);
                    if (d_valueIS <= d_valueShouldBe)
                    {
                        b_valueIs = true;
                    }
                }
                else if (s_comparisonType == "A")
                {
                    string s_valueIS = value.ToString();
                    string s_valueShouldBe = parameter.ToString();
                    // Ordinal comparison orders by character code, so "b10" is below "b9".
                    if (String.Compare(s_valueIS, s_valueShouldBe, StringComparison.OrdinalIgnoreCase) <= 0)
                    {
                        b_valueIs = true;
                    }
                }
            }
            catch
            {
                // A null value or parameter lands here and yields false.
                b_valueIs = false;
            }
            return b_valueIs;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Target-to-source updates are skipped, so the bound source is never written.
            return Binding.DoNothing;
        }
        #endregion VALUECONVERTERS
    }
}
