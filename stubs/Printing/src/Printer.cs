// Stand-in for the printer, the renderer that puts what the program prints on paper. It receives each print
// job the program sends (a title and its lines) and writes it as a text file to its spool folder; it draws
// nothing and drives no device.
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Takeoff.Printing
{
    /// <summary>The printer: each job it is sent becomes a text file in the spool folder.</summary>
    public static class Printer
    {
        private static string mSpoolFolder = Path.Combine(Path.GetTempPath(), "Takeoff Printer");

        /// <summary>The folder the jobs are written to: "Takeoff Printer" in the user's temporary folder unless set.</summary>
        public static string SpoolFolder
        {
            get { return mSpoolFolder; }
            set { mSpoolFolder = value; }
        }

        /// <summary>Prints the job: its title, then its lines, to the file of the title in the spool folder; returns that file.</summary>
        public static string Print(string title, IList<string> lines)
        {
            Directory.CreateDirectory(mSpoolFolder);
            string file = Path.Combine(mSpoolFolder, title + ".txt");
            List<string> page = new List<string>();
            page.Add(title);
            page.AddRange(lines);
            File.WriteAllLines(file, page.ToArray());
            return file;
        }
    }
}
