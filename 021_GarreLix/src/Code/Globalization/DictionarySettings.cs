/*
 * Holds the spell-check dictionary options as a serializable object whose path properties can be
 * set through a file-name picker in a property grid. The Folder setter keeps only the directory of
 * a path that ends in a file name. The File and UserFile setters drop the directory and keep the
 * bare name, so the same full path given to Folder and to File splits into its directory and its
 * name. The remaining settings are plain flags and a limit, each with a declared default.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GarreLix.Code.Globalization
{
    #region Options

    /// <summary>
    /// The options for the dictionaries
    /// </summary>
    [Serializable]
    public class DictionarySettings
    {
        #region Folder

        /// <summary>
        /// The folder contains text files
        /// </summary>
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [Description("The file folder of the dictionaries.")]
        public string Folder
        {
            set
            {
                folder = value;

                // The position of the last backslash marks where the directory ends.
                int pathSeg = folder.LastIndexOf('\\');
                int extSeg = folder.LastIndexOf('.');

                // The path is cut only when a dot appears after the last backslash and not at
                // index 0; for "C:\dict\en.dic", pathSeg is 7 and extSeg is 10, so folder becomes
                // "C:\dict".
                if (extSeg > 0 && pathSeg < extSeg)
                    folder = folder.Substring(0, pathSeg);

            }
            get { return folder; }
        }
        private string folder;

        #endregion

        #region File

        /// <summary>
        /// The text file that is selected in the folder
        /// </summary>
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [Description("The file name of the dictionary.")]
        public string File
        {
            set
            {
                @file = value;

                // For "C:\dict\en.dic", pathSeg is 7 and the stored name is "en.dic"; with no
                // backslash the result is -1, so Substring(0) keeps the whole string.
                int pathSeg = @file.LastIndexOf('\\');
                @file = @file.Substring(pathSeg + 1);
            }
            get { return @file; }
        }
        private string @file;
        #endregion

        #region UserFile

        /// <summary>
        /// The user defined text file that is selected in the folder
        /// </summary>
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [Description("The file name of the user defined dictionary.")]
        [DefaultValue("")]
        public string UserFile
        {
            set
            {
                userFile = value;

                int pathSeg = userFile.LastIndexOf('\\');
                userFile = userFile.Substring(pathSeg + 1);
            }
            get { return userFile; }
        }
        /// <summary>
        /// The empty initial value matches the DefaultValue attribute, so an unset user file counts
        /// as the default.
        /// </summary>
        private string userFile = "";
        #endregion

        #region CheckSpelling
        /// <summary>
        /// If the spelling is checked
        /// </summary>
        [DefaultValue(true)]
        public bool CheckSpelling
        {
            set
            {
                checkSpelling = value;
            }
            get
            {
                return checkSpelling;
            }
        }
        private bool checkSpelling = true;
        #endregion

        #region IgnoreNumbers

        /// <summary>
        /// If the numbers are ignored
        /// </summary>
        [DefaultValue(true)]
        public bool IgnoreNumbers
        {
            set
            {
                ignoreNumbers = value;
            }
            get
            {
                return ignoreNumbers;
            }
        }
        private bool ignoreNumbers = true;

        #endregion

        #region AutoSave

        /// <summary>
        /// If the dictionary is saved automatically
        /// </summary>
        [DefaultValue(false)]
        public bool AutoSave
        {
            set
            {
                autoSave = value;
            }
            get
            {
                return autoSave;
            }
        }
        private bool autoSave = false;
        #endregion

        #region SuggestionLimit

        /// <summary>
        /// The maximum count of the suggestions
        /// </summary>
        [DefaultValue(25)]
        public int SuggestionLimit
        {
            // No range check is made here, so any int, including zero or a negative number, is
            // stored as given.
            set
            {
                suggestionLimit = value;
            }
            get
            {
                return suggestionLimit;
            }
        }
        private int suggestionLimit = 25;

        #endregion

    }


    #endregion
}
