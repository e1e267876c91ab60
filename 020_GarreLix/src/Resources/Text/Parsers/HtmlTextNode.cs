/*
 * Holds a run of text in a parsed HTML tree and writes it back out, HTML-encoding it unless the
 * node is marked raw or its parent reports a raw context.
 */
namespace GarreLix.Resources.Text.Parsers
{
	///<summary>
	///Summary for HtmlTextNode.
	///</summary>
	public class HtmlTextNode : GarreLix.Html.Parsers.HtmlNode_
	{
		///<summary>
		///Constructor
		///</summary>
		public HtmlTextNode(
			string text)
		{
		  content = text;
		}
	    
	  protected string content;
	  [System.ComponentModel.Description("The text located in this text node"), System.ComponentModel.Category("General")]
	  public string Text
	  {
      get { return this.content; }
      set { content = value; }
	  }

    public bool IsRaw = false;

    public override string ToString()
    {
      return Text;
    }

    internal bool IsInRawContext
    {
      get
      {
        // A node with no parent, such as one not yet attached to a tree, counts as outside raw
        // content.
        if (parent == null)
        {
          return false;
        }
        return parent.IsInRawContext;
      }
    }

    public override string OuterHtml
    {
      get
      {
        if (IsRaw || IsInRawContext)
        {
          // Raw text (a comment) and text inside raw content go out exactly as stored.
          return Text;
        }
        else
        {
          return Encoder.HtmlEncode(Text);
        }
      }
    }

    public override string OuterXhtml
    {
      get
      {
        // Unlike OuterHtml, this encodes even when IsRaw is set or the parent context is raw.
        return Encoder.HtmlEncode(Text, true);
      }
    }

  }
}
