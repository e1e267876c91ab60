/*
 * Maintains 42 static events on the data context. Each event keeps its subscribers in its own
 * static delegate field, named CompiledQuery024 through CompiledQuery065. Every add and remove
 * accessor passes its field by reference to one of two generic helpers. The helpers rebuild the
 * delegate list and publish it with an atomic compare-and-swap, so several threads can subscribe
 * without a lock. Because the fields are static, all context instances share the subscriptions,
 * and each handler's target stays reachable until it is removed.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// Adds value to the invocation list held in handlers without locking. The (T)(object)
		/// double casts are needed because a type parameter constrained only to class cannot be
		/// cast to Delegate directly. T is expected to be a delegate type; any other reference type
		/// would fail the cast at run time.
		/// </summary>
		private static void CombineEventHandler<T>(ref T handlers, T value) where T : class
		{
			// Reads the field once before the loop. Each retry then starts from the value
			// CompareExchange found, not from a fresh read.
			T current = handlers;
			T previous;
			do
			{
				previous = current;
				// Delegate.Combine returns a new immutable delegate. When previous is null the
				// result is just value, and when value is null the list is unchanged.
				T combined = (T)(object)Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value);
				// Stores combined only if the field still holds previous, and returns what the
				// field held. For example, threads adding A and B both read null. A's swap
				// succeeds and returns null, which ends its loop. B's swap finds A instead of
				// null, returns A, and B retries, combining A with B, so neither subscription is
				// lost.
				current = System.Threading.Interlocked.CompareExchange(ref handlers, combined, previous);
			}
			while (current != previous);
		}
		
		/// <summary>
		/// Mirror of CombineEventHandler that removes value using the same retry-until-unchanged
		/// loop.
		/// </summary>
		private static void RemoveEventHandler<T>(ref T handlers, T value) where T : class
		{
			T current = handlers;
			T previous;
			do
			{
				previous = current;
				// Delegate.Remove drops the last occurrence of value. If value is not subscribed,
				// the list comes back unchanged. Removing the only handler yields null, which
				// returns the field to its empty state.
				T reduced = (T)(object)Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
				// A failed swap means another thread changed the list since it was read. The
				// removal is then recomputed against the newer list rather than overwriting that
				// thread's change.
				current = System.Threading.Interlocked.CompareExchange(ref handlers, reduced, previous);
			}
			while (current != previous);
		}
		
		/// <summary>
		/// Each event pairs with the field numbered 23 above it: ContextEvent01 uses
		/// CompiledQuery024, and ContextEvent42 uses CompiledQuery065.
		/// </summary>
		public static event BatchHandler17 ContextEvent01
		{
			// The same field is passed to both add and remove; if the two accessors named
			// different fields, a removed handler would stay subscribed.
			add { CombineEventHandler(ref CompiledQuery024, value); }
			remove { RemoveEventHandler(ref CompiledQuery024, value); }
		}
		
		public static event RefBatchHandler01 ContextEvent02
		{
			add { CombineEventHandler(ref CompiledQuery025, value); }
			remove { RemoveEventHandler(ref CompiledQuery025, value); }
		}
		
		public static event ContextEventHandler03 ContextEvent03
		{
			add { CombineEventHandler(ref CompiledQuery026, value); }
			remove { RemoveEventHandler(ref CompiledQuery026, value); }
		}
		
		public static event EntityHandler12 ContextEvent04
		{
			add { CombineEventHandler(ref CompiledQuery027, value); }
			remove { RemoveEventHandler(ref CompiledQuery027, value); }
		}
		
		public static event ListEnrichingHandler ContextEvent05
		{
			add { CombineEventHandler(ref CompiledQuery028, value); }
			remove { RemoveEventHandler(ref CompiledQuery028, value); }
		}
		
		public static event ListRemovingHandler ContextEvent06
		{
			add { CombineEventHandler(ref CompiledQuery029, value); }
			remove { RemoveEventHandler(ref CompiledQuery029, value); }
		}
		
		public static event RefListHydratingHandler ContextEvent07
		{
			add { CombineEventHandler(ref CompiledQuery030, value); }
			remove { RemoveEventHandler(ref CompiledQuery030, value); }
		}
		
		public static event EntityHandler01 ContextEvent08
		{
			add { CombineEventHandler(ref CompiledQuery031, value); }
			remove { RemoveEventHandler(ref CompiledQuery031, value); }
		}
		
		public static event ContextEventHandler09 ContextEvent09
		{
			add { CombineEventHandler(ref CompiledQuery032, value); }
			remove { RemoveEventHandler(ref CompiledQuery032, value); }
		}
		
		public static event TableCommittingHandler ContextEvent10
		{
			add { CombineEventHandler(ref CompiledQuery033, value); }
			remove { RemoveEventHandler(ref CompiledQuery033, value); }
		}
		
		public static event BagChangeHandler ContextEvent11
		{
			add { CombineEventHandler(ref CompiledQuery034, value); }
			remove { RemoveEventHandler(ref CompiledQuery034, value); }
		}
		
		public static event ContextEventHandler12 ContextEvent12
		{
			add { CombineEventHandler(ref CompiledQuery035, value); }
			remove { RemoveEventHandler(ref CompiledQuery035, value); }
		}
		
		public static event ListFlushingHandler ContextEvent13
		{
			add { CombineEventHandler(ref CompiledQuery036, value); }
			remove { RemoveEventHandler(ref CompiledQuery036, value); }
		}
		
		public static event ContextEventHandler14 ContextEvent14
		{
			add { CombineEventHandler(ref CompiledQuery037, value); }
			remove { RemoveEventHandler(ref CompiledQuery037, value); }
		}
		
		public static event RefListReplayingHandler ContextEvent15
		{
			add { CombineEventHandler(ref CompiledQuery038, value); }
			remove { RemoveEventHandler(ref CompiledQuery038, value); }
		}
		
		public static event ContextEventHandler16 ContextEvent16
		{
			add { CombineEventHandler(ref CompiledQuery039, value); }
			remove { RemoveEventHandler(ref CompiledQuery039, value); }
		}
		
		public static event ContextEventHandler17 ContextEvent17
		{
			add { CombineEventHandler(ref CompiledQuery040, value); }
			remove { RemoveEventHandler(ref CompiledQuery040, value); }
		}
		
		public static event TableChangeHandler ContextEvent18
		{
			// Subscribing the same handler twice adds it twice, because Combine does not
			// deduplicate. Each remove then takes out one copy.
			add { CombineEventHandler(ref CompiledQuery041, value); }
			remove { RemoveEventHandler(ref CompiledQuery041, value); }
		}
		
		public static event ContextEventHandler19 ContextEvent19
		{
			add { CombineEventHandler(ref CompiledQuery042, value); }
			remove { RemoveEventHandler(ref CompiledQuery042, value); }
		}
		
		public static event ContextEventHandler20 ContextEvent20
		{
			add { CombineEventHandler(ref CompiledQuery043, value); }
			remove { RemoveEventHandler(ref CompiledQuery043, value); }
		}
		
		public static event ListSamplingHandler ContextEvent21
		{
			add { CombineEventHandler(ref CompiledQuery044, value); }
			remove { RemoveEventHandler(ref CompiledQuery044, value); }
		}
		
		public static event ListSubscriptionHandler ContextEvent22
		{
			add { CombineEventHandler(ref CompiledQuery045, value); }
			remove { RemoveEventHandler(ref CompiledQuery045, value); }
		}
		
		public static event RefListSerializingHandler ContextEvent23
		{
			add { CombineEventHandler(ref CompiledQuery046, value); }
			remove { RemoveEventHandler(ref CompiledQuery046, value); }
		}
		
		public static event EntityHandler26 ContextEvent24
		{
			add { CombineEventHandler(ref CompiledQuery047, value); }
			remove { RemoveEventHandler(ref CompiledQuery047, value); }
		}
		
		public static event EntityHandler09 ContextEvent25
		{
			add { CombineEventHandler(ref CompiledQuery048, value); }
			remove { RemoveEventHandler(ref CompiledQuery048, value); }
		}
		
		public static event BatchHandler08 ContextEvent26
		{
			add { CombineEventHandler(ref CompiledQuery049, value); }
			remove { RemoveEventHandler(ref CompiledQuery049, value); }
		}
		
		public static event BatchHandler18 ContextEvent27
		{
			add { CombineEventHandler(ref CompiledQuery050, value); }
			remove { RemoveEventHandler(ref CompiledQuery050, value); }
		}
		
		public static event RefListBatchingHandler ContextEvent28
		{
			add { CombineEventHandler(ref CompiledQuery051, value); }
			remove { RemoveEventHandler(ref CompiledQuery051, value); }
		}
		
		public static event EntityHandler04 ContextEvent29
		{
			add { CombineEventHandler(ref CompiledQuery052, value); }
			remove { RemoveEventHandler(ref CompiledQuery052, value); }
		}
		
		public static event ContextEventHandler30 ContextEvent30
		{
			add { CombineEventHandler(ref CompiledQuery053, value); }
			remove { RemoveEventHandler(ref CompiledQuery053, value); }
		}
		
		public static event ListRefreshingHandler ContextEvent31
		{
			add { CombineEventHandler(ref CompiledQuery054, value); }
			remove { RemoveEventHandler(ref CompiledQuery054, value); }
		}
		
		public static event ListSequencingHandler ContextEvent32
		{
			add { CombineEventHandler(ref CompiledQuery055, value); }
			remove { RemoveEventHandler(ref CompiledQuery055, value); }
		}
		
		public static event RefListSavingHandler ContextEvent33
		{
			add { CombineEventHandler(ref CompiledQuery056, value); }
			remove { RemoveEventHandler(ref CompiledQuery056, value); }
		}
		
		public static event EntityHandler16 ContextEvent34
		{
			add { CombineEventHandler(ref CompiledQuery057, value); }
			remove { RemoveEventHandler(ref CompiledQuery057, value); }
		}
		
		public static event ContextEventHandler35 ContextEvent35
		{
			add { CombineEventHandler(ref CompiledQuery058, value); }
			remove { RemoveEventHandler(ref CompiledQuery058, value); }
		}
		
		public static event ContextEventHandler36 ContextEvent36
		{
			add { CombineEventHandler(ref CompiledQuery059, value); }
			remove { RemoveEventHandler(ref CompiledQuery059, value); }
		}
		
		public static event ContextEventHandler37 ContextEvent37
		{
			add { CombineEventHandler(ref CompiledQuery060, value); }
			remove { RemoveEventHandler(ref CompiledQuery060, value); }
		}
		
		public static event ContextEventHandler38 ContextEvent38
		{
			add { CombineEventHandler(ref CompiledQuery061, value); }
			remove { RemoveEventHandler(ref CompiledQuery061, value); }
		}
		
		public static event ListBatchingHandler ContextEvent39
		{
			add { CombineEventHandler(ref CompiledQuery062, value); }
			remove { RemoveEventHandler(ref CompiledQuery062, value); }
		}
		
		public static event ListAggregatingHandler ContextEvent40
		{
			add { CombineEventHandler(ref CompiledQuery063, value); }
			remove { RemoveEventHandler(ref CompiledQuery063, value); }
		}
		
		public static event RefListPublishingHandler ContextEvent41
		{
			add { CombineEventHandler(ref CompiledQuery064, value); }
			remove { RemoveEventHandler(ref CompiledQuery064, value); }
		}
		
		/// <summary>
		/// Each accessor swaps in a whole new delegate rather than editing the old one. So code
		/// that copies a field to a local before invoking it gets a list that later subscriptions
		/// cannot change mid-call.
		/// </summary>
		public static event ContextEventHandler42 ContextEvent42
		{
			add { CombineEventHandler(ref CompiledQuery065, value); }
			remove { RemoveEventHandler(ref CompiledQuery065, value); }
		}
	}
}
#pragma warning restore 1591
