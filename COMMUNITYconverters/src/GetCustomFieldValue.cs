/*
 * Reads one custom field of one game from a per-platform XML file. Index 0 is a path template
 * whose "@@PLATFORM@@" is replaced by the scrubbed platform name at index 1. Index 2 is the game
 * ID and index 3 the field name, and "yes" at index 4, in any letter case, scrubs the result. The
 * file is loaded on every call, and the first CustomField child whose GameID and Name match
 * supplies its Value text. A missing file, a load or parse failure, or no match gives "".
 */
using System;

using System.Windows.Data;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using COMMUNITY_Controls;

namespace COMMUNITYconverters
{
    public class GetCustomFieldValue : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string xmlPath;
            string sGameID;
            string sCustomField;
            string makeResultsSafe;
            string rv = "";

            // Any null, empty or unset input gives "" without reading the disk. The text of UnsetValue
            // is not empty, so it needs its own check.
            if ((string.IsNullOrEmpty(values[0]?.ToString())) ||
                 values[0] == System.Windows.DependencyProperty.UnsetValue  ||

                 (string.IsNullOrEmpty(values[1]?.ToString())) ||
                 values[1] == System.Windows.DependencyProperty.UnsetValue ||

                 (string.IsNullOrEmpty(values[2]?.ToString())) ||
                 values[2] == System.Windows.DependencyProperty.UnsetValue ||

                 (string.IsNullOrEmpty(values[3]?.ToString())) ||
                 values[3] == System.Windows.DependencyProperty.UnsetValue ||

                 (string.IsNullOrEmpty(values[4]?.ToString())) ||
                 values[4] == System.Windows.DependencyProperty.UnsetValue)
                 { return ""; }


            // The guard above already rules out null entries, so these catches only come into play
            // if a ToString override throws.
            try
            {
                xmlPath = values[0].ToString();
            }
            catch { xmlPath = ""; }

            string platform_name;
            try
            {
                platform_name = Functions.ScrubInvalidCharactersFromString(values[1].ToString());
            }
            catch { platform_name = ""; }

            try
            {
                sGameID = values[2].ToString();
            }
            catch { sGameID = ""; }

            try
            {
                sCustomField = values[3].ToString();
            }
            catch { sCustomField = ""; }

            try
            {
                makeResultsSafe = values[4].ToString();
            }
            catch { makeResultsSafe = ""; }

            rv = "";

            if (xmlPath != null && platform_name != null && sGameID != null && sCustomField != null)
            {

                // For example, "C:/Data/@@PLATFORM@@.xml" with platform "Arcade" becomes
                // "C:/Data/Arcade.xml", provided the scrub leaves "Arcade" unchanged.
                xmlPath = xmlPath.Replace("@@PLATFORM@@", platform_name);

                string xmlFile = Functions.ConvertUriToLocal(xmlPath);

                if (xmlFile != null)
                {
                    if (File.Exists(xmlFile))
                    {
                        try
                        {
                            XElement xmlRom = XElement.Load(xmlFile);
                            // Matching uses exact, case-sensitive string equality; an element
                            // lacking a GameID or Name child casts to null and never matches.
                            var xmlGamesChildItems = xmlRom.Elements("CustomField").Where(el => (string)el.Element("GameID") == sGameID && (string)el.Element("Name") == sCustomField);

                            foreach (var item in xmlGamesChildItems)
                            {
                                // The loop stops after the first match. A match without a Value
                                // child casts to null, so unless scrubbed the result is null
                                // rather than "".
                                rv = (string)item.Element("Value");

                                if (makeResultsSafe.ToUpper() == "YES")
                                {
                                    rv = Functions.ScrubInvalidCharactersFromString(rv);
                                }
                                break;

                            }

                        }
                        catch (Exception)
                        {
                            rv = "";
                        }
                    }
                }

            }



            return rv;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing };
        }
    }
}
