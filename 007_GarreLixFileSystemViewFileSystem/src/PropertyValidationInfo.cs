namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    /// <summary>
    /// Written from its caller: the validation state that StateAlertTextBox shows through InvalidStatus
    /// (the alert style and tooltip apply when UserInputValidated is true). The box clears it before its
    /// command validates the current item again.
    /// </summary>
    public class PropertyValidationInfo
    {
        public bool UserInputValidated { get; set; }

        public void Clear()
        {
            UserInputValidated = false;
        }
    }
}
