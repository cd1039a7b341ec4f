using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// Reads and writes the keys of profile (INI) files: "[Section]" lines followed by
    /// "key=value" lines. Section and key names are compared without regard to case.
    /// </summary>
    public static class NativeMethodsUtils
    {
        /// <summary>
        /// Copies the value of the key (or the default when the file, section or key is missing) into
        /// the buffer given, as the profile functions of the system do: at most size - 1 characters
        /// followed by a null character. Returns the number of characters copied.
        /// </summary>
        public static unsafe int GetPrivateProfileString(string section, string key, string defaultValue, string returnedString, int size, string fileName)
        {
            string value = ReadValue(section, key, fileName) ?? defaultValue ?? string.Empty;
            int length = Math.Min(value.Length, Math.Min(size, returnedString.Length) - 1);
            if (length < 0)
            {
                return 0;
            }
            fixed (char* buffer = returnedString)
            {
                for (int i = 0; i < length; i++)
                {
                    buffer[i] = value[i];
                }
                buffer[length] = '\0';
            }
            return length;
        }

        /// <summary>
        /// Sets the key of the section to the value, adding the section, the key or the file when
        /// they are missing. Returns 1 when written, 0 when the file cannot be written.
        /// </summary>
        public static int WritePrivateProfileString(string section, string key, string value, string fileName)
        {
            try
            {
                List<string> lines = File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName)) : new List<string>();
                string entry = key + "=" + value;
                int sectionLine = lines.FindIndex(line => IsSection(line, section));
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(entry);
                }
                else
                {
                    int end = lines.FindIndex(sectionLine + 1, line => line.TrimStart().StartsWith("[", StringComparison.Ordinal));
                    end = end < 0 ? lines.Count : end;
                    int keyLine = lines.FindIndex(sectionLine + 1, end - sectionLine - 1, line => KeyOf(line) != null && string.Equals(KeyOf(line), key, StringComparison.OrdinalIgnoreCase));
                    if (keyLine < 0)
                    {
                        lines.Insert(end, entry);
                    }
                    else
                    {
                        lines[keyLine] = entry;
                    }
                }
                File.WriteAllLines(fileName, lines.ToArray(), new UTF8Encoding(false));
                return 1;
            }
            catch (IOException)
            {
                return 0;
            }
            catch (UnauthorizedAccessException)
            {
                return 0;
            }
        }

        private static string ReadValue(string section, string key, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            bool inSection = false;
            foreach (string line in File.ReadAllLines(fileName))
            {
                if (line.TrimStart().StartsWith("[", StringComparison.Ordinal))
                {
                    inSection = IsSection(line, section);
                }
                else if (inSection && string.Equals(KeyOf(line), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return null;
        }

        private static bool IsSection(string line, string section)
        {
            return string.Equals(line.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);
        }

        private static string KeyOf(string line)
        {
            int equals = line.IndexOf('=');
            return equals > 0 ? line.Substring(0, equals).Trim() : null;
        }
    }
}
