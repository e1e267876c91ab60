using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class IQueryCopy
	{
		/// <summary>
		/// The lambda parameter a copy's filters are built over, under the name the sources of the
		/// access, column and catalog families copy it by when they clone.
		/// </summary>
		public ParameterExpression __1768156952 { get { return ParameterExpr; } set { ParameterExpr = value; } }

		/// <summary>
		/// The same parameter under the name the backup store's sources copy it by when they clone.
		/// </summary>
		public ParameterExpression CachedParameter { get { return ParameterExpr; } set { ParameterExpr = value; } }
	}
}
