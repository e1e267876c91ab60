/*
 * Lists the broad categories of document content, with Unknown as the zero value; each member is
 * serialized under the data contract name DocContentTypeCategs.
 */
using System.Windows;
using System.Windows.Markup;
using GarreLix.Documents.Models;
using System.Windows.Automation;
using System.Runtime.Serialization;
using GarreLix.Serialization;
using GarreLix.Documents.Settings;

namespace GarreLix.Documents.Models
{
	/// <summary>
	/// Элемент типа контента
	/// </summary>
	[DataContract(Name = "DocContentTypeCategs")]
	public enum DocumentContentCategory
	{
		[EnumMember]
		Unknown,
		[EnumMember]
		Text,
		[EnumMember]
		Image,
		[EnumMember]
		Audio,
		[EnumMember]
		Video,
		[EnumMember]
		Message,
		[EnumMember]
		Application,
	}
}
