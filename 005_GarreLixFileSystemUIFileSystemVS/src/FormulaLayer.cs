/*
 * Defines query-parser nodes: two abstract bases that carry a text and caption or a pair of
 * values, and a WrapperRule that decorates an inner node. WrapperRule forwards most of its state
 * to Inner and matches input against its Items list. When nothing matches, it falls back to Inner,
 * unless AllowEmpty is set. Items can be filled once through the Searcher delegate on the first
 * BeginRender, and that completion is marshalled to the dispatcher thread. Cloning goes through
 * CreateNode and CopyStateTo, and Inner must exist before forwarded properties are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public abstract class ValueBoundRule:SearchNode2
  {
    string text=null;
    public string Text
    {
      get
      {
        return text;
      }
      set
      {
        text=value;
      }
    }

    public string Caption=null;

    /// <summary>
    /// The base state is copied first; Text and Caption are added only when the target is a
    /// ValueBoundRule, so other targets receive just the base state.
    /// </summary>
    protected override void CopyStateTo(SearchNode2 target)
    {
      base.CopyStateTo(target);
      if(target is ValueBoundRule)
      {
        (target as ValueBoundRule).Text=Text;
        (target as ValueBoundRule).Caption=Caption;
      }
    }
  }

  public abstract class PairedValueRule:SearchNode2
  {
    string firstValue;
    public virtual string FirstValue
    {
      get
      {
        return firstValue;
      }
      set
      {
        firstValue=value;
      }
    }
    string secondValue;
    public virtual string SecondValue
    {
      get
      {
        return secondValue;
      }
      set
      {
        secondValue=value;
      }
    }
    /// <summary>
    /// In this class the getter yields an empty string and assignments are discarded; only a
    /// subclass override gives Placeholder real storage.
    /// </summary>
    public virtual string Placeholder
    {
      get
      {
        return "";
      }
      set
      {
      }
    }
    /// <summary>
    /// Placeholder is copied through its virtual setter, so it reaches the clone only when the
    /// target's type overrides the property.
    /// </summary>
    protected override void CopyStateTo(SearchNode2 target)
    {
      base.CopyStateTo(target);
      if(target is PairedValueRule)
      {
        (target as PairedValueRule).FirstValue=FirstValue;
        (target as PairedValueRule).SecondValue=SecondValue;
        (target as PairedValueRule).Placeholder=Placeholder;
      }
    }
  }

  public class WrapperRule:SearchNode2
  {
    public override FilterExpression ContainingNode
    {
      get
      {
        return base.ContainingNode;
      }
      // Keeps Inner's container in step with this node's, so that tokens Inner produces attach to
      // the same container as the wrapper's own.
      set
      {
        base.ContainingNode=value;
        if(Inner!=null)
          Inner.ContainingNode=ContainingNode;
      }
    }
    /// <summary>
    /// The getter and setter dereference Inner with no check, so Inner must be set before this
    /// property or the other forwarded ones are used.
    /// </summary>
    public override ValueAssignedHandler PrimaryBrush
    {
      set
      {
        Inner.PrimaryBrush=value;
      }
      get
      {
        return Inner.PrimaryBrush;
      }
    }
    ValueAssignedHandler secondaryBrush=null;
    /// <summary>
    /// The getter returns the handler as assigned. Inner receives a wrapper that first calls it and
    /// then calls Observer with Inner as the node. Observer is read when the wrapper runs, so a
    /// later assignment to Observer still takes effect. Assigning null clears Inner's handler.
    /// </summary>
    public override ValueAssignedHandler SecondaryBrush
    {
      set
      {
        secondaryBrush=value;
        if(value!=null)
        {
          Inner.SecondaryBrush=new ValueAssignedHandler((v,e,tks)=>{
            value(v,e,tks);
            if(Observer!=null)
              Observer(Inner,v,e,tks);
          });
        }
        else
          Inner.SecondaryBrush=null;
      }
      get
      {
        return secondaryBrush;
      }
    }
    public override TokenHandler Style
    {
      set
      {
        Inner.Style=value;
      }
      get
      {
        return Inner.Style;
      }
    }
    public override RootToken Context
    {
      set
      {
        Inner.Context=value;
      }
      get
      {
        return Inner.Context;
      }
    }
    public override int Depth
    {
      set
      {
        Inner.Depth=value;
      }
      get
      {
        return Inner.Depth;
      }
    }
    public override FilterExpression Origin
    {
      set
      {
        Inner.Origin=value;
      }
      get
      {
        return Inner.Origin;
      }
    }
    SearchNode2 inner=null;
    public SearchNode2 Inner
    {
      get
      {
        return inner;
      }
      // Assigning Inner pushes the current ContainingNode into it, so the inner node joins the
      // wrapper's container whichever of the two is set first.
      set
      {
        inner=value;
        if(inner!=null)
          inner.ContainingNode=ContainingNode;
      }
    }
    bool allowEmpty=false;
    public bool AllowEmpty
    {
      set
      {
        allowEmpty=value;
      }
      get
      {
        return allowEmpty;
      }
    }
    /// <summary>
    /// Clones through CopyStateTo, which gives the copy its own Inner built by Inner.CreateNode.
    /// </summary>
    public override FilterExpression CreateNode()
    {
      var ret=new WrapperRule();
      CopyStateTo(ret);
      return ret;
    }
    string[] items=null;
    public string[] Items
    {
      get
      {
        return items;
      }
      set
      {
        items=value;
      }
    }
    public NodeValueHandler Observer=null;
    public string CurrentMatch=null;
    /// <summary>
    /// The Items array and the Searcher delegate are assigned by reference, so a clone shares them
    /// with this node, while Inner is a fresh node.
    /// </summary>
    protected override void CopyStateTo(SearchNode2 target)
    {
      // The copy gets its Inner before the base copies Context and the other state forwarded to it.
      if(target is WrapperRule)
        (target as WrapperRule).Inner=Inner==null?null:Inner.CreateNode() as SearchNode2;
      base.CopyStateTo(target);
      if(target is WrapperRule)
      {
        (target as WrapperRule).Items=Items;
        (target as WrapperRule).AllowEmpty=AllowEmpty;
        (target as WrapperRule).Searcher=Searcher;
      }
    }
    public ChildNamesResolver Searcher=null;
    /// <summary>
    /// Set after the first CompleteRender; from then on BeginRender completes synchronously and
    /// Searcher is not invoked again.
    /// </summary>
    protected bool completed=false;

    public override void ResetToken()
    {
      base.ResetToken();
      Inner.ResetToken();
    }

    /// <summary>
    /// With a Searcher and no earlier completion, the delegate runs asynchronously with Tag and
    /// this node. Otherwise a completed result is built and CompleteRender is called at once on the
    /// caller's thread. Either way, the caller's callback travels inside the AsyncContext.
    /// </summary>
    public override IAsyncResult BeginRender(Dispatcher dispatcher,AsyncCallback callback)
    {
      var context=new AsyncContext();
      context.Dispatcher=dispatcher;
      context.Callback=callback;
      if(!completed&&Searcher!=null)
        return Searcher.BeginInvoke(Tag,this,new AsyncCallback(CompleteRender),context);
      else
      {
        var result=new CompletedAsyncResult();
        result.AsyncState=context;
        CompleteRender(result);
        return result;
      }
    }

    /// <summary>
    /// When called off the dispatcher's thread, it re-enters itself through Dispatcher.Invoke,
    /// which blocks the calling thread until the UI-thread pass finishes. EndInvoke is only reached
    /// on the asynchronous path, because the test matches the one in BeginRender.
    /// </summary>
    void CompleteRender(IAsyncResult result)
    {
      var context=result.AsyncState as AsyncContext;
      if(!context.Dispatcher.CheckAccess())
        context.Dispatcher.Invoke(new Action<IAsyncResult>(CompleteRender),new object[]{result});
      else
      {
        if(!completed&&Searcher!=null)
          Items=Searcher.EndInvoke(result);
        if(context.Callback!=null)
          context.Callback(result);
        completed=true;
      }
    }

    public override bool FindLeafHits(int position,string prefix,out List<QueryToken> Hits,out string hint)
    {
      return FindHits(position,prefix,out Hits,out hint);
    }

    /// <summary>
    /// Example: with Items {"alpha","alps","beta"}, the prefix "al" gives two hits and Folder. "b"
    /// gives one hit and File, or Folder in Quote mode. "x" defers to Inner unless AllowEmpty is
    /// set. An empty prefix matches every item, because StartsWith("") is true.
    /// </summary>
    public override bool FindHits(int position,string prefix,out List<QueryToken> Hits,out string hint)
    {
      DisplayText="";
      hint="";
      // In Bracket mode no suggestions are offered and the call still reports success.
      if(QueryToken.Mode==QueryToken.ParseMode.Bracket)
      {
        Hits=null;
        return true;
      }
      else
      {
        Hits=new List<QueryToken>();
        var ss=from s in Items where s.StartsWith(prefix) select s;
        if(ss.Count()==0)
        {
          if(AllowEmpty)
          {
            ParseResult=NodeKind.Item;
            return false;
          }
          else
            return Inner.FindHits(position,prefix,out Hits,out hint);
        }
        else
        {
          foreach(var s in ss)
          {
            var t=QueryParser.DefaultNode.CreateNode();
            t.Text=s;
            t.Offset=position;
            t.Kind=QueryToken.NodeKind.Value;
            // Each suggestion continues with the wrapper's container, not with this node.
            t.Successor=ContainingNode;
            Hits.Add(t);
          }
          if(Hits.Count>1||(Hits.Count==1&&QueryToken.Mode==QueryToken.ParseMode.Quote))
          {
            // The add-item hint is shown only when the typed prefix is blank and the list is not
            // allowed to stay empty.
            if(!AllowEmpty&&prefix.Trim()=="")
              hint=string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AddNewListItemFmt,Inner.PrimaryText,Inner.SecondaryText);
            ParseResult=NodeKind.Folder;
          }
          else
            ParseResult=NodeKind.File;
          return true;
        }
      }
    }

    /// <summary>
    /// Among the items MatchAt accepts at position, the longest wins. If both "ab" and "abc" match,
    /// "abc" is taken and consumed starts at 3, before SkipWhitespace adjusts it.
    /// </summary>
    public override bool ParseToken(int position,string searchText,QueryToken previous,out int consumed,out List<QueryToken> tokens,out int errorPosition)
    {
      DisplayText="";
      consumed=0;
      errorPosition=-1;
      tokens=new List<QueryToken>();
      var ss=from s in Items where QueryParser.MatchAt(s,position,searchText) orderby s.Length descending select s;
      if(ss.Count()==0)
      {
        if(AllowEmpty)
        {
          ParseResult=NodeKind.Item;
          // On a miss with AllowEmpty, the error is reported at the start position and nothing is
          // consumed.
          errorPosition=position;
          return false;
        }
        else
          return Inner.ParseToken(position,searchText,previous,out consumed,out tokens,out errorPosition);
      }
      else
      {
        var tk=QueryParser.DefaultNode.CreateNode();
        tk.Text=ss.First();
        tk.Offset=position;
        tk.Kind=QueryToken.NodeKind.Value;
        // When the token is later updated, it leaves OpeningTokens and this node's token set, and
        // then Style is applied to it, if a Style is present.
        tk.SetUpdateHandler(((t)=>{OpeningTokens.Remove(t);
          RemoveTokenFrom(t);
          if(Style!=null)
            Style(t);
        }));
        tokens.Add(tk);
        CurrentMatch=tk.Text;
        consumed+=tk.Text.Length;
        QueryParser.SkipWhitespace(position,searchText,tokens,IsExpanded,ref consumed);
        // A detached container cannot take tokens itself, so the token attaches to its root node;
        // a Depth of -1 is passed on as 1.
        if(ContainingNode is SearchNode&&(ContainingNode as SearchNode).IsDetached)
          (ContainingNode as SearchNode).RootNode.AttachToken(tk,this,(Depth==-1?1:Depth),previous);
        else
          ContainingNode.AttachToken(tk,this,(Depth==-1?1:Depth),previous);
        ParseResult=NodeKind.Link;
        // Both brushes run after the token is attached, receiving the matched text and the token
        // list.
        if(PrimaryBrush!=null)
          PrimaryBrush(CurrentMatch,false,tokens);
        if(SecondaryBrush!=null)
          SecondaryBrush(CurrentMatch,false,tokens);
        return true;
      }
    }

    public override Expression ToExpression(Expression source,Expression parameter,bool flag,out string error)
    {
      throw new Exception("tmp");
    }
  }
}
