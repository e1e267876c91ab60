using System.Collections;
using Xunit;

namespace GarreLix.Tests
{
   public class TokenSplitterTests
   {
      [Fact]
      public void SplitsLineKeepingQuotedBracketAndCommentGroupsWhole()
      {
	 var splitter = new TokenSplitter();
	 var tokens = new ArrayList();

	 splitter.Tokenize("copy \"my file\" [a b] /* keep me */ end", tokens);

	 Assert.Equal(new[] { "copy", "my file", "[a b]", "/* keep me */", "end" }, tokens.ToArray());
	 string error = null;
	 Assert.True(splitter.TryGetError(ref error));

	 // A line comment ends at its newline, even when it holds another "//".
	 tokens.Clear();
	 splitter.Tokenize("x // see http://host\ny [p q] z", tokens);
	 Assert.Equal(new[] { "x", "// see http://host", "y", "[p q]", "z" }, tokens.ToArray());
      }
   }
}
