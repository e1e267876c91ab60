/*
 * Declares an abstract holder for image metadata: title, subject, dates, rating, size, keywords
 * and raw image data. Derived types supply storage and the creation and loading logic. The shared
 * methods copy all twelve values to another holder or to a FileImage2 entity, or reset them. Each
 * copy runs through the target's setters.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	
    public abstract class IFileImageDataExt
    {
		public abstract string ImageTitleEx { get; set; }

		public abstract string ImageSubjectEx { get; set; }

		public abstract string ImageTakenOnEx { get; set; }

		public abstract Nullable<double> ImageRatingEx { get; set; }

		public abstract string ImageUriEx { get; set; }

		public abstract string ImageAuthorEx { get; set; }

		public abstract string ImageCommentsEx { get; set; }
		
		public abstract string ImageCopyrightEx { get; set; }

		public abstract Binary ImageDataEx { get; set; }

		public abstract Nullable<double> ImageHeightEx { get; set; }

		public abstract string ImageKeywordsEx { get; set; }

		public abstract Nullable<double> ImageWidthEx { get; set; }

		/// <summary>
		/// Derived types decide what the next item is. Nothing in this class calls it.
		/// </summary>
		public abstract IFileImageDataExt CreateNextItem();

		/// <summary>
		/// The out object and the result's meaning are set by each derived type.
		/// </summary>
		public abstract bool LoadFromSource(Uri SrcUri, out Object obj);

		/// <summary>
		/// Copies all twelve values one by one into item, going through item's setters in
		/// declaration order.
		/// </summary>
		public virtual void CopyImageDataTo(IFileImageDataExt item)
		{
			item.ImageTitleEx = this.ImageTitleEx;
			item.ImageSubjectEx = this.ImageSubjectEx;
			item.ImageTakenOnEx = this.ImageTakenOnEx;
			item.ImageRatingEx = this.ImageRatingEx;
			item.ImageUriEx = this.ImageUriEx;
			item.ImageAuthorEx = this.ImageAuthorEx;
			item.ImageCommentsEx = this.ImageCommentsEx;
			item.ImageCopyrightEx = this.ImageCopyrightEx;
			item.ImageDataEx = this.ImageDataEx;
			item.ImageHeightEx = this.ImageHeightEx;
			item.ImageKeywordsEx = this.ImageKeywordsEx;
			item.ImageWidthEx = this.ImageWidthEx;
		}

		/// <summary>
		/// Maps each Ex value to the FileImage2 property of the same name without the suffix, for
		/// example ImageTitleEx to ImageTitle.
		/// </summary>
		public virtual void CopyImageDataToEntity(FileImage2 pTarget)
		{
			pTarget.ImageTitle = this.ImageTitleEx;
			pTarget.ImageSubject = this.ImageSubjectEx;
			pTarget.ImageTakenOn = this.ImageTakenOnEx;
			pTarget.ImageRating = this.ImageRatingEx;
			pTarget.ImageUri = this.ImageUriEx;
			pTarget.ImageAuthor = this.ImageAuthorEx;
			pTarget.ImageComments = this.ImageCommentsEx;
			pTarget.ImageCopyright = this.ImageCopyrightEx;
			pTarget.ImageData = this.ImageDataEx;
			pTarget.ImageHeight = this.ImageHeightEx;
			pTarget.ImageKeywords = this.ImageKeywordsEx;
			pTarget.ImageWidth = this.ImageWidthEx;
		}

		/// <summary>
		/// Sets all twelve values to null through the setters, since every property is a reference
		/// or nullable type.
		/// </summary>
		public virtual void ResetProperties()
		{
		   this.ImageTitleEx = default(string);
		   this.ImageSubjectEx = default(string);
		   this.ImageTakenOnEx = default(string);
		   this.ImageRatingEx = default(Nullable<double>);
		   this.ImageUriEx = default(string);
		   this.ImageAuthorEx = default(string);
		   this.ImageCommentsEx = default(string);
		   this.ImageCopyrightEx = default(string);
		   this.ImageDataEx = default(Binary);
		   this.ImageHeightEx = default(Nullable<double>);
		   this.ImageKeywordsEx = default(string);
		   this.ImageWidthEx = default(Nullable<double>);
		}

		protected IFileImageDataExt()
		{
		}
    }
}
