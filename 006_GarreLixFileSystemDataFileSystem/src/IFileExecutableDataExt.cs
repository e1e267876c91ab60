/*
 * Extends the application holder with executable parameters and meta info; each copy and reset
 * runs a base step first.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    public abstract class IFileExecutableDataExt : IFileApplicationDataExt
    {
        public abstract string ExeParametersEx { get; set; }
        public abstract string MetaInfoEx { get; set; }

        public virtual void CopyExtTo(IFileExecutableDataExt item)
        {
            // Base values are copied through CopyProperties before the two executable values.
            base.CopyProperties(item);

            item.ExeParametersEx = this.ExeParametersEx;
            item.MetaInfoEx = this.MetaInfoEx;
        }

        public virtual void CopyExtToRecord(FileExecutable2 record)
        {
            // Base values are written through CopyToApplicationData, then ExeParameters and
            // MetaInfo are set on the FileExecutable2.
            base.CopyToApplicationData(record);

            record.ExeParameters = this.ExeParametersEx;
            record.MetaInfo = this.MetaInfoEx;
        }

        public override void ResetProperties()
        {
            base.ResetProperties();

            this.ExeParametersEx = null;
            this.MetaInfoEx = null;
        }
    }
}
