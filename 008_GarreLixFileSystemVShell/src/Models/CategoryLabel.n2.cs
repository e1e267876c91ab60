namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A store kind's label (CategoryLabels.Labels): the kind's name (a StoreKinds.EntryKind name) and the
    /// text shown for it.
    /// </summary>
    public class CategoryLabel
    {
        public CategoryLabel(string key, string text)
        {
            Key = key;
            Text = text;
        }

        public string Key { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
