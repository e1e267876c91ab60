using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GarreLix.Code.Globalization
{
    #region Options

    /// <summary>
    /// The class of language options
    /// </summary>
    [Serializable]
    public class LanguageSettings
    {
        /// <summary>
        /// The name of the language
        /// </summary>
        public string Name
        {
            set
            {
                name = value;
            }
            get
            {
                return name;
            }
        }
        private string name;

        /// <summary>
        /// The file path of the language
        /// </summary>
        public string FilePath
        {
            set
            {
                filePath = value;
            }
            get
            {
                return filePath;
            }
        }
        private string filePath;

        /// <summary>
        /// The priority of the language
        /// </summary>
        public int Priority
        {
            set
            {
                priority = value;
            }
            get
            {
                return priority;
            }
        }
        /// <summary>
        /// -1 marks a priority that has not been assigned yet; any real priority set by a caller
        /// replaces it.
        /// </summary>
        private int priority = -1;

        /// <summary>
        /// The maximum length
        /// </summary>
        public int MaxLength = 50;

        /// <summary>
        /// The aliases
        /// </summary>
        public string[] Aliases = new string[0];

        /// <summary>
        /// The description
        /// </summary>
        public string Description;

        /// <summary>
        /// If it is enabled
        /// </summary>
        public bool Enabled = true;

        /// <summary>
        /// The title
        /// </summary>
        public string Title;
    }
    
    #endregion

    #region Culture Entry

    /// <summary>
    /// The culture entry class which derived from IComparable
    /// </summary>
    [Serializable]
    public class CultureEntry : System.IComparable
    {
        /// <summary>
        /// The display name of the culture
        /// </summary>
        public string DisplayName
        {
            set
            {
                displayName = value;
            }
            get
            {
                return displayName;
            }
        }
        private string displayName;

        /// <summary>
        /// The code of the culture
        /// </summary>
        public string Code
        {
            set
            {
                code = value;
            }
            get
            {
                return code;
            }
        }
        private string code;

        /// <summary>
        /// Assigns the culture info to the entry
        /// </summary>
        /// <param name="culture">the culture information</param>
        public void LoadFromCulture(System.Globalization.CultureInfo culture)
        {
            // The culture name becomes the code, for example "fr-FR" for French in France.
            code = culture.Name;

            // When the native and display names differ, both are shown, giving a result like
            // "français (France) -> French (France)"; otherwise the single name is used once.
            if (culture.DisplayName != culture.NativeName)
                displayName = culture.NativeName + " -> " + culture.DisplayName;
            else displayName = culture.DisplayName;
        }

        /// <summary>
        /// The time stamp of the entry
        /// </summary>
        public DateTime Timestamp;

        /// <summary>
        /// The number kept beside the code in the reader's culture list (UICultures.data).
        /// </summary>
        public long __2089201813;

        /// <summary>
        /// The CompareTo method
        /// </summary>
        /// <param name="obj">the entry to compare with</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for any other type, and a null argument fails
            // on the timestamp read just below.
            CultureEntry other = (CultureEntry)obj;

            // If either entry has a timestamp, entries are ordered newest first; only when both
            // are unset are they ordered by display name.
            if (Timestamp.Ticks != 0L || other.Timestamp.Ticks != 0L)
            {
                // Equal timestamps return 0, so two entries with the same timestamp compare equal.
                if (other.Timestamp > Timestamp) return 1;
                else if (other.Timestamp < Timestamp) return -1;
                else return 0;
            }
            else return string.Compare(DisplayName, other.DisplayName);
        }
    }
    #endregion
}
