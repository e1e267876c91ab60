/*
 * Extends the block settings with a second, nested BlockSettings for a title, which is created on
 * first read, so Title never returns null. IsSameAs and Clone include the title after the
 * inherited block comparison and copy, while the WriteAttributes override only calls the base, so
 * the title produces no attributes.
 */
using System.Collections.Generic;
using GarreLix.UIControls;
using GarreLix.UIControls.Data;
using System.Runtime.Serialization;
using System.IO;
using System.Windows;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    [DataContract(Name = "CategorySettings")]
    [PropertyGridExpand]
    public class CategorySettings : BlockSettings
    {
        public override string DisplayName
        {
            get
            {
                return GarreLix.Documents.Properties.Resources.Category;
            }
        }

        /// <summary>
        /// Setting Title to null only stores null here, and the next read of Title creates a new
        /// empty BlockSettings.
        /// </summary>
        private BlockSettings separatedFieldTitleFormatting = null;

        [DataMember(Name = "Title")]
        [PropertyGridMember(Category = "[res:]Title/[res:]Style", DisplayName = "[res:]Style")]
        public BlockSettings Title
        {
            get
            {
                if (separatedFieldTitleFormatting == null) separatedFieldTitleFormatting = new BlockSettings();
                return separatedFieldTitleFormatting;
            }
            set
            {
                separatedFieldTitleFormatting = value;
            }
        }

        public override bool IsSameAs(TextSettings obj)
        {
            if (!base.IsSameAs(obj)) return false;
            if (!(obj is CategorySettings)) return false;
            // Reading Title on both sides creates an empty title on either object that had none,
            // so a missing title is compared as a new BlockSettings.
            return Title.IsSameAs((obj as CategorySettings).Title);
        }

        public override TextSettings CloneTextSettings()
        {
            CategorySettings ret = new CategorySettings();
            ret.Clone(this);
            return ret;
        }

        public override void Clone(TextSettings obj)
        {
            base.Clone(obj);

            if (obj is CategorySettings)
            {
                CategorySettings p = obj as CategorySettings;
                // Copies the title into a separate object, so changes to one do not show in the other.
                Title = new BlockSettings();
                Title.Clone(p.Title);
            }
        }
        public override void WriteAttributes(TextWriter sw, Dictionary<string, bool> _allowedProperty)
        {
            base.WriteAttributes(sw, _allowedProperty);
        }
    }
}
