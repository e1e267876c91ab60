using System;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   // The image's custom handlers, as its item view (005's EncryptedItem) reads them, are the image file's rows of
   // FileSys.FileCustomImageHandler in the current context's set (FileEntry14); another file's rows stay out.
   // Every context sets the shared FileSystemVShellDataContext.Current: the classes that make one run one at a time.
   [Collection("data context")]
   public class ImageHandlerTests
   {
      [Fact]
      public void ImageHandlersAreTheHandlerRowsOfTheImageFile()
      {
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)new RecordingConnection());
	 var add = typeof(FileSystemVShellDataContext).GetMethod("AddFileEntry14");
	 var current = typeof(FileSystemVShellDataContext).GetProperty("Current");
	 const string imageFile = "6f9619ff-8b86-d011-b42d-00c04fc964ff", otherFile = "0d3c5a9e-1b2f-4a6c-9e8d-7f6a5b4c3d2e";
	 var own = new FileEntry14 { FileId = imageFile, ApplicationId = "1b4e28ba-2fa1-11d2-883f-0016d3cca427" };
	 add.Invoke(context, new object[] { own });
	 add.Invoke(context, new object[] { new FileEntry14 { FileId = otherFile, ApplicationId = "1b4e28ba-2fa1-11d2-883f-0016d3cca427" } });
	 object saved = current.GetValue(null, null);
	 current.SetValue(null, context, null);
	 try
	 {
	    var image = new FileImage2 { FileName = imageFile };

	    Assert.Same(own, ((FileEntry9)image).CustomImageHandlers.Single());
	 }
	 finally
	 {
	    current.SetValue(null, saved, null);
	 }
      }
   }
}
