/*
 * Classifies a serializable member by the shape of its declared type, filling ValueType,
 * ContainerType, KeyType and Kind. A subclass supplies the type through GetMemberType. Initialize
 * then checks for arrays, generic dictionaries and generic collections, and treats anything else
 * as a scalar. A part type is accepted when SerializerBase finds a data contract or value
 * serializer for it, or when TypeStringConverter reports it simple; otherwise an exception is
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization.ValueConverters;

namespace GarreLix.Serialization
{
    public class MemberDescriptor : DataMember
    {
        #region Analyze and Create Delegates

        /// <summary>
        /// The base class returns null, so Initialize returns early and Kind stays Unknown.
        /// </summary>
        protected virtual Type GetMemberType() { return null; }

        /// <summary>
        /// Holds the element type for arrays and collections, the value type for dictionaries, or
        /// the member type itself for scalars.
        /// </summary>
        public System.Type ValueType = null;
        public System.Type ContainerType = null;
        /// <summary>
        /// Set only for dictionary members.
        /// </summary>
        public System.Type KeyType = null;
        public ValueKind Kind = ValueKind.Unknown;

        public void Initialize()
        {
            //////////////////////////////////////////////
            // Analyze Types

            Type memberType = GetMemberType();
            
            if (memberType == null) return; 

            // Stays true for a generic type that is not enumerable, such as Nullable<int>, so it
            // falls through to the scalar check.
            bool treatAsScalar = true;

            // For int[], ContainerType is int[] and ValueType is int. Kind is Vector if the
            // element has a data contract, or VectorValue if it is simple.
            if (memberType.IsArray)
            {
                treatAsScalar = false;
                this.ContainerType = memberType;
                this.ValueType = memberType.GetElementType();
                DataContractAttribute contract = SerializerBase.GetDataContract(ValueType);
                if (contract != null)
                    this.Kind = ValueKind.Vector;
                else
                {
                    bool isSimple = SerializerBase.HasValueSerializer(ValueType);
                    // Fallback check: the call is made only for its effect on isSimple through the
                    // ref argument, and its return value is ignored.
                    if (!isSimple) TypeStringConverter.Serialize(ValueType, null, ref isSimple, true);

                    if (isSimple)
                        this.Kind = ValueKind.VectorValue;
                    else
                        throw new UnsupportedTypeException();
                }
            }
            else if (memberType.IsGenericType)
            {
                treatAsScalar = false;
                Type[] interfaces = memberType.GetInterfaces();
                bool isEnymerable = false, isCollection = false, isDictionary = false;
                foreach (Type type in interfaces)
                {
                    // Only generic interfaces such as IEnumerable<T> matter; non-generic ones are
                    // skipped.
                    if (!type.IsGenericType) continue;
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition == typeof(IEnumerable<>)) isEnymerable = true;
                    else if (definition == typeof(ICollection<>)) isCollection = true;
                    else if (definition == typeof(IDictionary<,>)) isDictionary = true;
                }
                // GetInterfaces does not list the type itself, so a member declared as
                // IDictionary<K,V> needs this extra check.
                if (memberType.GetGenericTypeDefinition() == typeof(IDictionary<,>)) isDictionary = true;

                // A generic type that implements IEnumerable<> but neither ICollection<> nor
                // IDictionary<,> throws SerializationStateException.
                if (isEnymerable)
                {
                    // Dictionaries are tested before collections because IDictionary<K,V> also
                    // implements ICollection<KeyValuePair<K,V>>.
                    if (isDictionary)
                    {
                        this.ContainerType = memberType;
                        // The key and value are read from the member type's own generic arguments,
                        // for example K and V of Dictionary<K,V>.
                        this.KeyType = memberType.GetGenericArguments()[0];
                        this.ValueType = memberType.GetGenericArguments()[1];
                        bool isSimple = true;

                        // A key with a data contract yields CompltexDictionary without the value
                        // type being inspected. A simple key goes on to classify the value, and
                        // any other key throws SerializationStateException.
                        DataContractAttribute contract = SerializerBase.GetDataContract(this.KeyType);
                        if (contract != null)
                        {
                            this.Kind = ValueKind.CompltexDictionary;
                        }
                        else
                        {
                            isSimple = SerializerBase.HasValueSerializer(this.KeyType);
                            if (!isSimple) TypeStringConverter.Serialize(this.KeyType, null, ref isSimple, true);

                            if (isSimple)
                            {
                                // With a simple key, a value with a data contract gives
                                // SimpleDictionary and a simple value gives SimpleValueDictionary;
                                // any other value throws UnsupportedTypeException.
                                contract = SerializerBase.GetDataContract(this.ValueType);
                                if (contract != null)
                                    this.Kind = ValueKind.SimpleDictionary;
                                else
                                {
                                    isSimple = SerializerBase.HasValueSerializer(this.ValueType);
                                    if (!isSimple) TypeStringConverter.Serialize(this.ValueType, null, ref isSimple, true);

                                    if (isSimple)
                                        this.Kind = ValueKind.SimpleValueDictionary;
                                    else
                                        throw new UnsupportedTypeException();
                                }
                            }
                            else
                                throw new SerializationStateException();
                        }
                    }

                    else if (isCollection)
                    {
                        this.ContainerType = memberType;
                        // The first generic argument is taken as the element type (List<T> gives
                        // T), which is then classified the same way as an array element.
                        this.ValueType = memberType.GetGenericArguments()[0];
                        DataContractAttribute contract = SerializerBase.GetDataContract(this.ValueType);
                        if (contract != null)
                            this.Kind = ValueKind.Vector;
                        else
                        {
                            bool isSimple = SerializerBase.HasValueSerializer(ValueType);
                            if (!isSimple) TypeStringConverter.Serialize(ValueType, null, ref isSimple, true);

                            if (isSimple)
                                this.Kind = ValueKind.VectorValue;
                            else
                                throw new UnsupportedTypeException();
                        }
                    }

                    else
                        throw new SerializationStateException();
                }
                else treatAsScalar = true;
            }

            if (treatAsScalar)
            {
                // The member type itself becomes ValueType with Kind Scalar when it is simple;
                // otherwise SerializationStateException is thrown.
                bool isSimple = SerializerBase.HasValueSerializer(memberType);
                if(!isSimple) TypeStringConverter.Serialize(memberType, null, ref isSimple, true);
                
                if (isSimple)
                {
                    this.Kind = ValueKind.Scalar;
                    this.ValueType = memberType;
                }
                else
                    throw new SerializationStateException();
            }
        }

        #endregion
    }
}
