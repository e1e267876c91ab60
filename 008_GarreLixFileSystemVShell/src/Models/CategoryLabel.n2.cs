namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A store kind's label (CategoryLabels.Labels): the kind's name (EntryKind, a StoreKinds.EntryKind name,
    /// which the settings dialog parses back) and the text shown for it.
    /// </summary>
    public class CategoryLabel
    {
        public CategoryLabel(string entryKind, string text)
        {
            EntryKind = entryKind;
            Text = text;
        }

        public string EntryKind { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
