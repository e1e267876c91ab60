/*
 * Parses a filter query one token at a time into a tree of nodes, then compiles that tree into a
 * LINQ expression together with a readable description. Each node keeps a first expression in
 * _first and an ordered list of SearchGroup items. In First mode, ParseToken reads '!', '(', ')'
 * or a grammar keyword; in Body mode it passes the text to a SearchGroup held by the owning node.
 * Parentheses reshape the tree through OpenGroup, InsertGroup, CloseTrailingGroups and CloseParen,
 * which move groups and their QueryToken records between nodes. Change notices climb
 * ContainingNode links to the top node's StateChanged event, and ToExpression folds the groups
 * from right to left.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;
using System.Collections;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  /// <summary>
  /// Abstract base for one node of a parsed query. Subclasses supply the grammar, the factories for
  /// new nodes and children, and the operator lookup; this class holds the shared parsing,
  /// restructuring and compiling logic.
  /// </summary>
  public abstract class SearchNode : DependencyObject, FilterExpression
  {
    protected ObservableCollection<FieldDescriptor> Entries ;
    /// <summary>
    /// Field descriptors that FindHits and ParseToken match against the query text, by Keyword and
    /// Alias for suggestions and by Keyword at a fixed position for parsing.
    /// </summary>
    public abstract ObservableCollection<FieldDescriptor> Grammar { get; } 
    /// <summary>
    /// Used by OpenGroup and InsertGroup to build the node that a '(' opens; callers cast the
    /// result to SearchNode.
    /// </summary>
    public abstract FilterExpression CreateNode() ;
    public abstract SearchNode CreateChild(bool logicOperatorDisplay) ;
    public abstract bool IsKnownOperator(string name) ;
    /// <summary>
    /// Called only after IsKnownOperator accepts the name; the node it returns becomes _first in
    /// place of a clone of the field's prototype.
    /// </summary>
    public abstract FilterExpression FindOperator(string name) ;

    /// <summary>
    /// Fired only by a node that has no ContainingNode; RaiseChanged on any node below forwards
    /// here and passes the node that changed.
    /// </summary>
    public event ResultCallback StateChanged ; 

    /// <summary>
    /// Held through a weak reference, so the getter returns null after the parent is collected.
    /// Setting a parent adds this node to the parent's Children without duplicates and moves
    /// _first's container to the new parent. Setting null leaves the old parent's Children
    /// untouched.
    /// </summary>
    public SearchNode Parent {
      get {
        return _parent == null ? null : _parent.Target as SearchNode ;
      }
      set {
        _parent = new WeakReference(value);
        if (value != null) {
          if (!value.Children.Contains(this))
            value.Children.Add(this) ;
          if (_first != null) _first.ContainingNode = value ;
        }
      }
    }
    /// <summary>
    /// Nothing happens when the value equals the current container. Otherwise this node is taken
    /// out of the old container's Children before it is registered, without duplicates, in the new
    /// one; null only clears the reference.
    /// </summary>
    public FilterExpression ContainingNode {
      get {
        return _containingNode == null ? null : _containingNode.Target as FilterExpression ;
      }
      set {
        if (ContainingNode != value) {
          if (ContainingNode != null) ContainingNode.Children.Remove(this) ;
          if (value != null) {
            _containingNode = new WeakReference(value);
            if (!value.Children.Contains(this))
              value.Children.Add(this) ;
          } else _containingNode = null ;  
        }
      }
    }        
    /// <summary>
    /// The setter points every child's ContainingNode at this node. Because the list it checks is
    /// the list just stored, a SearchNode child finds itself there already and is not added a
    /// second time.
    /// </summary>
    public List<FilterExpression> Children {
      get {
        return _children ;
      }
      set {
        _children = value ;
        if (value != null) foreach (FilterExpression c in value) c.ContainingNode = this ;
      }
    }
    public FilterExpression Anchor { get; set; } 
    public virtual object Tag { get; set; } 
    public FilterExpression RootNode {
      get {
        return _rootNode;
      }
      set {
        _rootNode = value;
      }
    }
    public int Index {
      get {
        return _index;
      }
      set {
        _index = value;
      }
    }
    public bool IsDetached { get; set; } 
    /// <summary>
    /// Integer view of Mode (0 First, 1 Body, 2 Closed). AttachToken and CopyTokenTo store it in
    /// token StartPosition fields, and ApplyToken reads it back from them.
    /// </summary>
    public int TokenMode {
      get { 
        return (int)Mode; 
      }
      set { 
        Mode = (ParseMode)value; 
      }
    }
    public bool IsReadOnly {
      get { return false; } 
    }      
    /// <summary>
    /// Setting the property sends a notice through QueryParser.RaiseChanged. ApplyToken and
    /// ResetToken write _parseResult directly, so they send none.
    /// </summary>
    public NodeKind ParseResult {
      get { 
        return _parseResult; 
      }
      set {
        _parseResult = value; 
        QueryParser.RaiseChanged(this) ;
      }
    }
    /// <summary>
    /// Reads the static QueryToken.Mode, which means every node sees the same value.
    /// </summary>
    public QueryToken.ParseMode TokenKind {
      get { 
        return QueryToken.Mode; 
      }      
    }      
    /// <summary>
    /// Backed by a dependency property that defaults to true. Reading a '!' sets it to false, and
    /// ToExpression then wraps the body in Not, so false marks a negated node. The setter writes
    /// and notifies only when the value changes.
    /// </summary>
    public bool IsNegated {
      get {
        return (bool)GetValue(IsNegatedProperty);
      }
      set {
        if (IsNegated != value) {
          SetValue(IsNegatedProperty, value);
          RaiseChanged(this);
        }
      }
    }    
    public string DisplayText {
      get { 
        return (string)GetValue(DisplayTextProperty); 
      }
      set { 
        SetValue(DisplayTextProperty, value); 
      }
    }      
    public bool HasGroups {
      get {
        return Groups != null && Groups.Count > 0 ;
      }
    }
    public bool IsEnabled {
      get {
        return true ;
      }
    }
    public bool IsActive {
      get {
        return _isActive;
      }
      set {
        _isActive = value;
      }
    }
    /// <summary>
    /// The setter notifies only when the reference changes. In DesignMode, assigning any non-null
    /// value to a node that has no group list adds a DefaultSearchGroup, even when the value is
    /// unchanged.
    /// </summary>
    public FilterExpression First {
      get {
        return _first ;
      }
      set {
        if (_first != value) {
          _first = value ;
          RaiseChanged(this);
        }
        if (DesignMode && value != null && _groups == null) AddGroup(new DefaultSearchGroup()) ;
      }
    }
    public ObservableCollection<SearchGroup> Groups {
      get {
        return _groups;
      }
      set {
        if (_groups != value) {
          _groups = value;
          RaiseChanged(this);
        }
      }
    }    
    /// <summary>
    /// Set on nodes that a '(' creates, and by ToExpression. When it is true and the node is not
    /// negated, the description is wrapped in the brace format.
    /// </summary>
    public bool IsOpenGroup {
      get {
        return (bool)GetValue(IsOpenGroupProperty);
      }
      set {
        SetValue(IsOpenGroupProperty, value);
      }
    }    
    public virtual ValueAssignedHandler PrimaryBrush {
      get {
        return _primaryBrush;
      }
      set {
        _primaryBrush = value;
      }
    }
    public virtual ValueAssignedHandler SecondaryBrush {
      get {
        return _secondaryBrush;
      }
      set {
        _secondaryBrush = value;
      }
    }
    public virtual TokenHandler Style {
      get {
        return _style;
      }
      set {
        _style = value;
      }
    }
    public virtual bool IsHighlighted {
      get {
        return _isHighlighted;
      }
      set {
        _isHighlighted = value;
      }
    }
    public virtual bool IsSelected {
      get {
        return _isSelected;
      }
      set {
        _isSelected = value;
      }
    }
    public virtual bool IsExpanded {
      get {
        return _isExpanded;
      }
      set {
        _isExpanded = value;
      }
    }

    /// <summary>
    /// Restores position state from a token and mirrors CopyTokenTo: StartPosition becomes the
    /// mode, EndPosition the index, Precedence the parse result. A child stores the index as its
    /// parent's next group slot. A top node stores it as its own slot and, when the index is not
    /// -1, as its container's.
    /// </summary>
    public void ApplyToken(QueryToken token) {
      TokenMode = token.StartPosition ;
      _index = token.EndPosition ;
      if (Parent != null) Parent._groupIndex = _index ;
      else {
        if (_index != -1 && ContainingNode != null) (ContainingNode as SearchNode)._groupIndex = _index ;
        _groupIndex = _index ;
      }
      _parseResult = token.Precedence ;
      LastToken = token ;
    }
    /// <summary>
    /// Does nothing for a null target. A child writes its own _index as EndPosition, while a top
    /// node writes _groupIndex; a top node whose _groupIndex is 2 therefore writes EndPosition 2.
    /// </summary>
    public void CopyTokenTo(QueryToken target) {
      if (target != null) {
        target.StartPosition = TokenMode ;
        if (Parent != null) target.EndPosition = _index ;
        else target.EndPosition = _groupIndex ;
        target.Precedence = _parseResult ;
      }
    }
    /// <summary>
    /// Returns the node to First mode, outside any group (_index -1), with no last token and
    /// inactive, before it is moved under another node.
    /// </summary>
    public void ResetToken() {
      TokenMode = 0 ;
      _index = -1 ;
      _parseResult = NodeKind.Root ;
      LastToken = null ;
      IsActive = false ;
    }    
    
    /// <summary>
    /// Links a token in both directions. The token goes into this node's opening list and the
    /// owner's closing list, each without duplicates, and points to this node as Successor. It
    /// records the owner's mode and index and this node's mode and index. A mode above -1 switches
    /// this node's Mode, -1 keeps it. Finally this node's state is copied into target.
    /// </summary>
    public void AttachToken(QueryToken token, FilterExpression owner, int mode, QueryToken target) {
      if (!_openingTokens.Contains(token)) _openingTokens.Add(token) ;
      if (!owner.ClosingTokens.Contains(token)) owner.ClosingTokens.Add(token) ;
      token.Successor = this ;
      token.StartPosition = owner.TokenMode ;
      token.EndPosition = owner.Index ;
      token.ParentIndex = TokenMode ;
      token.TokenIndex = Index ;
      token.AllowsEmpty = false ;
      if (mode > -1) Mode = (ParseMode)mode ;
      CopyTokenTo(target) ;
    }
    
    /// <summary>
    /// Both token lists are sorted in place on every read by QueryToken's own ordering. Callers
    /// index them by position (CountLeadingTokens, the group moves), so positions refer to that
    /// sorted order.
    /// </summary>
    public List<QueryToken> OpeningTokens {
      get {
        _openingTokens.Sort() ;
        return _openingTokens ;
      }
    }
    public List<QueryToken> ClosingTokens {
      get {
        _closingTokens.Sort() ;
        return _closingTokens ;
      }
    }

    /// <summary>
    /// Marks the given token and every closing token sorted after it as required, then repeats with
    /// null for _first and each group, which marks all of their closing tokens, and finally removes
    /// the token. For closing tokens [a, b, c] and token b, b and c are marked, a is not, and b is
    /// removed. A non-null token that is absent marks nothing.
    /// </summary>
    public void RemoveTokenFrom(QueryToken token) {
      bool found = token == null ;
      _closingTokens.Sort() ;
      foreach (QueryToken t in _closingTokens) {
        if (!found && t == token) found = true ;
        if (found) t.IsRequired = true ;
      }
      if (_first != null) _first.RemoveTokenFrom(null) ;
      if (_groups != null) {
        for (int i = 0 ; i < _groups.Count ; i++) _groups[i].RemoveTokenFrom(null) ;
      }
      _closingTokens.Remove(token) ;
    }

    public void AddGroup(SearchGroup group) {
      AddGroup(group, null) ;
    }
    /// <summary>
    /// A null group is ignored. The group's container becomes the parent when there is one, else
    /// this node. The first group creates the collection at index 0.
    /// </summary>
    public void AddGroup(SearchGroup group, QueryToken token) {
      if (group == null) return ;
      group.ContainingNode = Parent == null ? this : Parent ;
      QueryToken.IsTracing = true ;
      if (_groups == null) {
        _groups = new ObservableCollection<SearchGroup>() ;
        _groups.Add(group) ;
        group.Index = 0 ;
      } else {
        // Without a usable index (-1 or past the end), the group goes right after the last group
        // that has a Node, or is appended. For groups [g0 with a node, g1 without], insertAt is 1,
        // so the new group sits at 1 and g1 moves to 2.
        int insertAt = 0 ;
        for (int i = _groups.Count - 1 ; i >= 0 ; i--) {
          if (_groups[i].Node != null) {
            insertAt = i + 1 ;
            break ;
          }
        }
        if (group.Index == -1 || group.Index >= _groups.Count) {
          if (insertAt > _groups.Count - 1) {
            _groups.Add(group) ;
            group.Index = _groups.Count - 1 ;
          } else {
            _groups.Insert(insertAt, group) ;
            group.Index = insertAt ;
          }
        } else {
          // In Operator mode a usable index replaces the group in that slot. Otherwise the group
          // is inserted there, each later group's index shifts by one, and opening tokens that
          // point at or past the slot move up one.
          if (TokenKind == QueryToken.ParseMode.Operator) _groups[group.Index] = group ;
          else {
            _groups.Insert(group.Index, group) ;
            for (int i = group.Index + 1 ; i < _groups.Count ; i++) _groups[i].ShiftIndex(1) ;
            foreach (QueryToken t in OpeningTokens) {
              if (t.EndPosition >= group.Index) t.EndPosition++ ;
            }
          }
        }
      }
      // The caller's token is pointed at the slot the group finally took.
      if (token != null) token.EndPosition = group.Index ;
      QueryToken.IsTracing = false ;
      // A group with no Node yet changes nothing that can be compiled, so no notice is sent.
      if (group.Node != null) RaiseChanged(this) ;
    }

    public void Remove(SearchGroup item) {
      _groups.Remove(item) ;
      if (item.Node != null) RaiseChanged(this) ;
    }

    /// <summary>
    /// Walks up ContainingNode links until it reaches a node without one; only that node fires
    /// StateChanged, with the node that started the chain.
    /// </summary>
    public void RaiseChanged(FilterExpression node) {
      if (ContainingNode == null) {
        if (StateChanged != null) StateChanged(node) ;
      } else ContainingNode.RaiseChanged(node) ;
    }

    /// <summary>
    /// Checks one level only: a root node matches only itself, any other node matches only its
    /// direct Parent, and anything that is not a SearchNode gives false.
    /// </summary>
    public bool IsAncestorOf(FilterExpression node) {
      SearchNode other = node as SearchNode ;
      if (other != null) {
        if (other.IsRoot) return this == other ;
        else return this == other.Parent ;
      } else return false ;
    }
    
    /// <summary>
    /// Builds completion suggestions for text at startPosition. The literals "!", "(" and ")" each
    /// give one token; ")" fails on a node with no container. In First mode the grammar is
    /// searched; in Body mode the search goes to a new SearchGroup. ParseResult records the
    /// outcome: Folder for several candidates, File for one, Item for none.
    /// </summary>
    public virtual bool FindHits(int startPosition, string text, out List<QueryToken> Hits, out string hint) { 
      QueryToken token ;
      DisplayText = "" ;
      hint = "" ;      
      
      if (QueryToken.Mode == QueryToken.ParseMode.Bracket) {
        Hits = null ;
        return true ;
      } else if (text == "!") {
        Hits = new List<QueryToken>() ;
        token = QueryParser.DefaultNode.CreateNode() ;
        token.Offset = startPosition ;
        token.Value = text ;
        token.Kind = QueryToken.NodeKind.Delimiter ;
        token.Successor = _first ;
        Hits.Add(token);        
        ParseResult = NodeKind.File ;
        return true ;
      } else if (text == "(") {
        Hits = new List<QueryToken>() ;
        token = QueryParser.DefaultNode.CreateNode() ;
        token.Offset = startPosition ;
        token.Value = text ;
        token.Kind = QueryToken.NodeKind.Group ;
        token.Successor = _first ;
        Hits.Add(token);        
        ParseResult = NodeKind.File ;
        return true ;
      } else if (text == ")") {
        if (ContainingNode == null) {
          Hits = null ;
          ParseResult = NodeKind.Item ;
          return false ;
        } else {
          Hits = new List<QueryToken>() ;
          token = QueryParser.DefaultNode.CreateNode() ;
          token.Offset = startPosition ;
          token.Value = text ;
          token.Kind = QueryToken.NodeKind.Bracket ;
          token.Successor = ContainingNode ;
          Hits.Add(token);        
          ParseResult = NodeKind.File ;
          return true ;          
        }
      } else if (Mode == ParseMode.First) {
        string name ;
        bool exactMatch = QueryParser.TryStripSuffix(text, out name) ;
        // When TryStripSuffix reports an exact request, the stripped name must equal a Keyword or
        // Alias, ignoring case. Otherwise the original text only has to be a prefix of one, so
        // "ab" matches a keyword "abc".
        IEnumerable<FieldDescriptor> matches = Grammar.Where(f =>
          (exactMatch && (string.Compare(f.Keyword, name, true) == 0 || string.Compare(f.Alias, name, true) == 0)) ||
          (!exactMatch && (f.Keyword.StartsWith(text, StringComparison.OrdinalIgnoreCase) || f.Alias.StartsWith(text, StringComparison.OrdinalIgnoreCase))));
        if (matches.Count() == 0) {
          Hits = null ;
          ParseResult = NodeKind.Item ;
          return false;
        } else {
          Hits = new List<QueryToken>() ;
          foreach (FieldDescriptor field in matches) {
            token = QueryParser.DefaultNode.CreateNode() ;
            token.Offset = startPosition ;
            token.Value = field.Keyword ;
            // Keywords "!" and "(" get no resource comment; every other hit shows one.
            if ((token.Value != "!") && (token.Value != "(")) {
              token.Comment = QueryParser.GetResourceString(field.Name, field.Keyword) ;
              token.ShowComment = true ;
            }
            token.Kind = QueryToken.NodeKind.Operator ;
            token.Successor = field.Prototype ;
            Hits.Add(token);
          }
          // Two or more hits, or a single hit while the token mode is Quote, count as an
          // unfinished choice (Folder); a single hit otherwise counts as resolved (File).
          if (Hits.Count > 1 || (Hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote)) {
            ParseResult = NodeKind.Folder ;
          } else
            ParseResult = NodeKind.File ;
          return true;
        }
      } else if (Mode == ParseMode.Body) {
        // The SearchGroup built here is never added to _groups; it only answers the lookup.
        if (_groups == null) _groups = new ObservableCollection<SearchGroup>() ;
        SearchGroup group = new SearchGroup() ;
        group.ContainingNode = Parent == null ? this : Parent ;
        _groupIndex = -1 ;
        ParseResult = NodeKind.Group ;
        return group.FindHits(startPosition, text, out Hits, out hint);
      } else {
        Hits = null ;
        ParseResult = NodeKind.Item ;
        return false ;
      }
    }

    public virtual IAsyncResult BeginRender(Dispatcher dispatcher, AsyncCallback callback) {
      return null;
    }

    public virtual bool FindLeafHits(int startPosition, string text, out List<QueryToken> Hits, out string hint) {
      DisplayText = "" ;
      hint = "" ;
      Hits = null ;
      return false;
    }
    
    public RootToken Context { get; set; } 
    
    /// <summary>
    /// Consumes one token at startPosition. It reports the characters used in startIndexAhead, the
    /// new tokens in hits, and the failing offset in errorPosition (-1 on success). First mode
    /// takes '!', '(', ')' or the longest matching keyword and needs startPosition inside the
    /// query. Body mode treats the end of the query as closing the node, ')' as closing a group,
    /// and any other text as a group term.
    /// </summary>
    public virtual bool ParseToken(int startPosition, string query, QueryToken sourceToken, out int startIndexAhead, out List<QueryToken> hits, out int errorPosition) {
      bool result ;
      DisplayText = "" ;
      startIndexAhead = 0 ;
      errorPosition = -1 ;            
      hits = null ;     
      
      if (Mode == ParseMode.First) {
        if (query[startPosition] == '!') {
          hits = new List<QueryToken>();
          QueryToken negation = QueryParser.DefaultNode.CreateNode();
          negation.Offset = startPosition;
          negation.Value = "!";
          negation.EndPosition = -1;
          negation.Kind = QueryToken.NodeKind.Range;
          hits.Add(negation);

          // A top node whose _first is not yet a SearchNode keeps the negation in PendingOpenToken
          // for the next '('; otherwise it applies it to _first now.
          if (Parent == null) {
            if (_first == null || !(_first is SearchNode)) PendingOpenToken = negation;
            else {
              (_first as SearchNode).PendingToken = negation;
              if (negation.Value == "!") {
                (_first as SearchNode).IsNegated = false;
                // The handler reverses the negation: IsNegated goes back to true, the token leaves
                // _first's lists and the pending reference is cleared.
                negation.SetUpdateHandler(t => {
                  (_first as SearchNode).IsNegated = true;
                  _first.OpeningTokens.Remove(t);
                  _first.ClosingTokens.Remove(negation);
                  (_first as SearchNode).PendingToken = null;
                });
              }
              // Inserted at the front because OpenGroup and InsertGroup read ClosingTokens[0] as
              // the pending negation.
              _first.ClosingTokens.Insert(0, negation);
            }
          } else {
            PendingToken = negation;
            if (IsOpenGroup) {
              if (negation.Value == "!") {
                IsNegated = false;
                negation.SetUpdateHandler(t => {
                  IsNegated = true;
                  OpeningTokens.Remove(PendingToken);
                  ClosingTokens.Remove(PendingToken);
                  PendingToken = null;
                });
              }
              _closingTokens.Insert(0, negation);
            }
          }

          // One character for '!', then any whitespace after it.
          startIndexAhead = startIndexAhead + 1;
          QueryParser.SkipWhitespace(startPosition, query, hits, ref startIndexAhead) ;
          AttachToken(negation, this, TokenMode, sourceToken);
          ParseResult = NodeKind.Link;
          result = true;
        } else if (query[startPosition] == '(') {
          // An _index of -1 means this node does not yet fill a group slot, so the '(' wraps
          // _first; otherwise the node inside the slot is wrapped.
          if (_index == -1) OpenGroup(startPosition, query, sourceToken, ref startIndexAhead, ref hits); 
          else InsertGroup(startPosition, query, sourceToken, ref startIndexAhead, ref hits);
          ParseResult = NodeKind.Link;
          result = true;           
        } else if (query[startPosition] == ')') {
          if (ContainingNode == null) {
            errorPosition = startPosition;
            ParseResult = NodeKind.Item;
            result = false;
          } else {
            // Groups after the current slot are handed to the container before the bracket closes,
            // so they stay outside the group being closed.
            CloseTrailingGroups(sourceToken);
            bool closed = CloseParen(startPosition, query, sourceToken, ref startIndexAhead, ref hits);
            ParseResult = closed ? NodeKind.Link : NodeKind.Item;
            result = closed;
          }
        }
        else {
          // Keyed by keyword length so Last gives the longest match. Two keywords of equal length
          // that both match at one position cannot coexist, because Add throws on the second.
          var matches = new SortedDictionary<int, FieldDescriptor>() ;
          foreach (FieldDescriptor field in Grammar) {
            if (QueryParser.MatchAt(field.Keyword, startPosition, query)) {
              if (field.Keyword == "(") {
                continue;
              }
              matches.Add(field.Keyword.Length, field);
            }            
          }
          
          if (matches.Count > 0) {
            // For query "abc" with keywords "a" and "ab", the keys are 1 and 2 and "ab" wins.
            var longest = matches.Last();
            hits = new List<QueryToken>();
            QueryToken keyword = QueryParser.DefaultNode.CreateNode();
            keyword.Offset = startPosition;
            keyword.Value = query.Substring(startPosition, longest.Key);
            keyword.Kind = QueryToken.NodeKind.Operator;
            hits.Add(keyword);

            FilterExpression operatorNode = null;
            if (IsKnownOperator(keyword.Value)) operatorNode = FindOperator(keyword.Value) ;

            // A known operator node is used as it is; otherwise the field's prototype is cloned,
            // so nodes parsed from the same field do not share state.
            if (operatorNode == null) _first = longest.Value.Prototype.Clone() ;
            else _first = operatorNode;
            _first.ContainingNode = Parent != null ? Parent : this ;
            _first.Index = _index ;
            _first.ClosingTokens.Add(keyword) ;
            if (operatorNode == null) _first.AttachToken(keyword, this, 3, sourceToken);
            else {
              // A detached node passes on its own RootNode rather than itself or its parent.
              if (!IsDetached) (_first as SearchNode).RootNode = Parent != null ? Parent : this;
              else (_first as SearchNode).RootNode = RootNode;
              _first.AttachToken(keyword, this, 0, sourceToken);
            }
            // Matching is allowed only for keywords read by a node with no RootNode.
            keyword.AllowsMatch = RootNode == null ;      
            keyword.SetUpdateHandler(t => {
              _first.RemoveTokenFrom(t) ;
              _first = null ;
            });
                        
            startIndexAhead = startIndexAhead + longest.Key ;
            QueryParser.SkipWhitespace(startPosition, query, hits, ref startIndexAhead) ;
            ParseResult = NodeKind.Link ;
            result = true ;
          } else {
            // Failure path: the text up to the next token is read, and the result is Folder when
            // it starts some field Name (compared with default culture, case-sensitive) and Item
            // otherwise. The error offset is always startPosition.
            string prefix = QueryParser.ReadUntilToken(startPosition, query, ref startIndexAhead);
            IEnumerable<FieldDescriptor> candidates = Grammar.Where(s => s.Name.StartsWith(prefix));
                
            if (candidates.Count() == 0) ParseResult = NodeKind.Item;
            else ParseResult = NodeKind.Folder;
            
            errorPosition = startPosition;
            result = false;
          }
        }
      } else if (Mode == ParseMode.Body) {
        // Reaching the end of the query in Body mode closes the node.
        if (startPosition == query.Length) {
          Mode = ParseMode.Closed ;
          ParseResult = NodeKind.Link;
          result = true;
        } else if (query[startPosition] == ')') {
          if (ContainingNode == null) {
            errorPosition = startPosition;
            result = false;
          } else {
            CloseTrailingGroups(sourceToken) ;
            bool closed = CloseParen(startPosition, query, sourceToken, ref startIndexAhead, ref hits) ;
            ParseResult = closed ? NodeKind.Link : NodeKind.Item;
            result = closed;
          }
        } else {
          // Groups live on the parent when there is one, otherwise on this node. A child uses its
          // own _index as the slot, a top node its _groupIndex. An existing group in that slot is
          // reused only in Operator token mode; otherwise a new group is made.
          SearchNode owner = Parent == null ? this : Parent ;
          int groupPosition = Parent == null ? _groupIndex : _index ;
          owner._groupIndex = groupPosition ;
          SearchGroup group ;
          bool isNew ;
          
          if (owner._groups == null) {
            owner._groups = new ObservableCollection<SearchGroup>() ;
            group = new SearchGroup() ;
            group.ContainingNode = owner ;
            isNew = true;
          } else {
            if (groupPosition != -1 && groupPosition < owner._groups.Count && TokenKind == QueryToken.ParseMode.Operator) {
              group = owner._groups[groupPosition] ;
              isNew = false;
            } else {
              group = new SearchGroup() ;
              group.ContainingNode = owner ;
              isNew = true;
            }
          }
          
          group.Index = owner._groupIndex + 1 ;
          // The group's out values become this call's out values unchanged.
          bool parsed = group.ParseToken(startPosition, query, sourceToken, out startIndexAhead, out hits, out errorPosition) ;

          if (parsed) {
            if (isNew) {
              // Trace for a top node with no groups and _groupIndex -1: a new group gets Index 0,
              // AddGroup appends it at 0, _groupIndex becomes 0 (except in Word mode), the first
              // hit's EndPosition is 0, and _groupIndex then moves on to 1.
              owner.AddGroup(group);
              if (TokenKind != QueryToken.ParseMode.Word) owner._groupIndex = owner._groups.Count - 1 ;
            }
            
            hits[0].EndPosition = owner._groupIndex ;
            hits[0].AllowsEmpty = false;

            if (isNew) owner._groupIndex++;
          }

          ParseResult = NodeKind.Group ;
          result = parsed;
        }
      } else {
        errorPosition = startPosition;
        hits = null;
        result = false;
      }
      return result;
    }    

    public virtual bool ParseTokenAt(int startPosition, string query, QueryToken sourceToken, out int startIndexAhead, out List<QueryToken> hits, out int errorPosition) {
      return ParseToken(startPosition, query, sourceToken, out startIndexAhead, out hits, out errorPosition);
    }

    /// <summary>
    /// Handles '(' for a node not yet in a group slot. A new open node replaces _first and takes
    /// any '!' waiting in PendingOpenToken. If there was an earlier _first, it is reset and moved
    /// inside the new node together with any negation that precedes this '('. All of this node's
    /// groups and their opening tokens then move into the new node, which leaves this node holding
    /// only the new node.
    /// </summary>
    private void OpenGroup(int startPosition, string query, QueryToken sourceToken, ref int startIndexAhead, ref List<QueryToken> hits) {
      FilterExpression previous = _first ;
      _first = CreateNode() ;
      _first.Index = _index ;
      (_first as SearchNode).IsOpenGroup = true ;
      _first.ContainingNode = this ;

      if (PendingOpenToken != null) {
        if (PendingOpenToken.Value == "!") {
          (_first as SearchNode).IsNegated = false ;
          PendingOpenToken.SetUpdateHandler(t => {
            (_first as SearchNode).IsNegated = true ;
            _first.OpeningTokens.Remove(PendingOpenToken) ;
            _first.ClosingTokens.Remove(PendingOpenToken) ;
            (_first as SearchNode).PendingToken = null ;
          });
        }
        _first.ClosingTokens.Add(PendingOpenToken) ;
        (_first as SearchNode).PendingToken = PendingOpenToken ;
        PendingOpenToken = null ;
      }                        

      hits = new List<QueryToken>() ;
      // EndPosition -1 marks a bracket that does not point at any group slot.
      QueryToken bracket = QueryParser.DefaultNode.CreateNode();
      bracket.Offset = startPosition;
      bracket.Value = "(";
      bracket.EndPosition = -1;
      bracket.Kind = QueryToken.NodeKind.Group;
      bracket.SetUpdateHandler(t => {
        OnGroupOpened(sourceToken) ;
        _first.OpeningTokens.Remove(t) ;
        _first.RemoveTokenFrom(t) ;
      });
      _first.ClosingTokens.Add(bracket) ;
      hits.Add(bracket);
      startIndexAhead = startIndexAhead + 1;
      QueryParser.SkipWhitespace(startPosition, query, hits, ref startIndexAhead) ;
      _first.AttachToken(bracket, this, 0, sourceToken);

      if (previous != null) {
        SearchNode previousNode = previous as SearchNode ;
        SearchNode group = _first as SearchNode ;
        // Takes effect only when the earlier node has a pending negation whose token lies before
        // this '('. ClosingTokens[0] is that negation, placed at the front when it was read.
        if (previousNode != null && previousNode.PendingToken != null && startPosition > previousNode.ClosingTokens[0].Offset) {
          // The negation passes from the earlier node to the new group: the group turns false, and
          // the earlier node returns to true.
          if (!previousNode.IsNegated) {
            group.IsNegated = false ;
            previousNode.IsNegated = true ;
          }
          group._closingTokens.Insert(0, previousNode.ClosingTokens[0]) ;
          group.PendingToken = previousNode.PendingToken ;
          previousNode.ClosingTokens.RemoveAt(0) ;
          // Only the first two opening tokens are checked; those with the negation's value move to
          // the group and point to it.
          for (int i = 0 ; i < 2 && i < previousNode.OpeningTokens.Count ; i++) {
            if (previousNode.OpeningTokens[i].Value == previousNode.PendingToken.Value) {
              QueryToken moved = previousNode.OpeningTokens[i] ;
              group._openingTokens.Add(moved) ;
              previousNode._openingTokens.Remove(moved) ;
              group._openingTokens.Sort() ;
              moved.Successor = group ;
            }
          }
          previousNode.PendingToken = null ;
        }
        previous.ResetToken() ;
        group._first = previous ;
        previous.ContainingNode = _first ;

        // CountLeadingTokens skips the leading '(' and '!' tokens; the next token moves to the
        // group with mode 1 (Body). With no opening tokens, the group just switches to Body mode.
        int offset = 0 ;
        if (OpeningTokens.Count > 0) {
          offset = CountLeadingTokens(OpeningTokens) ;
          if (OpeningTokens.Count > offset) {
            _first.AttachToken(OpeningTokens[offset], _first, 1, null) ;
            OpeningTokens.RemoveAt(offset) ;
          }
        } else _first.TokenMode = 1 ;

        // Each group is reset and re-added to the new node, paired with the opening token at the
        // same position after the leading ones when one exists.
        if (_groups != null) {
          for (int i = 0 ; i < _groups.Count ; i++) {
            _groups[i].ResetToken() ;
            if (i + offset < OpeningTokens.Count) {
              _first.AttachToken(OpeningTokens[i + offset], _first, -1, null) ;
              group.AddGroup(_groups[i], OpeningTokens[i + offset]) ;
            } else group.AddGroup(_groups[i]) ;
          }
          // The count is taken first, because removing index 0 each time empties the list; each
          // removal also drops the matching opening token.
          int count = _groups.Count ;
          for (int i = 0 ; i < count ; i++) {
            _groups.RemoveAt(0) ;
            if (OpeningTokens.Count > offset) OpeningTokens.RemoveAt(offset) ;
          }
          // The trailing ')' closing token is pointed at the new node's group count.
          if (_closingTokens.Count > 1 && ClosingTokens[ClosingTokens.Count - 1].Value == ")")
            ClosingTokens[ClosingTokens.Count - 1].EndPosition = group._groups == null ? 0 : group._groups.Count ;
        }
      }
    }    

    private void OnGroupOpened(QueryToken sourceToken) {
    }
        
    /// <summary>
    /// Handles '(' for a node that already fills a group slot. A child is detached from its parent
    /// and becomes the group itself. A top node is wrapped instead: a new node takes over the
    /// owner's slot at _index and holds this node as its _first. In both cases every owner group
    /// after that slot moves into the target.
    /// </summary>
    private void InsertGroup(int startPosition, string query, QueryToken sourceToken, ref int startIndexAhead, ref List<QueryToken> hits) {
      SearchNode owner ;
      SearchNode target ;
      QueryToken movedToken ;

      // A pending '!' joins the closing tokens; its handler restores IsNegated and drops the
      // token.
      if (PendingToken != null) {
        if (PendingToken.Value == "!") {
          IsNegated = false ;
          PendingToken.SetUpdateHandler(x => {
            IsNegated = true ;
            OpeningTokens.Remove(PendingToken) ;
            ClosingTokens.Remove(PendingToken) ;
            PendingToken = null ;
          });
        }
        _closingTokens.Add(PendingToken) ;
      }      
      
      movedToken = null ;
      int position = _index ;
      bool wasRoot = IsRoot ;
      
      if (!IsRoot) {
        ContainingNode = Parent ;
        owner = Parent ;
        _parent = null ;
        target = this ;
      } else {
        owner = ContainingNode as SearchNode ;
        target = CreateNode() as SearchNode ;
        owner._groups[position].Node = target ;
        target.ContainingNode = owner ;
        target._first = this ;
        ContainingNode = target ;
        target._index = _index ;
        // Same hand-over as in OpenGroup: a negation read before this '(' moves to the new
        // wrapper.
        if (PendingToken != null && startPosition > ClosingTokens[0].Offset) {
          if (!IsNegated) {
            target.IsNegated = false ;
            IsNegated = true ;
          }
          target._closingTokens.Insert(0, ClosingTokens[0]) ;
          target.PendingToken = PendingToken ;
          ClosingTokens.RemoveAt(0) ;
          for (int i = 0 ; i < 2 && i < OpeningTokens.Count ; i++) {
            if (OpeningTokens[i].Value == PendingToken.Value) {
              movedToken = OpeningTokens[i] ;
              _openingTokens.Remove(movedToken) ;
            }
          }
          PendingToken = null ;
        }
        target._openingTokens.Sort() ;
      }
      target.IsOpenGroup = true ;
      target.IsRoot = true ;
      
      hits = new List<QueryToken>() ;
      QueryToken bracket = QueryParser.DefaultNode.CreateNode();
      bracket.Offset = startPosition;
      bracket.Value = "(";
      bracket.EndPosition = -1;
      bracket.Kind = QueryToken.NodeKind.Group;
      bracket.SetUpdateHandler(x => {
        target.OnGroupInserted(sourceToken) ;
        target.OpeningTokens.Remove(x) ;
        target.RemoveTokenFrom(x) ;
      });
      hits.Add(bracket) ;      
      startIndexAhead = startIndexAhead + 1 ;
      QueryParser.SkipWhitespace(startPosition, query, hits, ref startIndexAhead) ;

      // When a top node was wrapped, its first opening token moves to the target. A moved negation
      // is chained between that token and the bracket, so the copies run token, then negation,
      // then bracket.
      if (wasRoot) {
        if (movedToken == null) target.AttachToken(OpeningTokens[0], target, -1, bracket) ;
        else {
          target.AttachToken(OpeningTokens[0], target, -1, movedToken) ;
          target.AttachToken(movedToken, target, -1, bracket) ;
        }
        OpeningTokens.RemoveAt(0) ;
        ResetToken() ;
        target._openingTokens.Sort() ;
        _index = -1 ;
      }
      AttachToken(bracket, target, 0, sourceToken) ;
      if (!wasRoot) _index = -1 ;
      
      // The owner's opening token just past the slot and its leading '('/'!' tokens moves to the
      // target, and its EndPosition is cleared to -1.
      int offset = 0 ;
      if (owner.OpeningTokens.Count > 0) {
        offset = CountLeadingTokens(owner.OpeningTokens) ;
        if (owner.OpeningTokens.Count > (position + offset + 1)) {
          target.AttachToken(owner.OpeningTokens[position + offset + 1], target, -1, null) ;
          owner.OpeningTokens[position + offset + 1].EndPosition = -1 ;
          owner.OpeningTokens.RemoveAt(position + offset + 1) ;
        } 
      }
      // For owner groups [g0, g1, g2] and position 0, g1 and g2 are reset and added to the target,
      // and the removal loop deletes index 1 twice, which leaves [g0].
      if (owner._groups != null) {
        for (int i = position + 1 ; i < owner._groups.Count ; i++) {
          owner._groups[i].ResetToken() ;
          if (i + offset < owner.OpeningTokens.Count) {
            target.AttachToken(owner.OpeningTokens[i + offset], target, -1, null) ;
            target.AddGroup(owner._groups[i], owner.OpeningTokens[i + offset]) ;
          } else target.AddGroup(owner._groups[i]) ;
        }
        int count = owner._groups.Count ;
        for (int i = position + 1 ; i < count ; i++) {
          owner._groups.RemoveAt(position + 1) ;
          if (owner.OpeningTokens.Count > position + offset + 1) owner.OpeningTokens.RemoveAt(position + offset + 1) ;
        }
        if (owner._closingTokens.Count > 1 && owner.ClosingTokens[owner.ClosingTokens.Count - 1].Value == ")")
          owner.ClosingTokens[owner.ClosingTokens.Count - 1].EndPosition = target._groups == null ? 0 : target._groups.Count ;
      }
    }    

    private void OnGroupInserted(QueryToken sourceToken) {
    }    

    /// <summary>
    /// Runs only when QueryToken.Mode is 0 or Strict. Groups from _groupIndex to the end move, with
    /// their opening tokens, to the container or to the container's parent, and groups before
    /// _groupIndex stay. The receiver's _groupIndex is first set to its current group count.
    /// </summary>
    private void CloseTrailingGroups(QueryToken sourceToken)
    {
      if (QueryToken.Mode != 0 && QueryToken.Mode != QueryToken.ParseMode.Strict) return ;
      if (_groups != null && _groupIndex < _groups.Count) {
        // Called only when ContainingNode is set, and it must be a SearchNode.
        SearchNode owner = ContainingNode as SearchNode ;
        if (owner.Parent != null) owner = owner.Parent ;
        owner._groupIndex = owner._groups == null ? 0 : owner._groups.Count ;
        int offset = CountLeadingTokens(OpeningTokens) ;
        for (int i = _groupIndex ; i < _groups.Count ; i++) {
          _groups[i].ResetToken() ;
          if (i + offset + 1 < OpeningTokens.Count) {
            owner.AttachToken(OpeningTokens[i + offset + 1], owner, -1, null) ;
            owner.AddGroup(_groups[i], OpeningTokens[i + offset + 1]) ;
          } else owner.AddGroup(_groups[i]) ;
        }
        
        int count = _groups.Count;
        // Removing at _groupIndex repeatedly deletes every group from that slot on, together with
        // the opening token in the same position.
        for (int i = _groupIndex ; i < count ; i++) {
          _groups.RemoveAt(_groupIndex) ;
          if (OpeningTokens.Count > _groupIndex + offset + 1)
            OpeningTokens.RemoveAt(_groupIndex + offset + 1) ;
        }
        
        if (owner.ClosingTokens.Count > 1 && owner.ClosingTokens[owner.ClosingTokens.Count - 1].Value == ")")
          owner.ClosingTokens[owner.ClosingTokens.Count - 1].EndPosition = owner._groups.Count ;
      }
    }

    private void OnParenClosed(QueryToken sourceToken) {
    }
    
    /// <summary>
    /// Counts the tokens that precede group tokens. ["(", "!", k] gives 2 and ["(", k] gives 1. [x,
    /// "(", "!"] gives 3, counting x whatever it is, and [x, "!"] gives 2. ["!"] gives 1 and [x, y]
    /// gives 0. The list must not be empty.
    /// </summary>
    private int CountLeadingTokens(List<QueryToken> tokens) {
      int startIndexAhead ;
      if (tokens[0].Value == "(") {
        startIndexAhead = 1 ;
        if (tokens.Count > 1 && tokens[1].Value == "!") startIndexAhead++ ;
      } else if (tokens.Count > 1 && tokens[1].Value == "(") {
        startIndexAhead = 2 ;
        if (tokens.Count > 2 && tokens[2].Value == "!") startIndexAhead++ ;
      } else if (tokens.Count > 1 && tokens[1].Value == "!") {
        startIndexAhead = 2;
      } else {
        startIndexAhead = 0 ;
        if (tokens.Count > 0 && tokens[0].Value == "!") startIndexAhead++ ;
      }

      return startIndexAhead;
    }
    
    /// <summary>
    /// Builds the ')' token and attaches it to the container, or to the container's parent, with
    /// this node as owner and mode 1. EndPosition holds this node's group count, 0 when it has
    /// none. The method always returns true.
    /// </summary>
    private bool CloseParen(int startPosition, string query, QueryToken sourceToken, ref int startIndexAhead, ref List<QueryToken> hits) {
      SearchNode parent = ContainingNode as SearchNode ;
      if (parent.Parent != null) parent = parent.Parent ;

      hits = new List<QueryToken>();
      QueryToken bracket = QueryParser.DefaultNode.CreateNode();
      bracket.Offset = startPosition;
      bracket.Value = ")";
      bracket.Kind = QueryToken.NodeKind.Bracket;
      bracket.EndPosition = _groups == null ? 0 : _groups.Count;
      bracket.AllowsEmpty = false;
      // The handler takes the bracket out of the receiver's opening tokens and marks this node's
      // later closing tokens as required.
      bracket.SetUpdateHandler(t => {
        OnParenClosed(sourceToken) ;
        parent.OpeningTokens.Remove(t) ;
        RemoveTokenFrom(t) ;
      });
      hits.Add(bracket);

      startIndexAhead = startIndexAhead + 1;
      QueryParser.SkipWhitespace(startPosition, query, hits, ref startIndexAhead);
      parent.AttachToken(bracket, this, 1, sourceToken);
      return true ;
    }    

    /// <summary>
    /// These overloads default parameter to null and describe to true.
    /// </summary>
    public virtual Expression ToExpression(Expression source, out string description) {
      return ToExpression(source, null, true, out description) ;
    }
    public virtual Expression ToExpression(Expression source, bool describe, out string description) {
      return ToExpression(source, null, describe, out description) ;
    }
    public virtual Expression ToExpression(Expression source, Expression parameter, out string description) {
      return ToExpression(source, parameter, true, out description) ;
    }
    /// <summary>
    /// A node with no _first compiles to null with an empty description. Without groups, _first
    /// alone is compiled. Otherwise the groups fold from the last one: each CompileAndChain call
    /// takes a run of groups joined by "&amp;&amp;" ending at index, and each new run is OR-ed on
    /// the left of what is already built. An index of -1 means only _first remains, and the chain
    /// then moves it to -2.
    /// </summary>
    public virtual Expression ToExpression(Expression source, Expression parameter, bool describe, out string description) {
      if (_first == null) {
        description = "" ;
        return null ;
      } else {
        // Side effect: compiling marks a non-negated node, and a non-detached SearchNode first, as
        // open groups, which adds braces to their descriptions.
        if (!IsNegated) IsOpenGroup = true ;
        if (_first is SearchNode && !(_first as SearchNode).IsDetached) (_first as SearchNode).IsOpenGroup = true ;
        Expression result = null ;
        Expression body ;
        if (_groups == null || _groups.Count == 0) body = CompileNode(source, parameter, describe, out description) ;
        else {
          int index = _groups.Count - 1 ;
          string partText, firstText ;
          body = CompileAndChain(source, parameter, "&&", ref index, describe, out firstText) ;
          description = firstText ;
          while (index >= -1) {
            Expression part = CompileAndChain(source, parameter, "&&", ref index, describe, out partText) ;
            body = Expression.OrElse(part, body) ;
            if (describe) description = string.Format(StringResources.OrFmt, partText, description) ;
          }
        }
        // A negated node (IsNegated false) gets Not. Its description is put in the not format, in
        // braces unless it already starts with '(' and ends with ')'.
        if (!IsNegated) {
          result = Expression.Not(body) ;
          if (describe) {
            if (description.StartsWith("(") && description.EndsWith(")")) description = string.Format(_notOperator.Format, description) ;
            else description = string.Format(_notOperator.Format, string.Format(_braceOperator.Format, description, "")) ;
          }
        } else {
          result = body ;
          if (describe) {
            if (IsOpenGroup) description = string.Format(_braceOperator.Format, description, "") ;
          }
        }
        return result ;
      }
    }

    public virtual Expression CompileNode(Expression source, Expression parameter, bool describe, out string description) {
      return _first.ToExpression(source, parameter, describe, out description) ;
    }

    /// <summary>
    /// Trace with groups g0(&amp;&amp;), g1(||), g2(&amp;&amp;) and index 2. g2 joins g1 as g1
    /// &amp;&amp; g2; g1's operator is not "&amp;&amp;", so the run stops and index becomes 0. The
    /// next call joins first &amp;&amp; g0, and index becomes -2. The body is (first &amp;&amp; g0)
    /// || (g1 &amp;&amp; g2).
    /// </summary>
    private Expression CompileAndChain(Expression source, Expression parameter, string op, ref int index, bool describe, out string description) {
      if (index == -1) {
        index = index - 1 ;
        return CompileNode(source, parameter, describe, out description) ;
      } else {
        string leftText, rightText ;
        int count = 0 ;
        Expression left ;
        Expression result = _groups[index].Node.ToExpression(source, parameter, describe, out rightText) ;
        description = rightText ;
        for (int i = 0 ; i <= index ; i++) {
          if (_groups[index - i].Operator.Symbol != op) {
            break ;
          }
          // Left of group 0 is the node's own first expression.
          if (index - i - 1 >= 0) left = _groups[index - i - 1].Node.ToExpression(source, parameter, describe, out leftText) ;
          else left = CompileNode(source, parameter, describe, out leftText) ;
          result = Expression.AndAlso(left, result) ;
          if (describe) description = string.Format(StringResources.AndFmt, leftText, description) ;
          count++ ;
        }
        // Moves past the groups in this run plus the one that ended it.
        index = index - (count + 1) ;
        return result ;
      }
    }

    /// <summary>
    /// Weak references do not keep the parent or container alive.
    /// </summary>
    private WeakReference _parent = null ;
    private WeakReference _containingNode = null ;
    private List<FilterExpression> _children = new List<FilterExpression>() ;
    private FilterExpression _rootNode = null ;
    /// <summary>
    /// -1 means this node does not fill a group slot.
    /// </summary>
    private int _index = -1 ;
    private NodeKind _parseResult = NodeKind.Root ;
    public ParseMode Mode = ParseMode.First ;
    /// <summary>
    /// InsertGroup sets this on the node it wraps with; IsAncestorOf uses it.
    /// </summary>
    public bool IsRoot = true ;
    private bool _isActive = true ;
    private FilterExpression _first = null ;
    private ObservableCollection<SearchGroup> _groups = null ;
    private ValueAssignedHandler _primaryBrush = null ;
    private ValueAssignedHandler _secondaryBrush = null ;
    private TokenHandler _style = null ;
    private bool _isHighlighted = false ;
    private bool _isSelected = false ;
    private bool _isExpanded = true ;
    public QueryToken LastToken = null ;
    /// <summary>
    /// Slot where the next group term is placed; -1 before any.
    /// </summary>
    private int _groupIndex = -1 ;
    private List<QueryToken> _openingTokens = new List<QueryToken>() ;
    private List<QueryToken> _closingTokens = new List<QueryToken>() ;
    /// <summary>
    /// A '!' read for this node whose negation can still move to a wrapping group.
    /// </summary>
    protected QueryToken PendingToken = null ;
    /// <summary>
    /// A '!' read by a top node before its first expression; OpenGroup consumes it.
    /// </summary>
    protected QueryToken PendingOpenToken = null ;
    private NotOperator _notOperator = new NotOperator();
    private BraceOperator _braceOperator = new BraceOperator();

    protected SearchNode() {
    }

    /// <summary>
    /// Shared by all nodes; it enables the default group added in the First setter.
    /// </summary>
    public static bool DesignMode = false ;
    
    /// <summary>
    /// Defaults to true, meaning not negated; every change is reported up the tree.
    /// </summary>
    public static readonly DependencyProperty IsNegatedProperty
        = DependencyProperty.Register("IsNegated", typeof(bool), typeof(SearchNode),
        new UIPropertyMetadata(true, (DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
          SearchNode c = obj as SearchNode;
          c.RaiseChanged(c) ;
        }));

    public static readonly DependencyProperty DisplayTextProperty
        = DependencyProperty.Register("DisplayText", typeof(string), typeof(SearchNode),
        new UIPropertyMetadata(""));

    public static readonly DependencyProperty IsOpenGroupProperty
        = DependencyProperty.Register("IsOpenGroup", typeof(bool), typeof(SearchNode),
        new UIPropertyMetadata(false));

    /// <summary>
    /// Numeric values match TokenMode and the mode arguments of AttachToken.
    /// </summary>
    public enum ParseMode : int {
      First = 0,
      Body = 1,
      Closed = 2,
    }
	}
}
