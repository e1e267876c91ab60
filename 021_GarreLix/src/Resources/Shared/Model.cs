/*
 * Defines serializable message, search and category models, plus CryptoUtil, which hashes text
 * with MD5 and converts to and from hex and little-endian integers. DirectMessage links to a
 * Folder and Topic tree; assigning its folder resolves the topic that BuildReport walks to print a
 * route and a path. NestedMessage adds replies, MessageBundle groups messages, and CategoryWeight
 * parses and sorts weighted category lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;

namespace GarreLix.Resources.Shared
{
	#region The mail message
	/// <summary>
	/// A public mail message.
	/// </summary>
	[Serializable]
	public class DirectMessage : IComparable, ILogEntry
	{
		#region Properties
		/// <summary>
		/// The unique message id.
		/// </summary>
		[ReadOnly(true)]
		public long Id
		{
			get { return id; }

			set { id = value; }
		}
		private long id;

		[ReadOnly(true)]
		public UserSnapshot Channel
		{
			get { return channel; }

			set { channel = value; }
		}
		private UserSnapshot channel = null;

		/// <summary>
		/// The sender of the message.
		/// </summary>
		[ReadOnly(true)]
		public UserAccount Status
		{
			get { return from; }

			set { from = value; }
		}
		private UserAccount from = null;

		/// <summary>
		/// The receiver of the message.
		/// </summary>
		[ReadOnly(true)]
		public UserAccount Receiver
		{
			get { return to; }

			set { to = value; }
		}
		private UserAccount to = null;

		/// <summary>
		/// The date the message was sent.
		/// </summary>
		[ReadOnly(true)]
		[Description("The date the message sent.")]
		public DateTime Timestamp
		{
			get { return date; }

			set { date = value; }
		}
		private DateTime date = new DateTime();

		/// <summary>
		/// Subject of this message.
		/// </summary>
		[ReadOnly(true)]
		[Description("The subject of the message.")]
		public string Author
		{
			get { return subject; }

			set { subject = value; }
		}
		private string subject = null;

		/// <summary>
		/// Content of this message.
		/// </summary>
		[ReadOnly(true)]
		public string Message
		{
			get { return message; }

			set { message = value; }
		}
		private string message = null;

		/// <summary>
		/// The folder of the message; setting it also resolves the selected topic.
		/// </summary>
		public Folder CurrentFolder
		{
			get { return folder; }

			// Setting null leaves SelectedTopic unchanged. Otherwise the topic comes from the
			// folder's branch root, then from the folder's own owner topic, then from the nearest
			// ancestor folder that has one; if none is found, the previous SelectedTopic remains.
			set
			{
				folder = value;
				if (folder == null)
					return;
				if (folder.Branch != null && folder.Branch.RootTopic != null)
					SelectedTopic = folder.Branch.RootTopic;
				else if (folder.OwnerTopic != null)
					SelectedTopic = folder.OwnerTopic;
				else
					for (Folder Scan = folder.Parent; Scan != null; Scan = Scan.Parent)
						if (Scan.OwnerTopic != null)
						{
							SelectedTopic = Scan.OwnerTopic;
							break;
						}
			}
		}

		public Topic SelectedTopic = null;

		private Folder folder = null;

		#endregion

		#region Listing
		/// <summary>
		/// Builds a printable report of the message routing.
		/// </summary>
		/// <param name="IndentString"></param>
		/// <returns></returns>
		public virtual string BuildReport(string IndentString)
		{
			// Status and Receiver must be non-null; their Culture values fill the sender and
			// receiver lines.
			string str =
				"Sender: " + Status.Culture + "\r\n" +
				"Receiver: " + Receiver.Culture + "\r\n";
			str += "Date: " + Timestamp.ToLocalTime().ToString() + "\r\n";
			if (SelectedTopic != null)
			{
				string path = SelectedTopic.Name;
				Topic topic = SelectedTopic.Parent;
				long TopicID = -1;
				// Builds the path root-first by prepending ancestors: topics A > B > C with
				// IndentString "/" give "A/B/C". RouteID comes from the root ancestor; if
				// SelectedTopic has no parent, the loop does not run and -1 is printed.
				while (topic != null)
				{
					path = topic.Name + IndentString + path;
					if (topic.Parent == null)
						TopicID = topic.RouteId;
					topic = topic.Parent;
				}
				str += "RouteID: " + TopicID + "\r\n";
				str += "Topic: " + path + "\r\n";
				// The folder path is listed only when a topic was resolved.
				if (this.folder != null)
				{
					path = this.folder.Name;
					Folder folder = this.folder.Parent;
					while (folder != null)
					{
						path = folder.Name + IndentString + path;
						folder = folder.Parent;
					}
					str += "Folder: " + path + "\r\n";
				}
			}
			else
				str += "TopicID: " + TopicId + "\r\n" +
					"Topic: na\r\n";
			return str;
		}
		#endregion

		#region Management
		public int Priority = 0;

		public bool IsFlagged = false;

		public bool IsArchived = false;

		public bool IsHidden = false;

		public long OriginalId = -1;

		public long TopicId = -1;

		public long FolderId = -1;

		public bool IsVisible = true;

		public bool IsDeleted = false;

		public bool IsEnabled = true;

		public bool IsLocked = false;

		public long Version = -1;

		public int Depth = 0;

		public UserLink[] Tags = null;

		public ReadOnlyActivity[] Attachments = null;
		#endregion

		#region Sorting
		/// <summary>
		/// Sorts and reports on the position of the message node.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			DirectMessage M = obj as DirectMessage;
			// A larger Id sorts first. An argument that is not a DirectMessage becomes null and
			// causes a NullReferenceException.
			return (int)(M.Id - Id);
		}
		#endregion

		public override string ToString()
		{
			return "From: " + Status.Name;
		}
	}
	#endregion

	#region The message bundle
	[Serializable]
	public class MessageBundle
	{
		public string Subject;

		public NestedMessage[] Messages = null;

		[ReadOnly(true)]
		public UserSnapshot Channel
		{
			get { return channel; }

			set { channel = value; }
		}
		private UserSnapshot channel = null;
	}
	#endregion

	#region Nested Message Format
	[Serializable]
	public class NestedMessage : DirectMessage
	{
		public NestedMessage[] Replies = new NestedMessage[0];
	}
	#endregion

	#region Topic Category
	public class TopicCategory
	{
		public int ID = -1;

		public string Name = "General";

		public decimal Weight = 1;
	}
	#endregion

	#region Search Criteria
	public class SearchCriteria
	{
		public UserAccount Author;

		public TopicCategory Category;

		public MessageContent Content;

		public long[] TopicIds;

		public bool IsKeywordEmpty
		{
			// True only for the exact empty string; null or whitespace keywords count as
			// non-empty.
			get { return Keyword == ""; }
		}

		public string Keyword = "";

		public bool IncludeDeleted = false;

		public string Title = "";

		public long SinceId = -1;

		public string SenderName = "";
		public long[] FolderIds = null;
		public long[] ExcludedIds = null;
	}
	#endregion

	#region Message Content
	[Serializable]
	public class MessageContent
	{
		public string Body;

		public bool IsHtml = false;

		public bool IsEncrypted = false;

		public string Message = "";

		public int[] Offsets = null;

		public int[] Lengths = null;
	}
	#endregion

	#region Text span
	public class TextSpan : IComparable
	{
		public string ID;

		public int Index;

		public int Length;

		public string Value;

		public int CompareTo(object obj)
		{
			// Orders spans by ascending start Index.
			return Index - ((TextSpan)obj).Index;
		}
	}
	#endregion

	#region MD5 Algorithm Implementation
	/// <summary>
	/// Creates checksums from text or from an array of bytes.
	/// </summary>
	public class CryptoUtil
	{
		/// <summary>
		/// Matches runs of two or more whitespace characters, or a literal backslash-t;
		/// UnescapeText collapses either to one space.
		/// </summary>
		private static System.Text.RegularExpressions.Regex tsre = new System.Text.RegularExpressions.Regex(@"(?xs-m)(?:\s{2,}|\\t)");

		public static string HashText(string text)
		{
			byte[] Array = System.Text.Encoding.UTF8.GetBytes(text);
			byte[] data;
			return ComputeMd5Hex(Array,out data);
		}

		public static string HashTextWithBytes(string text, out byte[] data)
		{
			byte[] Array = System.Text.Encoding.UTF8.GetBytes(text);
			return ComputeMd5Hex(Array,out data);
		}

		/// <summary>
		/// Trims spaces and tabs and unescapes the text, then writes it back through plain_text
		/// before hashing its UTF-8 bytes, so the caller sees exactly what was hashed.
		/// </summary>
		public static string HashNormalizedText(ref string plain_text, out byte[] data)
		{
			plain_text = plain_text.Trim(new char[] { ' ', '\t' });
			plain_text = UnescapeText(plain_text);
			byte[] Array = System.Text.Encoding.UTF8.GetBytes(plain_text);
			return ComputeMd5Hex(Array,out data);
		}

		/// <summary>
		/// Returns the 16-byte MD5 through hash and also as 32 lowercase hex characters.
		/// </summary>
		public static string ComputeMd5Hex(byte[] HashArray, out byte[] hash)
		{
			using (System.Security.Cryptography.MD5 hasher = new System.Security.Cryptography.MD5CryptoServiceProvider())
				hash = hasher.ComputeHash(HashArray);
			return ToHex(hash);
		}

		/// <summary>
		/// After collapsing whitespace, replaces backslash escapes. \" becomes a quote, \\ a
		/// backslash, \t a tab and \r a CR. \n becomes LF if a \r was seen since the last \n,
		/// otherwise CRLF. \s and unknown escapes stay as typed, and a trailing backslash ends the
		/// scan.
		/// </summary>
		protected static string UnescapeText(string text)
		{
			string str = tsre.Replace(text, " ");
			int i = str.IndexOf('\\');
			int a = 0;
			int n = 0;
			while (i != -1 && i < str.Length - 1)
			{
				a = 0;
				char c = str[i + 1];
				string replace = "";
				switch (c)
				{
					case '"':
						replace = "\"";
						break;
					case 'r':
						replace = "\r";
						n++;
						break;
					case 'n':
						replace = n > 0 ? "\n" : "\r\n";
						n = 0;
						break;
					case 's':
						break;
					case 't':
						replace = "\t";
						break;
					case '\\':
						replace = "\\";
						break;
				}
				if (replace != "")
				{
					str = str.Remove(i, 2);
					str = str.Insert(i, replace);
					a = 2 - replace.Length;
				}
				// Resumes after the inserted text. A 2-to-1 replacement gives a = 1 and continues
				// at i + 1; an unchanged pair or a CRLF continues at i + 2.
				i = str.IndexOf('\\', i - a + 2);
			}
			return str;
		}

		/// <summary>
		/// This function converts the array of bytes into array of ascii 
		/// values following the possible md5 checksum formatting.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string ToHex(byte[] data)
		{
			return ToHex(data,0,data.Length);
		}
		public static string ToHex(byte[] data, int offset, int length)
		{
			string hashString = "";
			for (int ci = offset; ci < offset + length; ci++)
			{
				// Each byte becomes two lowercase digits: 10 gives "a", which is padded to "0a".
				string hex = data[ci].ToString("x");
				if (hex.Length == 1)
					hex = "0" + hex;
				hashString += hex;
			}
			return hashString;
		}

		public static byte[] FromHex(string hex)
		{
			// Reads pairs of hex digits, so "0aff" gives {0x0a, 0xff}. An odd-length input makes
			// the final Substring throw.
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < hex.Length; i += 2)
			{
				string block = hex.Substring(i, 2);
				bytes[i / 2] = (byte)int.Parse(block,System.Globalization.NumberStyles.HexNumber);
			}
			return bytes;
		}

		/// <summary>
		/// Writes little-endian: 0x01020304 at offset 0 stores 04 03 02 01.
		/// </summary>
		public static void WriteInt32(int value, byte[] ToArray, int offset)
		{
			const int size = 4;
			if (offset + size > ToArray.Length)
			{
				throw new Exception("can't access beyond end of array");
			}
			for (int i = 0; i < size; i++)
			{
				byte bt = (byte)(value & 0xff);
				ToArray[offset + i] = bt;
				value = value >> 8;
			}
		}

		public static int ReadInt32(byte[] ToArray, int offset)
		{
			const int size = 4;
			if (offset + size > ToArray.Length)
			{
				throw new Exception("can't access beyond end of array");
			}
			int value = 0;
			for (int i = 0; i < size; i++)
			{
				// Reads from the highest byte down, undoing WriteInt32's little-endian order.
				byte bt = ToArray[offset + size - i - 1];
				value <<= 8;
				value |= bt;
			}
			return value;
		}
	}
	#endregion

	#region Category Weight
	[Serializable]
	public class CategoryWeight : IComparable
	{
		public int ID;
		public string Category;
		public decimal Weight;
		public int Count;

		/// <summary>
		/// Higher Weight sorts first, then higher Count, then Category by string comparison.
		/// </summary>
		public int CompareTo(object obj)
		{
			CategoryWeight C = obj as CategoryWeight;
			if (this.Weight > C.Weight) return -1; else if (this.Weight < C.Weight) return 1;
			else if (this.Count != C.Count)
				return C.Count - this.Count;
			else return string.Compare(this.Category, C.Category);
		}

		/// <summary>
		/// Expects comma-separated "id:category:weight:count" entries and skips blank ones. For
		/// "1:News:2:5,2:Sport:2:7", Sport sorts first because the weights are equal and its count
		/// is higher. Malformed entries throw from the parse calls.
		/// </summary>
		public static CategoryWeight[] Parse(string str)
		{
			string[] strs = str.Split(',');
			ArrayList categories = new ArrayList();
			foreach (string _str in strs)
			{
				if (_str.Trim() == "") continue;
				string[] split = _str.Split(':');
				CategoryWeight category = new CategoryWeight();
				category.ID = int.Parse(split[0]);
				category.Category = split[1].Trim();
				category.Weight = decimal.Parse(split[2].Trim());
				category.Count = int.Parse(split[3].Trim());
				categories.Add(category);
			}

			categories.Sort();
			return (CategoryWeight[])categories.ToArray(typeof(CategoryWeight));
		}
	}
	#endregion
}
