/*
 * Returns one trimmed item from a delimited list in the bound value, chosen by a 1-based position
 * given as a string parameter. The list is split on ';' if the text contains one, else on '/',
 * else on ','. An empty or unset value, a missing or non-numeric parameter, or a position outside
 * the list gives "".
 */
using System;

using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class ReturnElementX : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (String.IsNullOrEmpty(value?.ToString()) || value == System.Windows.DependencyProperty.UnsetValue || String.IsNullOrEmpty(parameter?.ToString())) { return ""; }


            string rv = "";
            char sep = ',';

            int iPosition = 0; 
            try
            {                
                var sValue = value.ToString();                
                iPosition =  int.Parse((string)parameter);

                // Only the first separator found in this order is used, so "a;b/c" splits into "a"
                // and "b/c".
                if (sValue.IndexOf(";",0) != -1)
                {
                    sep = ';';
                } 
                else if (sValue.IndexOf("/",0) != -1)
                {
                    sep = '/';
                }
                
            
                    string[] container = sValue.Split(sep);
                    // Converts the position to 0-based: parameter "2" on "x, y, z" gives "y",
                    // while "0" or a negative number falls outside the bounds and gives "".
                    iPosition = iPosition - 1;

                    if (iPosition >= container.GetLowerBound(0) && iPosition <= container.GetUpperBound(0))
                    {
                        rv = container[iPosition].Trim();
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
