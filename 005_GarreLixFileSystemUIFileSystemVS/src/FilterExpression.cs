/*
 * Describes one node of a parsed filter tree. Parent, children and anchor links join nodes
 * together, and opening and closing token lists hold the query tokens the node spans. Four
 * ToExpression overloads turn the node into a LINQ expression tree and report text through an out
 * message. The parsing and hit-finding methods take a position in the query text and return the
 * tokens they find through out lists.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Threading;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// A node of a parsed filter expression.
	/// </summary>
	public interface FilterExpression {
		FilterExpression ContainingNode { get; set; }
		List<FilterExpression> Children { get; set; }
		FilterExpression Anchor { get; set; }
		object Tag { get; set; }
		List<QueryToken> OpeningTokens { get; }
		List<QueryToken> ClosingTokens { get; }
		int Index { get; set; }
		int TokenMode { get; set; }
		bool IsReadOnly { get; }
		bool IsEnabled { get; }
		bool IsActive { get; set; }
		NodeKind ParseResult { get; set; }
		string DisplayText { get; }
		bool IsHighlighted { get; set; }
		bool IsSelected { get; set; }
		bool IsExpanded { get; set; }
		RootToken Context { get; set; }
		FilterExpression CreateNode();
		void AttachToken(QueryToken token, FilterExpression parent, int position, QueryToken previous);
		void ApplyToken(QueryToken token);
		void CopyTokenTo(QueryToken token);
		void ResetToken();
		ValueAssignedHandler PrimaryBrush { get; set; }
		ValueAssignedHandler SecondaryBrush { get; set; }
		TokenHandler Style { get; set; }
		void RemoveTokenFrom(QueryToken token);
		bool IsAncestorOf(FilterExpression node);
		bool FindHits(int position, string text, out List<QueryToken> Hits, out string message);
		IAsyncResult BeginRender(Dispatcher dispatcher, AsyncCallback callback);
		bool FindLeafHits(int position, string text, out List<QueryToken> Hits, out string message);
		bool ParseToken(int position, string text, QueryToken token, out int end, out List<QueryToken> tokens, out int count);
		bool ParseTokenAt(int position, string text, QueryToken token, out int end, out List<QueryToken> tokens, out int count);
		/// <summary>
		/// The overloads combine an optional parameter expression with an optional negate flag.
		/// Each receives d, returns an Expression and fills message through the out parameter.
		/// </summary>
		Expression ToExpression(Expression d, out string message);
		Expression ToExpression(Expression d, bool negate, out string message);
		Expression ToExpression(Expression d, Expression parameter, out string message);
		Expression ToExpression(Expression d, Expression parameter, bool negate, out string message);
		void RaiseChanged(FilterExpression node);
	}
}
