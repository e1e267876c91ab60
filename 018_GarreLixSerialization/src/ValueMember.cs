using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization.ValueConverters;

namespace GarreLix.Serialization
{
    public class ValueMember
    {
        public string Name { get; set; }  // name

        private WeakReference ownerReference = null;
        public ContractDescriptor Owner { // parent
            get { return ownerReference == null ? null : ownerReference.Target as ContractDescriptor; }
            set { ownerReference = new WeakReference(value); }
        }

        public ExportState Status = ExportState.Unknown;

        #region Analyze and Create Delegates

        protected virtual Type GetMemberType() { return null; }

        public System.Type ValueType = null;
        public System.Type ContainerType = null;
        public System.Type KeyType = null;
        public SerializationKind Kind = SerializationKind.Unknown;

        public void Analyze()
        {
            //////////////////////////////////////////////
            // Analyze Types

            Type memberType = GetMemberType();
            
            if (memberType == null) return; 

            bool treatAsScalar = true;

            if (memberType.IsArray)
            {
                treatAsScalar = false;
                this.ContainerType = memberType;
                this.ValueType = memberType.GetElementType();
                DataContractAttribute contract = ContractResolver.GetDataContract(ValueType);
                if (contract != null)
                    this.Kind = SerializationKind.Vector;
                else
                {
                    bool isSimple = ContractResolver.IsSimpleType(ValueType);
                    if (!isSimple) ValueConverter.Serialize(ValueType, null, ref isSimple, true);

                    if (isSimple)
                        this.Kind = SerializationKind.VectorValue;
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
                    if (!type.IsGenericType) continue;
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition == typeof(IEnumerable<>)) isEnymerable = true;
                    else if (definition == typeof(ICollection<>)) isCollection = true;
                    else if (definition == typeof(IDictionary<,>)) isDictionary = true;
                }

                if (isEnymerable)
                {
                    if (isDictionary)
                    {
                        this.ContainerType = memberType;
                        this.KeyType = memberType.GetGenericArguments()[0];
                        this.ValueType = memberType.GetGenericArguments()[1];
                        bool isSimple = true;

                        DataContractAttribute contract = ContractResolver.GetDataContract(this.KeyType);
                        if (contract != null)
                        {
                            this.Kind = SerializationKind.CompltexDictionary;
                        }
                        else
                        {
                            isSimple = ContractResolver.IsSimpleType(this.KeyType);
                            if (!isSimple) ValueConverter.Serialize(this.KeyType, null, ref isSimple, true);

                            if (isSimple)
                            {
                                contract = ContractResolver.GetDataContract(this.ValueType);
                                if (contract != null)
                                    this.Kind = SerializationKind.SimpleDictionary;
                                else
                                {
                                    isSimple = ContractResolver.IsSimpleType(this.ValueType);
                                    if (!isSimple) ValueConverter.Serialize(this.ValueType, null, ref isSimple, true);

                                    if (isSimple)
                                        this.Kind = SerializationKind.SimpleValueDictionary;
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
                        this.ValueType = memberType.GetGenericArguments()[0];
                        DataContractAttribute contract = ContractResolver.GetDataContract(this.ValueType);
                        if (contract != null)
                            this.Kind = SerializationKind.Vector;
                        else
                        {
                            bool isSimple = ContractResolver.IsSimpleType(ValueType);
                            if (!isSimple) ValueConverter.Serialize(ValueType, null, ref isSimple, true);

                            if (isSimple)
                                this.Kind = SerializationKind.VectorValue;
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
                bool isSimple = ContractResolver.IsSimpleType(memberType);
                if(!isSimple) ValueConverter.Serialize(memberType, null, ref isSimple, true);
                
                if (isSimple)
                {
                    this.Kind = SerializationKind.Scalar;
                    this.ValueType = memberType;
                }
                else
                    throw new SerializationStateException();
            }
        }

        #endregion
    }
}
