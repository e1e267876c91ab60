using System;
using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   public class FilterLanguageTests
   {
      static FilterExpression Parse(string text, out bool hasError)
      {
	 return QueryParser.ParseQuery(new MetaFilterLeaf() { Context = new RootToken() }, text, out hasError);
      }

      [WpfFact]
      public void ParsesFieldTermsJoinedByAnd()
      {
	 bool hasError;
	 SearchNode root = (SearchNode)Parse("FileID == abc && MetaInfo contains x", out hasError);
	 Assert.False(hasError);
	 SearchGroup group = Assert.Single(root.Groups);
	 Assert.Equal("&&", group.Operator.Symbol);
	 Assert.IsType<MetaFilterLeaf>(group.Node);
	 Assert.Contains(root.Children, c => c is FieldDescriptor2 && ((FieldDescriptor2)c).PropertyName == "__390303800");
      }

      [WpfFact]
      public void TakesTheParsersErrorPaths()
      {
	 bool hasError;
	 Assert.Null(Parse("(FileID == abc", out hasError));
	 Assert.True(hasError);
	 Assert.Null(Parse("Unknown == 1", out hasError));
	 Assert.True(hasError);
	 Assert.Null(Parse("", out hasError));
	 Assert.False(hasError);
	 Assert.NotNull(Parse("!(FileID == abc)", out hasError));
	 Assert.False(hasError);
      }

      [WpfFact]
      public void ResourceStringsFallBackToTheDefaultThenTheKey()
      {
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 Assert.Equal("({0})", QueryParser.GetResourceString("HintQ", "none"));
	 Assert.Equal("Size", QueryParser.GetResourceString("_00000001", "Size"));
	 Assert.Equal("_00000002", QueryParser.GetResourceString("_00000002"));
      }

      static FilterCriterion Row(string dataType, string options, string value)
      {
	 FilterCriterion row = new FilterCriterion(null, "Size", "Size", null) { DataType = dataType, IsActive = true };
	 row.Rules = new[] { new FilterRule(options, options, null, true) };
	 row.FilterValue = value;
	 return row;
      }

      [Fact]
      public void FilterRowsWriteTheirConditionAsFilterText()
      {
	 Assert.Equal("!( Size contains \"a b\" )", Row("String", "!contains", "a b").FilterExpression);
	 Assert.Equal("Size >= 1 && Size < 5", Row("Numeric", "range[)", "1,5").FilterExpression);
	 Assert.Equal("( Size <= 1 || Size > 5 )", Row("Numeric", "!range(]", "1,5").FilterExpression);
	 Assert.Equal("Size > 3", Row("Numeric", ">", "3").FilterExpression);
	 Assert.Null(Row("Numeric", ">", " ").FilterExpression);
      }

      [Fact]
      public void RefusesARangeWithOneBound()
      {
	 Assert.Throws<IndexOutOfRangeException>(() => Row("Numeric", "range[]", "5").FilterExpression);
      }
   }
}
