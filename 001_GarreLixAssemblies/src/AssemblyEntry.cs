namespace GarreLix.Assemblies
{
   using System;

   /// <summary>
   /// One scanned assembly and the plug-in classes found in it, as AssemblyScanner.GetAssemblies
   /// fills it. Serializable so it is copied out of the scanner's application domain.
   /// </summary>
   [Serializable]
   public class AssemblyEntry
   {
      public string ID;
      public string Name;
      public string Title;
      public string Summary;
      public string BaseDir;
      public string RelativeDir;
      public PluginDescriptor[] Descriptors;
   }
}

namespace GarreLix.Code
{
   /// <summary>
   /// Anything that carries a settable identifier, such as a VShell plug-in.
   /// </summary>
   public interface IIdentifiable
   {
      string ID { get; set; }
   }
}
