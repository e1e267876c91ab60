namespace GarreLix.FileSystem.VShell.DataProviders
{
    public static partial class DataProviderStore
    {
        /// <summary>
        /// The unsaved-changes flag VShellXmlNodeExtensions sets when a filter holder's history node is
        /// replaced by another one (SetXmlNode) or marked dirty (MarkDirty).
        /// </summary>
        public static bool __1458375915 = false;
    }
}
