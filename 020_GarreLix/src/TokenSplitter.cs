/*
 * Splits command-style text into string tokens. Breaker characters end tokens, registered
 * separator strings become tokens of their own, and quotes, brackets, comments and '=' markings
 * group text so that breakers inside the group stay part of one token. ProcessChar is a
 * per-character state machine whose state, depth counts and nested flags live in fields and
 * persist across calls. Tokenize feeds it each character and decides where tokens end.
 * ReadInputLines reads bytes from a stream, joins continued lines, and re-tokenizes the text of an
 * unclosed group until it closes or input ends.
 */
using System;
using System.Collections;
using System.IO;

namespace GarreLix
{
   public class TokenSplitter
   {
      #region Inner type: PendingKind
      /// <summary>
      /// A one-character lookahead. SlashSeen means a '/' or '*' (recorded in commentMarker) waits
      /// for its partner to open or close a comment. Pending means an '=' waits for the next
      /// character to enter Marked.
      /// </summary>
      private enum PendingKind
      {
	 None,
	 SlashSeen,
	 Pending,
      }

      #endregion

      #region Inner type: ParseState

      /// <summary>
      /// The group open at top level. Any value but Normal makes ProcessChar return true, and
      /// Tokenize then keeps breakers inside the current token.
      /// </summary>
      public enum ParseState
      {
	 Normal,
	 InDoubleQuote,
	 InSingleQuote,
	 InParen,
	 InBracket,
	 InBrace,
	 InAngle,
	 Reserved7,
	 Reserved8,
	 Reserved9,
	 Reserved10,
	 InBlockComment,
	 InLineComment,
	 /// <summary>
	 /// Entered on the character after a qualifying '='. Left at ',' or ';', or at '(', which then
	 /// opens a paren group at once.
	 /// </summary>
	 Marked,
      }

      #endregion

      /// <summary>
      /// The sentinel ReadChar returns at end of stream. ProcessChar treats it like a newline, so
      /// it ends line comments.
      /// </summary>
      private const char EndOfInput=(char)26;
      private string breakers;
      /// <summary>
      /// Where the open group began. Tokenize reports this as position and uses the char to restore
      /// a dropped opening quote when the group is left unclosed.
      /// </summary>
      private char groupStartChar = '\x0';
      private char linesJoiner = '\x0';
      private int groupStartIndex = 0;
      /// <summary>
      /// Nesting depth keyed by ParseState. Every opening from Normal writes 1, so a count left
      /// from an abandoned group is overwritten before it is read.
      /// </summary>
      private Hashtable depths = new Hashtable();
      /// <summary>
      /// Characters barred from acting as group openers or markers. Only '&lt;' and '=' consult
      /// this set, and '=' is in it from the start, so '=' marks nothing until it is removed.
      /// </summary>
      private string excludedBlocks = "=";
      /// <summary>
      /// Strings emitted as standalone tokens. They are kept in reverse sorted order so a separator
      /// is tried before any shorter separator it begins with.
      /// </summary>
      private ArrayList separators=new ArrayList();
      private string errorMessage = "";
      /// <summary>
      /// The last character given to ProcessChar, so an '=' after '!', '&lt;' or '&gt;' is read as
      /// part of an operator, not as a marker.
      /// </summary>
      private char previousChar=' ';
      /// <summary>
      /// These nested flags are set when a quote or comment opens inside another group. While any
      /// is set, brackets, ',' and ';' are ignored, so a ')' inside a string within parentheses
      /// does not close them.
      /// </summary>
      private bool nestedDoubleQuote;
      private bool nestedSingleQuote;
      private bool nestedBlockComment;
      private bool nestedLineComment;
      private ParseState state;
      /// <summary>
      /// True for a double-quoted string opened right after '@'. In such a string a doubled quote
      /// escapes, instead of a backslash.
      /// </summary>
      private bool verbatim;
      private bool atSeen;
      /// <summary>
      /// Records whether '/' or '*' put pending into SlashSeen. This lets '*' then '/' close a
      /// block comment while '/' then '*' nests one.
      /// </summary>
      private string commentMarker = "";

      private PendingKind pending;

      public bool IsQuoted
      {
	 get
	 {
	    // Reading this property also clears verbatim once no quote or comment is open, so a flag
	    // left from a closed string cannot change later escapes.
	    if (!IsInNestedGroup() && state!=ParseState.InDoubleQuote)
	       verbatim = false;
	    return verbatim;
	 }
      }

      public ParseState State => state;

      public TokenSplitter()
      {
	 breakers=" \t\r\n";
      }

      public void OnReset()
      {
      }

      /// <summary>
      /// Depths and the group start are left as they are, because each opening rewrites them before
      /// they are used.
      /// </summary>
      public void Reset()
      {
	 state=ParseState.Normal;
	 pending=PendingKind.None;
	 errorMessage="";
	 commentMarker="";
	 nestedDoubleQuote=false;
	 nestedSingleQuote=false;
	 nestedBlockComment=false;
	 nestedLineComment=false;
	 verbatim=false;
      }

      public void set_breakers(string charset)
      {
	 breakers=charset;
      }

      /// <summary>
      /// Appends each character not yet in the set; existing exclusions, '=' included, stay in
      /// place.
      /// </summary>
      public void set_excluded_blocks(string charset)
      {
	 var array=new ArrayList();
	 for (int index=0; index<charset.Length; ++index) {
	    if (excludedBlocks.IndexOf(charset[index])==-1)
	       array.Add(charset[index]);
	 }

	 foreach (char ch in array)
	    excludedBlocks+=ch;
      }

      public void remove_excluded_block(char ch)
      {
	 int num=0;
	 int length=excludedBlocks.Length;
	 // num only advances past kept characters, and the loop runs for the original length, so every
	 // occurrence is removed. For example, removing '=' from '=<=' leaves '<'.
	 for (int index=0; index<length; ++index) {
	    if (excludedBlocks[num]==ch)
	       excludedBlocks=excludedBlocks.Remove(num, 1);
	    else
	       ++num;
	 }
      }

      public void add_breaker(char ch)
      {
	 // There is no duplicate check. remove_breaker deletes only the first occurrence, so a
	 // character added twice stays a breaker after one removal.
	 breakers+=ch;
      }

      public void remove_breaker(char ch)
      {
	 int num=breakers.IndexOf(ch);
	 if (num==-1)
	    return;
	 breakers=breakers.Remove(num, 1);
      }

      public void set_separators(string[] sep_set)
      {
	 // Sort followed by Reverse gives descending order. {"=", "=="} becomes ["==", "="], so "=="
	 // in the input becomes one token, not two.
	 separators=new ArrayList(sep_set);
	 separators.Sort();
	 separators.Reverse();
      }

      public void set_separators(string separator)
      {
	 // Adds without a duplicate check, then re-sorts to keep the longer-prefix-first order.
	 separators.Add(separator);
	 separators.Sort();
	 separators.Reverse();
      }

      public void remove_separators(string separator)
      {
	 separators.Remove(separator);
	 separators.Sort();
	 separators.Reverse();
      }

      /// <summary>
      /// The character that makes ReadInputLines glue the following line onto the current one; the
      /// joiner itself is never copied into the text.
      /// </summary>
      public void set_lines_joiner(char ch)
      {
	 linesJoiner=ch;
      }

      private bool IsBreaker(char ch)
      {
	 for (int index=0; index<breakers.Length; ++index) {
	    if (breakers[index]==ch)
	       return true;
	 }

	 return false;
      }

      /// <summary>
      /// Tries separators in list order at position. On a match, position moves to the separator's
      /// last character, so the caller's ++index lands just past it. A separator that would run
      /// past the end fails: for s "a=" and "==" at position 1, the first '=' is already the last
      /// character of s.
      /// </summary>
      private bool MatchSeparator(string s, ref int position, ref string separator)
      {
	 foreach (string str in separators) {
	    bool flag=true;
	    int length=str.Length;
	    for (int index=0; index<length; ++index) {
	       flag=s[position+index]==str[index];
	       if (!flag)
		  break;
	       int num=length-1;
	       if (position+index==s.Length-1&&index<num) {
		  flag=false;
		  break;
	       }
	    }

	    if (flag) {
	       position=position+(str.Length-1);
	       separator=str;
	       return true;
	    }
	 }

	 return false;
      }

      public bool IsExcluded(char ch)
      {
	 for (int index=0; index<excludedBlocks.Length; ++index) {
	    if (ch==excludedBlocks[index])
	       return true;
	 }

	 return false;
      }

      /// <summary>
      /// Strips one enclosing pair from text that may have breakers around it. For "  (a b) " with
      /// '(' the opener is at 2 and the closer at 6, so text becomes "a b". It fails if the opener
      /// starts a registered separator, or is not one of ( &lt; [ {.
      /// </summary>
      public bool TryUnwrap(ref string text, char openChar)
      {
	 int num=0;
	 char first = text[0];
	 while (IsBreaker(first))
	    first = text[++num];
	 if (first != openChar)
	    return false;
	 string separator = "";
	 if (MatchSeparator(text, ref num, ref separator))
	    return false;
	 char closeChar;
	 switch (first) {
	    case '(':
	       closeChar = ')';
	       break;
	    case '<':
	       closeChar = '>';
	       break;
	    case '[':
	       closeChar = ']';
	       break;
	    case '{':
	       closeChar = '}';
	       break;
	    default:
	       return false;
	 }

	 int index=text.Length-1;
	 char last = text[index];
	 while (IsBreaker(last))
	    last = text[--index];
	 if (last != closeChar) return false;

	 text=text.Substring(num+1, index-num-1);
	 return true;
      }

      private bool IsInNestedGroup()
      {
	 if (!nestedSingleQuote&&!nestedDoubleQuote&&!nestedBlockComment)
	    return nestedLineComment;
	 return true;
      }

      /// <summary>
      /// Each byte becomes one char, with no text decoding.
      /// </summary>
      private char ReadChar(Stream stream)
      {
	 int num=stream.ReadByte();
	 if (num==-1)
	    return EndOfInput;
	 return (char) num;
      }

      /// <summary>
      /// Builds one logical line at a time. Characters build up until an unjoined newline or end of
      /// input, and then the buffer is tokenized. A closed result ends the call; an open group
      /// prints a continuation prompt (unless silent) and keeps reading. error is set only when
      /// input ends inside a group.
      /// </summary>
      public string[] ReadInputLines(
	 Stream stream, ref bool endOfStream,
	 ref string error, bool silent)
      {
	 bool joined=false;
	 string s="dummy ";
	 error="";
	 var tokens=new ArrayList();
	 char ch = ReadChar(stream);
	 while (true) {
	    // The joiner and the end sentinel are never added to the text. The newline itself is kept
	    // and acts as a breaker.
	    if (ch != linesJoiner && ch != EndOfInput)
	       s+=ch;
	    // After a joiner, spaces and tabs keep the join alive. Any other character cancels it, so
	    // a joiner in mid-line has no effect.
	    if (ch == linesJoiner)
	       joined=true;
	    else if (joined&&ch!=' '&&ch!='\t')
	       joined=false;
	    if (ch != '\n' || joined) {
	       ch=ReadChar(stream);
	       if (ch != EndOfInput) {
		  if (joined) {
		     // Skips whitespace up to and including the newline and puts a single space in its
		     // place. The joined line and the next one are therefore tokenized as one text with a
		     // breaker between them.
		     while (ch==' '||ch=='\t'||ch=='\r'||ch=='\n') {
			if (ch=='\n') {
			   s+=' ';
			   if (!silent)
			      Console.Out.Write("continue..> ");
			   ch=ReadChar(stream);
			   break;
			}
			ch=ReadChar(stream);
		     }
		     joined=false;
		  }
		  continue;
	       }
	    }
	    int position=-1;
	    string remainder="";
	    // Tokens emitted before the open group stay in the list, so a retry appends only the group
	    // and what follows it.
	    if (Tokenize(s, tokens, ref remainder, ref position)) {
	       endOfStream=ch==EndOfInput;
	       break;
	    }
	    // Only the open group's text carries into the next pass, with state restarted at Normal;
	    // end of input stops with an error.
	    if (ch!=EndOfInput) {
	       if (!silent)
		  Console.Out.Write("continue..> ");
	       s=remainder;
	       state=ParseState.Normal;
	       ch=ReadChar(stream);
	    } else {
	       endOfStream=true;
	       error="The input expression is not closed! The remainder is: "+remainder;
	       break;
	    }
	 }
	 return (string[]) tokens.ToArray(typeof (string));
      }

      /// <summary>
      /// Single-string form. An unclosed group does not fail here: its text is appended as a final
      /// token and described in errorMessage. state stays non-Normal, so TryGetError then returns
      /// false.
      /// </summary>
      public void Tokenize(string input, ArrayList tokens)
      {
	 string remainder = "";
	 int position = 0;
	 Tokenize(input, tokens, ref remainder, ref position);
	 if (state==ParseState.Normal||remainder.Length<=0)
	    return;
	 string rest = input.Substring(position);
	 errorMessage=string.Concat(new object[] {
	    "An expression group is not closed starting at: ", position,
	    ". The rest <", rest, "> are treated as the last token ..." });
	 tokens.Add(remainder);
      }

      /// <summary>
      /// Scans input once, letting ProcessChar decide whether each character is inside a group.
      /// Outside a group, breakers end tokens and separators split them; inside one, every
      /// character is kept. With no separators, a (b c) "d e" yields a, (b c) and d e. Returns
      /// false while a group is still open, with remainder holding its text and position where it
      /// began.
      /// </summary>
      public bool Tokenize(string input, ArrayList tokens,
			    ref string remainder, ref int position)
      {
	 int length = input.Length;
	 string token = "";
	 errorMessage="";
	 int start = 0;
	 bool escaped = false;
	 bool quotedToken = false;
	 while (start<length&&IsBreaker(input[start]))
	    ++start;
	 int index = start;
	 while (index<length) {
	    char ch = input[index];
	    // Inside a string, a backslash escapes the next character; in a verbatim string, the first
	    // of two quotes does. The escape character is dropped, and the escaped character skips
	    // ProcessChar, so it cannot close the string.
	    if (!escaped&&(nestedDoubleQuote||nestedSingleQuote||state==ParseState.InDoubleQuote||
		  state==ParseState.InSingleQuote)) {
	       if (!IsQuoted&&ch=='\\' ||
		   IsQuoted&&ch=='"' && index < length - 1 && input[index+1]=='"') {
		  escaped=true;
		  ++index;
		  continue;
	       }
	    }
	    bool stateChanged = false;
	    string separator = "";
	    // This branch runs when the state is Normal after the character, or when the character was
	    // escaped.
	    if (escaped||!ProcessChar(ch, index, ref stateChanged)) {
	       if (!IsBreaker(ch)) {
		  // quotedToken marks a token that began with a quote; both quotes are dropped, so "a b" gives a
		  // b and "" an empty token.
		  if (!stateChanged||stateChanged&&(!quotedToken||ch!='"'&&ch!='\'')) {
		     if (MatchSeparator(input, ref index, ref separator)) {
			if (token.Trim()!="")
			{
			   tokens.Add(token);
			   token="";
			}
			tokens.Add(separator);
			quotedToken=false;
			++index;
			// Skips the breakers after the separator; the decrement offsets the loop's own
			// ++index.
			for (;
			     index<length&&IsBreaker(input[index]);
			     ++index)
			   ;
			--index;
		     } else {
			token=token+ch;
		     }
		  }
	       } else {
		  if (quotedToken || token.Trim()!="") {
		     tokens.Add(token);
		     token="";
		     quotedToken=false;
		  }
		  // A run of breakers is skipped without calling ProcessChar, so any number of consecutive
		  // breakers makes a single split.
		  ++index;
		  for (; index<length&&IsBreaker(input[index]);
		       ++index)
		     ;
		  --index;
	       }
	    } else {
	       // Inside a group, a quote that opens the group at the start of a token is not kept.
	       // quotedToken records this for the branch that meets the closing quote.
	       var atTokenStart=token.Trim()=="";
	       if (!stateChanged||stateChanged&&(!atTokenStart||ch!='"'&&ch!='\'')) {
		  token=token+ch;
	       }
	       if (stateChanged)
		  quotedToken=atTokenStart&&(ch=='"'||ch=='\'');
	    }
	    escaped=false;
	    ++index;
	 }

	 if (state!=ParseState.Normal) {
	    // The opening quote was dropped, so it is put back to keep the remainder parseable on
	    // retry. position is the group's first character, which for a comment is its first '/'.
	    remainder=quotedToken ? groupStartChar+token : token;
	    position=groupStartIndex;
	    return false;
	 }

	 if (token.Trim()!="")
	 {
	    tokens.Add(token);
	 }
	 remainder="";
	 position=length;
	 return true;
      }

      public string[] Tokenize(string s, ref bool complete, ref string remainder,
				ref int position)
      {
	 var arrayList=new ArrayList();
	 complete=Tokenize(s, arrayList, ref remainder, ref position);
	 return (string[]) arrayList.ToArray(typeof (string));
      }

      public bool TryGetError(ref string error)
      {
	 // Copies the last message, and reports success only when no group is left open.
	 error=errorMessage;
	 return state==ParseState.Normal;
      }

      /// <summary>
      /// Advances the state machine by one character and returns whether a group is open
      /// afterwards. stateChanged tells Tokenize whether this character opened or closed a group.
      /// Brackets open only from Normal and nest only with their own kind, so '[' inside '(' is
      /// plain content and "(a[b)" closes at ')'.
      /// </summary>
      public bool ProcessChar(
	 char ch, int index,
	 ref bool stateChanged)
      {
	 ParseState previousState = state;
	 switch (ch) {
	    case '\n':
	    case EndOfInput:
	       atSeen=false;
	       // While a quote or block comment is nested, a newline changes nothing. Otherwise it
	       // ends a top-level or nested line comment.
	       if (IsInNestedGroup()&&!nestedLineComment)
		  break;
	       if (state==ParseState.InLineComment)
		  state=ParseState.Normal;
	       else if (nestedLineComment)
		  nestedLineComment=false;
	       break;
	    case '"':
	       pending=PendingKind.None;
	       if (state==ParseState.Normal) {
		  groupStartIndex=index;
		  groupStartChar=ch;
		  state=ParseState.InDoubleQuote;
		  if (atSeen) {
		     verbatim=true;
		     atSeen=false;
		  }
	       } else if (state==ParseState.InDoubleQuote) {
		  state=ParseState.Normal;
		  verbatim=false;
	       } else if (state!=ParseState.Normal&&
		   state!=ParseState.InBlockComment&&state!=ParseState.InLineComment&&!nestedSingleQuote&&!nestedBlockComment&&!nestedLineComment) {
		  nestedDoubleQuote=!nestedDoubleQuote;
		  if (atSeen&&nestedDoubleQuote) {
		     verbatim=true;
		     atSeen=false;
		  } else if (!nestedDoubleQuote)
		     verbatim=false;
	       }
	       break;
	    case '\'':
	       atSeen=false;
	       pending=PendingKind.None;
	       if (state==ParseState.Normal) {
		  groupStartIndex=index;
		  groupStartChar=ch;
		  state=ParseState.InSingleQuote;
	       } else if (state==ParseState.InSingleQuote)
		  state=ParseState.Normal;
	       else if (state!=ParseState.Normal&&
		   state!=ParseState.InBlockComment&&state!=ParseState.InLineComment&&!nestedDoubleQuote&&!nestedBlockComment&&!nestedLineComment) {
		  nestedSingleQuote=!nestedSingleQuote;
	       }
	       break;
	    case '(':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       // '(' ends a Marked run and then opens a paren group straight away.
	       if (state==ParseState.Marked)
		  state=ParseState.Normal;
	       if (state==ParseState.Normal) {
		  groupStartIndex=index;
		  groupStartChar=ch;
		  state=ParseState.InParen;
		  depths[state]=1;
	       } else if (state==ParseState.InParen) {
		  int num=(int) depths[state];
		  depths[state]=num + 1;
	       }
	       break;
	    case ')':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       // The null check skips a closer when no opener of that kind has been recorded yet.
	       if (state==ParseState.InParen&&depths[state]!=null) {
		  int num = (int) depths[state] - 1;
		  depths[state]=num;
		  if (num==0)
		     state=ParseState.Normal;
	       }
	       break;
	    case '[':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       if (state==ParseState.Normal) {
		  groupStartIndex=index;
		  groupStartChar=ch;
		  state=ParseState.InBracket;
		  depths[state]=1;
	       } else if (state==ParseState.InBracket) {
		  int num=(int) depths[state];
		  depths[state]=num + 1;
	       }
	       break;
	    case ']':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       if (state==ParseState.InBracket&&depths[state]!=null) {
		  int num = (int) depths[state] - 1;
		  depths[state]=num;
		  if (num==0)
		     state=ParseState.Normal;
	       }
	       break;
	    case '{':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       if (state==ParseState.Normal) {
		  groupStartIndex=index;
		  groupStartChar=ch;
		  state=ParseState.InBrace;
		  depths[state]=1;
	       } else if (state==ParseState.InBrace) {
		  int num=(int) depths[state];
		  depths[state]=num + 1;
	       }
	       break;
	    case '}':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       if (state==ParseState.InBrace&&depths[state]!=null) {
		  int num = (int) depths[state] - 1;
		  depths[state]=num;
		  if (num==0)
		     state=ParseState.Normal;
	       }
	       break;
	    case '<':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       // '<' opens an angle group unless it is excluded. '>' needs no such check, since it
	       // only acts inside an angle group.
	       if (!IsExcluded(ch)) {
		  if (state==ParseState.Normal) {
		     groupStartIndex=index;
		     groupStartChar=ch;
		     state=ParseState.InAngle;
		     depths[state]=1;
		  } else if (state==ParseState.InAngle) {
		     int num=(int) depths[state];
		     depths[state]=num + 1;
		  }
	       }
	       break;
	    case '>':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       if (state==ParseState.InAngle&&depths[state]!=null) {
		  int num = (int) depths[state] - 1;
		  depths[state]=num;
		  if (num==0)
		     state=ParseState.Normal;
	       }
	       break;
	    case '/':
	       atSeen=false;
	       // A '/' inside a nested quote or line comment is plain content; inside a nested block
	       // comment it may close that comment.
	       if (IsInNestedGroup()&&!nestedBlockComment)
		  break;
	       // At top level, two '/' in a row open a line comment that starts at the first one. Most
	       // characters between them reset pending.
	       if (state==ParseState.Normal) {
		  if (pending==PendingKind.None) {
		     pending=PendingKind.SlashSeen;
		     commentMarker="/";
		  } else if (pending==PendingKind.SlashSeen) {
		     pending=PendingKind.None;
		     state=ParseState.InLineComment;
		     groupStartIndex=index-1;
		     groupStartChar=ch;
		  }
	       } else if (state==ParseState.InBlockComment) {
		  if (pending==PendingKind.SlashSeen&&commentMarker=="*") {
		     int depth = (int) depths[state] - 1;
		     depths[state]=depth;
		     if (depth==0)
			state=ParseState.Normal;
		     pending=PendingKind.None;
		  } else if (pending==PendingKind.None) {
		     pending=PendingKind.SlashSeen;
		     commentMarker="/";
		  }
	       } else {
		  // Inside a bracket group, '*' then '/' ends a nested block comment. Outside quotes, '//'
		  // starts a nested line comment that the next newline ends.
		  if (pending==PendingKind.None) {
		     pending=PendingKind.SlashSeen;
		     commentMarker="/";
		  } else if (pending==PendingKind.SlashSeen) {
		     if (nestedBlockComment)
			nestedBlockComment=false;
		     else if (state!=ParseState.InLineComment&&state!=ParseState.InDoubleQuote&&state!=ParseState.InSingleQuote)
			nestedLineComment=true;
		     pending=PendingKind.None;
		  }
	       }
	       break;
	    case '*':
	       atSeen=false;
	       if (IsInNestedGroup()&&!nestedBlockComment)
		  break;
	       if (state==ParseState.Normal) {
		  if (pending==PendingKind.SlashSeen) {
		     pending=PendingKind.None;
		     state=ParseState.InBlockComment;
		     groupStartIndex=index-1;
		     groupStartChar=ch;
		     depths[state]=1;
		  }
	       } else if (state==ParseState.InBlockComment) {
		  if (pending==PendingKind.None) {
		     pending=PendingKind.SlashSeen;
		     commentMarker="*";
		  } else if (pending==PendingKind.SlashSeen&&commentMarker=="/") {
		     int depth = (int) depths[state] + 1;
		     depths[state]=depth;
		     pending=PendingKind.None;
		  }
	       } else {
		  if (pending==PendingKind.SlashSeen) {
		     pending=PendingKind.None;
		     if (state!=ParseState.InLineComment&&state!=ParseState.InDoubleQuote&&state!=ParseState.InSingleQuote)
			nestedBlockComment=true;
		  } else if (nestedBlockComment) {
		     pending=PendingKind.SlashSeen;
		     commentMarker="*";
		  }
	       }
	       break;
	    case '=':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       // Once '=' is removed from the exclusions, an '=' outside "==", "!=", "<=" or ">=" sets
	       // Pending. The next character, even a space, then enters Marked from the '='. So x = y
	       // z, w tokenizes as x, then = y z, and then w.
	       if (!IsExcluded(ch)&&pending!=PendingKind.Pending&&
		   previousChar!='!'&&previousChar!='<'&&
		   previousChar!='>')
		  pending=PendingKind.Pending;
	       else
		  pending=PendingKind.None;
	       break;
	    case ',':
	    case ';':
	       atSeen=false;
	       if (IsInNestedGroup())
		  break;
	       pending=PendingKind.None;
	       // ',' and ';' end a Marked run; the character itself is still appended to the token.
	       if (state==ParseState.Marked&&!nestedDoubleQuote)
		  state=ParseState.Normal;
	       break;
	    case '@':
	       // '@' arms verbatim for a following '"'. Like a default character, it also completes a
	       // pending '=' mark.
	       if (!IsInNestedGroup()||state==ParseState.Normal)
		  atSeen=true;
	       if (pending==PendingKind.Pending) {
		  if (state==ParseState.Normal) {
		     state=ParseState.Marked;
		     groupStartIndex=index-1;
		     groupStartChar=ch;
		  }
	       }
	       pending=PendingKind.None;
	       break;
	    default:
	       atSeen=false;
	       if (pending==PendingKind.Pending) {
		  if (state==ParseState.Normal) {
		     state=ParseState.Marked;
		     groupStartIndex=index-1;
		     groupStartChar=ch;
		  }
	       }
	       pending=PendingKind.None;
	       break;
	 }

	 // Recorded for every character that reaches ProcessChar. Characters skipped in Tokenize's
	 // breaker runs, and escaped characters, never arrive here.
	 previousChar=ch;
	 stateChanged=previousState!=state;
	 return state != ParseState.Normal;
      }
   }
}
