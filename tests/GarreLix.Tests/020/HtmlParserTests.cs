using System.Collections.Generic;
using GarreLix.Html.Parsers;
using Xunit;

namespace GarreLix.Tests
{
   [Collection("HtmlParser.QueryParamValue")]
   public class HtmlParserTests
   {
      [Fact]
      public void ParsesTreeAndWritesItBack()
      {
	 HtmlNodeCollection nodes = new HtmlParser().Parse(
	    "<html><head><style>p > b {}</style></head><body><p class=\"x\">a &amp; b<br></p><td>1</td><td>2</td><img src=\"cid:img1\"></body></html>");

	 HtmlElement_ html = (HtmlElement_)nodes[0];
	 HtmlElement_ body = html.SearchElement("body");
	 HtmlElement_ p = (HtmlElement_)body.Nodes[0];
	 Assert.Equal("x", p.Attributes["CLASS"].Value);
	 Assert.Equal("a & b", p.Text);
	 Assert.Same(body, p.Parent);
	 Assert.True(p.FirstChild.IsText());
	 Assert.Equal("<p class=\"x\">a &amp; b<br></p>", p.HTML);
	 Assert.Equal("<style>p > b {}</style>", html.SearchElement("style").HTML);
	 Assert.NotNull(((HtmlNode_)body.Nodes[1]).Next);
	 Assert.Null(((HtmlNode_)body.Nodes[2]).Next?.Next);

	 var ids = new List<string>();
	 body.GetEmbeddedResources("img", "src", ids);
	 Assert.Equal(new[] { "<img1>" }, ids);
	 var styles = new List<HtmlElement_>();
	 html.SearchElement("head").CollectElements("style", styles);
	 Assert.Single(styles);
      }

      [Fact]
      public void RestoresPostedValuesIntoFields()
      {
	 HtmlParser.QueryParamValue = name => name == "user" ? "ann" : "";
	 try {
	    HtmlNodeCollection nodes = new HtmlParser().Parse("<form><input name=\"user\"><input name=\"other\" value=\"o\"><textarea name=\"user\"></textarea></form>");
	    Assert.Equal("<form><input name=\"user\" value=\"ann\"><input name=\"other\" value=\"o\"><textarea name=\"user\">ann</textarea></form>", ((HtmlNode_)nodes[0]).HTML);
	 }
	 finally {
	    HtmlParser.QueryParamValue = null;
	 }
      }
   }
}
