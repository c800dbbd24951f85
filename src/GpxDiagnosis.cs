/*
 * Describes one diagnosis record in the shape XmlSerializer reads and writes. The type and root
 * attributes place it in the gpx namespace, and every element carries an Order, which
 * XmlSerializer expects on all members once any one uses it. ToString passes each property with
 * its label through TraceObject to build a readable trace line.
 */
using System;
using System.Xml.Serialization;
using Ers.Util;

namespace Gpx {
	[XmlType(Namespace="http://www.brarono.com.au/gpx")]
	[XmlRoot("diagnosis", Namespace="http://www.brarono.com.au/gpx")]
	public class GpxDiagnosis
	{
		private DateTime _enteredDate;
		[XmlElement("entered_date", Order=1)]
		public DateTime EnteredDate { get { return _enteredDate; } set { _enteredDate = value; } }

		private GpxPartialDate _diagnosisDate;
		[XmlElement("diagnosis_date", Order=2)]
		public GpxPartialDate DiagnosisDate { get { return _diagnosisDate; } set { _diagnosisDate = value; } }
		
		/// <summary>
		/// Nullable, like Active, so a record with no resolution keeps null instead of DateTime's
		/// default value and can be told apart from a real date.
		/// </summary>
		private DateTime? _resolvedDate = null;
		[XmlElement("resolved_date", Order=3)]
		public DateTime? ResolvedDate { get { return _resolvedDate; } set { _resolvedDate = value; } }

		/// <summary>
		/// Created up front, so callers can fill in the existing coded text; the setter lets the
		/// XML serializer write and read it.
		/// </summary>
		private GpxCodedText _diagnosisName = new GpxCodedText();
		[XmlElement("diagnosis_name", Order=4)]
		public GpxCodedText DiagnosisName { get { return _diagnosisName; } set { _diagnosisName = value; } }

		private bool? _active = null;
		[XmlElement("active", Order=5)]
		public bool? Active { get { return _active; } set { _active = value; } }

		private string _comments;
		[XmlElement("comments", Order=6)]
		public string Comments { get { return _comments; } set { _comments = value; } }

		public override string ToString() {
			return new TraceObject("Diagnosis")
				.Append(EnteredDate, "EnteredDate")
				.Append(DiagnosisDate, "DiagnosisDate")
				.Append(ResolvedDate, "ResolvedDate")
				.Append(DiagnosisName, "DiagnosisName")
				.Append(Active, "Active")
				.Append(Comments, "Comments")
				.ToString();
		}
	}
}
