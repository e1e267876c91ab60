/*
 * TreeNode2 is an abstract tree node: subclasses must implement Reverse and may override Value,
 * Payload and Name, which default to null. Parent, sibling, child and dependent links are public
 * fields starting null, timestamps take local construction time, and Swap lets subclasses exchange
 * two references.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Timers;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Threading;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract class TreeNode2
	{
		public abstract TreeNode2 Reverse();
		protected static void Swap<T>(ref T first, ref T second)
		{
			T temp = first;
			first = second;
			second = temp;
		}
		public virtual object Value
		{
			get { return null; } 
			set { } 
		}
		public virtual object Payload
		{
			get { return null; }
		}
		public virtual string Name
		{
			get { return null; }
		}
		public bool IsExpanded = true;
		public DateTime CreatedAt = DateTime.Now;
		public DateTime ModifiedAt = DateTime.Now;
		public TreeNode2 Parent = null;
		public TreeNode2 NextSibling = null;
		public List<TreeNode2> Children = null;
		public List<TreeNode2> Dependents = null;
	}
}
