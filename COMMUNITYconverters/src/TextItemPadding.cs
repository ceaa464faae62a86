/*
 * Turns a size value into a padding string in the order left, top, right, bottom. Left and right
 * are 0.3 times the value, top 0.075 times and bottom 0.125 times. An empty or unset value gives
 * the fixed string "2,0.75,2,1.25".
 */
using System;

using System.Windows.Data;
using System.Globalization;

namespace COMMUNITYconverters
{
    public class TextItemPadding : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnString = "";
            if (String.IsNullOrEmpty(value?.ToString()) || value == System.Windows.DependencyProperty.UnsetValue)
            {
                returnString = "2,0.75,2,1.25";
            } else {
            
                CultureInfo usCulture = new CultureInfo("en-US");


                // The value goes through an en-US string so numbers and numeric text both work;
                // text that does not parse throws out of Convert.
                double tempVal = double.Parse(System.Convert.ToString(value, usCulture), usCulture);
                tempVal = tempVal * 0.1;

                // For example, 20 gives tempVal 2 and the result "6,1.5,6,2.5".
                double left = 3 * tempVal;
                double right = 3 * tempVal;
                double top = (0.75) * tempVal;
                double bottom = (1.25) * tempVal;

                string sLeft = left.ToString(usCulture);
                string sRight = right.ToString(usCulture);
                string sTop = top.ToString(usCulture);
                string sBottom = bottom.ToString(usCulture);

                returnString = sLeft + "," + sTop + "," + sRight + "," + sBottom;

            }

            return returnString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
