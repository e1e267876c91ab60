using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The key a shell node is made under: the set (or node) that lists it, the kind it is made as and the
	/// item it shows. VShellNode's constructors hand it to their base before the node reads its item, and the
	/// node tree keeps one view per key, so two keys are equal when parent, kind and item are.
	/// </summary>
	public sealed class ParentKey : IEquatable<ParentKey>
	{
		public ParentKey(object parent, NodeKind kind, object item)
		{
			Parent = parent;
			Kind = kind;
			Item = item;
		}

		public object Parent { get; private set; }
		public NodeKind Kind { get; private set; }
		public object Item { get; private set; }

		public bool Equals(ParentKey other)
		{
			return other != null && ReferenceEquals(Parent, other.Parent) && Kind == other.Kind && Equals(Item, other.Item);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ParentKey);
		}

		public override int GetHashCode()
		{
			int hash = Parent == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Parent);
			hash = hash * 31 + (int)Kind;
			return hash * 31 + (Item == null ? 0 : Item.GetHashCode());
		}
	}
}
