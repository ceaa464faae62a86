/*
 * Picks the path of an existing media file, trying a main file first and a fallback second. The
 * main name at index 1 is shaped by the precision code at index 4. It gets the default extension
 * at index 5 unless it already ends in a listed image or video extension, and it is joined to the
 * folder at index 0 plus the subfolder at index 7. When no main name is given or that file does
 * not exist, the fallback name at index 3 goes through the same extension rule and existence
 * check. When index 3 is "*Random", a random matching file from the fallback folder (indices 2 and
 * 8) is used instead. The result is null when neither file exists, or "" when index 1, 3 or 7 is
 * unset.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Globalization;
using COMMUNITY_Controls;

namespace COMMUNITYconverters
{
    public class FileFallbackWithSearch : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // These three checks come before the thread culture is switched, so their early
            // returns leave nothing to restore.
            if (values[1] == DependencyProperty.UnsetValue) { return ""; }
            if (values[3] == DependencyProperty.UnsetValue) { return ""; }
            if (values[7] == DependencyProperty.UnsetValue) { return ""; }

            bool useRandom = false;

            // en-US holds for this call only; the caller's culture is put back before returning.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");


            string pMasterFilePath;
            // Each input is read in its own try, so a null entry (whose ToString throws) leaves
            // just that variable null instead of aborting the whole conversion. Precision is the
            // exception and gets "".
            try { pMasterFilePath = values[0].ToString(); } catch { pMasterFilePath = null; }

            string sMainFileName;
            try
            {
                sMainFileName = values[1].ToString();
                // The main name is scrubbed only when a master folder is present; without one it
                // is used exactly as bound.
                if (!String.IsNullOrEmpty(pMasterFilePath)) { sMainFileName = Functions.ScrubInvalidCharactersFromString(sMainFileName); }
            }
            catch { sMainFileName = null; }

            string sFallbackSearchPath;
            try { sFallbackSearchPath = values[2].ToString(); } catch { sFallbackSearchPath = null; }

            string sFallbackFileName;
            try {
                sFallbackFileName = values[3].ToString();
                // The "*Random" marker is tested on the raw text, before scrubbing; in random mode
                // the name itself is discarded at the fallback step.
                if (sFallbackFileName == "*Random") { useRandom = true; }
                sFallbackFileName = Functions.ScrubInvalidCharactersFromString(sFallbackFileName);
            }
            catch { sFallbackFileName = null; }

            string Precision;
            try { Precision = values[4].ToString(); } catch { Precision = ""; }

            string FileExtension;
            try { FileExtension = values[5].ToString(); } catch { FileExtension = null; }

            string wheel;
            try { wheel = values[6].ToString(); } catch { wheel = null; }

            string pPathFolder;
            try
            {
                // The subfolder at index 7 is read only when there is a master folder, and only a
                // non-empty one is appended. For example, "C:/Media" and "Wheel" give
                // "C:/Media/Wheel" when the scrub leaves "Wheel" as is.
                if (!String.IsNullOrEmpty(pMasterFilePath))
                {
                    pPathFolder = values[7].ToString();
                    if (!String.IsNullOrEmpty(pPathFolder))
                    {
                        pPathFolder = Functions.ScrubInvalidCharactersFromString(pPathFolder);
                        pMasterFilePath = pMasterFilePath + "/" + pPathFolder;
                    }
                }
            }
            catch { pPathFolder = null; }

            string sFallbackSearchPathSubfolder;
            try {
                // The same rule applies to the fallback folder and its subfolder at index 8.
                if (!String.IsNullOrEmpty(sFallbackSearchPath)) {
                    sFallbackSearchPathSubfolder = values[8].ToString();
                    if (!String.IsNullOrEmpty(sFallbackSearchPathSubfolder))
                    {
                        sFallbackSearchPathSubfolder = Functions.ScrubInvalidCharactersFromString(sFallbackSearchPathSubfolder);
                        sFallbackSearchPath = sFallbackSearchPath + "/" + sFallbackSearchPathSubfolder;
                    }
                }
            }
            catch { sFallbackSearchPathSubfolder = null; }


            //determine main filename
            string sNewFile = null;
            if (!String.IsNullOrEmpty(sMainFileName))
            {
                if (!String.IsNullOrEmpty(Precision))
                {
                    // Only "0" and "0.0" change the name; any other precision leaves it as bound.
                    // Under "0" the name goes through Left(1). Under "0.0" a one-character name
                    // gets ".0" and longer names have commas turned into dots, so "7" becomes
                    // "7.0" and "7,5" becomes "7.5" before Left(3) is applied.
                    switch (Precision)
                    {
                        case "0":
                            sMainFileName = sMainFileName.Left(1);
                            break;
                        case "0.0":
                            switch (sMainFileName.Length)
                            {
                                case 0:
                                    sMainFileName = "0.0";
                                    break;
                                case 1:
                                    sMainFileName = sMainFileName + ".0";
                                    break;
                                default:
                                    sMainFileName = sMainFileName.Replace(",", ".");
                                    break;
                                    
                            }
                            sMainFileName = sMainFileName.Left(3);
                            break;
                    }
                }

                // FileExtension is appended when the name has no extension or one not listed
                // below, e.g. "Game.v2" plus ".png" gives "Game.v2.png", while "Game.png" stays
                // as it is.
                bool bAppendExtension = false;
                sNewFile = sMainFileName;
                string sExt = Path.GetExtension(sNewFile);
                if (String.IsNullOrEmpty(sExt))
                {
                    bAppendExtension = true;
                }
                else
                {
                    // ToUpper makes the list match any letter case, so "Game.Png" keeps its name.
                    string ext = sExt.ToUpper();
                    switch (ext)
                    {
                        case ".BMP":
                        case ".PNG":
                        case ".JPG":
                        case ".JPEG":
                        case ".MP4":
                        case ".GIF":
                            //no change
                            break;
                        default:
                            bAppendExtension = true;
                            break;
                    }
                }

                if (bAppendExtension == true)
                {
                    // A null FileExtension adds nothing here, since C# string concatenation treats
                    // null as empty.
                    sNewFile = sMainFileName + FileExtension;
                }
                
            }

           
            // Without a master folder the bare file name goes on to the existence check.
            if (!String.IsNullOrEmpty(pMasterFilePath) && !String.IsNullOrEmpty(sNewFile))
            {
                sNewFile = pMasterFilePath + "/" + sNewFile;
            }

            //determine fallback
            bool DoFallBack = false;
            if (!String.IsNullOrEmpty(sNewFile))
            {
                // The existence check runs on the converted path, and that converted path is what
                // is returned when the file is found.
                sNewFile = Functions.ConvertUriToLocal(sNewFile);

                if (!File.Exists(sNewFile))
                {
                    DoFallBack = true;
                }
            }
            else
            {
                DoFallBack = true;
            }
               

            if (DoFallBack == true)
            {
                //do fallback if user selected from the dropdown list

                if (useRandom == true)
                {
                    // Random mode ignores the fallback name and picks among files in the fallback
                    // folder matching "*" plus the default extension, e.g. "*.png". A null
                    // FileExtension makes the pattern "*", so any file in the folder can be
                    // chosen.
                    sFallbackSearchPath = Functions.ConvertUriToLocal(sFallbackSearchPath);

                    sFallbackFileName = "";

                   
                    // A missing search folder counts as one without files.
                    string[] exactFiles;
                    try { exactFiles = Directory.GetFiles(sFallbackSearchPath, "*" + FileExtension); } catch { exactFiles = new string[0]; }

                    if (exactFiles.Count() > 0)
                    {
                        // Next(0, n) returns 0 to n-1, so with three files the index is 0, 1 or 2.
                        // Only the file-name part of the pick is kept for the join below.
                        var randomIndex = new Random().Next(0, exactFiles.Count());
                        sFallbackFileName = Path.GetFileName(exactFiles[randomIndex]);
                    }
                    else
                    {
                        sFallbackFileName = "";
                    }
                }

                // An empty name here means no fallback name was given, the scrubbed name is empty,
                // or random mode found no files; each of these gives null.
                if (!String.IsNullOrEmpty(sFallbackFileName))
                {
                    // This is the same extension rule as for the main name, so a random pick that
                    // already has a listed extension keeps its name.
                    bool bAppendExtension = false;
                    string sExt = Path.GetExtension(sFallbackFileName);
                    if (String.IsNullOrEmpty(sExt))
                    {
                        bAppendExtension = true;
                    }
                    else
                    {
                        string ext = sExt.ToUpper();
                        switch (ext)
                        {
                            case ".BMP":
                            case ".PNG":
                            case ".JPG":
                            case ".JPEG":
                            case ".MP4":
                            case ".GIF":
                                //no change
                                break;
                            default:
                                bAppendExtension = true;
                                break;
                        }
                    }

                    if (bAppendExtension == true)
                    {
                        sFallbackFileName = sFallbackFileName + FileExtension;
                    }
                    
                    // The fallback is returned only if it exists after conversion; otherwise the
                    // result is null rather than a path to a missing file.
                    sNewFile = sFallbackSearchPath + "/" + sFallbackFileName;
                    sNewFile = Functions.ConvertUriToLocal(sNewFile);

                    if (!File.Exists(sNewFile))
                    {
                        sNewFile = null;
                    }
                }
                else
                {
                    sNewFile = null;
                }
            }

            // The caller's culture is put back just before the single return at the end.
            Thread.CurrentThread.CurrentCulture = previousCulture;
            return sNewFile;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returns the value for the first source and Binding.DoNothing for the second,
            // whatever the number of target types.
            return new object[] { value, Binding.DoNothing };
        }
    }
}
