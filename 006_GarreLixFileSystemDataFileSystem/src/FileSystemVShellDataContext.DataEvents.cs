/*
 * Declares forty-two static events on FileSystemVShellDataContext, each backed by its own private
 * static delegate field, with lock-free subscribe and unsubscribe. Every add and remove accessor
 * passes its backing field by reference to UpdateStaticHandler, together with Delegate.Combine or
 * Delegate.Remove. That helper then swaps in the new invocation list with an Interlocked
 * compare-and-exchange retry loop. Because the fields are static, subscriptions are shared by all
 * instances of the context and keep each handler referenced until it is removed. Delegates are
 * immutable, so code reading a field gets a consistent snapshot even while other threads change
 * subscriptions.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Threading;

	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// Backing stores for the events below, in the same order: CompiledQuery108 backs
		/// DataEvent01, and each following field backs the next event, up to CompiledQuery149 for
		/// DataEvent42. Each starts as null, meaning no subscribers. The accessors below replace a
		/// field's value as a whole through UpdateStaticHandler rather than changing a delegate in
		/// place.
		/// </summary>
		private static RefListStreamingHandler CompiledQuery108;
		private static RefListUnsubscribingHandler CompiledQuery109;
		private static DataEventHandler03 CompiledQuery110;
		private static EntityHandler17 CompiledQuery111;
		private static ListDeduplicatingHandler CompiledQuery112;
		private static ListTaggingHandler CompiledQuery113;
		private static RefBatchHandler10 CompiledQuery114;
		private static DataEventHandler08 CompiledQuery115;
		private static DataEventHandler09 CompiledQuery116;
		private static ListBufferingHandler CompiledQuery117;
		private static ListCompensatingHandler CompiledQuery118;
		private static RefBatchHandler07 CompiledQuery119;
		private static DataEventHandler13 CompiledQuery120;
		private static DataEventHandler14 CompiledQuery121;
		private static ListImportingHandler CompiledQuery122;
		private static ListPartitioningHandler CompiledQuery123;
		private static RefListReadingHandler CompiledQuery124;
		private static DataEventHandler18 CompiledQuery125;
		private static EntityHandler23 CompiledQuery126;
		private static ListForwardingHandler CompiledQuery127;
		private static ListSnapshottingHandler CompiledQuery128;
		private static RefListSplittingHandler CompiledQuery129;
		private static DataEventHandler23 CompiledQuery130;
		private static DataEventHandler24 CompiledQuery131;
		private static ListLoadedHandler CompiledQuery132;
		private static ListDraftingHandler CompiledQuery133;
		private static DataEventHandler27 CompiledQuery134;
		private static DataEventHandler28 CompiledQuery135;
		private static DataEventHandler29 CompiledQuery136;
		private static ListReplayingHandler CompiledQuery137;
		private static ListReadingHandler CompiledQuery138;
		private static RefBatchHandler04 CompiledQuery139;
		private static DataEventHandler33 CompiledQuery140;
		private static DataEventHandler34 CompiledQuery141;
		private static ListTrackingHandler CompiledQuery142;
		private static ListUnsubscribingHandler CompiledQuery143;
		private static RefListAggregatingHandler CompiledQuery144;
		private static DataEventHandler38 CompiledQuery145;
		private static DataEventHandler39 CompiledQuery146;
		private static ListGatheringHandler CompiledQuery147;
		private static ListRefreshingSecondaryHandler CompiledQuery148;
		private static RefListFlushingHandler CompiledQuery149;

		/// <summary>
		/// Applies update to the delegate held in handlers and stores the result atomically,
		/// retrying until no other thread changed the field in between. T is constrained to class
		/// because Interlocked.CompareExchange&lt;T&gt; requires a reference type. The double casts
		/// through object let a generic T reach the Delegate-typed update function and let its
		/// result be cast back. Example: with the field null, Combine(null, A) yields A; if two
		/// threads add A and B at once, the loser's exchange returns A instead of null, so it loops
		/// and stores Combine(A, B).
		/// </summary>
		private static void UpdateStaticHandler<T>(ref T handlers, T value, Func<Delegate, Delegate, Delegate> update) where T : class
		{
			// The field is read once before the loop; after each failed attempt, current already
			// holds the value CompareExchange found, so the field is not reread separately.
			T current = handlers;
			T original;
			do
			{
				// original is the value this attempt builds on, and the value the exchange must
				// still find in the field to succeed.
				original = current;
				// Combine and Remove return a new delegate rather than changing original, so a
				// failed attempt leaves nothing to undo. Combine with a null value returns
				// original unchanged. Remove returns null once the last handler is gone, putting
				// the field back to its empty state, and returns original unchanged when value is
				// not subscribed.
				T updated = (T)(object)update((Delegate)(object)original, (Delegate)(object)value);
				// Writes updated only if the field still holds original, and returns what the
				// field held either way. The loop condition compares references, because with T
				// constrained only to class, != is reference equality. Any concurrent replacement
				// therefore forces a retry, even if the new list has equal contents.
				current = Interlocked.CompareExchange(ref handlers, updated, original);
			}
			while (current != original);
		}

		/// <summary>
		/// Explicit accessors route every subscription through the compare-exchange loop. The
		/// pattern is the same for all forty-two events; only the backing field and the delegate
		/// type change.
		/// </summary>
		public static event RefListStreamingHandler DataEvent01
		{
			// Subscribing the same handler twice adds it twice, so it appears twice in the
			// invocation list and is invoked twice whenever that list is invoked.
			add { UpdateStaticHandler(ref CompiledQuery108, value, Delegate.Combine); }
			// Delegate.Remove drops only the last matching occurrence, so a handler added twice
			// needs two removals. Removing a handler that was never added leaves the field
			// unchanged.
			remove { UpdateStaticHandler(ref CompiledQuery108, value, Delegate.Remove); }
		}

		public static event RefListUnsubscribingHandler DataEvent02
		{
			add { UpdateStaticHandler(ref CompiledQuery109, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery109, value, Delegate.Remove); }
		}

		public static event DataEventHandler03 DataEvent03
		{
			add { UpdateStaticHandler(ref CompiledQuery110, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery110, value, Delegate.Remove); }
		}

		public static event EntityHandler17 DataEvent04
		{
			add { UpdateStaticHandler(ref CompiledQuery111, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery111, value, Delegate.Remove); }
		}

		public static event ListDeduplicatingHandler DataEvent05
		{
			add { UpdateStaticHandler(ref CompiledQuery112, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery112, value, Delegate.Remove); }
		}

		public static event ListTaggingHandler DataEvent06
		{
			add { UpdateStaticHandler(ref CompiledQuery113, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery113, value, Delegate.Remove); }
		}

		public static event RefBatchHandler10 DataEvent07
		{
			add { UpdateStaticHandler(ref CompiledQuery114, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery114, value, Delegate.Remove); }
		}

		public static event DataEventHandler08 DataEvent08
		{
			add { UpdateStaticHandler(ref CompiledQuery115, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery115, value, Delegate.Remove); }
		}

		public static event DataEventHandler09 DataEvent09
		{
			add { UpdateStaticHandler(ref CompiledQuery116, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery116, value, Delegate.Remove); }
		}

		public static event ListBufferingHandler DataEvent10
		{
			add { UpdateStaticHandler(ref CompiledQuery117, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery117, value, Delegate.Remove); }
		}

		public static event ListCompensatingHandler DataEvent11
		{
			add { UpdateStaticHandler(ref CompiledQuery118, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery118, value, Delegate.Remove); }
		}

		public static event RefBatchHandler07 DataEvent12
		{
			add { UpdateStaticHandler(ref CompiledQuery119, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery119, value, Delegate.Remove); }
		}

		public static event DataEventHandler13 DataEvent13
		{
			add { UpdateStaticHandler(ref CompiledQuery120, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery120, value, Delegate.Remove); }
		}

		public static event DataEventHandler14 DataEvent14
		{
			add { UpdateStaticHandler(ref CompiledQuery121, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery121, value, Delegate.Remove); }
		}

		public static event ListImportingHandler DataEvent15
		{
			add { UpdateStaticHandler(ref CompiledQuery122, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery122, value, Delegate.Remove); }
		}

		public static event ListPartitioningHandler DataEvent16
		{
			add { UpdateStaticHandler(ref CompiledQuery123, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery123, value, Delegate.Remove); }
		}

		public static event RefListReadingHandler DataEvent17
		{
			add { UpdateStaticHandler(ref CompiledQuery124, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery124, value, Delegate.Remove); }
		}

		public static event DataEventHandler18 DataEvent18
		{
			add { UpdateStaticHandler(ref CompiledQuery125, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery125, value, Delegate.Remove); }
		}

		/// <summary>
		/// DataEvent19's delegate type is EntityHandler23, while DataEvent23 uses
		/// DataEventHandler23, so the numbers in event names and delegate type names do not line
		/// up. Subscribers must match the type declared on each event.
		/// </summary>
		public static event EntityHandler23 DataEvent19
		{
			add { UpdateStaticHandler(ref CompiledQuery126, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery126, value, Delegate.Remove); }
		}

		public static event ListForwardingHandler DataEvent20
		{
			add { UpdateStaticHandler(ref CompiledQuery127, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery127, value, Delegate.Remove); }
		}

		public static event ListSnapshottingHandler DataEvent21
		{
			add { UpdateStaticHandler(ref CompiledQuery128, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery128, value, Delegate.Remove); }
		}

		public static event RefListSplittingHandler DataEvent22
		{
			add { UpdateStaticHandler(ref CompiledQuery129, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery129, value, Delegate.Remove); }
		}

		public static event DataEventHandler23 DataEvent23
		{
			add { UpdateStaticHandler(ref CompiledQuery130, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery130, value, Delegate.Remove); }
		}

		public static event DataEventHandler24 DataEvent24
		{
			add { UpdateStaticHandler(ref CompiledQuery131, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery131, value, Delegate.Remove); }
		}

		public static event ListLoadedHandler DataEvent25
		{
			add { UpdateStaticHandler(ref CompiledQuery132, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery132, value, Delegate.Remove); }
		}

		public static event ListDraftingHandler DataEvent26
		{
			add { UpdateStaticHandler(ref CompiledQuery133, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery133, value, Delegate.Remove); }
		}

		public static event DataEventHandler27 DataEvent27
		{
			add { UpdateStaticHandler(ref CompiledQuery134, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery134, value, Delegate.Remove); }
		}

		public static event DataEventHandler28 DataEvent28
		{
			add { UpdateStaticHandler(ref CompiledQuery135, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery135, value, Delegate.Remove); }
		}

		public static event DataEventHandler29 DataEvent29
		{
			add { UpdateStaticHandler(ref CompiledQuery136, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery136, value, Delegate.Remove); }
		}

		public static event ListReplayingHandler DataEvent30
		{
			add { UpdateStaticHandler(ref CompiledQuery137, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery137, value, Delegate.Remove); }
		}

		public static event ListReadingHandler DataEvent31
		{
			add { UpdateStaticHandler(ref CompiledQuery138, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery138, value, Delegate.Remove); }
		}

		public static event RefBatchHandler04 DataEvent32
		{
			add { UpdateStaticHandler(ref CompiledQuery139, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery139, value, Delegate.Remove); }
		}

		public static event DataEventHandler33 DataEvent33
		{
			add { UpdateStaticHandler(ref CompiledQuery140, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery140, value, Delegate.Remove); }
		}

		public static event DataEventHandler34 DataEvent34
		{
			add { UpdateStaticHandler(ref CompiledQuery141, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery141, value, Delegate.Remove); }
		}

		public static event ListTrackingHandler DataEvent35
		{
			add { UpdateStaticHandler(ref CompiledQuery142, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery142, value, Delegate.Remove); }
		}

		public static event ListUnsubscribingHandler DataEvent36
		{
			add { UpdateStaticHandler(ref CompiledQuery143, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery143, value, Delegate.Remove); }
		}

		public static event RefListAggregatingHandler DataEvent37
		{
			add { UpdateStaticHandler(ref CompiledQuery144, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery144, value, Delegate.Remove); }
		}

		public static event DataEventHandler38 DataEvent38
		{
			add { UpdateStaticHandler(ref CompiledQuery145, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery145, value, Delegate.Remove); }
		}

		public static event DataEventHandler39 DataEvent39
		{
			add { UpdateStaticHandler(ref CompiledQuery146, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery146, value, Delegate.Remove); }
		}

		public static event ListGatheringHandler DataEvent40
		{
			add { UpdateStaticHandler(ref CompiledQuery147, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery147, value, Delegate.Remove); }
		}

		public static event ListRefreshingSecondaryHandler DataEvent41
		{
			add { UpdateStaticHandler(ref CompiledQuery148, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery148, value, Delegate.Remove); }
		}

		/// <summary>
		/// DataEvent42 uses CompiledQuery149, the final backing field. Adding another event needs
		/// both a new static field and a matching accessor pair that passes that field by ref,
		/// since the accessors hold no storage of their own.
		/// </summary>
		public static event RefListFlushingHandler DataEvent42
		{
			add { UpdateStaticHandler(ref CompiledQuery149, value, Delegate.Combine); }
			remove { UpdateStaticHandler(ref CompiledQuery149, value, Delegate.Remove); }
		}
	}
}
