/*
 * Holds one immunisation record: the entered and immunisation dates, three coded-text parts for
 * disease, vaccine and product, and four free-text strings. The string setters pass each value
 * through StringUtils.Trim, and ToString builds a trace string from every field in declaration
 * order.
 */
using System;
using Ers.Util;

namespace Gpx
{
	[Serializable]
	public class GpxImmunisation
	{
		private DateTime _enteredDate;
		private DateTime _immunisationDate;

		/// <summary>
		/// Each instance creates its own three coded-text objects. The getter-only properties below
		/// expose them, so callers can use these objects but cannot swap them for others.
		/// </summary>
		private GpxCodedText _disease = new GpxCodedText();
		private GpxCodedText _vaccine = new GpxCodedText();
		private GpxCodedText _product = new GpxCodedText();

		private string _batchCode;
		private string _sequence;
		private string _administeredBy;
		private string _notes;

		public DateTime EnteredDate
		{
			get { return _enteredDate; }
			set { _enteredDate = value; }
		}

		public DateTime ImmunisationDate
		{
			get { return _immunisationDate; }
			set { _immunisationDate = value; }
		}

		public GpxCodedText Disease
		{
			get { return _disease; }
		}

		public GpxCodedText Vaccine
		{
			get { return _vaccine; }
		}

		public GpxCodedText Product
		{
			get { return _product; }
		}

		public string BatchCode
		{
			get { return _batchCode; }
			// Trimming happens only in these setters. Because the class is [Serializable], fields
			// restored by serialization do not pass through them.
			set { _batchCode = StringUtils.Trim(value); }
		}

		public string Sequence
		{
			get { return _sequence; }
			set { _sequence = StringUtils.Trim(value); }
		}

		public string AdministeredBy
		{
			get { return _administeredBy; }
			set { _administeredBy = StringUtils.Trim(value); }
		}

		public string Notes
		{
			get { return _notes; }
			set { _notes = StringUtils.Trim(value); }
		}

		public override string ToString()
		{
			return new TraceObject("Immunisation")
				.Append(_enteredDate, "EnteredDate")
				.Append(_immunisationDate, "ImmunisationDate")
				.Append(_disease, "Disease")
				.Append(_vaccine, "Vaccine")
				.Append(_product, "Product")
				.Append(_batchCode, "BatchCode")
				.Append(_sequence, "Sequence")
				.Append(_administeredBy, "AdministeredBy")
				.Append(_notes, "Notes")
				.ToString();
		}
	}
}
