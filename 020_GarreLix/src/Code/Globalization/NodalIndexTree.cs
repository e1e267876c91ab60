/*
 * Declares an XML validation callback, enums for read modes, value kinds and cache actions, and a
 * self-typed node-set interface.
 */
#region Using Directives

using System;
using GarreLix.FileSystem;

#endregion
namespace GarreLix.Code.Globalization
{
  /// <summary>
  /// Each handler must assign QuestionRaised before returning, since it is an out parameter.
  /// </summary>
  public delegate void ValidateHandler(string XMLFileText, out bool QuestionRaised);
}

namespace GarreLix.BPlusTree64
{
  public enum ReadMode
  {
    Read = 0,
    Write = 1
  }

  /// <summary>
  /// Members get implicit values from 0 in declaration order, Bool being 0 and Null 20, so
  /// inserting or reordering members changes them.
  /// </summary>
  public enum DataType
  {
    Bool,
    Byte,
    Char,
    Short,
    Int32,
    Int64,
    Float,
    Double,
    DateTime,
    String,
    Decimal,
    Guid,
    ByteArray,
    Object,
    TimeSpan,
    UInt16,
    UInt32,
    UInt64,
    SByte,
    Uri,
    Null
  }

  public enum CacheAction
  {
    None = 0,
    Insert = 1,
    Update = 2,
    Delete = 3,
    Clear = 4
  }
}

namespace GarreLix.FileSystem.Indexing.IndexTree
{
    #region NodeSet
    /// <summary>
    /// The constraint requires a provider to be a class with a parameterless constructor that
    /// implements this interface over itself, so each node is typed by its concrete set.
    /// </summary>
    public interface IIndexNodeSet<NodeSetProvider> where NodeSetProvider : class, IIndexNodeSet<NodeSetProvider>, new()
    {
        bool IsEmpty { get; }
        void Reset();
        void Compact();
        IndexNode<NodeSetProvider> GetNode(int index);
        void SetNode(IndexNode<NodeSetProvider> n, int index);
        void RemoveNode(int index);
    }

    #endregion

}
