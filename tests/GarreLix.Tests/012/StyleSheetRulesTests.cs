using System.Xml;
using Galrilix.Network.Emails.ViewModels;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's style groups as a draft stores them (StyleSheetViewModel.SaveToXml into css_group): two rules that both
   /// keep the default reference are two css nodes, and both come back on load.
   /// </summary>
   public class StyleSheetRulesTests
   {
      [Fact]
      public void TwoRulesWithTheDefaultReferenceAreBothSavedAndReloaded()
      {
         var doc = new XmlDocument();
         doc.LoadXml("<css_group />");
         var group = new StyleSheetViewModel { Name = "g" };
         group.Rules.Add(new TemplateReference { Order = 0 });
         group.Rules.Add(new TemplateReference { Order = 1 });

         Assert.True(group.SaveToXml(doc.DocumentElement));
         Assert.Equal(2, doc.DocumentElement.SelectNodes("css").Count);

         var loaded = new StyleSheetViewModel();
         loaded.LoadFromXml(doc.DocumentElement);
         Assert.Equal(2, loaded.Rules.Count);
      }
   }
}
