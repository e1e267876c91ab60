/*
 * Builds a chain of sort criteria for a paged file view and turns it into a LINQ member-access
 * path. CompositeKeyOrderBehavior.BuildChildren fills Items with the criterion nodes it picks.
 * Each reference node's Append adds one member access, named by its Property, to a path that
 * starts at a parameter of ItemType. It stores the parameter and path in its Next node's
 * SortContext and hands off to Next. With no Next, it reports success and leaves last null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class PagedFileView2:DependencyObject,IPagedDocument
{
public partial class CompositeKeyOrderBehavior<ItemType>:AppendResult
{
/// <summary>
/// Items is replaced on every call, not merged with earlier children.
/// </summary>
protected override void BuildChildren()
{
// There are four base nodes, or six when FileSystemSyncView.IsInitialized is set. When
// DisableDefaultSort is false, every node gets default sorting back. The first GroupMarker in
// SortSource.Criteria is also appended, giving seven items at most, and the break skips any later
// markers. When DisableDefaultSort is true, the constructor flags stay as given and SortSource is
// never read.
List<AppendResult>criteria;AppendResult criterion;criteria=new
List<AppendResult>(new AppendResult[4]{new ApplicationIdSortOrder<ItemType>(false,false,false,false),new
ApplicationIdBehavior<ItemType>(false,false,false,false),new AssocWeightSortCriterion<ItemType>(true,true,false,false)
,new CmdLineParametersSortCriterion<ItemType>(true,false,false,false)});if(FileSystemSyncView.IsInitialized)criteria.AddRange(new
AppendResult[2]{new ApplicationRefNode<ItemType>(false,false,false)
,new FileImageRefNode<ItemType>(false,false,false)});if(!DisableDefaultSort){foreach(AppendResult item in criteria){criterion=item;criterion.
DisableDefaultSort=false;}if(SortSource!=null)foreach(AppendResult column in SortSource.Criteria){criterion=column;if(criterion is
GroupMarker){criteria.Add(criterion);break;}}}Items=criteria.ToArray();}}public class
ApplicationRefNode<ItemType>:AppendResult{private AppendResult nextNode=null;protected ShellDataQuery @set=null
;public ApplicationRefNode():base(){IsGroupOnly=true;DisableDefaultSort=false;}public ApplicationRefNode(bool isFileAttribute,
bool isSet,bool isNegated):base(){IsFileAttribute=isFileAttribute;IsSet=isSet;IsGroupOnly=true;
// CloneNode copies the @set reference, so a clone shares the query its original built. AppendAll
// runs Append once. If that succeeded and the returned last has a Continuation, it continues from
// there with the same Enum. Enum is passed by ref, so any node can replace the sequence. The
// overload without descending passes null.
IsNegated=isNegated;DisableDefaultSort=false;}public override AppendResult CreateInstance(){return new
PagedFileView2.ApplicationRefNode<ItemType>();}public override AppendResult CloneNode(){AppendResult node=base.
CloneNode();(node as PagedFileView2.ApplicationRefNode<ItemType>).@set=@set;return node;}public override string
Name{get{return "DataProcApplicationRef";}}public override string Property{get{return
"__1933373991";}}public override AppendResult Next{get{return nextNode;}set{nextNode=value;}}public
override void AppendAll<T>(ref IEnumerable<T>Enum,out bool succeeded){AppendResult
last;this.Append<T>(ref Enum,out last,out succeeded);if(last!=null&&last.Continuation!=null&&succeeded)last.
Continuation.AppendAll<T>(ref Enum,out succeeded);}public override void Append<T>
(ref IEnumerable<T>Enum,out AppendResult last,out bool succeeded){this.Append<T>
(ref Enum,null,out last,out succeeded);}public override void Append<T>(ref
IEnumerable<T>Enum,bool?descending,out AppendResult last,out bool succeeded){succeeded=
true;last=null;if(Next!=null){System.Linq.Expressions.Expression member;System.Linq.Expressions.
ParameterExpression parameter;parameter=SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof
(ItemType),"d");member=SortContext.CachedMemberSource==null?System.Linq.Expressions.Expression.PropertyOrField
(parameter,"__1933373991"):System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,
"__1933373991");Next.SortContext.CachedParameter=parameter;Next.SortContext.CachedMemberSource=member;Next.Append<
T>(parameter,member,ref Enum,descending,out last,out succeeded);}}public override void Append<T>(System.Linq.
Expressions.ParameterExpression parameter,System.Linq.Expressions.Expression source,ref
IEnumerable<T>Enum,bool?descending,out AppendResult last,out bool succeeded){succeeded=
true;last=null;if(Next!=null){SortContext.CachedParameter=parameter;SortContext.CachedMemberSource=
source;source=System.Linq.Expressions.Expression.PropertyOrField(source,"__1933373991");
// With nothing cached, the path given to Next is d.Property over a new parameter d of ItemType.
// With a cached member source, the member is added to that source, so two chained reference nodes
// give d.A.B. The expression overload first records the incoming parameter and source in this
// node's own SortContext. BuildChildren makes a fresh ShellDataQuery and takes each FileNode's
// SortNode from SortedItems as a child, with default sorting on.
Next.SortContext.CachedParameter=parameter;Next.SortContext.CachedMemberSource=source;Next.Append<
T>(parameter,source,ref Enum,descending,out last,out succeeded);}}protected
override void BuildChildren(){@set=new ShellDataQuery();@set.BuildDescriptors(true);List<AppendResult>children=new
List<AppendResult>();foreach(FileNode node in @set.SortedItems){children.Add(node.SortNode);node.SortNode.
DisableDefaultSort=false;}Items=children.ToArray();}}public class FileImageRefNode<ItemType>:AppendResult{private
AppendResult nextNode=null;protected FileListView17 @set=null;public FileImageRefNode():base(){IsGroupOnly=true;
// Both constructors set the node group-only with default sorting on. @set stays null until
// BuildChildren runs.
DisableDefaultSort=false;}public FileImageRefNode(bool isFileAttribute,bool isSet,bool isNegated):base(){
IsFileAttribute=isFileAttribute;IsSet=isSet;IsGroupOnly=true;IsNegated=isNegated;DisableDefaultSort=false;
}public override AppendResult CreateInstance(){return new PagedFileView2.FileImageRefNode<ItemType>();}public
override AppendResult CloneNode(){AppendResult node=base.CloneNode();(node as PagedFileView2.FileImageRefNode<
ItemType>).@set=@set;return node;}public override string Name{get{return "FileImageRef";}}public
override string Property{get{return "_1611905441";}}public override AppendResult Next{get{return
nextNode;}set{nextNode=value;}}public override void AppendAll<T>(ref
IEnumerable<T>Enum,out bool succeeded){AppendResult last;this.Append<T>(ref Enum,out last,
out succeeded);if(last!=null&&last.Continuation!=null&&succeeded)last.Continuation.AppendAll<T>(ref
Enum,out succeeded);}public override void Append<T>(ref IEnumerable<T>Enum,out
AppendResult last,out bool succeeded){this.Append<T>(ref Enum,null,out last,out
succeeded);}public override void Append<T>(ref IEnumerable<T>Enum,bool?descending,
out AppendResult last,out bool succeeded){succeeded=true;last=null;if(Next!=null){System.Linq.
Expressions.Expression member;System.Linq.Expressions.ParameterExpression parameter;parameter=SortContext.CachedParameter ??
System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");member=SortContext.CachedMemberSource==
null?System.Linq.Expressions.Expression.PropertyOrField(parameter,"_1611905441"):System.Linq.Expressions.
Expression.PropertyOrField(SortContext.CachedMemberSource,"_1611905441");Next.SortContext.CachedParameter=parameter;
// Next gets a path ending in this node's Property, so a following node extends that path instead
// of starting again from d.
Next.SortContext.CachedMemberSource=member;Next.Append<T>(parameter,member,ref Enum,descending,out last,out
succeeded);}}public override void Append<
T>(System.Linq.Expressions.ParameterExpression parameter,System.Linq.Expressions.Expression
source,ref IEnumerable<T>Enum,bool?descending,out AppendResult last,out bool
succeeded){succeeded=true;last=null;if(Next!=null){SortContext.CachedParameter=parameter;
// BuildChildren below replaces @set with a new FileListView17 on each call and collects the
// SortNode of every item in SortedItems. ChildrenBehavior after it has an empty BuildChildren. Its
// Append overloads pass on the parameter but clear Next's CachedMemberSource and call the overload
// without an expression, so Next starts a new path at the parameter.
SortContext.CachedMemberSource=source;source=System.Linq.Expressions.Expression.PropertyOrField(
source,"_1611905441");Next.SortContext.CachedParameter=parameter;Next.SortContext.CachedMemberSource=
source;Next.Append<T>(parameter,source,ref Enum,descending,out last,out
succeeded);}}protected override void BuildChildren(){@set=new FileListView17();@set.BuildRecords(true);List<
AppendResult>children=new List<AppendResult>();foreach(FileNode node in @set.SortedItems){children.Add(node.SortNode);node.
SortNode.DisableDefaultSort=false;}Items=children.ToArray();}}public class ChildrenBehavior<ItemType>:
GroupMarker{public override string TableKey{get{return "_1243372748";}}private AppendResult
nextNode=null;public ChildrenBehavior():base(){IsGroupOnly=true;}public override string Name{get{return
"CurrentTable";}}public override string Property{get{return "__1879299157";}}public override AppendResult
Next{get{return nextNode;}set{nextNode=value;}}public override AppendResult CreateInstance(){return
new PagedFileView2.ChildrenBehavior<ItemType>();}public override void AppendAll<T>(ref
IEnumerable<T>Enum,out bool succeeded){AppendResult last;this.Append<T>(ref Enum,out last,
out succeeded);if(last!=null&&last.Continuation!=null&&succeeded)last.Continuation.AppendAll<T>(ref
Enum,out succeeded);}public override void Append<T>(ref IEnumerable<T>Enum,out
AppendResult last,out bool succeeded){this.Append<T>(ref Enum,null,out last,out
succeeded);}public override void Append<T>(ref IEnumerable<T>Enum,bool?descending,
out AppendResult last,out bool succeeded){succeeded=true;last=null;if(Next!=null){Next.
SortContext.CachedParameter=SortContext.CachedParameter;Next.SortContext.CachedMemberSource=null;Next.Append<
T>(ref Enum,descending,out last,out succeeded);}}public override void Append<
T>(System.Linq.Expressions.ParameterExpression parameter,System.Linq.Expressions.Expression
source,ref IEnumerable<T>Enum,bool?descending,out AppendResult last,out bool
succeeded){succeeded=true;last=null;if(Next!=null){Next.SortContext.CachedParameter=
parameter;Next.SortContext.CachedMemberSource=null;Next.Append<T>(ref Enum,descending,out
last,out succeeded);}}protected override void BuildChildren(){}}
/// <summary>
/// These delegates are private to PagedFileView2. They return a model, return an int, take a first
/// index and a count, or take a model.
/// </summary>
private delegate ItemCollectionModel DispatcherCreateDelegate();private delegate int CountProvider();private delegate void
DispatcherLoadDelegate(int first,int count);private delegate void DispatcherRegisterDelegate(ItemCollectionModel model);}
}
