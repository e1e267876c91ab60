/*
 * Abstract holder for eight application description strings, with copy and reset helpers.
 * Subclasses supply the storage behind the properties and implement CreateNextItem and
 * LoadFromSource. CopyProperties moves all eight values to another instance, CopyToApplicationData
 * maps them onto the matching FileApplication properties, and ResetProperties sets each one back
 * to null.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System;
    
    public abstract class IFileApplicationDataExt
    {
        public abstract string AppTitleStrEx
        {
            get;
            set;
        }
        
        public abstract string AppVersionEx
        {
            get;
            set;
        }
        
        public abstract string AppCopyrightEx
        {
            get;
            set;
        }
        
        public abstract string AppDescriptionEx
        {
            get;
            set;
        }
        
        public abstract string AppProducerEx
        {
            get;
            set;
        }
        
        public abstract string AppRuntimeTypeEx
        {
            get;
            set;
        }
        
        public abstract string AppRuntimeVersionEx
        {
            get;
            set;
        }
        
        public abstract string AppTargetFrameworkEx
        {
            get;
            set;
        }
        
        public abstract IFileApplicationDataExt CreateNextItem();

        /// <summary>
        /// Reports success through the return value and hands the loaded object back through obj;
        /// what counts as success and what obj holds are up to each subclass.
        /// </summary>
        public abstract bool LoadFromSource(Uri SrcUri, out object obj);

        /// <summary>
        /// Assigns through item's setters, so any logic in a subclass's setters runs for each of
        /// the eight values.
        /// </summary>
        public virtual void CopyProperties(IFileApplicationDataExt item)
        {
            item.AppTitleStrEx = this.AppTitleStrEx;
            item.AppVersionEx = this.AppVersionEx;
            item.AppCopyrightEx = this.AppCopyrightEx;
            item.AppDescriptionEx = this.AppDescriptionEx;
            item.AppProducerEx = this.AppProducerEx;
            item.AppRuntimeTypeEx = this.AppRuntimeTypeEx;
            item.AppRuntimeVersionEx = this.AppRuntimeVersionEx;
            item.AppTargetFrameworkEx = this.AppTargetFrameworkEx;
        }

        /// <summary>
        /// Each Ex property goes to the FileApplication property of the same stem, for example
        /// AppTitleStrEx to AppTitle and AppVersionEx to AppVersion.
        /// </summary>
        public virtual void CopyToApplicationData(FileApplication item)
        {
            item.AppTitle = this.AppTitleStrEx;
            item.AppVersion = this.AppVersionEx;
            item.AppCopyright = this.AppCopyrightEx;
            item.AppDescription = this.AppDescriptionEx;
            item.AppProducer = this.AppProducerEx;
            item.AppRuntimeType = this.AppRuntimeTypeEx;
            item.AppRuntimeVersion = this.AppRuntimeVersionEx;
            item.AppTargetFramework = this.AppTargetFrameworkEx;
        }
        
        public virtual void ResetProperties()
        {
            // default(string) is null, so copying right after a reset passes nulls to the target.
            this.AppTitleStrEx = default(string);
            this.AppVersionEx = default(string);
            this.AppCopyrightEx = default(string);
            this.AppDescriptionEx = default(string);
            this.AppProducerEx = default(string);
            this.AppRuntimeTypeEx = default(string);
            this.AppRuntimeVersionEx = default(string);
            this.AppTargetFrameworkEx = default(string);
        }
    }
}
