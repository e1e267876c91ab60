/*
 * Settings for one kind of logic section that adds only a resource display name to
 * LogicSectionSettings and a clone that keeps its own type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using GarreLix;
using GarreLix.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	[PropertyGridExpand]
	[DataContract(Name="AbstractSettings")]
	public class AbstractSettings : LogicSectionSettings
	{
		#region Constants
		public override string DisplayName
		{
			get
			{
				return GarreLix.Documents.Properties.Resources.Abstract;
			}
		}
		
		#endregion Constants

		#region DynamicCode
		public override void WriteAttributes(System.IO.TextWriter writer,Dictionary<string,Boolean> processed)
		{
			base.WriteAttributes(writer,processed);
		}
		/// <summary>
		/// Building an AbstractSettings first and filling it through Clone(this) keeps the runtime
		/// type, so callers can cast the result back.
		/// </summary>
		public override TextSettings CloneTextSettings()
		{
			AbstractSettings r = new AbstractSettings();
			r.Clone(this);
			return r;
		}
		#endregion DynamicCode
	}
}
