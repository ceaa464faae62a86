/*
 * Builds a media path from a descriptor at index 0 of the form "kind;game;alternate;extra", plus
 * the platform name, wheel index and selected button text at indices 1 to 3. For kind "FileName",
 * Functions.ReturnFileName builds ".png" paths for both the game and the alternate, and the
 * alternate is used when the game's file does not exist. "OpacityMaskFileName" and
 * "ForegroundImageFileName" join the extra part and the game part with "/". Any other kind, or
 * input that cannot be read, gives "".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using COMMUNITY_Controls;
using System.IO;

namespace COMMUNITYconverters
{
    public class GetMediaFileName : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            string elementName = "";
            string gameName = "";
            string alternate = "";
            string extraField1 = "";
            string platformName = "";
            string wheelIndex = "";
            string selectedButtonText = "";

            try
            {
                // A null first value, a descriptor with fewer than four parts, or non-string
                // inputs throw here and yield "".
                if (string.IsNullOrEmpty(values[0].ToString())) { return ""; }
                string[] container1 = ((string)values[0]).Split(';');
                elementName = container1[0];
                gameName = container1[1];
                alternate = container1[2];
                extraField1 = container1[3];

                platformName = Functions.ScrubInvalidCharactersFromString((string)values[1]);
                wheelIndex = Functions.ScrubInvalidCharactersFromString((string)values[2]);
                selectedButtonText = (string)values[3];

            }
            catch { return ""; }


            string rv = "";

            switch (elementName)
            {
                case "FileName":


                    string extension = ".png";

                    string sAlternateFilePath = Functions.ReturnFileName(extraField1, platformName, wheelIndex, selectedButtonText, alternate, extension);
                    sAlternateFilePath = Functions.ConvertUriToLocal(sAlternateFilePath);


                    rv = Functions.ReturnFileName(extraField1, platformName, wheelIndex, selectedButtonText, gameName, extension);
                    rv = Functions.ConvertUriToLocal(rv);


                    // The alternate path is not checked itself; it is taken whenever the game's
                    // path does not exist and both paths are non-empty.
                    if (rv != "" && sAlternateFilePath != "")
                    {
                        if (!File.Exists(rv))
                        {
                            rv = sAlternateFilePath;
                        }
                    }


                    break;
                case "OpacityMaskFileName":
                    // For example, extra "C:/Masks" and game "mask.png" give "C:/Masks/mask.png"
                    // before conversion.
                    rv = extraField1 + "/" + gameName;
                    rv = Functions.ConvertUriToLocal(rv);
                    break;
                case "ForegroundImageFileName":
                    rv = extraField1 + "/" + gameName;
                    rv = Functions.ConvertUriToLocal(rv);
                    break;
            }

            return rv;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing };
        }
    }
}
