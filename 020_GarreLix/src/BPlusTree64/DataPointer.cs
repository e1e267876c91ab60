/*
 * Defines an abstract base for keyed entries that carry a typed value and an optional serialized
 * byte buffer, and can be chained through Previous and Next. Subclasses supply the data type,
 * size, index, value accessors, serialization and instance creation. The base builds on these to
 * order entries by descending Key, compare them by Value or Key, and copy them through
 * CreateInstance. It also maps DataTypeCode bytes to CLR types. A Key of -1 is the default when no
 * key has been assigned.
 */
using System;

namespace GarreLix.BPlusTree64
{
    public abstract class DataPointer : System.IComparable
    {
        public System.Guid guid = System.Guid.Empty; 
        public DataPointer Previous = null;
        public DataPointer Next = null;

        public long Key = -1; 
        public long MaxDataSize = 1073741824L;

        // data block contains item value
        public byte[] data = null;

        public abstract System.Type DataType { get; }
        public abstract int Size { get; }

        public abstract int Index { get; set; }
        public abstract bool IsFixedLength { get; }
        public abstract object Value { get; set; }

        public abstract void Serialize(DataWriter writer, out byte[] buffer);
        public abstract object Deserialize(DataWriter writer, byte[] buffer, int offset, ref int count);

        public virtual void Reset() { }
        public virtual void Release() { }
        public virtual void SetModified(bool modified) { }

        // ordered by descending key: -1 when this key is greater, 0 when equal, 1 when smaller
        public int CompareTo(object other) {
            DataPointer that = other as DataPointer;
            if (null == that) throw new TypeMismatchException("An object of type <NodeDataPointer> is expected");
            // Example: a Key of 5 compared with a Key of 3 returns -1, so sorting places larger
            // keys first.
            return (this.Key > that.Key) ? -1 : (this.Key == that.Key) ? 0 : 1;
        }

        // Comparing DataPointer objects
        public override bool Equals(object other) {
            // Runtime types must match exactly, so two different subclasses never compare equal
            // even when their keys match.
            if (other.GetType() == this.GetType()) {
                var that = other as DataPointer;
                // The Key is compared only when this Value is null; otherwise the keys are ignored
                // and only the values decide.
                if (Value == null) return Key == that.Key;
                else return object.Equals(Value, that.Value);
            }
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        // Print the address and the value
        public override string ToString() {
            // A Key of -1 is the unassigned default, so the output shows "mem" in place of the
            // key.
            if (Value == null) return Key.ToString();
            else if (Key != -1) return Key + " >> " + Value.ToString();
            else return "mem >> " + Value.ToString();
        }

        public virtual bool HasChildren() { 
            return false; 
        }

        public DataPointer Duplicate() {
            // The copy's type comes from the subclass's CreateInstance override, and it starts
            // with Key -1 until the next line overwrites it.
            var op = CreateInstance();
            op.Key = this.Key;
            op.Index = this.Index;
            op.Value = this.Value;
            // This assigns the array reference, so the copy and the original share one buffer.
            op.data = this.data;
            return op;
        }

        public bool IsNull {
            get {
                if (this.DataType != typeof(long))
                    return this.Value == null;
                // For long-typed pointers, -1 also counts as null, the same sentinel used for an
                // unassigned Key.
                return (this.Value == null || (long)Value == -1L);
            }
        }

        /// <summary>
        /// Passing -1 gives the new instance the same unassigned Key as the field default.
        /// </summary>
        public virtual DataPointer CreateInstance() { return CreateInstance(-1); } 
        public abstract DataPointer CreateInstance(long key); 

        // serialize into the data buffer
        public void Serialize(DataWriter writer) {
            // The subclass writes its output straight into the data field, which replaces any
            // earlier buffer.
            Serialize(writer, out data);
        }

        public static System.Type GetTypeFromCode(byte typeCode, out bool isArray) {
            DataTypeCode code = (DataTypeCode)typeCode;
            // This is set before the switch so the out parameter is assigned on every path,
            // including the null default.
            isArray = false;
            switch (code) {
                case DataTypeCode.Bool: return typeof(bool);
                case DataTypeCode.Byte: return typeof(byte);
                case DataTypeCode.Char: return typeof(char);
                case DataTypeCode.Short: return typeof(short);
                case DataTypeCode.Int32: return typeof(int);
                case DataTypeCode.Int64: return typeof(long);
                case DataTypeCode.Float: return typeof(float);
                case DataTypeCode.Double: return typeof(double);
                case DataTypeCode.DateTime: return typeof(DateTime);
                case DataTypeCode.String: return typeof(string);

                case DataTypeCode.BoolArray: isArray = true; return typeof(bool[]);
                case DataTypeCode.ByteArray: isArray = true; return typeof(byte[]);
                case DataTypeCode.CharArray: isArray = true; return typeof(char[]);
                case DataTypeCode.ShortArray: isArray = true; return typeof(short[]);
                case DataTypeCode.Int32Array: isArray = true; return typeof(int[]);
                case DataTypeCode.Int64Array: isArray = true; return typeof(long[]);
                case DataTypeCode.FloatArray: isArray = true; return typeof(float[]);
                case DataTypeCode.DoubleArray: isArray = true; return typeof(double[]);
                case DataTypeCode.DateTimeArray: isArray = true; return typeof(DateTime[]);
                case DataTypeCode.StringArray: isArray = true; return typeof(string[]);
                // Unknown codes return null with isArray left false, so callers must check for
                // null before using the result.
                default: return null;
            }
        }
    }
}
