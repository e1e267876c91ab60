/*
 * Defines serializable nodes that carry text content and a word of bit flags, a record-change
 * notice parsed from a message subject and body, and two node subclasses: one groups arrays of
 * activity entries and change notices, and the other accumulates exception details. The boolean
 * node properties are views over single bits of flags and are excluded from XML and SOAP
 * serialization, so only the integer is written. The XmlInclude and SoapInclude attributes let
 * those serializers handle the subclasses wherever a ResourceNode is declared.
 */
using System;
using System.Text.RegularExpressions;

namespace GarreLix.Resources.Shared
{
    [Serializable]
	[System.Xml.Serialization.XmlInclude ( typeof ( SharedResourceError ) ) ]
		[System.Xml.Serialization.SoapInclude ( typeof(SharedResourceError) )]
	[System.Xml.Serialization.XmlInclude ( typeof ( ErrorLog ) ) ]
		[System.Xml.Serialization.SoapInclude ( typeof(ErrorLog) )]
    [System.Xml.Serialization.XmlInclude(typeof(ResourceGroup))]
		[System.Xml.Serialization.SoapInclude ( typeof ( ResourceGroup ) ) ]
    public class ResourceNode
    {
        /// <summary>
        /// Bit field behind the Is... properties, one bit each, from 0x1 for IsReadOnly up to 0x200
        /// for IsLocked; setting IsSystem and IsHidden on a fresh node gives 0x2 | 0x4 = 6.
        /// </summary>
        public int flags = 0;
        public string Content = "";
        public bool Local = false;

        public ResourceNode ()
        {
        }
        public ResourceNode (string msg)
        {
            Content = msg;
        }
        /// <summary>
        /// Copies only flags from mask; Content stays empty and Local stays false.
        /// </summary>
        public ResourceNode ( ResourceNode mask )
        {
            flags = mask.flags;
        }
        public ResourceNode ( ResourceNode mask, string msg )
        {
            flags = mask.flags;
            Content = msg;
        }
        /// <summary>
        /// Returns false only when other is non-null, has the same runtime type, and matches in
        /// both flags and Content; any difference, or a null other, returns true. Local is not
        /// compared.
        /// </summary>
        public virtual bool IsSameAs ( ResourceNode other )
        {
            if ( other == null )
                return true;
            if ( GetType () != other.GetType () )
                return true;
            if ( flags != other.flags )
                return true;
            if ( Content != other.Content )
                return true;

            return false;
        }

        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore ]
        public bool IsReadOnly
        {
            get { return (flags & 0x00000001) != 0; }
            // Each setter sets or clears its own bit with |= or &= ~mask, leaving the other bits
            // untouched.
            set
            {
                if ( value )
                    flags |= 0x00000001;
                else
                    flags &= ~0x00000001;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore ]
        public bool IsSystem
        {
            get { return ( flags & 0x00000002 ) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000002;
                else
                    flags &= ~0x00000002;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore ]
        public bool IsHidden
        {
            get { return (flags & 0x00000004) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000004;
                else
                    flags &= ~0x00000004;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore ]
        public bool IsArchived
        {
            get { return (flags & 0x00000008) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000008;
                else
                    flags &= ~0x00000008;
            }
        }
		[System.Xml.Serialization.SoapIgnore ]
    [System.Xml.Serialization.XmlIgnore]
        public bool IsCompressed
        {
            get { return ( flags & 0x00000010 ) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000010;
                else
                    flags &= ~0x00000010;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore ]
        public bool IsFromServer
        {
            get { return ( flags & 0x00000020 ) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000020;
                else
                    flags &= ~0x00000020;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public bool IsEncrypted
        {
            get { return ( flags & 0x00000040 ) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000040;
                else
                    flags &= ~0x00000040;
            }
        }
		[System.Xml.Serialization.SoapIgnore ]
    [System.Xml.Serialization.XmlIgnore]
        public bool IsTemporary
        {
            get { return ( flags & 0x00000080 ) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000080;
                else
                    flags &= ~0x00000080;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore ]
        public bool IsDirty
        {
            get { return ( flags & 0x00000100 ) != 0; }
            set
            {
                if ( value )
                    flags |= 0x00000100;
                else
                    flags &= ~0x00000100;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public bool IsLocked
        {
            get { return (flags & 0x00000200) != 0; }
            set
            {
                if (value)
                    flags |= 0x00000200;
                else
                    flags &= ~0x00000200;
            }
        }
    }

    [Serializable]
    public class IResource : IComparable
    {
        public ChangeKind Kind;
        public string TableName;
        public string RecordGuid;
        public int LCID;
        public DateTime Timestamp;
        public long RecordId;
        /// <summary>
        /// Stays -1 unless Parse reads a disassociation subject.
        /// </summary>
        public long ParentId = -1;

        /// <summary>
        /// Matches subjects such as "System Notification: Record Descr Changed" or "System
        /// Notification: Record Disassociated with [42]": an optional Descr, one of three actions,
        /// and an optional bracketed parent id. Spacing between words is flexible, and the match
        /// may start anywhere in the subject.
        /// </summary>
        private static Regex SubjectPattern = new Regex ( "(?xm-s)System\\s+Notification\\s*:\\s*Record(?:\\s+(?<p>Descr))?\\s+(?<act>Changed|Removed|Disassociated(?:\\s+with)?)(?:\\s+\\[\\s*(?<pid>\\d+)\\s*\\])?", RegexOptions.Compiled );
        /// <summary>
        /// Expects the Date, Table, GUID, LCID and RecordID labels in that order. Singleline mode
        /// lets the date span lines, and the greedy date group backtracks until the remaining
        /// labels match; only the GUID group ignores case, and it requires exactly 32 hex digits.
        /// </summary>
        private static Regex BodyPattern = new Regex ( "(?xs-mi)Date\\s*:\\s*(?<date>.+)\\s+Table\\s*:\\s*(?<n>\\w+)\\s+GUID\\s*:\\s*(?i)(?<gid>[0-9a-f]{32})(?-i)\\s+LCID\\s*:\\s*(?<lcid>\\d+)\\s+RecordID\\s*:\\s*(?<recid>\\d+)", RegexOptions.Compiled );

        public IResource ()
        {
        }

        /// <summary>
        /// Returns null when either pattern fails to match. Once both match, parse errors
        /// propagate, such as a FormatException from DateTime.Parse, which uses the current
        /// culture, or an OverflowException from an LCID too large for int.
        /// </summary>
        public static IResource Parse ( ResourceNode node, string subject, string body )
        {
            Match subjectMatch = SubjectPattern.Match ( subject );
            Match bodyMatch = BodyPattern.Match ( body );
            if ( !subjectMatch.Success || !bodyMatch.Success )
                return null;

            IResource res = new IResource ();
            string action = subjectMatch.Groups [ "act" ].Value;
            if ( action == "Changed" )
            {
                // With Descr present, a Changed subject is a description change; without it, the
                // change is a text change.
                if ( subjectMatch.Groups [ "p" ] != null && subjectMatch.Groups [ "p" ].Captures.Count != 0 )
                    res.Kind = ChangeKind.DescriptionChanged;
                else
                    res.Kind = ChangeKind.TextChanged;
            }
            else if ( action == "Removed" )
            {
                res.Kind = ChangeKind.Deleted;
            }
            else if ( action.IndexOf ( "Disassociated" ) == 0 )
            {
                res.Kind = ChangeKind.Disassociated;
                // A Disassociated subject without a bracketed id leaves pid empty, and long.Parse
                // of an empty string throws FormatException.
                res.ParentId = long.Parse ( subjectMatch.Groups [ "pid" ].Value );
            }

            res.Timestamp = DateTime.Parse ( bodyMatch.Groups [ "date" ].Value );
            res.TableName = bodyMatch.Groups [ "n" ].Value;
            res.RecordGuid = bodyMatch.Groups [ "gid" ].Value;
            res.LCID = int.Parse ( bodyMatch.Groups [ "lcid" ].Value );
            res.RecordId = long.Parse ( bodyMatch.Groups [ "recid" ].Value );
            return res;
        }

        /// <summary>
        /// Orders by RecordId, then by Timestamp, so a sorted array groups each record's changes
        /// oldest first: (5, earlier) sorts before (5, later), and both sort before any 7. An
        /// argument that is not an IResource becomes null, and the first member access on it throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo ( object obj )
        {
            IResource other = obj as IResource;
            if ( RecordId == other.RecordId )
            {
                if ( Timestamp > other.Timestamp )
                    return 1;
                if ( Timestamp < other.Timestamp )
                    return -1;
                return 0;
            }
            if ( RecordId > other.RecordId )
                return 1;
            if ( RecordId < other.RecordId )
                return -1;
            return 0;
        }
    }

    [Serializable]
    public class ResourceGroup : ResourceNode
    {
        /// <summary>
        /// Both arrays start null, not empty, so readers must check them before iterating.
        /// </summary>
        public ActivityEntry[] Items = null;
        public IResource[] Records = null;

        public ResourceGroup ()
        {
        }
        public ResourceGroup ( ResourceNode mask, string msg ) : base ( mask, msg )
        {
        }
    }

    [Serializable]
    public class ErrorLog : ResourceNode
    {
        public ErrorLog ()
        {
            IsFromServer = true;
        }
        /// <summary>
        /// Copies flags from the given node and then sets IsFromServer, so that bit is set whatever
        /// the source held. The exception chain is walked from outermost to innermost, appending
        /// type, message, source and stack trace, each followed by CRLF.
        /// </summary>
        public ErrorLog ( ResourceNode __ExCommon, Exception ex )
        {
            Content = "";
            flags = __ExCommon.flags;
            IsFromServer = true;
            while ( ex != null )
            {
                Content += "Exception: " + ex.GetType () + "\r\n";
                Content += ex.Message + "\r\n";
                Content += ex.Source + "\r\n";
                Content += ex.StackTrace + "\r\n";

                ex = ex.InnerException;
            }
        }
        /// <summary>
        /// Appends a separator line, then dumps ex and its inner exceptions in the same format as
        /// the constructor; a null ex adds only the separator.
        /// </summary>
        public void Add ( Exception ex )
        {
            Content += "----------------- next server exception -------------\r\n";
            while ( ex != null )
            {
                Content += "Exception: " + ex.GetType () + "\r\n";
                Content += ex.Message + "\r\n";
                Content += ex.Source + "\r\n";
                Content += ex.StackTrace + "\r\n";

                ex = ex.InnerException;
            }
        }

    }
}
