/*
 * Property-backed member descriptor: it wraps a PropertyInfo and hands its PropertyType to
 * MemberDescriptor.Initialize for classification.
 */
using System;
using System.Reflection;

namespace GarreLix.Serialization
{
    public class PropertyMemberDescriptor : MemberDescriptor
    {
        private PropertyInfo property = null;

        public System.Reflection.PropertyInfo Property
        {
            get { return property; }
            set { property = value; }
        }

        #region Analyze and Create Delegates

        /// <summary>
        /// Property must be set before Initialize runs; a null Property throws
        /// NullReferenceException here.
        /// </summary>
        protected override Type GetMemberType() { return Property.PropertyType; }

        #endregion
    }
}
