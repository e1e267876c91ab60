/*
 * Base for nodes that identify an object or type in the serialized graph. A node holds a weakly
 * referenced target, a reference index, an export kind and a contract name. Equality is delegated
 * to the abstract IsEqualTo.
 */
using System;
using System.Linq;
using GarreLix.Serialization.ValueConverters;
using System.Runtime.Serialization;
using GarreLix.Serialization.Exceptions;

#region IDE Disable Warnings

#pragma warning disable 1591

#endregion

namespace GarreLix.Serialization
{
	public abstract class ObjectNode : MemberContainer, IEquatable<ObjectNode>
	{
		public bool isReference = false;
		
		/// <summary>
		/// Weak, so a node does not keep the object it stands for alive.
		/// </summary>
		private WeakReference targetRef = null;

		public object Target
		{
			get { return targetRef == null ? null : targetRef.Target; }
			set { targetRef = new WeakReference(value); }
		}

		public int referenceIndex = -1;

		public DataExportMode nodeKind = DataExportMode.None;

		public string contractName = null;

		/// <summary>
		/// A generic type appends its arguments in parentheses. List&lt;Item&gt;, where Item has a
		/// contract named "Item", gives "List`1(Item)", and nested generics recurse. An argument
		/// without a contract must implement ITextSerializer or pass IsSerializableType, or
		/// UnsupportedTypeException is thrown.
		/// </summary>
		protected string GetContractName(Type t, DataContractAttribute contract)
		{
			string name;
			if (contract != null && !string.IsNullOrEmpty(contract.Name))
				name = contract.Name; else
				name = t.Name;
			if (t.IsGenericType)
			{
				name += "(";
				Type[] args = t.GetGenericArguments();
				for (int i = 0; i < args.Length; i++)
				{
					DataContractAttribute argContract = ContractResolver.GetDataContract(args[i]);
					if (argContract != null)
						name += GetContractName(args[i], argContract); else
					{
						if (	args[i].GetInterfaces().Where(d => d == typeof(ITextSerializer)).Any() ||
							IsSerializableType(args[i])
						)
							name += args[i].Name; else
							throw new GarreLix.Serialization.Exceptions.UnsupportedTypeException();
					}
					if (i < (args.Length - 1))
						name += ",";
				}
				name += ")";
			}
			return name;
		}

		public bool isComplete = true;
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public bool Equals(ObjectNode other)
		{
			return IsEqualTo(other);
		}

		public override bool Equals(object obj)
		{
			if (obj is ObjectNode)
				return IsEqualTo(obj as ObjectNode);
			return false;
		}

		/// <summary>
		/// Always reads null and discards assignments.
		/// </summary>
		public override ObjectNode ID { get { return null; } set { } }

		public abstract ObjectNode Clone();

		public abstract bool IsEqualTo(ObjectNode other);

		protected abstract bool IsSerializableType(Type t);

		public abstract bool IsEmpty { get; }
	}
}
