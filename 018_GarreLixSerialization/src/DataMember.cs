/*
 * Describes one serialized member: a name, a Status that starts as ValueCategory.Unknown, and an
 * owning CompositeNode held only through a WeakReference, so the member does not keep its owner
 * alive. ObjectPropertyMember adds the reflected PropertyInfo and FieldDataMember adds the
 * reflected FieldInfo, each exposed as a plain settable property.
 */
using System;
using System.Reflection;

namespace GarreLix.Serialization
{
    public class DataMember
    {

        private
            string key;
        public
            string Name
        {
            get => key;
            set => key = value;
        }

        public
            CompositeNode Owner
        {
            get
            {
                // Returns null both before Owner has ever been set and after the owning node has
                // been garbage collected.
                return ownerReference == null ? null : ownerReference.Target as CompositeNode;
            }
            set
            {
                // Assigning null still creates a WeakReference, whose Target is null, so the
                // getter then returns null.
                ownerReference = new System.WeakReference(value);
            }
        }

        public
            ValueCategory Status = ValueCategory.Unknown;

        private
            System.WeakReference ownerReference = null;

        public
            DataMember()
        {}
    }
}

namespace GarreLix.Serialization
{
    public class ObjectPropertyMember : DataMember
    {
        private
            System.Reflection.PropertyInfo property;
        public
            System.Reflection.PropertyInfo Property
        {
            get => property;
            set => property = value;
        }

        public
            ObjectPropertyMember()
        {}
    }
}

namespace GarreLix.Serialization
{
    public class FieldDataMember : DataMember
    {
        private
            System.Reflection.FieldInfo field;
        public
            System.Reflection.FieldInfo Field
        {
            get => field;
            set => field = value;
        }

        public
            FieldDataMember()
        {}
    }
}
