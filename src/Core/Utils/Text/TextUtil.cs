using System.Collections;
using System.IO;

namespace Assets.Scripts.Core.Utils.Text
{
    /// <summary>
    /// Small line files under a folder (e.g. the last-server list under persistentDataPath).
    /// </summary>
    public static class TextUtil
    {
        /// <summary>The file's lines, or null when the file does not exist.</summary>
        public static ArrayList ReadFile(string path, string name)
        {
            string file = Path.Combine(path, name);
            if (!File.Exists(file))
            {
                return null;
            }
            return new ArrayList(File.ReadAllLines(file));
        }

        /// <summary>Appends line as a new last line, creating the folder and file if needed.</summary>
        public static void WriteToLine(string path, string name, string line)
        {
            Directory.CreateDirectory(path);
            File.AppendAllLines(Path.Combine(path, name), new[] { line });
        }

        /// <summary>Replaces every line that starts with key by line.</summary>
        public static void EditoFileLine(string path, string name, string key, string line)
        {
            string file = Path.Combine(path, name);
            if (!File.Exists(file))
            {
                return;
            }
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith(key))
                {
                    lines[i] = line;
                }
            }
            File.WriteAllLines(file, lines);
        }
    }
}
