/*
 * Settings for the authors section of a document, shown under a localized display name, with a
 * text-settings clone of the same type.
 */
using System.Windows;
using System.Windows.Controls;
using GarreLix.UIControls;
using System.Windows.Media.Effects;

namespace GarreLix.Documents.Settings
{
    [System.Runtime.Serialization.DataContract(Name = "AuthorSettings")]
    [PropertyGridExpand]
    public class AuthorSettings : LogicSectionSettings
    {
        public override string DisplayName
        {
            get { return global::GarreLix.Documents.Properties.Resources.Authors; }
        }
        /// <summary>
        /// Builds a new AuthorSettings and fills it from this instance through Clone.
        /// </summary>
        public override TextSettings CloneTextSettings()
        {
            AuthorSettings p = new AuthorSettings();
            p.Clone(this);
            return p;
        }
    }
}
