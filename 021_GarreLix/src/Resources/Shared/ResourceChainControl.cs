/*
 * Base for a record set that can be chained to another IRecordSet and navigated as their join:
 * inner, left, right, union or exclude. Derived classes supply the actual entries by overriding
 * the protected Peek and Core methods, which throw here. The public First, Last, TryFirst,
 * TryLast, MoveTo and Contains filter this set's entries against next, or fall back to next,
 * according to joinType, and Combine installs that link. A Modified flag raises ResourceChanged,
 * and static helpers convert between bytes and hex strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace GarreLix.Resources.Shared
{
    public class ResourceChainControl : UserControl, IRecordSet
    {
        /// <summary>
        /// Chained set consulted by every navigation and Contains call; null means this set stands
        /// alone and the Core methods are used directly.
        /// </summary>
        protected IRecordSet next;
        /// <summary>
        /// How this set and next are joined; it is only read while next is non-null, because
        /// Combine clears next for Alignment.None.
        /// </summary>
        protected Alignment joinType;
        public string FileName
        {
            get { return fileName; }
            set 
            {
                // Keeps only the part after the last backslash: "C:\data\app.res" stores
                // "app.res", a value without a backslash is stored whole, and one ending in a
                // backslash stores an empty string. Forward slashes are not treated as separators,
                // and a null value throws NullReferenceException.
                int i = value.LastIndexOf ( '\\' );
                if ( i == -1 )
                    fileName = value;
                else
                    fileName = value.Substring ( i + 1 );
            }
        }
        private string fileName = "";

        /// <summary>
        /// These members throw in this base class, so a derived class must override each one the
        /// public members reach; First, for example, calls PeekFirst even when next is null.
        /// </summary>
        public virtual RecordOperation Operation
        {
            get { throw new Exception ( "This is the base class that should not be used directly" ); }
        }
        public virtual string ShortName
        {
            get { throw new Exception ( "This is the base class that should not be used directly" ); }
        }
        public virtual string Description
        {
            get { throw new Exception ( "This is the base class that should not be used directly" ); }
        }
        public virtual string Filter
        {
            get { throw new Exception ( "This is the base class that should not be used directly" ); }
            set { throw new Exception ( "This is the base class that should not be used directly" ); }
        }
        public virtual ResourceReference Current
        {
            get { throw new Exception ( "This is the base class that should not be used directly" ); }
        }
        protected virtual ResourceReference PeekFirst ()
        {
            throw new Exception ( "This is the base class that should not be used directly" );
        }
        protected virtual ResourceReference PeekLast ()
        {
            throw new Exception ( "This is the base class that should not be used directly" );
        }
        protected virtual bool MoveToCore ( ref ResourceReference resid )
        {
            throw new Exception ( "This is the base class that should not be used directly" );
        }
        protected virtual bool NextCore ( out ResourceReference resid )
        {
            throw new Exception ( "This is the base class that should not be used directly" );
        }
        protected virtual bool PreviousCore ( out ResourceReference resid )
        {
            throw new Exception ( "This is the base class that should not be used directly" );
        }
        protected virtual bool ContainsCore ( ResourceReference resid )
        {
            throw new Exception ( "This is the base class that should not be used directly" );
        }

        private StatusChangedHandler resourceChanged = null;
        /// <summary>
        /// The add and remove accessors swap the handler list without a lock: each pass combines or
        /// removes the handler on a snapshot, and CompareExchange stores the result only if the
        /// field still holds that snapshot; otherwise the loop retries with the newer list, so a
        /// concurrent subscription is not lost.
        /// </summary>
        public event StatusChangedHandler ResourceChanged
        {
            add
            {
                StatusChangedHandler _wcp;
                StatusChangedHandler _wcp2;
                _wcp = resourceChanged;
                do
                {
                    _wcp2 = _wcp;
                    _wcp = System.Threading.Interlocked.CompareExchange<StatusChangedHandler> ( ref resourceChanged, (StatusChangedHandler) Delegate.Combine ( _wcp2, value ), _wcp2);
                } while ( _wcp != _wcp2 );
            }
            remove
            {
                StatusChangedHandler _wcp;
                StatusChangedHandler _wcp2;
                _wcp = resourceChanged;
                do
                {
                    _wcp2 = _wcp;
                    _wcp = System.Threading.Interlocked.CompareExchange<StatusChangedHandler> ( ref resourceChanged, (StatusChangedHandler) Delegate.Remove ( _wcp2, value ), _wcp2);
                } while ( _wcp != _wcp2 );
            }
        }
        private bool modified = false;
        public bool Modified
        {
            get { return modified; }
            // The event fires on every assignment, passing the new value, even when it equals the
            // old one.
            set
            {
                modified = value;
                if ( resourceChanged != null )
                    resourceChanged.Invoke ( this, value );
            }
        }

        public virtual void Reset ()
        {
        }

        /// <summary>
        /// Starts at this set's first entry; for Inner and Right it then skips entries next lacks,
        /// and for Exclude entries next contains. If nothing qualifies, Left, Right and Union fall
        /// back to next.First(); otherwise next.First() still runs and its result is discarded.
        /// Example: a Right join where this set holds A and B and next holds only B: PeekFirst
        /// gives A, next lacks A, NextCore gives B, and B is returned.
        /// </summary>
        public ResourceReference First ()
        {
            ResourceReference resid;

            if ( next == null )
                return PeekFirst ();

            resid = PeekFirst ();
            if ( joinType == Alignment.Inner || joinType == Alignment.Right )
                while ( resid != null && !next.Contains ( resid ) )
                    NextCore ( out resid );
            else if ( joinType == Alignment.Exclude )
                while ( resid != null && next.Contains ( resid ) )
                    NextCore ( out resid );
            if ( resid == null && joinType != Alignment.Inner && joinType != Alignment.Exclude )
                resid = next.First ();
            else
                next.First ();
            return resid;
        }
        /// <summary>
        /// Mirror of First: it steps backwards with PreviousCore from PeekLast and falls back to
        /// next.Last().
        /// </summary>
        public ResourceReference Last ()
        {
            ResourceReference resid;

            if ( next == null )
                return PeekLast ();

            resid = PeekLast ();
            if ( joinType == Alignment.Inner || joinType == Alignment.Right )
                while ( resid != null && !next.Contains ( resid ) )
                    PreviousCore ( out resid );
            else if ( joinType == Alignment.Exclude )
                while ( resid != null && next.Contains ( resid ) )
                    PreviousCore ( out resid );
            if ( resid == null && joinType != Alignment.Inner && joinType != Alignment.Exclude )
                resid = next.Last ();
            else
                next.Last ();
            return resid;
        }
        /// <summary>
        /// Inner and Left move this set, then walk next from its first or last entry until reaching
        /// one this set contains. Right moves next, then walks this set until it reaches an entry
        /// next contains. In each case the result comes from the set that was moved.
        /// </summary>
        public bool MoveTo ( ref ResourceReference resid , bool fromFirst )
        {
            bool res;
            ResourceReference other;

            if ( next == null )
                return MoveToCore ( ref resid );

            switch ( joinType )
            {
                case Alignment.Inner:
                case Alignment.Left:
                    res = MoveToCore ( ref resid );
                    if ( fromFirst )
                    {
                        for ( other = next.First () ; other != null && !ContainsCore ( other ) ; next.TryFirst ( out other ) )
                        {
                        }
                    }
                    else
                    {
                        for ( other = next.Last () ; other != null && !ContainsCore ( other ) ; next.TryLast ( out other ) )
                        {
                        }
                    }
                    return res;
                case Alignment.Right:
                    res = next.MoveTo ( ref resid, fromFirst );
                    if ( fromFirst )
                    {
                        for ( other = PeekFirst () ; other != null && !next.Contains ( other ) ; NextCore ( out other ) )
                        {
                        }
                    }
                    else
                    {
                        for ( other = PeekLast () ; other != null && !next.Contains ( other ) ; PreviousCore ( out other ) )
                        {
                        }
                    }
                    return res;
                case Alignment.Union:
                    // resid is cloned first because MoveToCore takes it by ref and may change it,
                    // so next starts from the original reference; with ||, next is moved only when
                    // this set's move returns false.
                    ResourceReference resid2;
                    resid2 = resid.Clone ();
                    return MoveToCore ( ref resid ) || next.MoveTo ( ref resid2, fromFirst );
                case Alignment.Exclude:
                    return MoveToCore ( ref resid );
                default:
                    throw new Exception ( "Join type uninitialized" );
            }
        }
        /// <summary>
        /// Despite the name, this steps forward from the current position via NextCore rather than
        /// returning to the start, and Count relies on that. Once this set runs out, Right and
        /// Union continue into next with next.TryFirst, while Inner, Left and Exclude stop at the
        /// end of this set.
        /// </summary>
        public bool TryFirst ( out ResourceReference resid )
        {
            if ( next == null )
                return NextCore ( out resid );

            switch ( joinType )
            {
                case Alignment.Inner:
                    NextCore ( out resid );
                    while ( resid != null && !next.Contains ( resid ) )
                        NextCore ( out resid );
                    return resid != null;
                case Alignment.Left:
                    NextCore ( out resid );
                    return resid != null;
                case Alignment.Right:
                    NextCore ( out resid );
                    while ( resid != null && !next.Contains ( resid ) )
                        NextCore ( out resid );

                    if ( resid == null )
                        next.TryFirst ( out resid );
                    return resid != null;
                case Alignment.Union:
                    NextCore ( out resid );

                    if ( resid == null )
                        next.TryFirst ( out resid );
                    return resid != null;
                case Alignment.Exclude:
                    NextCore ( out resid );
                    while ( resid != null && next.Contains ( resid ) )
                        NextCore ( out resid );
                    return resid != null;
                default:
                    throw new Exception ( "Join type uninitialized" );
            }
        }
        /// <summary>
        /// Backward counterpart of TryFirst: it steps with PreviousCore and hands over to
        /// next.TryLast for Right and Union.
        /// </summary>
        public bool TryLast ( out ResourceReference resid )
        {
            if ( next == null )
                return PreviousCore ( out resid );

            switch ( joinType )
            {
                case Alignment.Inner:
                    PreviousCore ( out resid );
                    while ( resid != null && !next.Contains ( resid ) )
                        PreviousCore ( out resid );
                    return resid != null;
                case Alignment.Left:
                    PreviousCore ( out resid );
                    return resid != null;
                case Alignment.Right:
                    PreviousCore ( out resid );
                    while ( resid != null && !next.Contains ( resid ) )
                        PreviousCore ( out resid );

                    if ( resid == null )
                        next.TryLast ( out resid );
                    return resid != null;
                case Alignment.Union:
                    PreviousCore ( out resid );

                    if ( resid == null )
                        next.TryLast ( out resid );
                    return resid != null;
                case Alignment.Exclude:
                    PreviousCore ( out resid );
                    while ( resid != null && next.Contains ( resid ) )
                        PreviousCore ( out resid );
                    return resid != null;
                default:
                    throw new Exception ( "Join type uninitialized" );
            }
        }
        /// <summary>
        /// Membership follows the join: Inner needs both sets, Left only this one, Right only next,
        /// Union either one, and Exclude this set but not next. Any other join type throws.
        /// </summary>
        public bool Contains (ResourceReference resid)
        {
            if ( next == null )
                return ContainsCore ( resid );

            switch ( joinType )
            {
                case Alignment.Inner:
                    return ContainsCore ( resid ) && next.Contains ( resid );
                case Alignment.Left:
                    return ContainsCore ( resid );
                case Alignment.Right:
                    return next.Contains ( resid );
                case Alignment.Union:
                    return ContainsCore ( resid ) || next.Contains ( resid );
                case Alignment.Exclude:
                    return ContainsCore ( resid ) && !next.Contains ( resid );
            }
            throw new Exception ( "Join type uninitialized" );
        }
        /// <summary>
        /// Counts by walking the set: First yields the first entry, each successful TryFirst adds
        /// one, and a final First rewinds. Three entries give First plus two successful TryFirst
        /// calls, so 3; an empty set returns 0 after the single First call.
        /// </summary>
        public virtual long Count ()
        {
            int i = 0;
            ResourceReference resid;

            if ( First () == null )
                return i;

            i++;

            while ( TryFirst ( out resid ))
                i++;

            First ();
            return i;
        }

        /// <summary>
        /// Returns other rather than this, so a.Combine(b, j).Combine(c, k) links a to b and then b
        /// to c. Alignment.None clears the link and leaves this set standalone, though joinType is
        /// still stored.
        /// </summary>
        public IRecordSet Combine ( IRecordSet other, Alignment j )
        {
            if ( j != Alignment.None )
                next = other;
            else
                next = null;
            joinType = j;
            return other;
        }
        public IRecordSet Next ()
        {
            return next;
        }

        /// <summary>
        /// Static, so one table is shared by every instance; it starts null and nothing here
        /// creates it.
        /// </summary>
        public static Hashtable Cache = null;
        /// <summary>
        /// Each pair of hex digits, upper or lower case, becomes one byte, so "0aFF" gives {0x0A,
        /// 0xFF}. An odd-length string makes the last Substring call throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void HexToBytes ( string s , out byte []b )
        {
            b = new byte [ s.Length / 2 ];
            for ( int i = 0 ; i < s.Length; i += 2)
            {
                string sss = s.Substring ( i , 2 );
                b[i / 2  ] = (byte) int.Parse ( sss , System.Globalization.NumberStyles.HexNumber );
            }
        }
        /// <summary>
        /// Passes b.Length as the inclusive end; the loop's b.Length bound stops at the last byte,
        /// so the whole array is converted.
        /// </summary>
        public static string BytesToHex ( byte [] b )
        {
            return BytesToHex ( b, 0, b.Length);
        }

        /// <summary>
        /// end is inclusive and clipped to the array: for {0x0A, 0xFF, 0x01}, start 1 and end 1
        /// give "ff". Each byte becomes two lowercase digits padded with a leading zero, so 0x0A
        /// becomes "0a".
        /// </summary>
        public static string BytesToHex ( byte [] b, int start , int end )
        {
            string s = "";
            for ( int i = start; i < b.Length && i <= end; i++ )
            {
                string ss = b[i ].ToString ("x");
                if ( ss.Length == 1 )
                    ss = "0" + ss;
                s += ss ;
            }
            return s;
        }
    }
}
