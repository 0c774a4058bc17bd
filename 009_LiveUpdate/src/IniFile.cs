using System;
using System.IO;

namespace LiveUpdate
{
    //ini file reader: Read(key, section) returns "" when absent
    public class IniFile
    {
        private string Path;

        public IniFile(string IniPath)
        {
            Path = IniPath;
        }

        public string Read(string Key, string Section)
        {
            string Cur_Section = "";
            if (!File.Exists(Path)) return "";
            foreach (string Raw in File.ReadAllLines(Path))
            {
                string Line = Raw.Trim();
                if (Line.StartsWith("[") && Line.EndsWith("]"))
                {
                    Cur_Section = Line.Substring(1, Line.Length - 2).Trim();
                }
                else if (string.Equals(Cur_Section, Section, StringComparison.OrdinalIgnoreCase) && Line.Contains("="))
                {
                    int Pos = Line.IndexOf('=');
                    if (string.Equals(Line.Substring(0, Pos).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    {
                        return Line.Substring(Pos + 1).Trim();
                    }
                }
            }
            return "";
        }
    }
}
