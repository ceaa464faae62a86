using System;

namespace COMMUNITY_Controls
{

    public static class Functions
    {

        public static string ScrubInvalidCharactersFromString(string sValueIn)
        {

            string sValueOut = sValueIn;

            // Each of \ / : * ? " < > | and the apostrophe becomes one underscore, so "a:b?c"
            // gives "a_b_c". A null input throws on the first Replace.
            sValueOut = sValueOut.Replace("\\", "_").Replace("/", "_").Replace(":", "_").Replace("*", "_").Replace("?", "_").Replace("\"", "_").Replace("<", "_").Replace(">", "_").Replace("|", "_");
            sValueOut = sValueOut.Replace("'", "_");

            return sValueOut;

        }

        public static string ConvertUriToLocal(string uripath)
        {

            string localpath = uripath;

            if (uripath.ToUpper().IndexOf("PACK://SITEOFORIGIN",0) != -1)
            {

                string localPathPart1 = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string localPathPart1UC = localPathPart1.ToUpper();
                int intThemesStart = localPathPart1UC.IndexOf("\\THEMES\\", 0);

                // The search needs a backslash after THEMES and rejects index 0, so only an
                // assembly folder below a Themes folder counts. Any other URI or folder returns
                // the input unchanged.
                if (intThemesStart > 0)
                {

                    localPathPart1 = localPathPart1.Left(intThemesStart);

                    localPathPart1UC = uripath.ToUpper();
                    intThemesStart = localPathPart1UC.IndexOf("/THEMES/", 0);

                    if (intThemesStart == -1)
                    {
                        intThemesStart = localPathPart1UC.IndexOf("/IMAGES", 0);
                    }
                    if (intThemesStart == -1)
                    {
                        intThemesStart = localPathPart1UC.IndexOf("/VIDEOS", 0);
                    }

                    if (intThemesStart > 0)
                    {

                        int uriLength = localPathPart1UC.Length;
                        string localfilepathpart2 = uripath.Right(uriLength - intThemesStart);
                        localpath = localPathPart1 + localfilepathpart2;
                        localpath = localpath.Replace("/", @"\");

                    }

                }

            }

            return localpath;
      
        }

        /// <summary>
        /// Joins the folder, the scrubbed file name and the extension with "/", then puts the
        /// platform, the wheel index and the scrubbed button text into @@PLATFORM@@, @@WHEEL@@
        /// and @@BUTTON@@; an empty file name gives "".
        /// </summary>
        public static string ReturnFileName(string folder, string platformName, string wheelIndex, string selectedButtonText, string fileName, string extension)
        {

            if (string.IsNullOrEmpty(fileName)) { return ""; }

            string filePath = ScrubInvalidCharactersFromString(fileName) + extension;
            if (!string.IsNullOrEmpty(folder))
            {
                filePath = folder + "/" + filePath;
            }

            // Placeholders survive the scrub because @ is not replaced. A file name of @@BUTTON@@
            // with button text A:B and extension .png gives A_B.png.
            return filePath.Replace("@@PLATFORM@@", platformName).Replace("@@WHEEL@@", wheelIndex).Replace("@@BUTTON@@", ScrubInvalidCharactersFromString(selectedButtonText ?? ""));

        }

    }

}
