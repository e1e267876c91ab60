/*
 * Parses and completes a clock time inside a search query one piece at a time: hour, separator,
 * minute, separator, second, and an Ltc or Utc zone. Unit holds the current stage. FindHits offers
 * completions for a typed prefix. ParseToken consumes matching text, stores the number in
 * HourValue, MinuteValue or SecondValue, and hands the token to AttachToken with a stage number.
 * Begin, End and the two span stages go to base-class helpers, with Separator as the span text.
 * Placement, depth, brush and activity come from ContainingNode, which must be a SearchNode2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class TimeEntry : SearchNode2
    {
        public override string PrimaryText
        {
            get { return base.PrimaryText; }
            // Setting text also picks the starting stage: null starts at Hour, while any text,
            // even an empty string, starts at Begin.
            set
            {
                this.Unit = value == null ? TimeUnit.Hour : TimeUnit.Begin;
                base.PrimaryText = value;
            }
        }

        /// <summary>
        /// Exposes Unit as its enum integer, so a stored mode of 3 restores TimeUnit.Minute.
        /// </summary>
        public override int TokenMode
        {
            get { return (int)this.Unit; }
            set { this.Unit = (TimeUnit)value; }
        }
        public override FilterExpression Origin
        {
            // Falls back to the parent itself when the parent has no Origin, so time tokens attach
            // at the parent's level. A parent that is not a SearchNode2 makes the cast null and
            // this throws.
            get { return (ContainingNode as SearchNode2).Origin == null ? ContainingNode : (ContainingNode as SearchNode2).Origin; }
            set { }
        }
        public override int Depth
        {
            get { return (ContainingNode as SearchNode2).Depth; }
            set { }
        }
        /// <summary>
        /// Always disabled and always selected; the selection setter ignores its value.
        /// </summary>
        public override Boolean IsEnabled { get { return false; } }
        public override Boolean IsSelected { get { return true; } set { } }

        /// <summary>
        /// Without a parent the brush is kept in the private field; with one, reads and writes go
        /// straight to the parent's brush.
        /// </summary>
        public override ValueAssignedHandler SecondaryBrush { 
            get { return this.ContainingNode == null ? secondaryBrush : ContainingNode.SecondaryBrush; }
            set
            {
                if (this.ContainingNode == null)
                    secondaryBrush = value;
                else
                    this.ContainingNode.SecondaryBrush = value;
            }

        }

        /// <summary>
        /// Both directions require a non-null ContainingNode.
        /// </summary>
        public override bool IsActive { get { return this.ContainingNode.IsActive; } set { this.ContainingNode.IsActive = value; } }
        #region BaseAndCalculatedProperties

        /// <summary>
        /// Yields "00" through "23", zero-padded to two characters so typed prefixes like "0" match
        /// single-digit hours.
        /// </summary>
        IEnumerable<string> GetHours()
        {
            for (int iDay = 0; iDay <= 23; iDay++)
            {
                string s = iDay.ToString();
                s = iDay >= 10 ? s : "0" + s;
                yield return s;
            }
        }
        /// <summary>
        /// Yields "00" through "59", padded the same way as the hours.
        /// </summary>
        IEnumerable<string> GetMinutes()
        {
            for (int iMin = 0; iMin < 60; iMin++)
            {
                string s = iMin.ToString();
                s = iMin >= 10 ? s : "0" + s;
                yield return s;
            }
        }
        IEnumerable<string> GetSeconds()
        {
            for (int iSec = 0; iSec < 60; iSec++)
            {
                string s = iSec.ToString();
                s = iSec >= 10 ? s : "0" + s;
                yield return s;
            }
        }

        /// <summary>
        /// The two zone names ParseToken checks before any numeric candidate; a new array is built
        /// on each read.
        /// </summary>
        private IEnumerable<string> TimeZones
        {
            get { return new string[] { "Ltc", "Utc" }; }
        }

        #endregion BaseAndCalculatedProperties

        /// <summary>
        /// Only Hour, Minute and Second have a list, and Hour adds the two zone names, giving 26
        /// strings. Other stages return null, but FindHits and ParseToken leave before reading this
        /// in those stages.
        /// </summary>
        private IEnumerable<string> Candidates
        {
            get
            {
                switch (this.Unit)
                {
                    case TimeUnit.Hour: return GetHours().Union(TimeZones);
                    case TimeUnit.Minute: return GetMinutes();
                    case TimeUnit.Second: return GetSeconds();
                    
                }
                return null;
            }
        }
        /// <summary>
        /// Reads or writes the value field for the current stage; other stages read -1 and ignore
        /// writes.
        /// </summary>
        private int CurrentValue
        {
            get
            {
                switch (this.Unit)
                {
                    case TimeUnit.Hour: return HourValue;
                    case TimeUnit.Minute: return this.MinuteValue;
                    case TimeUnit.Second: return this.SecondValue;

                }
                return -1;
            }
            set
            {
                switch (this.Unit)
                {
                    case TimeUnit.Hour: this.HourValue = value; break;
                    case TimeUnit.Minute: this.MinuteValue = value; break;
                    case TimeUnit.Second: this.SecondValue = value; break;
                }
            }
        }
        #region BaseMethods
        /// <summary>
        /// Sorts the owned tokens, then sets IsRequired on the given token and on every token after
        /// it in sorted order before removing it. A null token sets IsRequired on all of them and
        /// removes nothing that is not null.
        /// </summary>
        public override void RemoveTokenFrom(QueryToken token)
            {
                bool bAfterRootal = (token == null);
                ownedTokens.Sort();
                foreach (QueryToken t in this.ownedTokens)
                {
                    if (bAfterRootal == false && t == token)
                        bAfterRootal = true;
                    if (bAfterRootal)
                        t.IsRequired = true;
                }
                this.ownedTokens.Remove(token);
            }
        public override FilterExpression CreateNode()
        {
            // Returns a new TimeEntry with this node's state copied through CopyStateTo.
            TimeEntry node = new TimeEntry();
            CopyStateTo(node);
            return node;
        }
        /// <summary>
        /// Restores the starting stage with the same rule as the PrimaryText setter, keeps
        /// TokenMode in step, and drops State.
        /// </summary>
        public override void ResetToken()
        {  
            base.ResetToken();
            this.Unit = this.PrimaryText == null ? TimeUnit.Hour : TimeUnit.Begin;
            this.TokenMode = (int)this.Unit;
            this.State = null;
        }

        public override Boolean FindHits(int index, string prefix, out List<QueryToken> Hits, out string message)
        {
            // Begin and End search through TrySearch, with true for Begin; the span stages only
            // match Separator.
            if ((int) this.Unit == (Int32) TimeUnit.Begin || this.Unit == TimeUnit.End)
                return TrySearch(Unit == TimeUnit.Begin, index, prefix, out Hits, out message);
            else if (this.Unit == TimeUnit.HourSpan || this.Unit == TimeUnit.MinuteSpan)
                return TryMatchPrefix(Separator, index, prefix, out Hits, out message);


            DisplayText = "";
            Hits = null;
            message = "";

            string sTemp;

            // A stripped suffix marks the rest as literal, so only exact case-insensitive matches
            // count; otherwise any candidate starting with the prefix matches, ignoring case.
            Boolean bLit = QueryParser.TryStripSuffix(prefix, out sTemp);
            IEnumerable<string> Found = from s in Candidates
                                        where bLit ? s.ToLower() == sTemp.ToLower() : s.ToLower().StartsWith(prefix.ToLower())
                                        select s;

                                     
            // Example: in the Hour stage, prefix "1" matches "10" through "19" (ten hits, Folder),
            // prefix "23" matches only "23" (File), and "x" matches nothing (Item, false).
            if (Found.Count() == 0)
            {
                Hits = null;
                this.ParseResult = NodeKind.Item;
                return false;
            }
            else
            {
                Hits = new List<QueryToken>();
                foreach (var r in Found)
                {
                    // Each hit is a Value token at the typed offset whose Successor is this node.
                    var v = QueryParser.DefaultNode.CreateNode();
                    v.Text = r;
                    v.Offset = index;
                    v.Kind = QueryToken.NodeKind.Value;
                    v.Successor = this;
                    Hits.Add(v);
                }

                // One hit still counts as incomplete in Quote mode.
                if (Hits.Count > 1 || (Hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote)) //no exact match
                    this.ParseResult = NodeKind.Folder;
                else
                    this.ParseResult = NodeKind.File;
                return true;
            }
        }
        public override Boolean ParseToken(int index, string query, QueryToken anchor, out Int32 length, out List<QueryToken> tokens, out Int32 errorIndex)
        {
            // Begin attaches with 1, the value of Hour. End attaches to Origin at this node's
            // Depth.
            if ((int) this.Unit == (Int32) TimeUnit.Begin || this.Unit == TimeUnit.End )
            {

                return TryExpandAndNotify(this.Unit == TimeUnit.Begin,
                    index, query, anchor, out length, out tokens, out errorIndex,
                                 (token, next) =>
                                     {
                                         if(this.Unit == TimeUnit.Begin)
                                         AttachToken(token, this, 1, next );
                                         else
                                             this.Origin.AttachToken(token, this, this.Depth, next);
                                     }
                    );

            }
            else if (this.Unit == TimeUnit.HourSpan || this.Unit == TimeUnit.MinuteSpan)
            {
                // Span stages consume Separator and attach with 3 after an hour or 5 after a
                // minute, the values of Minute and Second.
                return TryExpandCore(Separator, index, query, anchor, out length, out tokens, out errorIndex,
                                 (token, next) =>
                                 {
                                     token.AllowsMatch = false;
                                     AttachToken(token, this, ( this.Unit == TimeUnit.HourSpan ? 3 : 5), next);
                                 }
                    );
            }

            

            DisplayText = "";
            length = 0;
            errorIndex = -1;
            tokens = null;

            // Zone names are checked first in every value stage, so "Utc" is accepted after a
            // minute as well as after an hour.
            IEnumerable<string> Found = from s in this.TimeZones
                                            where QueryParser.MatchAt(s, index, query)
                                            select s;
            if (Found.Count() > 0)
            {
                tokens = new List<QueryToken>();

                // A top-level parent (one with no container of its own) gets a RootToken;
                // otherwise a default node is used.
                QueryToken R = ContainingNode.ContainingNode == null ? new RootToken() : QueryParser.DefaultNode.CreateNode();
                R.Offset = index;
                R.Text = Found.First();
                R.Kind = QueryToken.NodeKind.Value;

                
                // Removing the zone token resets the flag to its default and detaches the token
                // from Origin and from this node.
                R.SetUpdateHandler(
                    delegate(QueryToken t)
                    {
                        this.IsLtcSelected = true;
                        this.Origin.OpeningTokens.Remove(t);
                        RemoveTokenFrom(t);
                    }
                    );
                R.IsHidden = true;

                tokens.Add(R);
                length += (Found.First()).Length;
                // The consumed length covers the zone name plus any whitespace after it.
                QueryParser.SkipWhitespace(index, query, tokens, IsExpanded, ref length);

                this.IsLtcSelected = Found.First() == "Ltc";

                // With no secondary text the zone closes the entry: it attaches to Origin, marks
                // the parent active and notifies the brush. Otherwise it attaches with 6, the
                // value of End.
                if (this.SecondaryText == null)
                {
                    this.Origin.AttachToken(R, this, Depth, anchor);
                    this.IsActive = true;
                    if (this.SecondaryBrush != null)
                        this.SecondaryBrush(R.Text, false, tokens);
                }
                else
                    AttachToken(R, this, 6, anchor);

                return true;
            }
            else
            {
                // Keyed by length, so Last() gives the longest match; the numeric candidates are
                // all two characters.
                SortedDictionary<int, string> SD = new SortedDictionary<int, string>();
                foreach (string s in this.Candidates)
                    if (QueryParser.MatchAt(s, index, query))
                        SD.Add(s.Length, s);



                if (SD.Count > 0)
                {
                    KeyValuePair<int, string> Longest = SD.Last();
                    tokens = new List<QueryToken>();

                    QueryToken R = QueryParser.DefaultNode.CreateNode();

                    R.Offset = index;
                    R.Text = Longest.Value;
                    R.Kind = QueryToken.NodeKind.Literal;

                    R.SetUpdateHandler(
                        delegate(QueryToken t)
                        {
                            // Removing the number token marks the current field unset again.
                            this.CurrentValue = -1;
                            this.OpeningTokens.Remove(t);
                            RemoveTokenFrom(t);
                        }
                        );

                    tokens.Add(R);
                    length += Longest.Key;
                    QueryParser.SkipWhitespace(index, query, tokens, ref length);

                    // Only digit strings reach here, because any zone match took the branch above,
                    // so "07" parses to 7.
                    this.CurrentValue = Int32.Parse(Longest.Value);
                    switch (this.Unit)
                    {
                        case TimeUnit.Hour :
                            // After an hour, 2 (HourSpan) follows; after a minute, 4 (MinuteSpan)
                            // follows, and its token cannot match further.
                            AttachToken(R, this, 2, anchor);
                            break;
                        case TimeUnit.Minute:
                            R.AllowsMatch = false;
                            AttachToken(R, this, 4, anchor);
                            break;
                        case TimeUnit.Second:
                            R.AllowsMatch = false;
                            // The seconds token goes to State, which first takes this node as
                            // container and copies its expansion and secondary text.
                            this.State.ContainingNode = this;
                            this.State.IsExpanded = this.IsExpanded;
                            this.State.SecondaryText = this.SecondaryText;
                            this.State.AttachToken(R, this, 1, anchor);
                            break;
                    }
                    this.ParseResult = NodeKind.Link;
                    return true;
                }
                else
                {
                    // No full candidate matched: the partial text is read, and the result reports
                    // whether it could still grow into one. This prefix check is case-sensitive,
                    // unlike FindHits.
                    string ZtrPre = QueryParser.ReadUntilToken(index, query, ref length);

                    var Ourniverse = from s in this.Candidates where s.StartsWith(ZtrPre) select s;
                    if (Ourniverse.Count() == 0)
                        this.ParseResult = NodeKind.Item;
                    else
                        this.ParseResult = NodeKind.Folder;

                    errorIndex = index;
                    return false;
                }
            }

        }
        #endregion BaseMethods

        #region Variables
        /// <summary>
        /// Field defaults: Unit starts at Hour, -1 means a value is not set yet, and IsLtcSelected
        /// starts as true. Each entry gets its own State, while Separator is shared by all entries.
        /// </summary>
        public TimeUnit Unit = TimeUnit.Hour;
        ValueAssignedHandler secondaryBrush = null;
        public Int32 HourValue = -1;
        public Int32 MinuteValue = -1;
        public Int32 SecondValue = -1;
        public Boolean IsLtcSelected = true;
        public PageRangeNode State = new PageRangeNode();
        public static string Separator = ":";
        #endregion Variables
        #region Constructor
        public TimeEntry()
        {
        }
        #endregion Constructor
        /// <summary>
        /// A time entry cannot be turned into an expression; calling this always throws.
        /// </summary>
        public override System.Linq.Expressions.Expression ToExpression(Expression expression, Expression parameter,  Boolean flag, out String error)
        {
            throw new Exception("One should not invoke TimeEntry Output method");
        }

        /// <summary>
        /// The stages in parsing order. These integer values are what TokenMode stores and what
        /// ParseToken passes to AttachToken.
        /// </summary>
        public enum TimeUnit : int
        {
            Begin = 0,
            Hour = 1,
            HourSpan = 2,
            Minute = 3,
            MinuteSpan = 4,
            Second = 5,
            End = 6,
        }
    }
}
