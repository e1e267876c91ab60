/*
 * Defines overridable hooks for attaching the EntitySet items of a FileExecutable2, one pair for
 * ApplicationEntity items and one for FileExecutableHandler2 items. Every hook has an empty body,
 * so a subclass overrides only the ones it needs.
 */
using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    public abstract class EntitySetHandler : ChangeHandlerBase9
    {
        public virtual void AttachItems(FileExecutable2 entity, EntitySet<ApplicationEntity> entities, List<ApplicationEntity> changes, ref HandlingResult result)
        {
        }

        /// <summary>
        /// The ByRef variants take the EntitySet by reference, so an override can replace the set
        /// itself and the caller sees the new one.
        /// </summary>
        public virtual void AttachItemsByRef(FileExecutable2 entity, ref EntitySet<ApplicationEntity> entities, List<ApplicationEntity> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachMessageItems(FileExecutable2 entity, EntitySet<FileExecutableHandler2> entities, List<FileExecutableHandler2> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachMessageItemsByRef(FileExecutable2 entity, ref EntitySet<FileExecutableHandler2> entities, List<FileExecutableHandler2> changes, ref HandlingResult result)
        {
        }
    }
}
