using System;
using System.Collections.Generic;
using System.Globalization;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.View.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests.ViewLayer
{
   public class ViewLayerTests
   {
      // DateTimeFormatter implements WPF's IValueConverter (PresentationFramework), so it runs on Windows only.
      [WpfFact]
      public void DateTimeFormatterShowsAndReadsBackAUniversalValue()
      {
	 var f = new DateTimeFormatter();
	 var utc = new DateTime(2021, 3, 4, 17, 6, 5, 250, DateTimeKind.Utc);
	 var text = (string)f.Convert(utc, typeof(string), "Read:u", CultureInfo.InvariantCulture);
	 Assert.Equal("2021-03-04 17:06:05.250 Utc", text);
	 Assert.Equal(utc, (DateTime)f.ConvertBack(text, typeof(DateTime), "Read:u", CultureInfo.InvariantCulture));
	 Assert.Equal("2021-03-04", f.Convert(new DateTime(2021, 3, 4, 0, 0, 0, DateTimeKind.Local), typeof(string), "Read:l", CultureInfo.InvariantCulture));
	 Assert.Null(f.ConvertBack("NULL", typeof(DateTime?), "Read:u", CultureInfo.InvariantCulture));
      }

      class Word : SyntaxNode
      {
	 public override bool Parse(int pos, string text, SyntaxToken next, out int size, out List<SyntaxToken> found, out int errorPos)
	 {
	    int end = text.IndexOf(' ', pos);
	    if (end == -1) end = text.Length;
	    size = end - pos;
	    found = new List<SyntaxToken> { new SyntaxToken { Position = pos, Text = text.Substring(pos, size), NextNode = this } };
	    errorPos = -1;
	    Status = TokenStatus.Completed;
	    return true;
	 }

	 public override bool GetCompletions(int offset, string input, out List<SyntaxToken> completions, out string message)
	 {
	    completions = null;
	    message = null;
	    return false;
	 }
      }

      // The rules the syntax editor rests on: whitespace and operator reading, the token chain, and the
      // completion report that Silent holds back.
      [Fact]
      public void SyntaxModelReadsOperatorsChainsTokensAndReportsCompletion()
      {
	 int skip = 0;
	 SyntaxHelper.SkipWhitespace(4, "size \r\n >= 10", null, false, ref skip);
	 Assert.Equal(1, skip);
	 int pos = 4;
	 SyntaxHelper.SkipWhitespace(pos, "size \r\n >= 10", null, ref pos);
	 Assert.Equal(8, pos);
	 string op;
	 bool isOp;
	 Assert.True(SyntaxHelper.IsOperatorAt(8, "size \r\n >= 10", out op, out isOp));
	 Assert.Equal(">=", op);
	 Assert.False(SyntaxHelper.IsOperatorAt(0, "size", out op, out isOp));

	 var node = new Word();
	 var reported = new List<SyntaxNode>();
	 SyntaxHelper.NodeCompleted = n => reported.Add(n);
	 try
	 {
	    int size, errorPos;
	    List<SyntaxToken> found;
	    SyntaxToken.Silent = true;
	    node.Parse(0, "name", null, out size, out found, out errorPos);
	    Assert.Empty(reported);
	    SyntaxToken.Silent = false;
	    node.Parse(0, "name", null, out size, out found, out errorPos);
	    Assert.Same(node, Assert.Single(reported));
	 }
	 finally
	 {
	    SyntaxHelper.NodeCompleted = null;
	    SyntaxToken.Silent = false;
	 }

	 var a = new SyntaxToken { Position = 0, Text = "a" };
	 var b = new SyntaxToken { Position = 2, Text = "b" };
	 var end = new EndToken();
	 node.AddToken(a, node, 0, b);
	 node.AddToken(b, node, 1, end);
	 var tokens = new List<SyntaxToken> { b, a };
	 tokens.Sort();
	 Assert.Same(a, tokens[0]);
	 b.Detach(end);
	 Assert.Same(end, a.Next);
	 var last = new EndToken(a);
	 Assert.Equal("a", last.Text);
	 a.InsertText(1, "bc");
	 a.RemoveText(0, 1);
	 Assert.Equal("bc", a.Text);
      }
   }
}
