/*
 * Holds fixed executable and folder names, and turns path text entered by the user into real paths
 * by expanding two placeholders.
 */
using System;
using System.IO;

namespace EmulatedAerofly
{
    public static class Paths
    {
        static public string AeroflyFSExeName { get { return "aerofly-fs.exe"; } }
        static public string AeroflyRC7ExeName { get { return "aerofly-rc-7.exe"; } }
        static public string Aerofly5ExeName { get { return "aerofly5.exe"; } }

        static public string Templates { get { return "templates" + Path.DirectorySeparatorChar; } }

        static public string MakeDirectory(string textBoxText)
        {
            // Null or empty text gives an empty string. Otherwise the directory part of the
            // expanded path is returned; for example, C:\a\b.txt gives C:\a.
            if (textBoxText != null && textBoxText != "")
            {
                return Path.GetDirectoryName(MakePath(textBoxText));
            }

            return "";
        }

        static public string MakePath(string textBoxText)
        {
            // Only these two exact, case-sensitive placeholders are expanded, and other
            // environment variables stay as written. Null text throws here.
            return textBoxText.Replace("%AppData%", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                .Replace("%userprofile%\\Documents", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }
    }
}
