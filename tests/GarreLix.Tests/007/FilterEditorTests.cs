using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.View.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests.ViewLayer
{
   // API.EditFilter's dialog (FilterEditor) over the filter language: the record types it builds its output over, and
   // the filter members it reads. The dialog and its builder are WPF controls and are followed through the code; the
   // filter language's nodes need PresentationCore, so those tests run on Windows only.
   public class FilterEditorTests
   {
      [Fact]
      public void EachKindsTwoRecordGenerationsAreTheTablesRecords()
      {
	 Assert.Equal(typeof(AccessAccount2), typeof(_1185499956).BaseType);
	 Assert.Equal(typeof(AccessAccount), typeof(_2016555438).BaseType);
	 Type[] types;
	 try
	 {
	    types = typeof(_1185499956).Assembly.GetTypes();
	 }
	 catch (ReflectionTypeLoadException e)
	 {
	    // Under Mono the assembly's WPF types (FilterEditor ...) can't load; the record types can.
	    types = e.Types.Where(t => t != null).ToArray();
	 }
	 Type[] joined = types.Where(t => t.Namespace == "GarreLix.FileSystem.Data.FileSystemVShellDB").ToArray();
	 Assert.Equal(122, joined.Length);
	 // Each derives from a record mapped to a table (LINQ to SQL) or from its data-contract generation.
	 Assert.All(joined, t => Assert.Contains(t.BaseType.GetCustomAttributes(true), a => a.GetType().Name == "TableAttribute" || a.GetType().Name == "DataContractAttribute"));
      }

      static FilterExpression Parse(string text)
      {
	 bool fail;
	 FilterExpression filter = _1648551608.__149705280(new _45281535(), text, out fail);
	 Assert.False(fail);
	 return filter;
      }

      [WpfFact]
      public void TheOutputIsALambdaOverEitherGeneration()
      {
	 string text;
	 FilterExpression filter = Parse("AccountName == abc");
	 var mapped = (LambdaExpression)filter.GetExpressionTree(Expression.Parameter(typeof(_1185499956), "d"), out text);
	 Assert.True((bool)mapped.Compile().DynamicInvoke(new _1185499956 { AccountName = "abc" }));
	 Assert.False((bool)mapped.Compile().DynamicInvoke(new _1185499956 { AccountName = "xyz" }));
	 Assert.NotEqual("", text);
	 var contract = (LambdaExpression)filter.GetExpressionTree(Expression.Parameter(typeof(_2016555438), "d"), out text);
	 Assert.Equal(typeof(_2016555438), contract.Parameters[0].Type);
	 Assert.True((bool)contract.Compile().DynamicInvoke(new _2016555438 { AccountName = "abc" }));
	 Assert.False((bool)contract.Compile().DynamicInvoke(new _2016555438 { AccountName = "xyz" }));
      }

      [WpfFact]
      public void ACopyIsANewTemplateOfTheSameKindAndContext()
      {
	 var root = new _45281535() { Context = new RootToken() };
	 FilterExpression copy = root.CreateCopy();
	 Assert.IsType<_45281535>(copy);
	 Assert.NotSame(root, copy);
	 Assert.Same(root.Context, copy.Context);
      }

      [WpfFact]
      public void AFilterTokenIsTheParseTokensText()
      {
	 var token = new FilterToken(new QueryToken { Text = "AccountName", Offset = 2 }, true);
	 Assert.Equal("AccountName", token.QueryText);
	 Assert.Equal(2, token.Offset);
	 Assert.True(token.QuerySyntaxSpaceSync);
      }
   }
}
