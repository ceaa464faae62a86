/*
 * Scales a Thickness from a stored screen size to the current one. Index 0 holds
 * "left,top,right,bottom;previous width;previous height", and indices 1 and 2 are the current
 * width and height as doubles. Left and right scale by the width ratio, and top and bottom by the
 * height ratio. An empty first input gives "", and any other unreadable input gives a zero
 * Thickness.
 */
using System;

using System.Windows.Data;
using System.Globalization;

namespace COMMUNITYconverters
{
    public class ScaleThickness : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
			if (String.IsNullOrEmpty(values[0]?.ToString()) || String.IsNullOrEmpty(values[1].ToString()) || String.IsNullOrEmpty(values[2].ToString())) { return ""; }

            CultureInfo usCulture = new CultureInfo("en-US");

            string[] container = values[0].ToString().Split(';');

            double previousScreenResX = 0, previousScreenResY = 0;
            double latestScreenResX = 0, latestScreenResY = 0;
           


            try
            {
                string[] thickness = container[0].Split(',');
                previousScreenResX = double.Parse(container[1], usCulture);
                previousScreenResY = double.Parse(container[2], usCulture);
                // These are unboxing casts, so a boxed int or a string throws and yields the zero
                // Thickness.
                latestScreenResX = (double)values[1];
                latestScreenResY = (double)values[2];

                double percentageNewResX = latestScreenResX / previousScreenResX;
                double percentageNewResY = latestScreenResY / previousScreenResY;

                // For example, "10,5,10,5;1920;1080" at 3840 by 2160 gives Thickness(20, 10, 20,
                // 10).
                return new System.Windows.Thickness(double.Parse(thickness[0], usCulture) * percentageNewResX, double.Parse(thickness[1], usCulture) * percentageNewResY, double.Parse(thickness[2], usCulture) * percentageNewResX, double.Parse(thickness[3], usCulture) * percentageNewResY);

            }
            catch
            {
                return new System.Windows.Thickness(0, 0, 0, 0);
            }


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing };
        }
    }
}
