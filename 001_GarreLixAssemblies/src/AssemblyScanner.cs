/*
 * Finds plugin types in managed DLLs under a directory tree and describes each one as a
 * PluginDescriptor. AssemblyScanner walks every directory recursively and skips files whose PE
 * header has no CLI data directory. It loads the remaining files and then does one of two things.
 * GetAssemblies groups concrete classes assignable to a named base type by assembly.
 * FindAttributedTypes groups classes that carry, or lack, a named attribute by relative file path.
 * Each match is instantiated so display properties can be read by reflection, and because the
 * scanner derives from MarshalByRefObject it can be called across an application-domain boundary.
 */
namespace GarreLix.Assemblies
{
   using System;

   /// <summary>
   /// Marker attribute with no data; Inherited = false means a derived type does not pick up the
   /// tag from its base.
   /// </summary>
   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
   public sealed class TypeTagAttribute : Attribute
   {
      public TypeTagAttribute()
      {}
   }
}

namespace GarreLix.Resources
{
   using System;

   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
   public sealed class ResourceTagAttribute : Attribute
   {
      public ResourceTagAttribute()
      {}
   }
}

namespace GarreLix.Assemblies
{
   using System;
   using System.Collections.Generic;
   using System.Reflection;
   using System.Runtime.InteropServices;

   /// <summary>
   /// An assembly carrying this attribute is dropped by the base-type scan before its types are
   /// read; the attribute scan does not check it.
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
   public sealed class ExcludeAssemblyAttribute : Attribute
   {
      public ExcludeAssemblyAttribute()
      {}
   }

   [Serializable]
   public partial class PluginDescriptor
   {
      /// <summary>
      /// ID is a fresh GUID string in the base-type scan and stays null in the attribute scan;
      /// [Serializable] lets the descriptor be copied across domains while RemoteInstance, a
      /// MarshalByRefObject, travels by reference.
      /// </summary>
      public string ID;
      public string TypeName { get { return this.type_name; } set { this.type_name = value; } }
      public string Name { get { return this.name; } set { this.name = value; } }
      public MarshalByRefObject RemoteInstance { get { return this.instance; } set { this.instance = value; } }

      public PluginDescriptor()
      {}

      /// <summary>
      /// Copies the string fields one by one and, where possible, asks the live instance to clone
      /// itself, so the copy does not share that instance.
      /// </summary>
      public PluginDescriptor Clone()
      {
         PluginDescriptor o = new PluginDescriptor();
         o.ID = this.ID;
         o.TypeName = this.TypeName;
         o.Name = this.Name;
         o.Summary = this.Summary;
         if (this.RemoteInstance != null)
         {
            // Finds a public method named Clone on the runtime type; if there is none, the call
            // throws, or the result is not a MarshalByRefObject, the copy's RemoteInstance stays
            // null.
            MethodInfo m = this.RemoteInstance.GetType().GetMethod("Clone");
            if (m != null)
            {
               try { o.RemoteInstance = m.Invoke(this.RemoteInstance, null) as MarshalByRefObject; }
               catch {}
            }
         }
         return o;
      }

      private string type_name;
      /// <summary>
      /// Name and Summary start as empty strings, but the scans assign the property values with "as
      /// string", so a non-string value stores null.
      /// </summary>
      private string name = "";
      public string Summary = "";
      private MarshalByRefObject instance;
   }

   public class AssemblyScanner : MarshalByRefObject
   {
      /// <summary>
      /// Type.GetType needs an assembly-qualified name unless the type lives in the calling
      /// assembly or mscorlib; the result has one entry per assembly that yielded at least one
      /// matching type.
      /// </summary>
      public AssemblyEntry[] GetAssemblies(string dir, string base_type_name)
      {
         Type implementation_type = Type.GetType(base_type_name);

         Dictionary<AssemblyEntry, List<PluginDescriptor>> definitions = new Dictionary<AssemblyEntry, List<PluginDescriptor>>();
         this.ScanDirectory(dir, dir, implementation_type, definitions);
         List<AssemblyEntry> module_definitions = new List<AssemblyEntry>();
         foreach (KeyValuePair<AssemblyEntry, List<PluginDescriptor>> kvp in definitions)
         {
            AssemblyEntry def = kvp.Key;
            // Descriptors is filled only here, once the whole recursive scan has finished
            // collecting into the list.
            def.Descriptors = kvp.Value.ToArray();
            module_definitions.Add(def);
         }
         return module_definitions.ToArray();
      }

      /// <summary>
      /// base_dir stays fixed through the recursion so each assembly's RelativeDir can be computed
      /// against the scan root.
      /// </summary>
      private void ScanDirectory(string base_dir, string dir, Type base_type, Dictionary<AssemblyEntry, List<PluginDescriptor>> definitions)
      {
         string[] files = System.IO.Directory.GetFiles(dir, "*.dll");
         foreach (string file in files)
         {
            if (!this.IsManagedAssembly(file)) continue;

            // Any failure loading or reflecting over this file is swallowed so one bad DLL does
            // not stop the scan; descriptors added before the failure are kept.
            try
            {
               Assembly assembly = Assembly.LoadFrom(file);

               AssemblyEntry module_definition = new AssemblyEntry();
               module_definition.Name = assembly.FullName;
               module_definition.BaseDir = base_dir;
               // Example: base_dir "C:\p\" and dir "C:\p\sub" give TrimEnd length 4, plus 1 for
               // the separator, so RelativeDir is "sub".
               module_definition.RelativeDir = dir == base_dir ? "" : dir.Substring(base_dir.TrimEnd('\\').Length + 1);
               module_definition.ID = null;
               object[] attributes = assembly.GetCustomAttributes(true);
               // Stays true unless ExcludeAssemblyAttribute is found among the assembly
               // attributes.
               bool has_category_attribute = true;
               foreach (object attribute in attributes)
               {
                  if (attribute is AssemblyTitleAttribute) module_definition.Title = (attribute as AssemblyTitleAttribute).Title;
                  else if (attribute is AssemblyDescriptionAttribute) module_definition.Summary = (attribute as AssemblyDescriptionAttribute).Description;
                  else if (attribute is ExcludeAssemblyAttribute) has_category_attribute = false;
                  else if (attribute is GuidAttribute) module_definition.ID = (attribute as GuidAttribute).Value;
               }
               if (!has_category_attribute) continue;
               // Without a GuidAttribute the ID is random, so it differs on every scan.
               if (module_definition.ID == null) module_definition.ID = Guid.NewGuid().ToString();
               Type[] types = assembly.GetTypes();
               foreach (Type type in types)
               {
                  // Keeps only concrete classes that the base type can be assigned from, which
                  // includes the base type itself if it is a non-abstract class.
                  if (!type.IsClass || !base_type.IsAssignableFrom(type) || type.IsAbstract) continue;

                  List<PluginDescriptor> defs;
                  // The assembly entry is added lazily, so assemblies with no matching type never
                  // appear in the result.
                  if (definitions.ContainsKey(module_definition)) defs = definitions[module_definition];
                  else
                  {
                     defs = new List<PluginDescriptor>();
                     definitions.Add(module_definition, defs);
                  }

                  PluginDescriptor def = new PluginDescriptor();
                  def.ID = Guid.NewGuid().ToString();
                  def.TypeName = type.FullName;
         
                  // CreateInstance uses the public parameterless constructor; if it is missing or
                  // throws, the outer catch abandons the remaining types of this assembly.
                  object o = type.Assembly.CreateInstance(type.FullName);
                  def.RemoteInstance = o as MarshalByRefObject;
                  // Summary is read only when a Name property exists.
                  PropertyInfo name_property = type.GetProperty("Name");
                  if (name_property != null)
                  {
                     def.Name = name_property.GetValue(o, null) as string;
                     name_property = type.GetProperty("Summary");
                     def.Summary = name_property.GetValue(o, null) as string;
                  }

                  defs.Add(def);
                  o = null;
               }
            }
            catch {}
         }

         string[] sub_dirs = System.IO.Directory.GetDirectories(dir);
         foreach (string sub_dir in sub_dirs)
         {
            this.ScanDirectory(base_dir, sub_dir, base_type, definitions);
         }
      }

      /// <summary>
      /// Shorthand that returns classes carrying the attribute.
      /// </summary>
      public Dictionary<string, List<PluginDescriptor>> FindAttributedTypes(string dir, string attribute_type_name)
      {
         return this.FindAttributedTypes(dir, attribute_type_name, true);
      }
      /// <summary>
      /// Keys are file paths relative to dir without the extension; values list matching classes
      /// from that file.
      /// </summary>
      public Dictionary<string, List<PluginDescriptor>> FindAttributedTypes(string dir, string attribute_type_name, bool with_attribute)
      {
         Dictionary<string, List<PluginDescriptor>> definitions = new Dictionary<string, List<PluginDescriptor>>();
         this.ScanDirectory(dir, dir, attribute_type_name, with_attribute, definitions);
         return definitions;
      }

      private void ScanDirectory(string base_dir, string dir, string attribute_type_name, bool with_attribute, Dictionary<string, List<PluginDescriptor>> definitions)
      {
         string[] files = System.IO.Directory.GetFiles(dir, "*.dll");
         foreach (string file in files)
         {
            if (!this.IsManagedAssembly(file)) continue;

            try
            {
               Assembly assembly = Assembly.LoadFrom(file);

               Type[] types = assembly.GetTypes();
               foreach (Type t in types)
               {
                  // Is this a class?
                  if (!t.IsClass) continue;

                  // Attributes are matched by full type name, so the attribute type need not be
                  // loadable here, and inherited attributes are ignored.
                  object[] attributes = t.GetCustomAttributes(false);
                  bool has_category_attribute = true;
                  foreach (object attribute in attributes)
                  {
                     if (attribute.GetType().FullName == attribute_type_name)
                     {
                        // Despite its name, the flag is false when the attribute is present.
                        has_category_attribute = false;
                        break;
                     }
                  }
                  // With with_attribute true, classes lacking the attribute are skipped; with it
                  // false, classes having it are skipped.
                  if ((with_attribute && has_category_attribute) || (!with_attribute && !has_category_attribute)) continue;

                  // Example: base_dir "C:\p" and file "C:\p\sub\A.dll" give "sub\A.dll", and
                  // cutting at the last period leaves the key "sub\A".
                  string name = file.Substring(base_dir.Length).TrimStart('\\');
                  int last_period_pos = name.LastIndexOf('.');
                  name = name.Substring(0, last_period_pos);

                  List<PluginDescriptor> defs;
                  if (definitions.ContainsKey(name))  defs = definitions[name];
                  else
                  {
                     defs = new List<PluginDescriptor>();
                     definitions.Add(name, defs);
                  }

                  PluginDescriptor def = new PluginDescriptor();
                  def.TypeName = t.FullName;
         
                  object o = t.Assembly.CreateInstance(t.FullName);
                  // This scan reads ShortName and Description rather than Name and Summary.
                  PropertyInfo name_property = t.GetProperty("ShortName");
                  if (name_property != null)
                  {
                     def.Name = name_property.GetValue(o, null) as string;
                     name_property = t.GetProperty("Description");
                     def.Summary = name_property.GetValue(o, null) as string;
                  }

                  defs.Add(def);
                  o = null;
               }
            }
            catch {}
         }

         string[] sub_dirs = System.IO.Directory.GetDirectories(dir);
         foreach (string sub_dir in sub_dirs)
         {
            this.ScanDirectory(base_dir, sub_dir, attribute_type_name, with_attribute, definitions);
         }
      }

      // http://stackoverflow.com/questions/116808/how-can-i-tell-whether-a-net-dll-is-a-managed-or-unmanaged-assembly
      private bool IsManagedAssembly(string file)
      {
         // Tells managed from native DLLs by reading the PE headers and checking whether
         // data-directory entry 14, the CLI header in the PE/COFF format, has a nonzero RVA.
         uint sigoffset, sig;
         ushort fileheader;
         ushort optheader;
         uint coffheaderoffset;
         uint metadataoffset;
         uint metadatasize;
         ushort optheadersize;
         ushort characteristics;
         ushort fileheaderpos;
         uint[] RVAs = new uint[16];
         uint[] sizes = new uint[16];

         System.IO.Stream stream = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
         System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

         // Offset 0x3C of the DOS header holds the file offset of the PE signature.
         stream.Position = 0x3C;
         sigoffset = reader.ReadUInt32();
         stream.Position = sigoffset;
         sig = reader.ReadUInt32();

         // PE Header
         fileheader = reader.ReadUInt16();
         optheader = reader.ReadUInt16();
         coffheaderoffset = reader.ReadUInt32();
         metadataoffset = reader.ReadUInt32();
         metadatasize = reader.ReadUInt32();
         optheadersize = reader.ReadUInt16();
         characteristics = reader.ReadUInt16();

         // Work out if 32 or 64 bit
         short ftype = reader.ReadInt16();
         // 0x10B is the PE32 optional-header magic; PE32+ has wider fields before the data
         // directories, so they start later.
         int dataDirOffset = ftype == 0x10B ? 96 : 112;
         fileheaderpos = Convert.ToUInt16(Convert.ToUInt16(stream.Position) + dataDirOffset - 2);
         stream.Position = fileheaderpos;
         // Reads 15 of the 16 directory entries, which is enough to reach index 14.
         for (int i = 0; i < 15; i++)
         {
            RVAs[i] = reader.ReadUInt32();
            sizes[i] = reader.ReadUInt32();
         }

         byte[] headers;
         if (RVAs[14] != 0)
         {
            headers = new byte[(long)sizes[14]];
            stream.Position = RVAs[14] % 8192 + 512;
            reader.ReadInt32();
            short majver = reader.ReadInt16();
            short minver = reader.ReadInt16();
         }
         stream.Close();

         // A nonzero CLI header RVA is the sole test for a managed assembly.
         return RVAs[14] != 0;
      }
   }
}

namespace GarreLix.Code.Generators
{
   using System;

   /// <summary>
   /// Marker for interfaces only; it carries no data and is not inherited.
   /// </summary>
   [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
   public sealed class GeneratorInterfaceAttribute : Attribute
   {
      public GeneratorInterfaceAttribute()
      {}
   }
}

namespace GarreLix.Code
{
   using System;

   /// <summary>
   /// A labelled source of string values: Label is read-only, ID can be reassigned, and each key
   /// maps to an array of values for reading but takes a single value when set.
   /// </summary>
   public interface ICodeSource
   {
      string Label { get; }

      string ID { get; set; }

      string[] GetValues(string key);

      void SetValue(string key, string value);
   }
}
