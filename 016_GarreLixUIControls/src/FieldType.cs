/*
 * Lists the value kinds a field can hold, from primitives and common framework types to
 * enumerations, objects and nullables, and declares delegates that act on, create, or pick a
 * PropertySheet for a given Type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.UIControls
{
    public enum FieldType
    {
        /// <summary>
        /// Being zero, Unknown is the default value of any FieldType that is never assigned.
        /// </summary>
        Unknown = 0,
        Boolean = 1,
        Byte = 2,
        SByte = 3,
        Int16 = 4,
        UInt16 = 5,
        Int32 = 6,
        UInt32 = 7,
        Int64 = 8,
        UInt64 = 9,
        Single = 10,
        Double = 11,
        Decimal = 12,
        Char = 13,
        String = 14,
        ByteArray = 15,
        TimeSpan = 16,
        DateTimeOffset = 17,
        Enumeration = 18,
        DateTime = 19,
        Uri = 20,
        Version = 21,
        Guid = 22,
        Object = 23,
        Nullable = 24
    }

    public delegate void ItemAction(PropertySheet sender);
    public delegate PropertySheet ItemFactory();
    public delegate PropertySheet TypeResolver(Type type);
}
