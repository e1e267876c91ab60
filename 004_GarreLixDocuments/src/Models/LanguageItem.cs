/*
 * Wraps a CultureInfo as a dependency object for display in a language list. It adds default,
 * last-used and sort-order values that callers set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace GarreLix.Documents.Models
{
    public class LanguageItem : DependencyObject  
    {
        private CultureInfo en;

        bool isDefault = false;
        public CultureInfo CulInfo 
        {
            get { return en; }
            set { en = value; }
        }

        public LanguageItem(CultureInfo culture)
        {
            CulInfo = culture;
        }

        public string DisplayName 
        { 
            get 
            {
                // Built from the culture each time, such as "French - français". The setter
                // discards any assigned value.
                return CulInfo.EnglishName + " - " + CulInfo.NativeName;
            }
            set
            {
            }
        }


        public bool IsDefault 
        {
            get { return isDefault; }
            set { isDefault = value; }
        }


        /// <summary>
        /// DateTime.MinValue remains until a caller records a use.
        /// </summary>
        DateTime lastUsed = DateTime.MinValue;
        public DateTime LastUsed
        {
            get { return lastUsed; }
            set { lastUsed = value; }
        }


        public int SortOrder = -1;
    }
}
