// Stand-in for the sheet comparison engine (Autodesk.Takeoff.Interop), written from its callers: it compares
// the two sheets' own files line by line.
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Takeoff.Interop
{
    /// <summary>Compares two sheets by the lines of their files.</summary>
    public static class SheetComparer
    {
        /// <summary>
        /// Counts the lines of the second file that the first lacks (additions) and the lines of the first that
        /// the second lacks (deletions), each line as often as it is there.
        /// </summary>
        public static void Compare(string firstFile, string secondFile, out int additions, out int deletions)
        {
            List<string> second = new List<string>(File.ReadAllLines(secondFile));
            deletions = 0;
            foreach (string line in File.ReadAllLines(firstFile))
            {
                if (!second.Remove(line))
                {
                    deletions++;
                }
            }
            additions = second.Count;
        }
    }
}
