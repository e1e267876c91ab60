using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   public class FilterOperatorTests
   {
      [Fact]
      public void CreatesOperatorsWithTheirResourceTexts()
      {
	 FilterOperator and = FilterOperator.Create("&&");
	 Assert.IsType<AndOperator>(and);
	 Assert.Equal("&&", and.DisplayName);
	 Assert.Equal(new[] { "AND" }, and.Aliases);
	 Assert.Equal("({0}) AND ({1})", and.Format);
	 Assert.True(and.Matches("AND", true));
	 Assert.True(FilterOperator.Create("ends with").Matches("end", false));
      }

      [Fact]
      public void RefusesAnUnknownSymbol()
      {
	 Exception error = Assert.Throws<Exception>(() => FilterOperator.Create("And"));
	 Assert.Contains("'And'", error.Message);
      }
   }
}
