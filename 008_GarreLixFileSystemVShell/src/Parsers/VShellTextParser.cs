/*
 * Completes and parses file-system paths as a state machine that steps through the states Begin,
 * Literal, Separator, Quote, End and Done. In Literal it matches a root name from
 * PluginPaths.Roots. In Separator it matches the path separator or the closing quote text. In
 * Quote it matches an entry of the current node's file set, and of its folder set as well when
 * UseGroups is set. TryGetHits offers completion candidates for a partial term, and BeginGetHits
 * loads a node's entries asynchronously before those candidates are read. TryGetInsertions
 * consumes text, moves currentNode down the tree and hands control to NextFilter once the path is
 * closed. SaveState and RestoreState keep currentNode in each token's Context so that removing a
 * token can restore it.
 */
using System.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Xml.XPath;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using TreeItem = GarreLix.FileSystem.VShell.Models.TreeItem;
using FolderNode = GarreLix.FileSystem.VShell.Models.FolderNode;
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;

namespace GarreLix.FileSystem.VShell.Parsers
{
	public class VShellTextParser : PathSeparatorNode
	{
		/// <summary>
		/// Exposes CurrentState to the base class as a plain int, so the base can save and restore
		/// the state without knowing about TokenKind.
		/// </summary>
		public override int StateValue { get { return (int)CurrentState; } set { CurrentState = (TokenKind)value; } }
		/// <summary>
		/// Assigning any non-null source text restarts parsing at Begin, so the boundary text is
		/// read before any root name.
		/// </summary>
		public override string SourceText { get { return sourceText; } set { sourceText = value; if (value != null) CurrentState = TokenKind.Begin; } }
		/// <summary>
		/// When no closing text has been set, it is derived from SourceText. For example, "@\""
		/// yields "\"", while a SourceText with no trailing quote is returned unchanged and may be
		/// null.
		/// </summary>
		public override string QuotedText { get { if (quotedText == null) return sourceText != null && sourceText.EndsWith("\"") ? "\"" : sourceText; return quotedText; } set { quotedText = value; } }
		
		/// <summary>
		/// Starts at Literal, so a parser with no SetNode call and no SourceText first matches a
		/// root name.
		/// </summary>
		public TokenKind CurrentState = TokenKind.Literal;
		/// <summary>
		/// Unknown marks that SetNode was never called, and Reset relies on this to choose its
		/// start state.
		/// </summary>
		private TokenKind initialState = TokenKind.Unknown;
		private TreeItem initialNode = null;
		private string sourceText = null;
		private string quotedText = null;
		public bool UseGroups = true;
		public bool IgnoreCase = true;
		/// <summary>
		/// Holds the root text last matched in Literal. The Quote hit lookup offers QuotedText only
		/// after a prefix that ends in the separator.
		/// </summary>
		protected string matchedPrefix = "";
		private TreeItem currentNode = null;
		/// <summary>
		/// Tracks whether the last call saw Processing mode, so the switch to the Literal fallback
		/// happens only when that mode is entered.
		/// </summary>
		private bool isProcessing = false;
		
		public VShellTextParser() { IsAsync = true; }
		
		public override FilterResult Clone()
		{
			VShellTextParser clone = new VShellTextParser();
			// CopyTo fills the base-class fields, and the lines below carry over this class's own
			// settings, including the SetNode start point that Reset uses.
			CopyTo(clone);
			clone.matchedPrefix = matchedPrefix;
			clone.IgnoreCase = IgnoreCase;
			clone.initialState = initialState;
			clone.initialNode = initialNode;
			return clone;
		}
		
		/// <summary>
		/// Starts parsing inside the given node, skipping the root match. Both the state and the
		/// node are recorded, so Reset returns to this point and not to Literal.
		/// </summary>
		public void SetNode(TreeItem node)
		{
			CurrentState = TokenKind.Quote;
			initialState = CurrentState;
			currentNode = node;
			initialNode = node;
		}
		
		public override void RestoreState(ParseToken token)
		{
			base.RestoreState(token);
			// Restores the node that SaveState stored in the token, so the tree position moves
			// back along with the base state.
			currentNode = token.Context as TreeItem;
		}
		
		public override void SaveState(ParseToken token)
		{
			base.SaveState(token);
			token.Context = currentNode;
		}
		
		public override void Reset()
		{
			base.Reset();
			matchedPrefix = "";
			// Without a prior SetNode, the state goes to Begin when there is source text to read
			// and to Literal otherwise.
			if (initialState == TokenKind.Unknown) CurrentState = SourceText == null ? TokenKind.Literal : TokenKind.Begin;
			else
			{
				CurrentState = initialState;
				currentNode = initialNode;
			}
		}
		
		/// <summary>
		/// Builds completion candidates for a partial term in the current state. It sets Status to
		/// NoMatch when nothing fits, Unique for a single hit, and Ambiguous for several hits or
		/// for any hit while in Processing mode.
		/// </summary>
		public override bool TryGetHits(int position, string term, out List<ParseToken> Hits, out string message)
		{
			if (CurrentState == TokenKind.Begin || CurrentState == TokenKind.End)
				return TryGetBoundaryHits(CurrentState == TokenKind.Begin, position, term, out Hits, out message);
			LastMessage = "";
			message = "";
			// On entering Processing mode with no node to search, the parser falls back to
			// matching root names.
			if (!isProcessing && ParseToken.CurrentMode == ParseToken.ParseMode.Processing)
			{
				isProcessing = true;
				if (currentNode == null) CurrentState = TokenKind.Literal;
			}
			else if(isProcessing && ParseToken.CurrentMode != ParseToken.ParseMode.Processing) isProcessing = false;
			
			switch (CurrentState)
			{
				case TokenKind.Literal:
					// Root names are compared case-insensitively here, whatever the IgnoreCase
					// setting.
					IEnumerable<string> names0 = PluginPaths.Roots.Where(ee => ee.Name.ToLower().StartsWith(term.ToLower())).Select(d => d.Name);
					if (names0.Count() == 0)
					{
						Hits = null;
						Status = ResultStatus.NoMatch;
						return false;
					}
					Hits = new List<ParseToken>();
					foreach (string ss in names0)
					{
						string name = ss;
						var hit = ShellUtils.TokenFactory.Clone();
						hit.Text = name;
						hit.Position = position;
						hit.Type = ParseToken.TokenType.Completion;
						hit.Source = this;
						Hits.Add(hit);
					}
					// In Processing mode even a single hit counts as Ambiguous, so one candidate
					// is not treated as already settled.
					if (Hits.Count > 1 || (Hits.Count == 1 && ParseToken.CurrentMode == ParseToken.ParseMode.Processing)) Status = ResultStatus.Ambiguous;
					else Status = ResultStatus.Unique;
					return true;
				case TokenKind.Separator:
					string[] seps = new[] { base.Separator };
					// Both the separator and the closing text are offered, so the user can either
					// descend a level or end the path here.
					if (QuotedText != null) seps = new[] { base.Separator, QuotedText };
					
					// The prefix test here is case-sensitive.
					IEnumerable<string> names = seps.Where(ee => ee.StartsWith(term));
					if (names.Count() == 0)
					{
						Hits = null;
						Status = ResultStatus.NoMatch;
						return false;
					}
					Hits = new List<ParseToken>();
					foreach (string ss in names)
					{
						string name = ss;
						var hit = ShellUtils.TokenFactory.Clone();
						hit.Text = name;
						hit.Position = position;
						hit.Type = ParseToken.TokenType.Completion;
						hit.Source = this;
						Hits.Add(hit);
					}
					if (Hits.Count > 1 || (Hits.Count == 1 && ParseToken.CurrentMode == ParseToken.ParseMode.Processing)) Status = ResultStatus.Ambiguous;
					else Status = ResultStatus.Unique;
					return true;
				case TokenKind.Quote:
					// When the term carries one of the listed operators, the stripped term is
					// compared for equality. Otherwise the raw term is used as a prefix.
					bool exactMatch = ShellUtils.TryStripOperators(term, new[] { "!", "(", ")", "&&", "||", "+", "-", "*", "-" }, out string strippedTerm);
					string searchTerm = exactMatch ? strippedTerm : term;
					List<string> names1 = null;
					int entryCount;
					if (UseGroups)
					{
						// The file set holds PathContext data and the folder set holds NodeRecord
						// data, so their names are built differently below.
						var m = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FileSet) as FileNode;
						var n = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FolderSet) as FileNode;
						// The total entry count lets the empty-result branch tell a node with no
						// match apart from a node with no entries.
						entryCount = m.Entries.Count + n.Entries.Count;
						if (!IgnoreCase)
						{
							if (exactMatch)
							{
								names1 = m.Entries.Where(d => ((PathContext)d.Data).Path == searchTerm).Select(d => ((PathContext)d.Data).Path).ToList();
								// A folder-set name is BaseName followed by Suffix, where a null
								// Suffix adds nothing. For example, "notes" with ".txt" gives
								// "notes.txt".
								names1.AddRange(n.Entries.Where(d => ((NodeRecord)d.Data).BaseName + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix) == searchTerm)
									.Select(d => ((NodeRecord)d.Data).BaseName + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix)).ToArray());
							}
							else
							{
								names1 = m.Entries.Where(d => ((PathContext)d.Data).Path.StartsWith(searchTerm)).Select(d => ((PathContext)d.Data).Path).ToList();
								names1.AddRange(n.Entries.Where(d => (((NodeRecord)d.Data).BaseName + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix)).StartsWith(searchTerm))
									.Select(d => ((NodeRecord)d.Data).BaseName + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix)).ToArray());
							}
						}
						else
						{
							if (exactMatch)
							{
								names1 = m.Entries.Where(d => ((PathContext)d.Data).Path.ToLower() == searchTerm.ToLower()).Select(d => ((PathContext)d.Data).Path).ToList();
								// The comparison is case-insensitive, but the candidate keeps its
								// original casing as the completion text.
								names1.AddRange(n.Entries.Where(d => (((NodeRecord)d.Data).BaseName.ToLower() + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix.ToLower())).ToLower() == searchTerm.ToLower())
									.Select(d => ((NodeRecord)d.Data).BaseName + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix)).ToArray());
							}
							else
							{
								names1 = m.Entries.Where(d => ((PathContext)d.Data).Path.ToLower().StartsWith(searchTerm.ToLower())).Select(d => ((PathContext)d.Data).Path).ToList();
								names1.AddRange(n.Entries.Where(d => (((NodeRecord)d.Data).BaseName.ToLower() + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix.ToLower())).ToLower().StartsWith(searchTerm.ToLower()))
									.Select(d => ((NodeRecord)d.Data).BaseName + (((NodeRecord)d.Data).Suffix == null ? "" : ((NodeRecord)d.Data).Suffix)).ToArray());
							}
						}
					}
					else
					{
						// Without groups, only the file set is searched.
						var fileSet = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FileSet) as FileNode;
						entryCount = fileSet.Entries.Count;
						if (!IgnoreCase)
						{
							if (exactMatch) names1 = fileSet.Entries.Where(d => ((PathContext)d.Data).Path == searchTerm).Select(d => ((PathContext)d.Data).Path).ToList();
							else names1 = fileSet.Entries.Where(d => ((PathContext)d.Data).Path.StartsWith(searchTerm)).Select(d => ((PathContext)d.Data).Path).ToList();
						}
						else
						{
							if (exactMatch) names1 = fileSet.Entries.Where(d => ((PathContext)d.Data).Path.ToLower() == searchTerm.ToLower()).Select(d => ((PathContext)d.Data).Path).ToList();
							else names1 = fileSet.Entries.Where(d => ((PathContext)d.Data).Path.ToLower().StartsWith(searchTerm.ToLower())).Select(d => ((PathContext)d.Data).Path).ToList();
						}
					}
					// Right after a root that ends in the separator, the closing text is also
					// offered when it fits the term.
					if (QuotedText != null && !string.IsNullOrEmpty(matchedPrefix) && matchedPrefix.EndsWith(base.Separator) && QuotedText.StartsWith(term)) names1.Add(QuotedText);
					if (names1.Count == 0)
					{
						Hits = null;
						// A node that has entries but no matching one is a real NoMatch, and the
						// method returns false.
						if (entryCount > 0) Status = ResultStatus.NoMatch;
						else
						{
							// An empty node gives Undetermined with null Hits but still returns
							// true, unless the closing text fits, in which case that is offered as
							// the single hit.
							if (QuotedText == null || !QuotedText.StartsWith(term)) Status = ResultStatus.Undetermined;
							else
							{
								Hits = new List<ParseToken>();
								var hit = ShellUtils.TokenFactory.Clone();
								hit.Text = QuotedText;
								hit.Position = position;
								hit.Type = ParseToken.TokenType.Completion;
								hit.Source = this;
								Hits.Add(hit);
								Status = ResultStatus.Unique;
								return true;
							}
						}
						return Status != ResultStatus.NoMatch ? true : false;
					}
					Hits = new List<ParseToken>();
					foreach (string ns in names1)
					{
						string n = ns;
						var hit = ShellUtils.TokenFactory.Clone();
						hit.Text = n;
						hit.Position = position;
						hit.Type = ParseToken.TokenType.Completion;
						hit.Source = this;
						Hits.Add(hit);
					}
					if (Hits.Count > 1 || (Hits.Count == 1 && ParseToken.CurrentMode == ParseToken.ParseMode.Processing)) Status = ResultStatus.Ambiguous;
					else Status = ResultStatus.Unique;
					return true;
			}
			Hits = null;
			return false;
		}
		
		/// <summary>
		/// Makes sure the entries that TryGetHits will read are loaded, then calls the callback
		/// through CompleteRequest. States that read no entries complete at once, and any other
		/// state returns null.
		/// </summary>
		public override IAsyncResult BeginGetHits(Dispatcher dispatcher, AsyncCallback callback)
		{
			AsyncRequestState requestState = new AsyncRequestState() { Dispatcher = dispatcher, Callback = callback };
			if (!isProcessing && ParseToken.CurrentMode == ParseToken.ParseMode.Processing)
			{
				isProcessing = true;
				if (currentNode == null) CurrentState = TokenKind.Literal;
			}
			switch (CurrentState)
			{
				case TokenKind.Begin:
				case TokenKind.Literal:
				case TokenKind.Separator:
				case TokenKind.End:
					CompletedAsyncResult ar = new CompletedAsyncResult() { AsyncState = requestState }; //always succeed
					CompleteRequest(ar);
					return ar;
				case TokenKind.Quote:
					if (UseGroups)
					{
						// The node is expanded before its containers are read.
						if (!currentNode.IsExpanded)
							currentNode.IsExpanded = true;
						var files = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FileSet) as FileNode;
						var folders = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FolderSet) as FileNode;
						if (!files.IsLoaded || !folders.IsLoaded)
						{
							// Files are loaded first, then folders are loaded in the files
							// callback. result.AsyncState is passed on so that the original
							// request state reaches CompleteRequest.
							return !files.IsLoaded ? files.BeginLoad(dispatcher, new AsyncCallback(result =>
								{
									if (!folders.IsLoaded) folders.BeginLoad(dispatcher, new AsyncCallback((_ar) => CompleteRequest(_ar)), result.AsyncState);
									else CompleteRequest(result);
								}), requestState) :
							       folders.BeginLoad(dispatcher, new AsyncCallback((result) => { CompleteRequest(result); }), requestState);
						}
						var arr = new CompletedAsyncResult() { AsyncState = requestState }; //always succeed
						CompleteRequest(arr);
						return arr;
					}
					var fileSet = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FileSet) as FileNode;
					// Only the file set is needed when groups are off.
					if (!fileSet.IsLoaded) return fileSet.BeginLoad(dispatcher, new AsyncCallback((result) => { CompleteRequest(result); }), requestState);
					var ar2 = new CompletedAsyncResult() { AsyncState = requestState }; //always succeed
					CompleteRequest(ar2);
					return ar2;
			}
			return null;
		}
		
		/// <summary>
		/// Runs the caller's callback on the dispatcher thread. When called from another thread, it
		/// re-invokes itself through Dispatcher.Invoke, which waits until the callback has run.
		/// </summary>
		private void CompleteRequest(IAsyncResult result)
		{
			AsyncRequestState request = result.AsyncState as AsyncRequestState;
			if (!request.Dispatcher.CheckAccess()) request.Dispatcher.Invoke(new Action<IAsyncResult>(
				CompleteRequest), result);
			else { if (request.Callback != null) request.Callback(result); }
		}
		
		public override bool TryFindHits(int position, string term, out List<ParseToken> Hits, out string message)
		{
			return TryGetHits(position, term, out Hits, out message);
		}
		
		/// <summary>
		/// Consumes matched text at the given position, emits a token, moves the state and
		/// currentNode forward, and reports consumed and errorPosition. On failure it sets NoMatch
		/// and points errorPosition at the start position.
		/// </summary>
		public override bool TryGetInsertions(int position, string text, ParseToken previous, out int consumed, out List<ParseToken> tokens, out int errorPosition)
		{
			if (CurrentState == TokenKind.Begin || CurrentState == TokenKind.End)
				return TryGetBoundaryInsertions(CurrentState == TokenKind.Begin, position, text, previous,
					out consumed, out tokens, out errorPosition, (token, prev) => {
					// After the opening boundary, parsing moves to the root name. After the
					// closing boundary, it ends or passes control to the next filter.
					if (CurrentState == TokenKind.Begin) PushToken(token, this, (int)TokenKind.Literal, prev);
					else if (NextFilter == null) PushToken(token, this, (int)TokenKind.Done, prev);
					else NextFilter.PushToken(token, this, NextState, prev);});
			LastMessage = "";
			consumed = 0;
			errorPosition = -1;
			tokens = null;
			
			switch (CurrentState)
			{
				case TokenKind.Literal:
					// Candidates are keyed by name length, so Last() picks the longest. For
					// example, "Home" of length 4 and "HomeArchive" of length 11 both matching
					// gives "HomeArchive".
					SortedDictionary<int, KeyValuePair<FolderNode, string>> names = new SortedDictionary<int, KeyValuePair<FolderNode, string>>();
					var roots = PluginPaths.Roots.Select(d => d);
					foreach (var i in roots)
					{
						string matchedText;
						if (ShellUtils.MatchesAt(i.Name.Trim(), position, text, !IgnoreCase, out matchedText))
							names.Add(i.Name.Length, new KeyValuePair<FolderNode, string>(i,matchedText));
					}
					if (names.Count() > 0)
					{
						tokens = new List<ParseToken>();
						var m = names.Last();
						ParseToken t1 = ShellUtils.TokenFactory.Clone();
						t1.Position = position;
						t1.IsFinal = SourceText == null;
						t1.Text = m.Value.Value;
						t1.Type = ParseToken.TokenType.Completion;
						// Removing the root token sends the parser back to root matching with no
						// node, and the TokenRemoved event is raised.
						t1.SetRemoveAction(new TokenAction((t) =>
						{
							CurrentState = TokenKind.Literal;
							currentNode = null;
							Tokens.Remove(t);
							DetachToken(t);
							if (TokenRemoved != null) TokenRemoved(t);
						}));
						// The token is final unless SourceText is exactly "\"" or "@\"", where a
						// closing quote is still expected.
						t1.IsFinal = SourceText == null || (SourceText != "\"" && SourceText != "@\"");
						tokens.Add(t1);
						consumed += m.Key;
						// A root whose text already ends in the separator goes straight to entry
						// matching, and any other root first needs a separator.
						var nextState = t1.Text.EndsWith(base.Separator) ? TokenKind.Quote : TokenKind.Separator;
						// Parsing continues inside the root's first item, and the separator
						// changes to the one declared by the root's header.
						currentNode = m.Value.Key.Items[0];
						base.Separator = (m.Value.Key.Header.Data as ParentToken).Separator;
						matchedPrefix = t1.Text;
						PushToken(t1, this, (int)nextState, previous);
						Status = ResultStatus.Matched;
						if (SourceText == null && RootCompleted != null) RootCompleted(m.Value.Value, false, tokens);
						return true;
					}
					Status = ResultStatus.NoMatch;
					errorPosition = position;
					return false;
				case TokenKind.Separator:
					var seps = new[] { base.Separator };
					if (QuotedText != null) seps = new[] { base.Separator, QuotedText };
					
					SortedDictionary<int, string> names2 = new SortedDictionary<int, string>();
					foreach (var i in seps)
					{
						// Keyed by length, so when both the separator and the closing text match,
						// the longer one wins.
						if (ShellUtils.MatchesAt(i.Trim(), position, text, !IgnoreCase, out string DS)) names2.Add(i.Length, i);
					}
					if (names2.Count() > 0)
					{
						var m = names2.Last();
						tokens = new List<ParseToken>();
						ParseToken t1 = ShellUtils.TokenFactory.Clone();
						t1.Position = position;
						t1.Text = m.Value;
						t1.Type = ParseToken.TokenType.Completion;
						t1.SetRemoveAction(new TokenAction((t) =>
						{
							Tokens.Remove(t);
							DetachToken(t);
						}));
						t1.IsFinal = false;
						// The token keeps the node it was matched in, for SaveState and
						// RestoreState.
						t1.Context = currentNode;
						tokens.Add(t1);
						consumed += m.Key;
						// A separator descends one level into entry matching.
						if (m.Value == base.Separator)
						{
							var pp1 = TokenKind.Quote;
							PushToken(t1, this, (int)pp1, previous);
						}
						else
						{
							// The closing text ends the path: trailing terminators are consumed,
							// control moves to NextFilter or Done, and PathCompleted gets the
							// final node.
							ShellUtils.ConsumeTrailing(position, text, tokens, Terminators, ref consumed);
							if (NextFilter != null) NextFilter.PushToken(t1, this, NextState, previous);
							else PushToken(t1, this, (int)TokenKind.Done, previous);
							if (PathCompleted != null) PathCompleted(currentNode, false, tokens);
						}
						Status = ResultStatus.Matched;
						return true;
					}
					Status = ResultStatus.NoMatch;
					errorPosition = position;
					return false;
				case TokenKind.Quote:
					SortedDictionary<int, KeyValuePair<TreeItem, string>> names1 = new SortedDictionary<int, KeyValuePair<TreeItem, string>>();
					var fileSet = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FileSet) as FileNode;
					// File entries come first, and folder entries are appended only when UseGroups
					// is set.
					List<TreeItem> entries = fileSet.Entries.Select(d => d as TreeItem).ToList();
					if (UseGroups)
					{
						var folderSet = currentNode.Containers.SingleOrDefault(d => d.Kind == ElementKind.FolderSet) as FileNode;
						entries.AddRange(folderSet.Entries.ToArray().Select(d => d as TreeItem));
					}
					foreach (var i in entries)
					{
						// The longest matching entry name wins through the length key, as in
						// Literal.
						if (ShellUtils.MatchesAt(i.Name, position, text, !IgnoreCase, out string DS))
							names1.Add(i.Name.Length, new KeyValuePair<TreeItem, string>(i,DS));
					}
					if (names1.Count() > 0)
					{
						var m1 = names1.Last();
						// This holds only for a non-file-set match in a parser with no Parent.
						// Such a match gets a SpecialToken and ends parsing at Done.
						bool isDir = m1.Value.Key.Kind != ElementKind.FileSet && Parent == null;
						tokens = new List<ParseToken>();
						ParseToken t1 = !isDir ? ShellUtils.TokenFactory.Clone() : new SpecialToken();
						t1.IsFinal = false;
						t1.Position = position;
						t1.Text = m1.Value.Value;
						t1.Type = ParseToken.TokenType.Completion;
						// Removing an entry token moves currentNode back to its parent, and it
						// returns to root matching once no parent is left.
						t1.SetRemoveAction(new TokenAction((t) =>
						{
							if (currentNode == null || currentNode.Parent == null) CurrentState = TokenKind.Literal;
							if (currentNode != null) currentNode = currentNode.Parent as
								TreeItem;
							Tokens.Remove(t);
							DetachToken(t);
						}));
						// The token stores the node the entry was found in, before currentNode
						// advances to the matched entry.
						t1.Context = currentNode;
						tokens.Add(t1);
						consumed += m1.Key;
						currentNode = m1.Value.Key;
						if (isDir) PushToken(t1, this, (int)(!isDir ? TokenKind.Separator : TokenKind.Done), previous);
						if (!isDir)
						{
							// A non-file-set match with a NextFilter hands over control there. Any
							// other match waits for a separator.
							if (m1.Value.Key.Kind != ElementKind.FileSet)
							{
								if (NextFilter != null) NextFilter.PushToken(t1, this, NextState, previous);
								else PushToken(t1, this, (int)(!isDir ? TokenKind.Separator : TokenKind.Done), previous);
							}
							else PushToken(t1, this, (int)(!isDir ? TokenKind.Separator : TokenKind.Done), previous);
						}
						// The state is set here directly after the push, so the next call expects
						// a separator or has finished.
						CurrentState = !isDir ? TokenKind.Separator : TokenKind.Done;
						Status = ResultStatus.Matched;
						matchedPrefix = "";
						return true;
					}
					// With no closing text defined, an entry miss is final.
					if (QuotedText == null)
					{
						Status = ResultStatus.NoMatch;
						errorPosition = position;
						matchedPrefix = "";
						return false;
					}
					// Matches the closing text with the shorter MatchesAt overload, which ends the
					// path inside the current node.
					if (ShellUtils.MatchesAt(QuotedText, position, text))
					{
						tokens = new List<ParseToken>();
						ParseToken t1 = ShellUtils.TokenFactory.Clone();
						t1.Position = position;
						t1.Text = QuotedText;
						t1.Type = ParseToken.TokenType.Completion;
						t1.SetRemoveAction(new TokenAction((t) =>
						{
							Tokens.Remove(t);
							DetachToken(t);
						}));
						// A bare "\"" closing token is left non-final.
						t1.IsFinal = QuotedText != "\"";
						t1.Context = currentNode;
						tokens.Add(t1);
						consumed += QuotedText.Length;
						ShellUtils.ConsumeTrailing(position, text, tokens, Terminators, ref consumed);
						if (NextFilter != null) NextFilter.PushToken(t1, this, NextState, previous);
						else PushToken(t1, this, (int)TokenKind.Done, previous);
						Status = ResultStatus.Matched;
						if (PathCompleted != null) PathCompleted(currentNode, false, tokens);
						matchedPrefix = "";
						return true;
					}
					Status = ResultStatus.NoMatch;
					errorPosition = position;
					matchedPrefix = "";
					return false;
			}
			Status = ResultStatus.NoMatch;
			return false;
		}
		
		/// <summary>
		/// Turns the node reached by parsing into a constant expression, with the node's FullName
		/// as its description. It ignores the passed expressions and flag.
		/// </summary>
		public override Expression BuildConstant(Expression d, Expression parameter, bool flag, out string description)
		{
			description = currentNode.FullName;
			return Expression.Constant(currentNode);
		}
	}
}
