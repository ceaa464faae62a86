/*
 * Tests the COMMUNITY_Controls helpers that scrub characters, map pack URIs to local paths, fill
 * file-name placeholders, and cut strings with Left, Right and KeyValue. Most tests call the
 * helpers directly and compare with fixed strings. The URI test instead runs a copy of the
 * assembly placed under a Themes folder.
 */
using System;
using System.IO;
using System.Reflection;
using COMMUNITY_Controls;
using Xunit;

public class HelperTests
{
    [Fact]
    public void ScrubInvalidCharactersFromString_ReplacesEachInvalidCharacter()
    {
        // Each listed character, the single quote included, becomes one underscore.
        Assert.Equal("a_b_c_d_e_f_g_h_i_j_k", Functions.ScrubInvalidCharactersFromString("a\\b/c:d*e?f\"g<h>i|j'k"));
    }

    [Fact]
    public void ConvertUriToLocal_MapsSiteOfOriginUnderThemesFolder()
    {
        // A folder name holding backslashes stands for C:\Front\Themes\T\Plugins on Linux.
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string plugins = Path.Combine(root, @"Front\Themes\T\Plugins");
        Directory.CreateDirectory(plugins);
        string dll = Path.Combine(plugins, "COMMUNITY_Controls.dll");
        File.Copy(typeof(Functions).Assembly.Location, dll);
        // The method is taken from the copied assembly, whose location lies under
        // Themes\T\Plugins; calling Functions directly would run from the build folder.
        MethodInfo convert = Assembly.LoadFile(dll).GetType("COMMUNITY_Controls.Functions").GetMethod("ConvertUriToLocal");
        // Expected paths use backslashes, so the Front folder is written the same way.
        string front = (root + "/Front").Replace("/", @"\");

        // Both Themes and non-Themes URIs resolve under Front, the folder above Themes.
        Assert.Equal(front + @"\Themes\T\Images\a.png", convert.Invoke(null, new object[] { "pack://siteoforigin:,,,/Themes/T/Images/a.png" }));
        Assert.Equal(front + @"\Videos\b.mp4", convert.Invoke(null, new object[] { "pack://siteoforigin:,,,/Videos/b.mp4" }));
        // A plain path, not a pack URI, comes back unchanged.
        Assert.Equal("C:/Media/a.png", convert.Invoke(null, new object[] { "C:/Media/a.png" }));
        // The assembly built here lies under no Themes folder, so the URI stays as it is.
        Assert.Equal("pack://siteoforigin:,,,/Themes/T/a.png", Functions.ConvertUriToLocal("pack://siteoforigin:,,,/Themes/T/a.png"));
        Directory.Delete(root, true);
    }

    [Fact]
    public void ReturnFileName_JoinsFolderNameAndPlaceholders()
    {
        // Placeholders take the platform and wheel arguments, and the colon in the name becomes an
        // underscore.
        Assert.Equal("C:/Media/Arcade/Wheel2/Game_ One.png", Functions.ReturnFileName("C:/Media/@@PLATFORM@@/Wheel@@WHEEL@@", "Arcade", "2", "Play", "Game: One", ".png"));
        // A name of @@BUTTON@@ is replaced by the fourth argument.
        Assert.Equal("C:/Buttons/Favorites.png", Functions.ReturnFileName("C:/Buttons", "Arcade", "2", "Favorites", "@@BUTTON@@", ".png"));
        Assert.Equal("", Functions.ReturnFileName("C:/Media", "Arcade", "2", null, "", ".png"));
    }

    [Fact]
    public void Left_CutsToAbsoluteLength()
    {
        // A length of -2 cuts like 2.
        Assert.Equal("ab", "abc".Left(-2));
        Assert.Equal("abc", "abc".Left(5));
    }

    [Fact]
    public void Right_KeepsTheLastCharacters()
    {
        Assert.Equal("ef", "abcdef".Right(2));
    }

    [Fact]
    public void KeyValue_ReturnsTextBetweenKeyAndClose()
    {
        Assert.Equal("Mario", "Name<Mario/> Year<1985/>".KeyValue("Name"));
        Assert.Equal("", "Name<Mario/>".KeyValue("Year"));
        // A key with no closing "/>" yields an empty string.
        Assert.Equal("", "Name<Mario".KeyValue("Name"));
    }
}
