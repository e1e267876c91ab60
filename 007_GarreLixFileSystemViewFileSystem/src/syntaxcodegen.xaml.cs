namespace GarreLix.FileSystem.View.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using EditMode = GarreLix.FileSystem.UI.FileSystemVShellDB.SyntaxToken.EditMode;
    
    
    /// <summary>
    /// SyntaxCodeGen
    /// </summary>
    public partial class SyntaxCodeGen : UserControl {
        
        /// <summary>
        /// Holds one placeholder item shown in the completion list while asynchronous completions
        /// are pending; the key and selection handlers test for it so the placeholder is never
        /// navigated or accepted.
        /// </summary>
        private List<LoadingItem> loadingItems;
        
        /// <summary>
        /// Offset where the latest text change began, or -1 when none is being processed; while it
        /// is set, CaretPosition reports it instead of the real caret.
        /// </summary>
        private int changeOffset = -1;
        /// <summary>
        /// Index of the token just before the edit point, or -1 when the edit point lies before the
        /// first token; NextToken, ReadInput and InsertToken address the edited or following token
        /// as tokenIndex + 1.
        /// </summary>
        private int tokenIndex = -1;
        /// <summary>
        /// Text typed for the current node but not yet turned into a token; InputOffset and
        /// ReadInput fill it and it is passed to the node's completion lookup.
        /// </summary>
        private string currentInput = "";
        /// <summary>
        /// Operator found at the caret by IsOperatorAt or split off the end of the input by
        /// SplitOperator; in Operator mode its length decides how many characters ReadInput takes.
        /// </summary>
        private string operatorText = "";
        /// <summary>
        /// Characters added (positive) or removed (negative) by the change in progress;
        /// FindCurrentNode also uses it to carry a remaining shift between retries.
        /// </summary>
        private int changeLength = 0;
        /// <summary>
        /// Together with the next four fields, captures input typed into a free-input node so
        /// CommitPending can turn it into a token once the caret leaves that node or the box loses
        /// focus.
        /// </summary>
        private SyntaxNode pendingNode = null;
        private SyntaxToken pendingNext = null;
        private int pendingOffset = -1;
        /// <summary>
        /// Step index the pending node had when its input was captured; CommitPending sets it back
        /// temporarily so completions are computed for that step.
        /// </summary>
        private int pendingStepIndex = -1;
        private string pendingText = "";
        /// <summary>
        /// True while a Delete or Backspace key press, or the removal half of a replacement, is
        /// being processed; it makes FindCurrentNode choose Delete or Modify instead of Insert,
        /// Append or Replace.
        /// </summary>
        private bool isDeleting = false;
        /// <summary>
        /// True when the caret sits where one token ends and the next begins with no gap; the
        /// text-changed handler then treats a Replace edit like an Insert.
        /// </summary>
        private bool atTokenJoin = false;
        /// <summary>
        /// While true, the text-changed handler skips recomputing change offset and length and
        /// skips completions, so edits made by the control itself are not read as typing.
        /// </summary>
        private bool suppressChangeTracking = false;
        /// <summary>
        /// Set while arrow keys move the completion selection or a completion is being accepted;
        /// the selection handler then does not accept, and UpdateCompletions returns at once.
        /// </summary>
        private bool navigatingList = false;
        /// <summary>
        /// Set by every tracked text change and cleared by the next selection change, which uses it
        /// to tell caret moves caused by typing from moves by mouse or arrow keys.
        /// </summary>
        private bool textChanged = false;
        /// <summary>
        /// Set during CommitPending so ApplyToken adds the token to the list directly, since its
        /// text is already in the box.
        /// </summary>
        private bool committingPending = false;
        /// <summary>
        /// Marks programmatic text or caret updates; the selection handler ignores them and the
        /// text-changed handler skips shifting tokens for them.
        /// </summary>
        private bool updatingText = false;
        /// <summary>
        /// Token just inserted by InsertToken; ShiftTokens leaves it in place on positive shifts so
        /// text added for the token does not push the token itself.
        /// </summary>
        private SyntaxToken lastInserted = null;
        /// <summary>
        /// Single terminator instance shared as the Terminator of the root node and as the next
        /// token whenever parsing or insertion reaches the end of the text.
        /// </summary>
        private EndToken endToken = new EndToken();
        /// <summary>
        /// Tokens recognised in the text, re-sorted with List.Sort after each insertion.
        /// </summary>
        private List<SyntaxToken> tokens = null;
        /// <summary>
        /// Caret position last set after a failed parse; repeated failures at the same place do not
        /// move the caret or reopen completions again.
        /// </summary>
        private int lastCaret = -1;
        /// <summary>
        /// Causes the next TextChanged event to be ignored; Reset sets it again, so the change
        /// right after a reset is skipped.
        /// </summary>
        private bool firstChange = true;
        private SyntaxNode expression = null;
        /// <summary>
        /// When true, a small popup is shown beside the caret each time a node reports completion.
        /// </summary>
        public bool ShowOkMark = true;
        /// <summary>
        /// True while asynchronous completions are loading; key presses are swallowed until the
        /// callback clears it.
        /// </summary>
        private bool isBusy = false;
        private string assemblyFolder = "";
        private System.Media.SoundPlayer soundPlayer = null;
        /// <summary>
        /// One timer per node whose success sound was just played; while a node has an entry its
        /// sound is not played again, and OnSoundTimer removes the entry.
        /// </summary>
        private Dictionary<SyntaxNode, System.Threading.Timer> soundTimers = new Dictionary<SyntaxNode, System.Threading.Timer>();
        /// <summary>
        /// Cleared once the sound file is found missing, after which no further playback is
        /// attempted.
        /// </summary>
        private bool soundAvailable = true;
        private ObservableCollection<SyntaxError> errors = new ObservableCollection<SyntaxError>();
        /// <summary>
        /// Token being retyped in Replace mode; marked Modified when several completions are
        /// offered for it.
        /// </summary>
        private SyntaxToken editedToken = null;
        /// <summary>
        /// Token being shortened in Modify mode; marked Modified when several completions are
        /// offered for it.
        /// </summary>
        private SyntaxToken modifiedToken = null;
        /// <summary>
        /// Token holding the text left over after a parse error; ApplyToken eats characters from
        /// its front as completions are applied and removes it once it is empty.
        /// </summary>
        private UnparsedToken unparsed = null;
        /// <summary>
        /// Node found by the last CurrentNode lookup; the option properties below read and write
        /// this node.
        /// </summary>
        private SyntaxNode currentNode = null;
        
        /// <summary>
        /// Registers this instance as the static completion handler only if none is registered yet,
        /// so the first control created receives the notifications until Detach clears them.
        /// </summary>
        public SyntaxCodeGen() {
            InitializeComponent();
            if (SyntaxHelper.NodeCompleted == null) SyntaxHelper.NodeCompleted = new NodeCompletedHandler(OnNodeCompleted);
            assemblyFolder = GetAssemblyFolder();
            loadingItems = new List<LoadingItem>();
            // The loading list must contain exactly one LoadingItem, since the key handler tests
            // Items.Count == 1 and Items[0] to recognise it.
            loadingItems.Add(new LoadingItem());
        }
        
        /// <summary>
        /// Setting a different root links it to the shared endToken and resets all edit state and
        /// the token list; assigning the same node does nothing.
        /// </summary>
        public SyntaxNode Expression {
            get {
                return expression;
            }
            set {
                if (expression != value) {
                    expression = value;
                    if (value != null) value.Terminator = endToken;
                    Reset();
                }
            }
        }
        
        /// <summary>
        /// These three options are forwarded to the node found by the last CurrentNode lookup;
        /// before any lookup the getters return false, false and true, and the setters are ignored.
        /// </summary>
        public bool AsyncCompletion {
            get {
                return currentNode != null ? currentNode.AsyncCompletion : false;
            }
            set {
                if (currentNode != null) currentNode.AsyncCompletion = value;
            }
        }
        
        public bool ConsumeSeparatorKeys {
            get {
                return currentNode != null ? currentNode.ConsumeSeparatorKeys : false;
            }
            set {
                if (currentNode != null) currentNode.ConsumeSeparatorKeys = value;
            }
        }
        
        public bool ReturnIsWhitespace {
            get {
                return currentNode != null ? currentNode.ReturnIsWhitespace : true;
            }
            set {
                if (currentNode != null) currentNode.ReturnIsWhitespace = value;
            }
        }
        
        /// <summary>
        /// Reset runs before the text is assigned, so firstChange is set and the resulting
        /// TextChanged event is ignored instead of being parsed as typing.
        /// </summary>
        public string ExpressionText {
            get {
                return SyntaxBox.Text;
            }
            set {
                Reset();
                SyntaxBox.Text = value;
            }
        }
        
        public StateAlertTextBox InputBox {
            get {
                return SyntaxBox;
            }
        }
        
        /// <summary>
        /// Moves the caret to the last character before asking for the node, so the answer reflects
        /// the end of the text; the caret change is a visible side effect of reading this property.
        /// </summary>
        public bool IsClosed {
            get {
                SyntaxBox.CaretIndex = Math.Max(0, SyntaxBox.Text.Length - 1);
                return Expression == CurrentNode;
            }
        }
        
        /// <summary>
        /// Backed by IsValidProperty so bindings and styles can react to it; most parse and
        /// completion paths overwrite it.
        /// </summary>
        public bool IsValid {
            get {
                return (bool)GetValue(IsValidProperty);
            }
            set {
                SetValue(IsValidProperty, value);
            }
        }
        
        /// <summary>
        /// During a change, the change offset stands in for the caret, because the real caret may
        /// already have moved past the edited text.
        /// </summary>
        private int CaretPosition {
            get {
                return changeOffset == -1 ? SyntaxBox.CaretIndex : changeOffset;
            }
        }
        
        /// <summary>
        /// FindCurrentNode can remove an emptied token or shift positions and then ask to be called
        /// again, so the lookup loops until it settles, caching the result for the option
        /// properties.
        /// </summary>
        private SyntaxNode CurrentNode {
            get {
                bool retry;
                SyntaxNode node;
                do {
                    node = FindCurrentNode(out retry);
                } while (retry);
                currentNode = node;
                return node;
            }
        }
        
        private EditMode Mode {
            get {
                return SyntaxToken.CurrentMode;
            }
        }
        
        /// <summary>
        /// Token that follows the edit point, used as lookahead by parsing and completion. Example
        /// with tokens A B C and tokenIndex 0: Insert gives B, since the new token goes before it;
        /// Replace and Modify give C, since B is the one being rewritten; Append and Parse always
        /// give the end token, and other modes fall through to B.
        /// </summary>
        private SyntaxToken NextToken {
            get {
                if (tokens == null || tokens.Count == 0 || tokenIndex + 1 >= tokens.Count) return endToken;
                switch (SyntaxToken.CurrentMode) {
                    case EditMode.Append:
                    case EditMode.Parse:
                        return endToken;
                    case EditMode.Insert:
                        return tokens[tokenIndex + 1];
                    case EditMode.Replace:
                    case EditMode.Modify:
                        if (tokenIndex < tokens.Count - 2) return tokens[tokenIndex + 2];
                        return endToken;
                }
                return tokens[tokenIndex + 1];
            }
        }
        
        /// <summary>
        /// Returns where the current input begins and, as a side effect, sets currentInput; when
        /// ReadInput finds no input the caret position is returned instead.
        /// </summary>
        private int InputOffset {
            get {
                int offset;
                // Deletion never supplies input, so the input is emptied and the edit point is the
                // caret.
                if (SyntaxToken.CurrentMode == EditMode.Delete) {
                    currentInput = "";
                    return CaretPosition;
                }
                // Edit point before the first token: with no tokens the whole text after leading
                // whitespace is input; in the editing modes ReadInput decides; otherwise input
                // follows the last token.
                if (tokenIndex == -1) {
                    offset = 0;
                    SyntaxHelper.SkipWhitespace(0, SyntaxBox.Text, null, ReturnIsWhitespace, ref offset);
                    if (tokens == null || tokens.Count == 0) {
                        currentInput = offset > 0 ? SyntaxBox.Text.Substring(offset) : SyntaxBox.Text;
                    } else if (Mode == EditMode.Insert || Mode == EditMode.Operator || Mode == EditMode.Replace || Mode == EditMode.Modify) {
                        if (!ReadInput(offset)) return CaretPosition;
                    } else {
                        int last = tokens.Count - 1;
                        // Text left after a parse error is held by an UnparsedToken at the end, so
                        // that text, without trailing separators, becomes the input.
                        if (tokens[last] is UnparsedToken) {
                            offset = tokens[last].Position;
                            currentInput = offset > 0 ? SyntaxBox.Text.Substring(offset) : SyntaxBox.Text;
                            currentInput = currentInput.TrimEnd(SyntaxHelper.GetSeparators(ReturnIsWhitespace));
                        } else {
                            offset = tokens[last].Position + tokens[last].Size;
                            SyntaxHelper.SkipWhitespace(offset, SyntaxBox.Text, null, ReturnIsWhitespace, ref offset);
                            currentInput = "";
                        }
                    }
                    return offset;
                }
                // Input starts after the token before the edit point and any whitespace after it.
                // Example: a token at 4 of size 3 followed by one space gives offset 8.
                offset = tokens[tokenIndex].Position + tokens[tokenIndex].Size;
                int skip = 0;
                SyntaxHelper.SkipWhitespace(offset, SyntaxBox.Text, null, ReturnIsWhitespace, ref skip);
                offset += skip;
                if (Mode == EditMode.Append) currentInput = SyntaxBox.Text.Substring(offset);
                else if (!ReadInput(offset)) return CaretPosition;
                return offset;
            }
        }
        
        /// <summary>
        /// Reads the current input for the editing modes, returning false only when Insert mode
        /// finds nothing typed between the offset and the caret; callers then report the caret as
        /// the offset.
        /// </summary>
        private bool ReadInput(int offset) {
            if (Mode == EditMode.Insert) {
                // The following token's stored position is adjusted by changeLength because
                // positions are not shifted yet; if it starts at or before the offset, or the
                // caret is not past the offset, there is no input.
                if (tokens[tokenIndex + 1].Position + changeLength <= offset || SyntaxBox.CaretIndex - offset <= 0) {
                    currentInput = "";
                    return false;
                }
                currentInput = SyntaxBox.Text.Substring(offset, SyntaxBox.CaretIndex - offset);
            } else if (Mode == EditMode.Operator) {
                currentInput = SyntaxBox.Text.Substring(offset, operatorText.Length);
            } else if (Mode == EditMode.Replace) {
                currentInput = InputUntil(offset);
                SplitOperator();
            } else if (Mode == EditMode.Modify) {
                currentInput = InputUntil(offset);
            }
            return true;
        }
        
        private string InputUntil(int offset) {
            int nextIndex = tokenIndex + 2;
            // Reads from the offset up to the token after the edited one, adjusting its stale
            // position by changeLength. Example: offset 5, that token at 12, changeLength 2 gives
            // 9 characters, then trailing whitespace is trimmed.
            if (tokens.Count > nextIndex) return SyntaxBox.Text.Substring(offset, tokens[nextIndex].Position + changeLength - offset).TrimEnd();
            return SyntaxBox.Text.Substring(offset).TrimEnd();
        }
        
        /// <summary>
        /// Splits the longest operator that ends the input into operatorText and switches to Insert
        /// mode. Example: input "a&lt;=" with operators "&lt;" and "&lt;=" gives operator "&lt;="
        /// and input "a"; if the whole input is an operator the input becomes empty.
        /// </summary>
        private void SplitOperator() {
            IEnumerable<string> endings = SyntaxHelper.Operators.OrderByDescending(s => s.Length).Where(s => currentInput.EndsWith(s));
            if (endings.Count() > 0) {
                operatorText = endings.First();
                if (operatorText.Length == currentInput.Length) currentInput = "";
                else currentInput = currentInput.Substring(0, currentInput.Length - operatorText.Length);
                SyntaxToken.CurrentMode = EditMode.Insert;
            }
        }
        
        private string GetAssemblyFolder() {
            string path = System.Reflection.Assembly.GetExecutingAssembly().CodeBase.Substring(8);
            int pos = path.LastIndexOf('/');
            path = path.Substring(0, pos);
            return path.Replace('/', '\\').TrimEnd('\\');
        }
        
        /// <summary>
        /// Clears the static completion handler, whichever instance registered it, so no further
        /// node-completed notifications are delivered.
        /// </summary>
        public void Detach() {
            SyntaxHelper.NodeCompleted = null;
        }
        
        /// <summary>
        /// Runs on a thread-pool thread and passes the work to the UI thread, which disposes the
        /// node's timer and removes its entry. This allows that node's sound again.
        /// </summary>
        private void OnSoundTimer(object state) {
            // The timer callback runs off the UI thread, so the dictionary is only changed inside
            // the dispatched action.
            Dispatcher.BeginInvoke(new Action(() => {
                SyntaxNode node = state as SyntaxNode;
                if (node != null) {
                    System.Threading.Timer timer;
                    if (soundTimers.TryGetValue(node, out timer) && timer != null) {
                        timer.Dispose();
                        soundTimers.Remove(node);
                    }
                }
            }));
        }
        
        /// <summary>
        /// Reacts to a node reaching Completed status by playing a success sound and showing the OK
        /// mark; other statuses are ignored.
        /// </summary>
        private void OnNodeCompleted(SyntaxNode node) {
            if (node.Status != TokenStatus.Completed) return;
            if (SyntaxHelper.PlaySounds && soundAvailable && !soundTimers.ContainsKey(node)) {
                // The file check runs only while no player exists; once a player is created the
                // file is not checked again.
                if (soundPlayer == null && soundAvailable) soundAvailable = System.IO.File.Exists(assemblyFolder + "\\sounds\\Success.wav");
                if (soundAvailable) {
                    if (soundPlayer == null) soundPlayer = new System.Media.SoundPlayer();
                    if (!soundPlayer.IsLoadCompleted) soundPlayer.SoundLocation = assemblyFolder + "\\sounds\\Success.wav";
                    // With a due time of zero the callback fires at once on a thread-pool thread,
                    // so the entry only lasts until the dispatcher runs the queued removal; the
                    // 5000 ms period matters only if the timer is still alive.
                    System.Threading.Timer timer = new System.Threading.Timer(OnSoundTimer, node, 0, 5000);
                    soundTimers.Add(node, timer);
                    soundPlayer.Play();
                }
            }
            if (ShowOkMark) {
                // The OK popup is placed 7 pixels right of the caret character and level with its
                // bottom edge.
                Rect rect = SyntaxBox.GetRectFromCharacterIndex(CaretPosition);
                OkPopup.HorizontalOffset = rect.TopRight.X + 7d;
                OkPopup.VerticalOffset = rect.BottomRight.Y;
                OkPopup.IsOpen = true;
            }
        }
        
        /// <summary>
        /// Parses a clone of the root against the whole text, so the live token list and Expression
        /// stay untouched, and returns the node reached at the end, or null for blank text.
        /// </summary>
        public SyntaxNode Validate(out List<SyntaxToken> parsedTokens) {
            errors.Clear();
            // Blank or whitespace-only text counts as valid with no tokens.
            if (SyntaxBox.Text.Trim() == "") {
                IsValid = true;
                parsedTokens = null;
                return null;
            }
            SyntaxNode root = Expression.Clone();
            root.Terminator = endToken;
            SyntaxNode last = ParseRange(root, 0, SyntaxBox.Text.Length, out parsedTokens);
            // A clean parse that stops on a node other than the root means the expression is
            // incomplete, reported as an error at the end of the text.
            if (IsValid && last != null && last != root) {
                SyntaxError error = new SyntaxError();
                error.Position = SyntaxBox.Text.Length;
                error.message = Properties.Resources.ExprNotClosed;
                errors.Add(error);
            }
            // Valid requires no errors and either the parse returned to a root that accepts the
            // end, or it ended on an EndToken with nothing left to parse.
            IsValid = errors.Count == 0 && (last == root && root.AcceptsEnd || last == null && parsedTokens.Count > 0 && parsedTokens[parsedTokens.Count - 1] is EndToken);
            if (!IsValid) ShowErrors();
            return last;
        }
        
        /// <summary>
        /// Shorter overloads default the lookahead to the end token and do not move the caret on
        /// error.
        /// </summary>
        private SyntaxNode ParseRange(SyntaxNode node, int start, int length, out List<SyntaxToken> parsedTokens) {
            return ParseRange(node, start, length, endToken, out parsedTokens, false);
        }
        
        private SyntaxNode ParseRange(SyntaxNode node, int start, int length, SyntaxToken next, out List<SyntaxToken> parsedTokens) {
            return ParseRange(node, start, length, next, out parsedTokens, false);
        }
        
        private SyntaxNode ParseRange(SyntaxNode node, int start, int length, out List<SyntaxToken> parsedTokens, bool setCaret) {
            return ParseRange(node, start, length, endToken, out parsedTokens, setCaret);
        }
        
        /// <summary>
        /// Reuses the UnparsedToken already in the list so there is at most one; SingleOrDefault
        /// throws if the list holds more than one.
        /// </summary>
        private UnparsedToken GetUnparsedToken() {
            UnparsedToken token = tokens.Where(t => t is UnparsedToken).SingleOrDefault() as UnparsedToken;
            if (token == null) token = new UnparsedToken();
            return token;
        }
        
        /// <summary>
        /// Parses the text range from start for length characters node by node, starting at node
        /// and stopping at the first error, and returns the node expected next, null after a
        /// reported error, or node itself on an exception. Mode is forced to Parse while it runs
        /// and restored in the finally block; errors is cleared first, so it only holds this run's
        /// errors.
        /// </summary>
        private SyntaxNode ParseRange(SyntaxNode node, int start, int length, SyntaxToken next, out List<SyntaxToken> parsedTokens, bool setCaret) {
            SyntaxNode current = node;
            parsedTokens = new List<SyntaxToken>();
            List<SyntaxToken> found = null;
            int pos = start;
            int size = 0;
            SyntaxHelper.SkipWhitespace(start, SyntaxBox.Text, null, ReturnIsWhitespace, ref size);
            pos += size;
            int errorPos;
            EditMode savedMode = SyntaxToken.CurrentMode;
            SyntaxToken.CurrentMode = EditMode.Parse;
            IsValid = true;
            bool stop = false;
            int resumePos = -1;
            errors.Clear();
            try {
                // Each Parse call reports the tokens it found and a size; the next parse starts at
                // the last found token's position plus that size, with the node linked from the
                // first found token.
                while (pos < start + length && !stop && current != null) {
                    if (!current.Parse(pos, SyntaxBox.Text, next, out size, out found, out errorPos)) {
                        SyntaxError error = new SyntaxError();
                        error.Position = errorPos;
                        error.message = current.ErrorMessage;
                        errors.Add(error);
                        SyntaxNode copy = Expression.Clone();
                        // For a node that could not tell what it saw, the bad text becomes an
                        // error token, and anything after it in the range becomes the unparsed
                        // remainder.
                        if (current.Status == TokenStatus.Unknown) {
                            SyntaxToken bad = SyntaxHelper.ErrorToken.Clone();
                            bad.Position = errorPos;
                            bad.Text = SyntaxBox.Text.Substring(errorPos, size).Trim();
                            found.Add(bad);
                            if (length + start - errorPos - size > 0) {
                                unparsed = GetUnparsedToken();
                                unparsed.Position = errorPos + size;
                                unparsed.Text = SyntaxBox.Text.Substring(unparsed.Position, length + start - errorPos - size);
                                if (found == null) found = new List<SyntaxToken>();
                                found.Add(unparsed);
                                copy.AddToken(bad, current, 0, unparsed);
                                copy.AddToken(unparsed, current, 0, next);
                            } else copy.AddToken(bad, current, 0, next);
                            stop = true;
                            resumePos = errorPos;
                        } else {
                            // Otherwise everything from the error position to the end of the range
                            // becomes the unparsed remainder.
                            unparsed = GetUnparsedToken();
                            unparsed.Position = errorPos;
                            unparsed.Text = SyntaxBox.Text.Substring(unparsed.Position, length + start - errorPos);
                            if (found == null) found = new List<SyntaxToken>();
                            found.Add(unparsed);
                            copy.AddToken(unparsed, current, 0, next);
                            stop = true;
                            // When the remainder touches the character before it, a space is
                            // inserted with change tracking suppressed and the later tokens
                            // shifted right by one, so the remainder starts as a separate word at
                            // the old error position.
                            if (errorPos == 0 || SyntaxBox.Text[errorPos - 1] != ' ') {
                                lastInserted = null;
                                bool savedSuppress = suppressChangeTracking;
                                bool savedUpdating = updatingText;
                                suppressChangeTracking = true;
                                updatingText = true;
                                SyntaxBox.Text = SyntaxBox.Text.Insert(errorPos, " ");
                                ShiftTokens(errorPos, 1);
                                suppressChangeTracking = savedSuppress;
                                updatingText = savedUpdating;
                                resumePos = errorPos;
                            } else resumePos = errorPos - 1;
                        }
                    }
                    parsedTokens.AddRange(found);
                    pos = found[found.Count - 1].Position + size;
                    current = stop ? null : found[0].NextNode;
                }
                IsValid = errors.Count == 0;
                // The found tokens are appended node by node, so the list is sorted once at the
                // end.
                parsedTokens.Sort();
                if (!IsValid) {
                    // The remainder is linked to the lookahead so it can be removed later without
                    // breaking the chain.
                    unparsed.Next = next;
                    changeOffset = -1;
                    if (current != null) SyntaxHelper.SkipWhitespace(resumePos, SyntaxBox.Text, null, current.ReturnIsWhitespace, ref resumePos);
                    else SyntaxHelper.SkipWhitespace(resumePos, SyntaxBox.Text, null, ref resumePos);
                    // With setCaret the caret moves past whitespace after the error and
                    // completions are refreshed, once per distinct position, and null is returned
                    // without the error popup.
                    if (setCaret) {
                        if (lastCaret != resumePos) {
                            lastCaret = resumePos;
                            updatingText = true;
                            SyntaxBox.CaretIndex = resumePos;
                            updatingText = false;
                            UpdateCompletions();
                        }
                        return null;
                    }
                    // A parse up to the end of the text returns null quietly; one that stops
                    // before a following token shows its errors.
                    if (next is EndToken) return null;
                    ShowErrors();
                }
                if (parsedTokens.Count > 0) return parsedTokens[parsedTokens.Count - 1].NextNode;
                return node;
            } catch (Exception) {
                IsValid = false;
                return node;
            } finally {
                SyntaxToken.CurrentMode = savedMode;
            }
        }
        
        /// <summary>
        /// Discards all tokens and edit state, replaces the root with a fresh clone and parses the
        /// whole text into the token list.
        /// </summary>
        public void Reparse() {
            Reparse(false);
        }
        
        public void Reparse(bool setCaret) {
            Reset();
            // Assigning a clone is a different object, so the setter runs Reset again and links
            // the terminator.
            Expression = Expression.Clone();
            Expression.Terminator = endToken;
            ParseRange(Expression, 0, SyntaxBox.Text.Length, endToken, out tokens, setCaret);
        }
        
        /// <summary>
        /// The text is set with updatingText raised, so the selection handler ignores it and the
        /// text-changed handler does not shift tokens for it; parsing into the live list runs only
        /// when asked for and a root exists.
        /// </summary>
        public void SetText(string text, bool Parse, bool setCaret) {
            updatingText = true;
            SyntaxBox.Text = text;
            updatingText = false;
            if (Parse && Expression != null) ParseRange(Expression, 0, SyntaxBox.Text.Length, endToken, out tokens, setCaret);
        }
        
        /// <summary>
        /// Copies the date parser's year limits from settings and relinks the root to the shared
        /// terminator once the control is loaded.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            DateParser.MaxYear = Properties.Settings.Default.DateParserMaxYear;
            DateParser.MinYear = Properties.Settings.Default.DateParserMinYear;
            if (Expression != null) Expression.Terminator = endToken;
        }
        
        /// <summary>
        /// Performs a full reparse with caret placement; the text-changed handler also calls it to
        /// recover when change processing throws.
        /// </summary>
        private void OnRefreshClick(object sender, MouseButtonEventArgs e) {
            Reparse(true);
        }
        
        /// <summary>
        /// Looks up the node of the token at index, starting from the node after the previous
        /// token, or from the root for the first token.
        /// </summary>
        private SyntaxNode GetNodeAt(int index) {
            return tokens[index].GetNode(index > 0 ? tokens[index - 1].NextNode : Expression);
        }
        
        /// <summary>
        /// Finds, within the changed text, the first position of each separator character, sorted
        /// ascending; any hit means the change spans more than one word and needs a range parse.
        /// </summary>
        private IEnumerable<int> FindSeparators(int count) {
            return SyntaxHelper.GetSeparators(ReturnIsWhitespace).Select(c => SyntaxBox.Text.IndexOf(c, changeOffset, count)).Where(i => i != -1).OrderBy(i => i);
        }
        
        /// <summary>
        /// Same as FindSeparators but for the delimiter strings of SyntaxHelper.
        /// </summary>
        private IEnumerable<int> FindDelimiters(int count) {
            return SyntaxHelper.Delimiters.Select(s => SyntaxBox.Text.IndexOf(s, changeOffset, count)).Where(i => i != -1).OrderBy(i => i);
        }
        
        /// <summary>
        /// Works out the node at the caret, sets CurrentMode and tokenIndex, and may change the
        /// token list; retry is set, and null returned, when a token was trimmed, removed or
        /// shifted and the search must run again.
        /// </summary>
        private SyntaxNode FindCurrentNode(out bool retry) {
            int nextStart;
            List<SyntaxToken> found;
            SyntaxNode result;
            retry = false;
            bool inside = IsInsideText(out nextStart);
            modifiedToken = null;
            editedToken = null;
            if (tokens == null) tokens = new List<SyntaxToken>();
            // With no tokens, or only text left after an error, the whole text is parsed from the
            // root unless deleting; on success the tokens replace the list, the last node is
            // linked to the terminator and the caret moves to the end.
            if (tokens.Count == 0 || tokens[0] is UnparsedToken) {
                tokenIndex = -1;
                if (!isDeleting) {
                    SyntaxToken.CurrentMode = EditMode.Append;
                    Expression.Reset();
                    result = ParseRange(Expression, 0, SyntaxBox.Text.Length, endToken, out found, true);
                    if (IsValid && found.Count > 0) {
                        tokens.Clear();
                        if (found[found.Count - 1].NextNode != null) found[found.Count - 1].NextNode.LinkTo(endToken);
                        tokens.AddRange(found);
                        changeLength = 0;
                        changeOffset = -1;
                        tokens.Sort();
                        updatingText = true;
                        SyntaxBox.CaretIndex = SyntaxBox.Text.Length;
                        SyntaxToken.CurrentMode = EditMode.Append;
                        updatingText = false;
                        return result;
                    }
                } else SyntaxToken.CurrentMode = EditMode.Delete;
                return Expression;
            }
            int last = tokens.Count - 1;
            // Caret after the last token: Delete or Append mode, and a multi-character change such
            // as a paste that contains a separator or delimiter is parsed from the last token's
            // node and appended.
            if (EndsBefore(CaretPosition, tokens[last])) {
                if (isDeleting) SyntaxToken.CurrentMode = EditMode.Delete;
                else {
                    SyntaxToken.CurrentMode = EditMode.Append;
                    if (changeLength > 1 && changeOffset >= 1) {
                        if (FindSeparators(changeLength).Any() || FindDelimiters(changeLength).Any()) {
                            result = ParseRange(tokens[last].NextNode, changeOffset, changeLength, endToken, out found, true);
                            if (found.Count > 0) {
                                if (!(found[found.Count - 1] is EndToken)) found[found.Count - 1].NextNode.LinkTo(endToken);
                                tokens.AddRange(found);
                                changeLength = 0;
                                tokens.Sort();
                                return result;
                            }
                        }
                    }
                }
                tokenIndex = last;
                // The node after the last token is resolved through the end token.
                return endToken.GetNode(tokens[last].NextNode);
            }
            atTokenJoin = false;
            for (int i = 0; i < tokens.Count; i++) {
                // Caret in the gap before a token: the first token starting past the caret is the
                // one after the edit point.
                if (inside) {
                    if (tokens[i].Position > CaretPosition) {
                        tokenIndex = i - 1;
                        SyntaxToken.CurrentMode = isDeleting ? EditMode.Delete : EditMode.Insert;
                        if (SyntaxToken.CurrentMode == EditMode.Insert) {
                            // A single typed character, or no change, needs no range parse; a
                            // longer change with a separator is parsed between the previous token
                            // and tokens[i], spliced in, and the later tokens shifted by the
                            // change length.
                            if (changeOffset == -1 || changeLength <= 1) return GetNodeAt(i);
                            IsValid = true;
                            if (FindSeparators(changeLength).Any() || FindDelimiters(changeLength).Any()) {
                                result = ParseRange(i > 0 ? tokens[i - 1].NextNode : Expression, changeOffset, changeLength, tokens[i], out found, true);
                                if (found.Count > 0) {
                                    if (!(found[found.Count - 1] is EndToken)) found[found.Count - 1].NextNode.LinkTo(endToken);
                                    for (int k = 0; k < found.Count; k++) tokens.Insert(i + k, found[k]);
                                    tokens.Sort();
                                    ShiftTokens(tokens[i + found.Count].Position, changeLength);
                                    changeLength = 0;
                                    return result;
                                }
                            }
                            return GetNodeAt(i);
                        }
                        // Deleting inside a gap: if the gap is at least as wide as the removal,
                        // only positions shift. Example: caret 5, token at 8, changeLength -2
                        // gives 3 >= 2, so tokens move left by 2.
                        if (tokens[i].Position - CaretPosition >= -changeLength) {
                            SyntaxToken.CurrentMode = i < last ? EditMode.Insert : EditMode.Append;
                            if (changeLength != 0) ShiftTokens(CaretPosition, changeLength);
                            return GetNodeAt(i);
                        }
                        // The removal reaches into the token: tokens shift left by the gap and the
                        // rest of the removal is left for the retry. Example: caret 5, token at 8,
                        // changeLength -5 shifts by 3, leaves -2 and retries, when the token
                        // starts at the caret.
                        int gap = tokens[i].Position - CaretPosition;
                        ShiftTokens(CaretPosition, -gap);
                        changeLength += gap;
                        retry = true;
                        return null;
                    }
                } else if (tokens[i].Position <= CaretPosition && !EndsBefore(CaretPosition, tokens[i])) {
                    tokenIndex = i - 1;
                    if (!isDeleting) {
                        // At the start of a token: an operator there gives Operator mode; a single
                        // typed character replaces a complete token or inserts before an
                        // incomplete one; a longer change leaves the mode as it was.
                        if (CaretPosition == tokens[i].Position) {
                            atTokenJoin = i > 0 && CaretPosition == tokens[i - 1].Position + tokens[i - 1].Size;
                            bool isOperator;
                            if (SyntaxHelper.IsOperatorAt(CaretPosition, SyntaxBox.Text, out operatorText, out isOperator)) SyntaxToken.CurrentMode = EditMode.Operator;
                            else if (changeLength <= 1) {
                                if (!tokens[i].IsIncomplete) {
                                    SyntaxToken.CurrentMode = EditMode.Replace;
                                    editedToken = tokens[i];
                                } else SyntaxToken.CurrentMode = EditMode.Insert;
                            }
                        } else {
                            SyntaxToken.CurrentMode = EditMode.Replace;
                            editedToken = tokens[i];
                        }
                        if (SyntaxToken.CurrentMode == EditMode.Replace) {
                            editedToken = tokens[i];
                            // The token's text is no longer at its position, so the typed
                            // characters are merged into it; a longer change containing a
                            // separator only merges up to the first separator and parses the rest
                            // as new tokens after it.
                            if (SyntaxBox.Text.IndexOf(editedToken.Text, editedToken.Position) != editedToken.Position && changeOffset > -1) {
                                if (changeLength > 1) {
                                    // Characters of the token after the change start. Example:
                                    // token "abc" at 10 with the change at 11 gives 3 + 10 - 11 =
                                    // 2, widening the separator search to changeLength + 2.
                                    int extra = editedToken.Size + editedToken.Position - changeOffset;
                                    List<int> hits = FindSeparators(changeLength + extra).Concat(FindDelimiters(changeLength + extra)).ToList();
                                    if (hits.Count == 0) editedToken.InsertText(changeOffset - editedToken.Position, SyntaxBox.Text.Substring(changeOffset, changeLength));
                                    else {
                                        int splitLength = hits.Min() - changeOffset;
                                        editedToken.InsertText(changeOffset - editedToken.Position, SyntaxBox.Text.Substring(changeOffset, splitLength));
                                        changeLength -= splitLength;
                                        SyntaxToken nextToken = i < tokens.Count - 1 ? tokens[i + 1] : endToken;
                                        result = ParseRange(i > 0 ? tokens[i - 1].NextNode : Expression, editedToken.Position, changeLength + extra, nextToken, out found);
                                        if (found.Count > 1) {
                                            bool atEnd = i == tokens.Count - 1;
                                            if (!(found[found.Count - 1] is EndToken)) found[found.Count - 1].NextNode.LinkTo(!atEnd ? tokens[i + 1] : endToken);
                                            for (int k = 1; k < found.Count; k++) {
                                                if (atEnd) tokens.Add(found[k]); else tokens.Insert(i + k, found[k]);
                                            }
                                            tokens.Sort();
                                            if (!atEnd) ShiftTokens(tokens[i + found.Count].Position, changeLength);
                                            // The edited token's text is reread from the box up to
                                            // the next token, trimmed.
                                            editedToken.Text = SyntaxBox.Text.Substring(editedToken.Position, tokens[i + 1].Position - editedToken.Position).Trim();
                                            changeLength = 0;
                                            return result;
                                        }
                                    }
                                } else if (changeLength > 0) editedToken.InsertText(changeOffset - editedToken.Position, SyntaxBox.Text.Substring(changeOffset, changeLength));
                            }
                        }
                        return GetNodeAt(i);
                    }
                    // Deleting inside a token gives Modify mode; changeOffset - changeLength is
                    // where the removed range ended in the old text.
                    SyntaxToken.CurrentMode = EditMode.Modify;
                    modifiedToken = tokens[i];
                    // The removal ends inside the token: its text is trimmed and later tokens
                    // shift; a removal ending exactly at the token's end marks it Modified, and an
                    // emptied token is unlinked, removed and the search retried.
                    if (changeOffset - changeLength <= modifiedToken.Position + modifiedToken.Size) {
                        if (changeOffset - changeLength == modifiedToken.Position + modifiedToken.Size) modifiedToken.State = TokenStatus.Modified;
                        modifiedToken.RemoveText(changeOffset - modifiedToken.Position, -changeLength);
                        ShiftTokens(changeOffset + 1, changeLength);
                        changeLength = 0;
                        if (modifiedToken.Size > 0) return GetNodeAt(i);
                        modifiedToken = null;
                        tokens[i].Detach(i < tokens.Count - 1 ? tokens[i + 1] : endToken);
                        tokens.RemoveAt(i);
                        retry = true;
                        return null;
                    }
                    // The removal runs past the token's end. Example: token at 10 size 4 with
                    // changeOffset 12 and changeLength -5 gives overlap 2, so the token loses 2
                    // characters, changeLength becomes -3 and the search retries for the rest.
                    int overlap = -changeOffset + modifiedToken.Position + modifiedToken.Size;
                    if (overlap > 0) {
                        modifiedToken.State = TokenStatus.Modified;
                        modifiedToken.RemoveText(changeOffset - modifiedToken.Position, overlap);
                        changeLength += overlap;
                        ShiftTokens(modifiedToken.Position + 1, -overlap);
                        if (modifiedToken.Size == 0) {
                            tokens[i].Detach(i < tokens.Count - 1 ? tokens[i + 1] : endToken);
                            tokens.RemoveAt(i);
                            modifiedToken = null;
                        }
                        retry = true;
                        return null;
                    }
                    return GetNodeAt(i);
                }
            }
            return Expression;
        }
        
        /// <summary>
        /// Clears all edit state and the token list in place, and resets the root; because
        /// firstChange is set, the next text change is ignored.
        /// </summary>
        private void Reset() {
            isDeleting = false;
            suppressChangeTracking = false;
            updatingText = false;
            changeLength = 0;
            changeOffset = -1;
            tokenIndex = -1;
            firstChange = true;
            isBusy = false;
            if (tokens != null) tokens.Clear();
            if (Expression != null) Expression.Reset();
        }
        
        /// <summary>
        /// Reports whether the caret sits in whitespace rather than inside a token, giving in
        /// nextStart where the next token starts, or -1 when the whitespace runs to the end of the
        /// text.
        /// </summary>
        private bool IsInsideText(out int nextStart) {
            nextStart = 0;
            // Empty text is never inside; with no token list yet any caret counts as inside; with
            // an empty list only caret positions within the leading whitespace do.
            if (SyntaxBox.Text.Length == 0) return false;
            if (tokens == null) return true;
            int skip;
            if (tokens.Count == 0) {
                skip = 0;
                SyntaxHelper.SkipWhitespace(0, SyntaxBox.Text, null, ReturnIsWhitespace, ref skip);
                if (skip > CaretPosition) {
                    nextStart = skip;
                    return true;
                }
                return false;
            }
            // Token positions are realigned with the text before comparing, except while deleting.
            if (!isDeleting) RealignTokens();
            if (CaretPosition < tokens[0].Position) {
                nextStart = tokens[0].Position;
                return true;
            }
            if (CaretPosition >= SyntaxBox.Text.Length) {
                nextStart = -1;
                return false;
            }
            int last = tokens.Count - 1;
            int end = tokens[last].Position + tokens[last].Size;
            // After the last token the caret is inside only if it rests on a separator.
            if (CaretPosition >= end) {
                if (SyntaxHelper.IsSeparator(ReturnIsWhitespace, SyntaxBox.Text[CaretPosition])) {
                    skip = 0;
                    SyntaxHelper.SkipWhitespace(CaretPosition, SyntaxBox.Text, null, ReturnIsWhitespace, ref skip);
                    nextStart = CaretPosition + skip == SyntaxBox.Text.Length ? -1 : CaretPosition + skip;
                    return true;
                }
                return false;
            }
            // Between tokens: inside when an earlier token has ended by the caret and the next one
            // starts after it.
            for (int i = 0; i < tokens.Count - 1 && tokens[i].Position < CaretPosition; i++) {
                if (EndsBefore(CaretPosition, tokens[i]) && tokens[i + 1].Position > CaretPosition) {
                    nextStart = tokens[i + 1].Position;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// A Modified token still covers the position right after its last character, so typing
        /// there extends it. Example: token at 4 size 3 ends before 7 when unmodified, but only
        /// before 8 when modified.
        /// </summary>
        private bool EndsBefore(int ptr, SyntaxToken token) {
            bool modified = token.State == TokenStatus.Modified;
            return modified && token.Position + token.Size < ptr || !modified && token.Position + token.Size <= ptr;
        }
        
        /// <summary>
        /// Swallows every key while completions load or the box is read-only, and records whether
        /// the key deletes so the following text change is read as a deletion.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e) {
            if (isBusy || SyntaxBox.IsReadOnly) {
                e.Handled = true;
                return;
            }
            OkPopup.IsOpen = false;
            isDeleting = e.Key == Key.Delete || e.Key == Key.Back;
            // Keys from child elements and shift keys are not handled further.
            if (e.OriginalSource != SyntaxBox || e.Key == Key.LeftShift || e.Key == Key.RightShift) return;
            // Space, Tab and, when ReturnIsWhitespace is set, Return end a word; they are handled
            // here when there is input, or when Insert mode sits before an incomplete or optional
            // token.
            bool separatorKey = e.Key == Key.Space || e.Key == Key.Tab || ReturnIsWhitespace && e.Key == Key.Return;
            if (separatorKey && (ReturnIsWhitespace || currentInput.Trim() != "" || Mode == EditMode.Insert && (NextToken.IsIncomplete || NextToken.IsOptional))) {
                // After a closing end token nothing may be typed, so the separator is swallowed.
                if (tokens.Count > 0 && tokens[tokens.Count - 1] is EndToken && CaretPosition >= tokens[tokens.Count - 1].Position + tokens[tokens.Count - 1].Size) {
                    e.Handled = true;
                } else {
                    // A separator inside a token being replaced is swallowed, so the token is not
                    // split.
                    if (Mode == EditMode.Replace && CaretPosition > editedToken.Position && CaretPosition < editedToken.Position + editedToken.Size) e.Handled = true;
                    if (Mode != EditMode.Operator) {
                        // With the popup closed, completions are fetched for the finished word,
                        // and Space or Tab is swallowed when ConsumeSeparatorKeys is set; with an
                        // item selected, the separator accepts it.
                        if (!CompletionPopup.IsOpen && Mode != EditMode.Replace) {
                            if (UpdateCompletions(true) && ConsumeSeparatorKeys && (e.Key == Key.Space || e.Key == Key.Tab)) e.Handled = true;
                        } else if (CompletionList.SelectedIndex != -1) {
                            AcceptCompletion();
                            e.Handled = true;
                        }
                    }
                }
            } else if (CompletionPopup.IsOpen && (CompletionList.Items.Count != 1 || !(CompletionList.Items[0] is LoadingItem))) {
                if (e.Key == Key.Up) {
                    navigatingList = true;
                    // Up and Down wrap around the list. Example: Up at index 0 of five items
                    // selects index 4, Down at index 4 selects 0; navigatingList stops the
                    // selection handler from accepting.
                    CompletionList.SelectedIndex = CompletionList.SelectedIndex <= 0 ? CompletionList.Items.Count - 1 : CompletionList.SelectedIndex - 1;
                    e.Handled = true;
                    navigatingList = false;
                } else if (e.Key == Key.Down) {
                    navigatingList = true;
                    CompletionList.SelectedIndex = CompletionList.SelectedIndex == CompletionList.Items.Count - 1 ? 0 : CompletionList.SelectedIndex + 1;
                    e.Handled = true;
                    navigatingList = false;
                } else if ((e.Key == Key.Return || e.Key == Key.Right) && CompletionList.SelectedIndex != -1) {
                    AcceptCompletion();
                    e.Handled = true;
                } else {
                    CompletionPopup.IsOpen = false;
                }
            } else if (e.Key == Key.Right || separatorKey && ConsumeSeparatorKeys && currentInput.Trim() == "") {
                if (CaretPosition == SyntaxBox.Text.Length || Mode == EditMode.Insert && (NextToken.IsIncomplete || NextToken.IsOptional)) {
                    if (tokens.Count > 0 && tokens[tokens.Count - 1] is EndToken) e.Handled = true;
                    else if (!UpdateCompletions()) {
                        ShowErrors();
                        e.Handled = true;
                    } else if (ConsumeSeparatorKeys && (e.Key == Key.Space || e.Key == Key.Tab)) e.Handled = true;
                }
            }
        }
        
        private void OnPreviewKeyUp(object sender, KeyEventArgs e) {
        }
        
        /// <summary>
        /// The clicked character index is put into changeOffset so CurrentNode evaluates the
        /// clicked position, then cleared; the lookup is run for its effect on mode, tokenIndex and
        /// the cached node.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton == MouseButton.Left) {
                changeOffset = SyntaxBox.GetCharacterIndexFromPoint(e.GetPosition(SyntaxBox), true);
                SyntaxNode node = CurrentNode;
                changeOffset = -1;
            }
        }
        
        /// <summary>
        /// Ignores programmatic moves and real selections; a move caused by typing in a free-input
        /// node records that input as pending, any other move that leaves the pending node commits
        /// it.
        /// </summary>
        private void OnSyntaxBoxSelectionChanged(object sender, RoutedEventArgs e) {
            if (!updatingText && SyntaxBox.SelectedText.Trim() == "") {
                SyntaxNode node = CurrentNode;
                if (node == null) return;
                if (textChanged) {
                    if (node.IsFreeInput) {
                        // Node, lookahead, step index and offset are captured only once, when
                        // non-blank input first appears, while the text is updated on every
                        // keystroke.
                        if (pendingNode == null) {
                            int offset = InputOffset;
                            if (currentInput.Trim() != "") {
                                pendingNode = node;
                                pendingNext = NextToken;
                                pendingStepIndex = node.StepIndex;
                                pendingOffset = offset;
                            }
                        }
                        pendingText = currentInput;
                    }
                } else if (!node.IsFreeInput || node != pendingNode) {
                    try {
                        // Exceptions from committing are swallowed so a caret move never fails.
                        CommitPending();
                    } catch {
                    }
                }
            }
            textChanged = false;
        }
        
        /// <summary>
        /// Turns captured free-input text into a token, looking up completions for the text with a
        /// space appended at the step index saved when it was captured.
        /// </summary>
        private void CommitPending() {
            if (pendingNode != null && pendingText.Trim() != "") {
                committingPending = true;
                List<SyntaxToken> found;
                int stepIndex = pendingNode.StepIndex;
                pendingNode.StepIndex = pendingStepIndex;
                string message;
                bool silent = SyntaxToken.Silent;
                bool streamSet = false;
                try {
                    if (pendingNode.GetCompletions(pendingOffset, pendingText + " ", out found, out message)) {
                        // The stream end flag and the Silent flag are raised only while the first
                        // completion is applied, and restored in the finally block even on
                        // exceptions.
                        TokenStream.EndOfStream = true;
                        streamSet = true;
                        SyntaxToken.Silent = true;
                        if (found != null && found.Count > 0) ApplyToken(found[0], pendingOffset, pendingNext, pendingNode);
                        pendingNode.StepIndex = stepIndex;
                        pendingNode = null;
                    } else {
                        // On failure the pending state is kept and the expression marked invalid,
                        // so the next caret move or focus loss tries again.
                        pendingNode.StepIndex = stepIndex;
                        IsValid = false;
                    }
                } finally {
                    if (streamSet) TokenStream.EndOfStream = false;
                    SyntaxToken.Silent = silent;
                    committingPending = false;
                }
            }
        }
        
        /// <summary>
        /// Places a popup 10 pixels right of the caret character and 15 above its top;
        /// PlacePopupAbove uses 22 so the error popup clears the completion popup. Out-of-range
        /// caret positions leave the popup where it is.
        /// </summary>
        private void PlacePopup(Popup popup) {
            if (CaretPosition >= 0 && CaretPosition <= SyntaxBox.Text.Length) {
                Rect rect = SyntaxBox.GetRectFromCharacterIndex(CaretPosition);
                popup.HorizontalOffset = rect.BottomRight.X + 10d;
                popup.VerticalOffset = rect.Top - 15d;
            }
        }
        
        private void PlacePopupAbove(Popup popup) {
            if (CaretPosition >= 0 && CaretPosition <= SyntaxBox.Text.Length) {
                Rect rect = SyntaxBox.GetRectFromCharacterIndex(CaretPosition);
                popup.HorizontalOffset = rect.BottomRight.X + 10d;
                popup.VerticalOffset = rect.Top - 22d;
            }
        }
        
        private bool UpdateCompletions() {
            return UpdateCompletions(false);
        }
        
        /// <summary>
        /// Looks up the node and input at the caret and shows, applies or reports completions; the
        /// only false result comes when no node is found and the list does not end with an
        /// EndToken.
        /// </summary>
        private bool UpdateCompletions(bool onSeparator) {
            if (SyntaxBox.IsReadOnly || navigatingList) return true;
            SyntaxNode node = CurrentNode;
            int offset = InputOffset;
            // Text typed in Insert mode before a complete, required token is left alone.
            if (currentInput.Trim(SyntaxHelper.GetSeparators(ReturnIsWhitespace)) != "" && Mode == EditMode.Insert && !NextToken.IsIncomplete && !NextToken.IsOptional) return true;
            if (node == null) return tokens.Count > 0 && tokens[tokens.Count - 1] is EndToken;
            // A separator on a Modified node, or a box without focus, does not trigger
            // completions.
            if (onSeparator && node.Status == TokenStatus.Modified || !SyntaxBox.IsFocused) return true;
            errors.Clear();
            if (!AsyncCompletion) {
                List<SyntaxToken> completions;
                string message;
                // Synchronous lookup; a failure records the node's error at the caret and still
                // returns true.
                if (node.GetCompletions(offset, currentInput, out completions, out message)) return ShowCompletions(completions, message);
                IsValid = false;
                SyntaxError error = new SyntaxError();
                error.message = node.ErrorMessage;
                error.Position = CaretPosition;
                errors.Add(error);
                ShowErrors(message);
                return true;
            }
            // Asynchronous lookup shows the loading item and blocks keys; the callback rereads the
            // input offset because the text may have changed since the request.
            isBusy = true;
            if (!CompletionPopup.IsOpen) CompletionPopup.IsOpen = true;
            CompletionList.SelectedIndex = -1;
            CompletionList.ItemsSource = null;
            CompletionList.ItemsSource = loadingItems;
            PlacePopup(CompletionPopup);
            node.BeginGetCompletions(Dispatcher, result => {
                isBusy = false;
                List<SyntaxToken> completions;
                string message;
                if (node.EndGetCompletions(InputOffset, currentInput, out completions, out message)) ShowCompletions(completions, message);
                else {
                    IsValid = false;
                    SyntaxError error = new SyntaxError();
                    error.message = node.ErrorMessage;
                    error.Position = CaretPosition;
                    errors.Add(error);
                    ShowErrors(message);
                }
            });
            return true;
        }
        
        /// <summary>
        /// Shows several completions in the popup, applies a single one directly, or reports the
        /// message; Delete mode only closes the popup. It always returns true.
        /// </summary>
        private bool ShowCompletions(List<SyntaxToken> completions, string message) {
            bool showMessage = false;
            IsValid = true;
            if (SyntaxToken.CurrentMode != EditMode.Delete) {
                if (completions != null) {
                    // One completion while deleting is still listed rather than applied, so
                    // deleting does not retype it.
                    if (completions.Count > 1 || completions.Count == 1 && isDeleting) {
                        if (editedToken != null) editedToken.State = TokenStatus.Modified;
                        if (modifiedToken != null) modifiedToken.State = TokenStatus.Modified;
                        if (!CompletionPopup.IsOpen) CompletionPopup.IsOpen = true;
                        CompletionList.SelectedIndex = -1;
                        CompletionList.ItemsSource = null;
                        CompletionList.ItemsSource = completions;
                        PlacePopup(CompletionPopup);
                        if (message != null && message.Trim() != "") {
                            showMessage = true;
                            ShowErrors(message, false);
                        }
                    } else if (completions.Count == 1) {
                        ApplyToken(completions[0], InputOffset, NextToken);
                        // A completion with a non-blank separator moves the change offset past
                        // itself and asks for the next completions, chaining single choices; a
                        // failure there leaves its error popup in place.
                        if (completions[0].Separator != null && completions[0].Separator.Trim() != "") {
                            changeOffset = completions[0].Position + completions[0].Size;
                            UpdateCompletions();
                            if (!IsValid) return true;
                        }
                    } else {
                        if (message != null && message.Trim() != "") {
                            showMessage = true;
                            ShowErrors(message);
                        } else CompletionPopup.IsOpen = false;
                    }
                } else {
                    CompletionList.ItemsSource = null;
                    if (CurrentNode.Status != TokenStatus.Closed) {
                        if (message != null && message.Trim() != "") {
                            showMessage = true;
                            ShowErrors(message);
                        } else CompletionPopup.IsOpen = false;
                    } else {
                        if (CompletionPopup.IsOpen) CompletionPopup.IsOpen = false;
                        // A closed node with nothing more to offer turns the last token into an
                        // EndToken, after which the key handler swallows further separators and
                        // the Right key.
                        if (tokens.Count > 0 && !(tokens[tokens.Count - 1] is EndToken)) tokens[tokens.Count - 1] = new EndToken(tokens[tokens.Count - 1]);
                    }
                }
            } else {
                if (CompletionPopup.IsOpen) CompletionPopup.IsOpen = false;
                CompletionList.SelectedIndex = -1;
                CompletionList.ItemsSource = null;
            }
            // The error popup stays open only when this call showed a message.
            ErrorPopup.IsOpen = showMessage;
            return true;
        }
        
        private void ShowErrors() {
            ShowErrors("");
        }
        
        private void ShowErrors(string message) {
            ShowErrors(message, true);
        }
        
        /// <summary>
        /// Shows the error list and red bar when errors exist; otherwise hides the list and shows
        /// the red bar only when invalid. With closeCompletions false the error popup sits higher
        /// so both popups remain visible; token positions are realigned last.
        /// </summary>
        private void ShowErrors(string message, bool closeCompletions) {
            if (closeCompletions) {
                CompletionPopup.IsOpen = false;
                PlacePopup(ErrorPopup);
            } else PlacePopupAbove(ErrorPopup);
            ErrorText.Text = message;
            if (errors != null && errors.Count > 0) {
                ErrorList.Visibility = Visibility.Visible;
                ErrorList.ItemsSource = errors;
                RedBar.Visibility = Visibility.Visible;
                ErrorPopup.IsOpen = true;
            } else {
                ErrorList.Visibility = Visibility.Collapsed;
                ErrorList.ItemsSource = null;
                RedBar.Visibility = IsValid ? Visibility.Collapsed : Visibility.Visible;
                ErrorPopup.IsOpen = false;
            }
            RealignTokens();
        }
        
        private void OnSyntaxBoxTextChanged(object sender, TextChangedEventArgs e) {
            if (firstChange) {
                firstChange = false;
                return;
            }
            // Marks the change for the selection handler, which runs after this event.
            textChanged = true;
            if (!suppressChangeTracking) {
                changeLength = 0;
                // Only the first change is read; a replacement is processed first as a removal of
                // RemovedLength, with isDeleting set so CurrentNode trims or removes tokens, and
                // then as an addition of AddedLength.
                TextChange change = e.Changes.First();
                changeOffset = change.Offset;
                if (change.RemovedLength > 0 && change.AddedLength > 0) {
                    changeLength = -change.RemovedLength;
                    isDeleting = true;
                    SyntaxNode node = CurrentNode;
                    isDeleting = false;
                    changeLength = change.AddedLength;
                } else changeLength = change.AddedLength - change.RemovedLength;
                try {
                    if (changeLength > 0) {
                        string added = SyntaxBox.Text.Substring(changeOffset, changeLength);
                        // Added text triggers completions, except pure separators typed over a
                        // token being replaced.
                        if (Mode != EditMode.Replace || added.Trim(SyntaxHelper.GetSeparators(ReturnIsWhitespace)) != "") UpdateCompletions();
                    } else if (!atTokenJoin && Mode == EditMode.Replace || Mode == EditMode.Modify) {
                        SyntaxToken next = tokens[tokenIndex + 1];
                        if (changeOffset >= next.Position) UpdateCompletions();
                    } else if (Mode == EditMode.Insert || Mode == EditMode.Operator || Mode == EditMode.Append || atTokenJoin && Mode == EditMode.Replace) {
                        SyntaxToken previous = tokenIndex > -1 ? tokens[tokenIndex] : null;
                        // In the other modes a removal triggers completions only when it ended
                        // where the token before the edit point ends. Example: previous token at 0
                        // of size 4, one character removed at 3 gives 3 + 1 = 4.
                        if (previous != null && changeOffset - changeLength == previous.Position + previous.Size) UpdateCompletions();
                    }
                } catch {
                    // Any exception drops the change and falls back to a full reparse of the text.
                    changeLength = 0;
                    changeOffset = -1;
                    OnRefreshClick(this, null);
                    return;
                } finally {
                    isDeleting = false;
                }
            }
            changeOffset = -1;
            // User edits outside Append mode shift later tokens at each change offset by the
            // change length; Append edits add tokens after all others, so nothing needs shifting.
            if (!updatingText && SyntaxToken.CurrentMode != EditMode.Append && changeLength != 0) {
                foreach (TextChange item in e.Changes) ShiftTokens(item.Offset, changeLength);
                changeLength = 0;
            }
            lastInserted = null;
        }
        
        /// <summary>
        /// Applies a completion at the current node and drops pending free input, since the
        /// completion replaces it.
        /// </summary>
        private void ApplyToken(SyntaxToken token, int position, SyntaxToken next) {
            ApplyToken(token, position, next, CurrentNode);
            pendingNode = null;
        }
        
        /// <summary>
        /// Reparses the completion's text against node with next as lookahead, places the first
        /// parsed token at position and writes it into the text and list; IsValid and the error
        /// popup follow the parse result.
        /// </summary>
        private void ApplyToken(SyntaxToken token, int position, SyntaxToken next, SyntaxNode node) {
            int size, errorPos;
            List<SyntaxToken> parsed;
            EditMode savedMode = SyntaxToken.CurrentMode;
            if (node.IsFreeInput) SyntaxToken.CurrentMode = EditMode.Parse;
            bool ok = node.Parse(0, token.Text, next, out size, out parsed, out errorPos);
            if (node.IsFreeInput) SyntaxToken.CurrentMode = savedMode;
            CompletionPopup.IsOpen = false;
            if (ok) {
                parsed[0].Position = position;
                // While committing pending input the text is already in the box, so the token only
                // joins the list.
                if (committingPending) {
                    tokens.Add(parsed[0]);
                    tokens.Sort();
                } else InsertToken(parsed[0]);
                currentInput = "";
                SyntaxNode current = CurrentNode;
                // After a parse error, the remainder loses as many characters from its front as
                // the applied completion took; once empty it is unlinked outside Append mode,
                // removed, the caret moves after the new token and completions continue.
                if (unparsed != null) {
                    int end = parsed[parsed.Count - 1].Position + size;
                    if (size < unparsed.Size) unparsed.RemoveText(0, size); else unparsed.Text = "";
                    if (unparsed.Size == 0) {
                        if (SyntaxToken.CurrentMode != EditMode.Append) unparsed.Detach(unparsed.Next);
                        tokens.Remove(unparsed);
                        changeOffset = -1;
                        SyntaxBox.CaretIndex = end;
                        unparsed = null;
                        UpdateCompletions();
                    }
                } else if (SyntaxToken.CurrentMode == EditMode.Insert) {
                    changeOffset = -1;
                    // In Insert mode an incomplete token after the new one is reparsed in its new
                    // context, and its incomplete flag is cleared when that succeeds.
                    if (tokens[tokenIndex + 1].IsIncomplete && tokenIndex < tokens.Count - 1) {
                        SyntaxToken after = tokenIndex < tokens.Count - 2 ? tokens[tokenIndex + 2] : endToken;
                        ok = tokens[tokenIndex].NextNode.ParseAt(tokens[tokenIndex + 1].Position, SyntaxBox.Text, after, out size, out parsed, out errorPos);
                        if (ok) tokens[tokenIndex + 1].IsIncomplete = false;
                    }
                }
            }
            ErrorPopup.IsOpen = !ok;
            IsValid = ok;
        }
        
        /// <summary>
        /// Rewrites only the part after the common prefix of old and new text at position. Example:
        /// old "cou", new "count" at 4 has prefix 3, so "nt" is inserted at 7; old "abcd", new
        /// "abx" removes "cd" and inserts "x"; when the old text ends the box, text is cut and
        /// appended instead.
        /// </summary>
        private void ReplaceText(string oldText, string newText, int position) {
            int common = 0;
            for (; common < Math.Min(oldText.Length, newText.Length); common++) {
                if (newText[common] != oldText[common]) break;
            }
            if (common != newText.Length) {
                if (common < oldText.Length) {
                    if (position + oldText.Length < SyntaxBox.Text.Length) {
                        SyntaxBox.Text = SyntaxBox.Text.Remove(position + common, oldText.Length - common);
                        SyntaxBox.Text = SyntaxBox.Text.Insert(position + common, newText.Substring(common));
                    } else {
                        SyntaxBox.Text = SyntaxBox.Text.Remove(position + common);
                        SyntaxBox.Text += newText.Substring(common);
                    }
                } else {
                    if (position + oldText.Length < SyntaxBox.Text.Length) SyntaxBox.Text = SyntaxBox.Text.Insert(position + common, newText.Substring(common));
                    else SyntaxBox.Text += newText.Substring(common);
                }
            } else if (common < oldText.Length) {
                if (position + oldText.Length < SyntaxBox.Text.Length) SyntaxBox.Text = SyntaxBox.Text.Remove(position + newText.Length, oldText.Length - common);
                else SyntaxBox.Text = SyntaxBox.Text.Remove(position + newText.Length);
            }
        }
        
        /// <summary>
        /// Writes a completion token into the text and list according to the mode, with change
        /// tracking and text updates suppressed throughout so the edits do not re-enter the text
        /// and selection handlers.
        /// </summary>
        private void InsertToken(SyntaxToken token) {
            if (CompletionPopup.IsOpen) CompletionPopup.IsOpen = false;
            suppressChangeTracking = true;
            updatingText = true;
            lastInserted = null;
            switch (Mode) {
                case EditMode.Append:
                    // Append replaces the partial input at the end with the token text, or appends
                    // it when nothing was typed.
                    if (currentInput != "") ReplaceText(currentInput, token.Text, token.Position); else SyntaxBox.Text += token.Text;
                    tokens.Add(token);
                    EnsureLeadingSpace(token);
                    SyntaxBox.CaretIndex = SyntaxBox.Text.Length;
                    break;
                case EditMode.Insert: {
                    // Insert adds only the part not yet typed. Example: input "co" and token
                    // "count" insert "unt" after the input and shift later tokens by 3, leaving
                    // the new token itself in place.
                    int added = token.Text.Length - currentInput.Length;
                    if (added > 0) SyntaxBox.Text = SyntaxBox.Text.Insert(token.Position + currentInput.Length, token.Text.Substring(currentInput.Length, added));
                    tokens.Insert(tokenIndex + 1, token);
                    EnsureLeadingSpace(token);
                    SyntaxBox.CaretIndex = token.Position + token.Size;
                    lastInserted = token;
                    if (added > 0) ShiftTokens(token.Position, added);
                    break;
                }
                case EditMode.Replace: {
                    // Replace rewrites the box only when the text and size differ, removing the
                    // old token's span after allowing for how far the new token's position moved.
                    int oldSize = tokens[tokenIndex + 1].Size;
                    int oldPosition = tokens[tokenIndex + 1].Position;
                    bool same = tokens[tokenIndex + 1].Text == token.Text;
                    tokens[tokenIndex + 1] = token;
                    if (!same && oldSize != token.Size) {
                        int moved = token.Position - oldPosition;
                        if (token.Position + oldSize - moved >= SyntaxBox.Text.Length) {
                            SyntaxBox.Text = SyntaxBox.Text.Substring(0, token.Position);
                            SyntaxBox.Text += token.Text;
                        } else {
                            SyntaxBox.Text = SyntaxBox.Text.Remove(token.Position, oldSize - moved);
                            SyntaxBox.Text = SyntaxBox.Text.Insert(token.Position, token.Text);
                        }
                        ShiftTokens(token.Position + 1, token.Size - oldSize);
                    }
                    EnsureLeadingSpace(token);
                    SyntaxBox.CaretIndex = token.Position + token.Size;
                    break;
                }
                case EditMode.Modify: {
                    // Modify swaps the token and rewrites its span only when the size changed.
                    int oldSize = tokens[tokenIndex + 1].Size;
                    tokens[tokenIndex + 1] = token;
                    if (oldSize != token.Size) {
                        SyntaxBox.Text = SyntaxBox.Text.Remove(token.Position, oldSize);
                        SyntaxBox.Text = SyntaxBox.Text.Insert(token.Position, token.Text);
                        ShiftTokens(token.Position + 1, token.Size - oldSize);
                        EnsureLeadingSpace(token);
                    }
                    SyntaxBox.CaretIndex = token.Position + token.Size;
                    break;
                }
                case EditMode.Operator:
                    // In Operator mode the operator text is already in the box, so the token only
                    // joins the list.
                    tokens.Insert(tokenIndex + 1, token);
                    EnsureLeadingSpace(token);
                    SyntaxBox.CaretIndex = token.Position + token.Size;
                    lastInserted = token;
                    break;
            }
            tokens.Sort();
            updatingText = false;
            suppressChangeTracking = false;
        }
        
        /// <summary>
        /// Inserts a space before a token that needs one when the preceding character is not a
        /// separator; a token at position 0 never gets one, and a token at or past the end is first
        /// pinned to the end of the text.
        /// </summary>
        private void EnsureLeadingSpace(SyntaxToken token) {
            if (!token.NeedsLeadingSpace) return;
            if (token.Position > 0) {
                if (token.Position < SyntaxBox.Text.Length) {
                    if (!SyntaxHelper.IsSeparator(ReturnIsWhitespace, SyntaxBox.Text[token.Position - 1])) {
                        SyntaxBox.Text = SyntaxBox.Text.Insert(token.Position, " ");
                        // Tokens at or after the insertion move right by one, including this
                        // token, whose text no longer matches at its old position.
                        ShiftTokens(token.Position, 1);
                    }
                } else {
                    token.Position = SyntaxBox.Text.Length;
                    if (!SyntaxHelper.IsSeparator(ReturnIsWhitespace, SyntaxBox.Text[token.Position - 1])) {
                        SyntaxBox.Text += " ";
                        token.Position += 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// The cleared selection and the loading item are ignored; a selection made other than by
        /// arrow keys accepts at once.
        /// </summary>
        private void OnCompletionSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (CompletionList.SelectedIndex == -1 || CompletionList.SelectedItem is LoadingItem) return;
            CompletionList.ScrollIntoView(CompletionList.SelectedItem);
            if (!navigatingList) AcceptCompletion();
        }
        
        /// <summary>
        /// Accepts the selected completion at its own position; the selection is cleared first and
        /// navigatingList stays raised, so the resulting selection change does not accept again and
        /// UpdateCompletions calls made while applying return at once.
        /// </summary>
        private void AcceptCompletion() {
            navigatingList = true;
            SyntaxToken token = CompletionList.SelectedItem as SyntaxToken;
            CompletionList.SelectedIndex = -1;
            ApplyToken(token, token.Position, NextToken);
            SyntaxBox.Focus();
            lastInserted = null;
            navigatingList = false;
        }
        
        /// <summary>
        /// Moves tokens at or after loc by delta, skipping tokens whose text already sits at their
        /// position and, for positive deltas, the token just inserted. Example: in "a b" with b at
        /// 2, inserting "xx" at 0 moves b to 4.
        /// </summary>
        private void ShiftTokens(int loc, int delta) {
            if (delta == 0) return;
            foreach (SyntaxToken token in tokens) {
                if (token.Position >= loc && (delta < 0 || token != lastInserted)) {
                    if (!SyntaxHelper.MatchesAt(token.Text, token.Position, SyntaxBox.Text)) token.Position += delta;
                }
            }
            // Skipping the inserted token can break the order, so the list is re-sorted.
            if (lastInserted != null) tokens.Sort();
        }
        
        /// <summary>
        /// Moves each token whose text is not at its position to the first match found after the
        /// end of the previous token; a token with no match keeps its position.
        /// </summary>
        private void RealignTokens() {
            SyntaxToken previous = null;
            foreach (SyntaxToken token in tokens) {
                if (!SyntaxHelper.MatchesAt(token.Text, token.Position, SyntaxBox.Text)) {
                    int start = previous != null ? previous.Position + previous.Size : 0;
                    for (int pos = start; pos < SyntaxBox.Text.Length; pos++) {
                        if (SyntaxHelper.MatchesAt(token.Text, pos, SyntaxBox.Text)) {
                            System.Diagnostics.Debug.WriteLine(token.Text + ": position {" + token.Position + "} shifted to {" + pos + "}.");
                            token.Position = pos;
                            break;
                        }
                    }
                }
                previous = token;
            }
        }
        
        /// <summary>
        /// Completions are refreshed on focus, since UpdateCompletions does nothing while the box
        /// is unfocused.
        /// </summary>
        private void OnSyntaxBoxGotFocus(object sender, RoutedEventArgs e) {
            UpdateCompletions();
        }
        
        /// <summary>
        /// Pending free input is committed when focus leaves, provided tokens exist.
        /// </summary>
        private void OnSyntaxBoxLostFocus(object sender, RoutedEventArgs e) {
            if (tokens == null || tokens.Count == 0) return;
            CommitPending();
        }
        
        private void OnCompletionListLoaded(object sender, RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Registers IsValid as a dependency property with a default of true, so an untouched
        /// control counts as valid.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(SyntaxCodeGen), new UIPropertyMetadata(true));
    }
}
