using System.IO;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>Writes file names as the menus show them.</summary>
    public static class FileNameParser
    {
        /// <summary>The name of the file without its folder, with each ampersand doubled so that a menu shows it; empty for null.</summary>
        public static string GetFileNameForUI(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            return Path.GetFileName(path.Replace('\\', Path.DirectorySeparatorChar)).Replace("&", "&&");
        }
    }
}
