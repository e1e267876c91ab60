namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// One extension set of a data application registration (the parameter of DataAppRegistration's browse
    /// command): Text is the set's filter name (Resources._FilterName_Default, _Audio or _Video).
    /// </summary>
    public class FileTypeOption
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// One extension of a registration's extension set (the parameter of DataAppRegistration's remove
    /// command): the set it is in and the extension.
    /// </summary>
    public class RegistrationArgs
    {
        public FileTypeOption FileType { get; set; }

        public string Name { get; set; }
    }
}
