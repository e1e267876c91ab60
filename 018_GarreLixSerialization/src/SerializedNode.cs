/*
 * Abstract base for serialized nodes: subclasses supply the ID, stream reading and writing,
 * inspection and conversion back to an object. The owning serializer is held weakly, so Parent
 * returns null once it is gone; IsSerializable starts true.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace GarreLix.Serialization
{
    public abstract class SerializedNode
    {
        public abstract NodeItem ID { get; set; }
        public abstract void WriteTo(Stream stream);
        public abstract void Inspect(Object value, out DataExportMode mode);
        public abstract Boolean ReadFrom(Stream stream);
        public abstract void ToObject(out Object value);

        public SerializerBase Parent
        {
            get { var value = parentReference != null ? parentReference.Target as SerializerBase : null; return value; }
            set { parentReference = new WeakReference(value); }
        }
        private WeakReference parentReference = null;
        public Boolean IsSerializable = true;
    }
}
