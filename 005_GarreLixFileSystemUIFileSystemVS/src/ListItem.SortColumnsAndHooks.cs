using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// What SortableItemList2 sorts its audio items by (its ten columns, the item's values after its key
    /// in the order it holds them; the thumbnail, column 8, is not sorted) and the record hooks it calls
    /// when an item enters or leaves its list or is refreshed.
    /// </summary>
    public partial class ListItem
    {
        public string Column0Value { get { return FileName; } }
        public string Column1Value { get { return FilePath; } }
        public string Column2Value { get { return FileType; } }
        public string Column3Value { get { return Title; } }
        public TimeSpan? Column4Duration { get { return Duration; } }
        public int? Column5Number { get { return TrackNumber; } }
        public string Column6Value { get { return Artist; } }
        public int? Column7Number { get { return SampleRate; } }
        public string Column9Value { get { return Comment; } }

        public void AddToOther()
        {
            if (record == null) return;
            record.PropertyChanged -= _delChanged;
            record.PropertyChanged += _delChanged;
        }

        public void OnMyRemove()
        {
            if (record != null) record.PropertyChanged -= _delChanged;
        }

        public void Refresh()
        {
            AttachEntity(record);
        }
    }
}
