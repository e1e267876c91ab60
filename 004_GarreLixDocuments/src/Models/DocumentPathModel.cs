/*
 * Pairs a document container with a position whose path lists the nodes leading to it. The nodes
 * are copied, in enumeration order, from a FullPath sequence into a new observable collection.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace GarreLix.Documents.Models {
	public class DocumentPathModel : DependencyObject {
		private NodeContainer document;
		private DocumentPosition path;

		public DocumentPathModel( NodeContainer container ) {
			Document = container;
			var node = container.FallbackWrap;
			var nodes = node.FullPath;
			Path = new DocumentPosition();
			Path.Path = new ObservableCollection<DocumentNode>();
			foreach (var item in nodes)
				Path.Path.Add( item );
		}

		public DocumentPathModel( ContentNode content ) {
			// The container and the path both come from the owner two levels above the content
			// node, not from the content node itself.
			Document = content.Owner.Owner.Item;
			var nodes = content.Owner.Owner.FullPath;
			Path = new DocumentPosition();
			Path.Path = new ObservableCollection<DocumentNode>();
			foreach (var item in nodes)
				Path.Path.Add( item );
		}

		public NodeContainer Document {
			get { return document; }
			set { document = value; }
		}

		public DocumentPosition Path {
			get { return path; }
			set { path = value; }
		}

		private DocumentPathModel() {}
	}
}
