using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Data.Linq;
using System.ComponentModel;

using FilterExpressionList = System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression>;
using QueryTokenList = System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken>;



namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region helpers
    /// <summary>
    /// This class is only used to wrap and track dispatcher thread calls
    /// </summary>
    public class AsyncContext
    {
        public System.Windows.Threading.Dispatcher Dispatcher;
        public System.AsyncCallback Callback;
    }
    #endregion

    #region SearchNode2 - abstract db element base class
    /// <summary>
    /// Base class for all database search nodes plus utility function callers
    /// </summary>
    public abstract class SearchNode2 : FilterExpression
    {                
        #region static methods    
        /// <summary>
        /// Create a new node of the same kind, for use when adding new hits to a search.  
        /// </summary>
        /// <returns>A newly created node.</returns>
        public abstract FilterExpression CreateNode();

        
        
        /// <summary>
        /// Find the hits for the search text.
        /// </summary>
        /// <param name="row">the row number in the table.</param>
        /// <param name="searchText">Search token to find</param>
        /// <param name="message">Output string to explain why the search did not return hits</param>
        /// <returns>True if a non-null list is returned, false if no output list could be returned.</returns>
        public abstract bool FindHits(
            int row, string searchText,
            out List<QueryToken> Hits, out string message);


        /// <summary>
        /// Create a new search hit, populate it with the specified values
        /// </summary>
        /// <param name="row">Source table row from which this search hit will be created</param>
        /// <param name="searchText">Search string</param>
        /// <param name="parentToken">Parent token to whom the newly created search hit will be added as a child</param>
        /// <param name="cost">Returned character count cost</param>
        /// <param name="newTokens">returned list of new tokens created</param>
        /// <param name="resumeRow">returned row position indicating unchecked progress</param>
        /// <returns>True if the addition was successful.</returns>
        public abstract bool ParseToken(
            int row, string searchText,
            QueryToken parentToken,
            out int cost, out List<QueryToken> newTokens,
            out int resumeRow);







        /// <summary>
        /// implement an expression for this type
        /// </summary>
        public abstract System.Linq.Expressions.Expression ToExpression(
            System.Linq.Expressions.Expression expression,
            System.Linq.Expressions.Expression parameterExpr,
            bool includeParents,
            out string message);
        #endregion







        #region private member data
        System.WeakReference containingNodeRef = null;
        /// <summary>Child nodes of this node.</summary>
        FilterExpressionList children = new FilterExpressionList();

        private NodeKind parseResult = NodeKind.Root;
        private string displayText = "";
        private ValueAssignedHandler primaryBrush = null;
        private ValueAssignedHandler secondaryBrush = null;
        private TokenHandler style = null;
        private bool isHighlighted = false;
        private bool isSelected = false;
        private bool isExpanded = true;

        #endregion

        #region public member data
        public virtual FilterExpression ContainingNode
        {
            get
            {
                return containingNodeRef == null ? null : (FilterExpression)(containingNodeRef.Target);
            }
            set
            {
                // Comparison goes through the getter, so a collected weak target reads as null and
                // the node is treated as having no containing node.
                if (ContainingNode != value)
                {
                    // Detaching from the old containing node before linking to the new one keeps
                    // this node in only one child list at a time.
                    if (ContainingNode != null) 
                        ContainingNode.Children.Remove(this);
                    if (value != null)
                    {
                        // The containing node is held weakly, so a child does not keep its
                        // containing node alive; once the containing node is collected,
                        // ContainingNode returns null.
                        containingNodeRef = new System.WeakReference(value);
                        // The Contains check prevents a duplicate entry when the Children setter
                        // has already placed this node in the list.
                        if (!value.Children.Contains(this))
                            value.Children.Add(this);
                    }
                    else
                        containingNodeRef = null;
                }
            }
        }

        /// <summary>
        /// Child nodes.  Setting the list makes this node the containing node of each child.
        /// </summary>
        public FilterExpressionList Children
        {
            get { return children; }
            set
            {
                // The new list replaces the old one without detaching the old children, and each
                // child in the new list is reassigned to this node, which removes it from its
                // previous containing node's list.
                children = value;
                if (value != null)
                    foreach (FilterExpression c in value)
                        c.ContainingNode = this;
            }
        }

        /// <summary>
        /// The node whose display state this node follows, if any.
        /// </summary>
        public virtual FilterExpression Anchor { get; set; }


        /// <summary>
        /// Type object associated with the data of this node.
        /// </summary>
        public System.Type ValueType = null;
 
        /// <summary>Visible name of the resource whose data type will populate search results.</summary>
        public string Label = null;
        /// <summary>Description of the resource whose data type will populate search results.</summary>
        public string Description = null;


        /// <summary>
        /// List of hit tokens that have been added between page retrievals
        /// </summary>
        protected QueryTokenList tokens = new QueryTokenList();
        /// <summary>
        /// List of tokens from the previous displayed page to be removed after a new page has been obtained
        /// </summary>
        protected QueryTokenList ownedTokens = new QueryTokenList();


        /// <summary>
        /// The text matched when the primary search is used.
        /// </summary>
        public virtual string PrimaryText { get; set; }
        /// <summary>
        /// The text matched when the secondary search is used.
        /// </summary>
        public virtual string SecondaryText { get; set; }


        /// <summary>
        /// Any arbitrary data can be placed here.
        /// </summary>
        public virtual object Tag { get; set; }//data payload



        /// <summary>
        /// Sorts and returns the list of hit tokens of this node.
        /// </summary>
        public QueryTokenList OpeningTokens { get { tokens.Sort(); return tokens; } }
        /// <summary>
        /// Sorts and returns the list of tokens from the previous page of this node.
        /// </summary>
        public QueryTokenList ClosingTokens { get { ownedTokens.Sort(); return ownedTokens; } }


        /// <summary>
        /// Persistent table row position.  -1 by default.
        /// </summary>
        private int index = -1;


        /// <summary>
        /// Table position for this node.  -1 by default.
        /// </summary>
        public int Index { get { return index; } set { index = value; } }


        /// <summary>
        /// Token mode of this node.
        /// </summary>
        public virtual int TokenMode { get; set; }

        public virtual bool IsEnabled
        {
            get { return true; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }



        /// <summary>
        /// Depth of this node in the search tree.
        /// </summary>
        private int depth = 0;

        public virtual int Depth
        {
            get { return depth; }
            set { depth = value; }
        }



        /// <summary>
        /// The node whose creation resulted in this search result.
        /// </summary>
        private FilterExpression origin = null;
        /// <summary>
        /// If no origin is set, this node is returned; otherwise the stored origin is returned.
        /// </summary>
        public virtual FilterExpression Origin
        {
            // A null stored origin makes the node its own origin, so reading Origin never yields
            // null.
            get { return origin != null ? origin : this; }
            set { origin = value; }
        }

        protected bool modified = false;

        public virtual bool IsActive
        {
            get { return modified; }
            set { modified = value; }
        }

        /// <summary>
        /// Result of the last search on this node.  Setting it raises a change notification.
        /// </summary>
        public NodeKind ParseResult
        {
            get { return parseResult; }
            set
            {
                parseResult = value;
                // The notification is raised on every assignment, even when the value does not
                // change.
                QueryParser.RaiseChanged(this);
            }
        }

        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        public virtual ValueAssignedHandler PrimaryBrush
        {
            get { return primaryBrush; }
            set { primaryBrush = value; }
        }

        public virtual ValueAssignedHandler SecondaryBrush
        {
            get { return secondaryBrush; }
            set { secondaryBrush = value; }
        }

        public virtual TokenHandler Style
        {
            get { return style; }
            set { style = value; }
        }

        public virtual bool IsHighlighted
        {
            // When an anchor is set, the getter reads the anchor's state, while the setter still
            // writes this node's own field, so a set value stays hidden until the anchor is
            // cleared.
            get { return Anchor == null ? isHighlighted : Anchor.IsHighlighted; }
            set { isHighlighted = value; }
        }

        public virtual bool IsSelected
        {
            get { return Anchor == null ? isSelected : Anchor.IsSelected; }
            set { isSelected = value; }
        }

        public virtual bool IsExpanded
        {
            get { return Anchor == null ? isExpanded : Anchor.IsExpanded; }
            set { isExpanded = value; }
        }

        public virtual RootToken Context { get; set; }
        #endregion








        #region public methods

        /// <summary>
        /// Copies the display and search state of this node to another node.
        /// </summary>
        protected virtual void CopyStateTo(SearchNode2 target)
        {
            target.Context = Context;
            target.Depth = Depth;
            // Origin returns this node when none is stored, so the target's origin becomes this
            // node rather than remaining empty.
            target.Origin = Origin;
            // The private fields are copied rather than the properties, so the target receives
            // this node's own display flags even when this node follows an anchor.
            target.IsSelected = isSelected;
            target.IsHighlighted = isHighlighted;
            target.IsExpanded = isExpanded;
            target.PrimaryText = PrimaryText;
            target.SecondaryText = SecondaryText;
            target.Tag = Tag;
            target.PrimaryBrush = PrimaryBrush;
            target.SecondaryBrush = SecondaryBrush;
        }

        /// <summary>
        /// Called when a hit token is attached to this node.
        /// </summary>
        public virtual void AttachToken(QueryToken token, FilterExpression owner, int mode, QueryToken target)
        {
            // The token is recorded once as a hit of this node and once in the owner's previous
            // page list, so a node that is both an overwritten search and a child with a hit is
            // not counted twice.
            if (!tokens.Contains(token)) 
                tokens.Add(token);

            //it could be both.  a node can have its search overwritten and be a child with a hit.
            if (!owner.ClosingTokens.Contains(token))    
                owner.ClosingTokens.Add(token);

            // The start and end positions come from the owner's mode and row, while the parent and
            // token indexes come from this node, so the token links the two positions.
            token.Successor = this;
            token.StartPosition = owner.TokenMode;
            token.EndPosition = owner.Index;
            token.ParentIndex = TokenMode;
            token.TokenIndex = Index;
            token.AllowsEmpty = false;

            // A negative mode leaves the current token mode unchanged.
            if (mode > -1)
                this.TokenMode = mode;

            CopyTokenTo(target);
        }

        /// <summary>
        /// Restores the search state of this node from a token.
        /// </summary>
        public virtual void ApplyToken(QueryToken token)
        {
            TokenMode = token.StartPosition;
            // The backing field is written directly, and so is parseResult below, so no change
            // notification is raised, unlike assigning ParseResult.
            index = token.EndPosition;
            parseResult = token.Precedence;
        }

        public virtual void CopyTokenTo(QueryToken target)
        {
            if (target != null)
            {
                target.StartPosition = TokenMode;
                target.EndPosition = index;
                target.Precedence = parseResult;
            }
        }


        /// <summary>
        /// Resets the search state of this node.
        /// </summary>
        public virtual void ResetToken()
        {
            // A mode of -1 together with row -1 is the unset state, which matches the default
            // index.
            TokenMode = -1;
            index = -1;
            parseResult = NodeKind.Root;
            IsActive = false;
        }

        
        /// <summary>
        /// Marks as stale the given token and all tokens after it in the previous page list, then removes the given token.
        /// A null token marks all of them.
        /// </summary>
        public virtual void RemoveTokenFrom(QueryToken firstStale)
        {
            bool found = firstStale == null;
            ownedTokens.Sort();
            foreach (QueryToken s in ownedTokens)
            {
                if (!found && s == firstStale)
                    found = true;
                if (found)
                    s.IsRequired = true;
            }
            // Only the given token leaves the list; the tokens after it stay in place, marked as
            // required.
            ownedTokens.Remove(firstStale);
        }
        /// <summary>Returns true if this node's containing node is the argument.</summary>
        public bool IsAncestorOf(FilterExpression candidate)
        {
            // Only the direct containing node is compared, despite the method name; a more distant
            // ancestor returns false.
            return candidate == ContainingNode;
        }

        /// <summary>Starts a background render of this node.  The base implementation does nothing.</summary>
        public virtual IAsyncResult BeginRender(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback) { return null; }
        /// <summary>
        /// Override this method to see whether this type should generate a search result.  
        /// The base implementation returns no hits.
        /// </summary>
        public virtual bool FindLeafHits(int row, string searchText,
            out QueryTokenList Hits, out string message)
        {
            DisplayText = "";
            message = "";
            Hits = null;

            return false;
        }

        /// <summary>
        /// Searches the primary or secondary text of this node for the search text.
        /// </summary>
        /// <param name="usePrimary">True to search the primary text, false for the secondary text</param>
        /// <param name="row">Source table row</param>
        /// <param name="searchText">Search string</param>
        /// <param name="message">Returned error message if any</param>
        /// <returns>True if the search succeeded.</returns>
        public virtual bool TrySearch(bool usePrimary, int row, string searchText,
            out QueryTokenList Hits, out string message)
        {
            // A missing secondary text counts as a successful search with no hits, with a Leaf
            // result, so a caller sees true together with a null list.
            if (!usePrimary && this.SecondaryText == null)
            {
                DisplayText = "";
                message = "";
                Hits = null;
                this.ParseResult = NodeKind.Leaf;
                return true;
            }

            return TryMatchPrefix(usePrimary ? this.PrimaryText : this.SecondaryText, row, searchText, out Hits, out message);
        }

        /// <summary>
        /// Create a new search hit if the text starts with the search string
        /// </summary>
        /// <param name="text">Text to match</param>
        /// <param name="row">Source table row from which this search hit will be created</param>
        /// <param name="searchText">Search string</param>
        /// <param name="message">Returned error message if any</param>
        /// <returns>True if the text starts with the search string.</returns>
        public virtual bool TryMatchPrefix(string text, int row, string searchText, 
            out QueryTokenList Hits, out string message)
        {
            DisplayText = "";
            message = "";
            Hits = null;

            // StartsWith with a single string argument uses culture-sensitive comparison; a null
            // text throws, and an empty search text matches any text.
            if (text.StartsWith(searchText))
            {
                Hits = new QueryTokenList();

                QueryToken hit = QueryParser.DefaultNode.CreateNode();
                hit.Text = text;
                hit.Offset = row;
                hit.Kind = QueryToken.NodeKind.Value;
                Hits.Add(hit);

                // The result kind depends on the global parse mode, Folder in Quote mode and File
                // otherwise, not on this node.
                if (QueryToken.Mode == QueryToken.ParseMode.Quote)
                    this.ParseResult = NodeKind.Folder;
                else
                    this.ParseResult = NodeKind.File;
                return true;
            }
            else
            {
                // A failed match leaves Hits null and sets the result to Item, which tells a
                // failed match apart from the Leaf result above.
                Hits = null;
                this.ParseResult = NodeKind.Item;
                return false;
            }
        }
        


        /// <summary>
        /// Wrapper around ParseToken
        /// </summary>
        public virtual bool ParseTokenAt(
            int row, string searchText,
            QueryToken parentToken,
            out int cost, out List<QueryToken> newTokens, out int resumeRow)
        {
            return ParseToken(row, searchText, parentToken, out cost, out newTokens, out resumeRow);
        }


        /// <summary>
        /// Wrapper around TryExpandCore on the primary or secondary text which, on success, invokes the
        /// matching brush handler with the new tokens.
        /// </summary>
        public virtual bool TryExpandAndNotify(bool usePrimary,
            int row,
            string searchText,
            QueryToken parentToken,
            out int cost, out QueryTokenList newTokens, out int resumeRow, Action<QueryToken, QueryToken> onCreated)
        {
            bool result = TryExpandCore(usePrimary ? this.PrimaryText : this.SecondaryText,
                row,
                searchText,
                parentToken,
                out cost, out newTokens, out resumeRow, onCreated);
            // The brush handlers run only on success and receive the original text, not the search
            // text.
            if (result)
            {
                if (usePrimary)
                {
                    if(PrimaryBrush != null)
                    PrimaryBrush(this.PrimaryText, false, newTokens);
                }
                else
                {
                    // Only a successful secondary search marks the node as active; a primary one
                    // leaves IsActive unchanged.
                    IsActive = true;
                    if(SecondaryBrush != null)
                    SecondaryBrush(this.SecondaryText, false, newTokens);  
                }
            }
            return result;
        }


        public virtual bool TryExpandCore(string text,
            int row,
            string searchText,
            QueryToken parentToken,
            out int cost, out QueryTokenList newTokens, out int resumeRow, Action<QueryToken, QueryToken> onCreated)
        {
            // The handler is always null at this point, so a new closure is created for each
            // successful match and captures this node.
            TokenHandler CloseRefCounter = null;
            QueryToken hit;
            this.DisplayText = "";
            cost = 0;
            resumeRow = -1;
            newTokens = null;

            if (QueryParser.MatchAt(text, row, searchText))
            {
                newTokens = new QueryTokenList();

                hit = QueryParser.DefaultNode.CreateNode();
                hit.Offset = row;
                hit.Text = text;
                hit.Kind = QueryToken.NodeKind.Value;
                hit.AllowsMatch = true;

                //for hit token removals during a page advance
                if (CloseRefCounter == null)
                    CloseRefCounter = new TokenHandler(delegate(QueryToken removed)
                    {
                        OpeningTokens.Remove(removed);
                        RemoveTokenFrom(removed);
                        if(Style != null)
                        Style(removed);
                    });
            

                hit.SetUpdateHandler(CloseRefCounter);


                newTokens.Add(hit);
                // The cost counts the whole matched text, not only the search text; for example, a
                // 12-character text adds 12 even for a 3-character search.
                cost = cost + text.Length;

                QueryParser.SkipWhitespace(row, searchText, newTokens, IsExpanded, ref cost);


                // The onCreated callback is called without a null check, so a caller must supply
                // one whenever a match can occur.
                onCreated(hit, parentToken);

                this.ParseResult = NodeKind.Link;
                return true;
            }
            else
            {
                this.ParseResult = NodeKind.Item;
                // On failure the resume row is the row just checked; on success it stays -1.
                resumeRow = row;
                return false;
            }
        }


        /// <summary>
        /// Add an expression for this type to an arbitrarily complex LinQ expression
        /// </summary>
        public virtual System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression expression,
            out string message)
        {
            return ToExpression(expression, null, true, out message);
        }

        
        /// <summary>
        /// Add an expression for this type to an arbitrarily complex LinQ expression
        /// </summary>
        public virtual System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression expression,
            bool includeParents,
            out string message)
        {
            return ToExpression(expression, null, includeParents, out message);
        }

        
        /// <summary>
        /// Add an expression for this type to an arbitrarily complex LinQ expression
        /// </summary>
        public virtual System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression expression,
            System.Linq.Expressions.Expression parameterExpr,
            out string message)
        {
            return ToExpression(expression, parameterExpr, true, out message);
        }



        #endregion





        #region override compare methods

        public virtual void RaiseChanged(FilterExpression other) { }
        #endregion
    }

    #endregion
}
