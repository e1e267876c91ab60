using System.Collections.ObjectModel;
using System.Windows;

namespace GarreLix.Documents.Models {
	public class DocumentPathModel : DependencyObject {
		private NodeContainer document;
		private DocumentPath path;

		public DocumentPathModel( NodeContainer container ) {
			Document = container;
			var node = container._477991066;
			var nodes = node.FullPath;
			// A fresh collection is built instead of reusing FullPath, so later adds and removes
			// raise change notices for bound views.
			Path = new DocumentPath();
			Path.Path = new ObservableCollection<DocumentNode>();
			foreach (var item in nodes)
				Path.Path.Add( item );
		}

		public DocumentPathModel( ContentNode content ) {
			// Both the document and the chain come from the owner's node, so the content's owner
			// must not be null.
			Document = content.Owner.__919687146._377027632;
			var nodes = content.Owner.__919687146.FullPath;
			Path = new DocumentPath();
			Path.Path = new ObservableCollection<DocumentNode>();
			foreach (var item in nodes)
				Path.Path.Add( item );
		}

		public NodeContainer Document {
			get { return document; }
			set { document = value; }
		}

		public DocumentPath Path {
			get { return path; }
			set { path = value; }
		}

		private DocumentPathModel() {}
	}
}
