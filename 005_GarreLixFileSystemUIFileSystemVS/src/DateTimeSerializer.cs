using System;
using System.Globalization;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Written for 007's DateTimeFormatter, which names it in 005's namespace.
    /// Gives the text the formatter trims and parses back: "yyyy-MM-dd HH:mm:ss.fff", then " Ltc" for a
    /// local value or " Utc" for a universal one; an unspecified value has no suffix.
    /// </summary>
    public class DateTimeSerializer
    {
        public string Serialize(DateTime value)
        {
            string str = value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            switch (value.Kind)
            {
                case DateTimeKind.Local: return str + " Ltc";
                case DateTimeKind.Utc: return str + " Utc";
                default: return str;
            }
        }
    }
}
