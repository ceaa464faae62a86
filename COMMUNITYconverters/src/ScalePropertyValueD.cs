/*
 * Rescales a layout value from the screen width it was stored for to the current one. It uses the
 * parameter form "name;value;previous width", with the bound value as the current width.
 * Single-value names return a boxed double. CornerRadius and BorderThickness return the scaled
 * parts as a comma-separated en-US string. Empty or unset inputs, an unreadable parameter and
 * unlisted names give "", so the result type depends on the input.
 */
using System;

using System.Windows.Data;
using System.Globalization;

namespace COMMUNITYconverters
{
    public class ScalePropertyValueD : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This returns an empty string, not a double.
            if (String.IsNullOrEmpty(value?.ToString()) || value == System.Windows.DependencyProperty.UnsetValue || String.IsNullOrEmpty(parameter?.ToString())) { return ""; }


            CultureInfo usCulture = new CultureInfo("en-US");


            string parameterString = (string)parameter;
            string[] container = parameterString.Split(';');

            string elementName = "";
            string preValue = "";
            double previousScreenResX = 0;
            double latestScreenResX = 0;

            try
            {
                elementName = container[0];
                preValue = container[1];
                previousScreenResX = double.Parse(container[2], usCulture);
                // Going through an en-US string lets the bound width be a number or numeric text.
                latestScreenResX = double.Parse(System.Convert.ToString(value, usCulture), usCulture);
            }
            catch
            {
                return "";
            }

            double dValue = 0;
            double percentageNewRes = 0;
            double scaleValue = 0;
            string rv = "";

            dValue = 0;
            try
            {
                // A single value that does not parse becomes 0, so those names return 0 after
                // scaling.
                dValue = double.Parse(preValue, usCulture);
            }
            catch { dValue = 0; }

            switch (elementName)
            {
                case "X":
                case "W":
                case "HorizontalSpacing":
                    // A previous width of 0 gives Infinity or NaN here rather than 0, because
                    // double division does not throw.
                    try { scaleValue = latestScreenResX / previousScreenResX; } catch { scaleValue = 0; }
                    dValue = scaleValue * dValue;
                    rv = dValue.ToString(usCulture);
                    // Formats and reparses the number under the en-US culture above, so the
                    // caller gets a boxed double.
                    return double.Parse(rv, usCulture);
                case "Y":
                case "H":
                case "V":
                case "EffectShadowDepth":
                case "VerticalSpacing":
                    try { percentageNewRes = latestScreenResX / previousScreenResX; } catch { percentageNewRes = 0; }
                    // For example, Y "50" stored at 1920 and shown at 3840 returns 100 as a
                    // double.
                    dValue = percentageNewRes * dValue;
                    rv = dValue.ToString(usCulture);
                    return double.Parse(rv, usCulture);
                case "FontSize":
                    // A font size of 24 stored at 1920 returns 16 at 1280.
                    try { scaleValue = dValue / previousScreenResX; dValue = latestScreenResX * scaleValue; } catch { dValue = 0; }
                    rv = dValue.ToString(usCulture);
                    return double.Parse(rv, usCulture);
                case "Designer_TextListView_FontSize":
                    try { scaleValue = latestScreenResX / previousScreenResX; } catch { scaleValue = 0; }
                    dValue = scaleValue * dValue;
                    rv = dValue.ToString(usCulture);
                    return double.Parse(rv, usCulture);
                case "CornerRadius":
                    try { percentageNewRes = latestScreenResX / previousScreenResX; } catch { percentageNewRes = 0; }
                    // For example, "5,5" stored at 1920 and shown at 960 gives the string
                    // "2.5,2.5". A part that does not parse throws out of Convert.
                    string[] cselements = preValue.Split(',');

                    rv = "";
                    foreach (string selement in cselements)
                    {
                        dValue = double.Parse(selement, usCulture);
                        dValue = percentageNewRes * dValue;

                        if (rv == "")
                        {
                            rv = dValue.ToString(usCulture);
                        }
                        else
                        {
                            rv = rv + "," + dValue.ToString(usCulture);
                        }
                    }

                    break;
                case "BorderThickness":
                    try { percentageNewRes = latestScreenResX / previousScreenResX; } catch { percentageNewRes = 0; }
                    // The same per-part scaling applies to the comma-separated thickness numbers.
                    string[] elements = preValue.Split(',');

                    rv = "";
                    foreach (string element in elements)
                    {
                        dValue = double.Parse(element, usCulture);
                        dValue = percentageNewRes * dValue;

                        if (rv == "")
                        {
                            rv = dValue.ToString(usCulture);
                        }
                        else
                        {
                            rv = rv + "," + dValue.ToString(usCulture);
                        }
                    }

                    break;
            }

            // Only the two list cases and unlisted names reach this line, so the result here is a
            // string.
            return rv;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
