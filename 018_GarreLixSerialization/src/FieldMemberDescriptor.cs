/*
 * Field-backed member descriptor: it wraps a FieldInfo and hands its FieldType to
 * MemberDescriptor.Initialize for classification.
 */
using System;
using System.Reflection;

namespace GarreLix.Serialization
{
    public class FieldMemberDescriptor : MemberDescriptor
    {
        private FieldInfo field = null;
        private string value = null;

        public System.Reflection.FieldInfo Field
        {
            get { return field; }
            set { field = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        #region Analyze and Create Delegates

        /// <summary>
        /// Field must be assigned before Initialize runs; otherwise reading FieldType throws
        /// NullReferenceException.
        /// </summary>
        protected override Type GetMemberType() { return Field.FieldType; }

        #endregion
    }
}
