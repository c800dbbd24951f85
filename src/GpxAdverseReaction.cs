/*
 * Records one adverse reaction with its entry, identification and optional resolved dates, an
 * optional active flag and four coded texts. The coded texts are created with the object and
 * exposed only through getters, so callers fill them in place. DescriptionText reads and writes
 * Description's value, passing what it stores through StringUtils.Trim.
 */
using System;
using Ers.Util;

namespace Gpx
{
	public class GpxAdverseReaction
	{
		private DateTime _enteredDate;
		/// <summary>
		/// Like Active, this is null until set, whereas the two non-nullable dates read
		/// DateTime.MinValue when never assigned.
		/// </summary>
		private DateTime? _resolvedDate=null;
		private bool? _active=null;
		private DateTime _identificationDate;
		private GpxCodedText _precautionType=new GpxCodedText();
		private GpxCodedText _description=new GpxCodedText();
		private GpxCodedText _reaction=new GpxCodedText();
		private GpxCodedText _severity=new GpxCodedText();

		public GpxAdverseReaction()
		{
		}

		public DateTime EnteredDate
		{
			get{return _enteredDate;}
			set{_enteredDate=value;}
		}

		public DateTime IdentificationDate
		{
			get{return _identificationDate;}
			set{_identificationDate=value;}
		}

		public DateTime? ResolvedDate
		{
			get{return _resolvedDate;}
			set{_resolvedDate=value;}
		}

		public bool? Active
		{
			get{return _active;}
			set{_active=value;}
		}

		public GpxCodedText PrecautionType
		{
			get{return _precautionType;}
		}

		public string DescriptionText
		{
			get{return _description.Value;}
			set{_description.Value=StringUtils.Trim(value);}
		}

		public GpxCodedText Description
		{
			get{return _description;}
		}

		public GpxCodedText Reaction
		{
			get{return _reaction;}
		}

		public GpxCodedText Severity
		{
			get{return _severity;}
		}
		
		/// <summary>
		/// Traces the dates and coded texts through TraceObject's Append chain; Active is left out
		/// of the trace.
		/// </summary>
		public override String ToString()
		{
			return new TraceObject("AdverseReacion")
				.Append(EnteredDate,"EnteredDate")
				.Append(IdentificationDate,"IdentificationDate")
				.Append(ResolvedDate,"ResolvedDate")
				.Append(PrecautionType,"PrecautionType")
				.Append(Description,"Description")
				.Append(Reaction,"Reaction")
				.Append(Severity,"Severity").ToString();
		}
	}
}
