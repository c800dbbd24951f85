/*
 * Holds one medication record that the XML serializer writes and reads as a medication element in
 * the gpx namespace, with its child elements in the sequence set by each Order value. Free-text
 * properties pass incoming values through StringUtils.Trim before storing them. The date, the
 * current flag, the repeat count and the four coded-text members are stored exactly as given.
 * ToString chains every property into a TraceObject in element order for debugging output.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Ers.Util;

namespace Gpx
{
	#region GpxMedication
	[XmlRoot ( "medication", Namespace = "http://www.brarono.com.au/gpx" )]
	[XmlType ( Namespace = "http://www.brarono.com.au/gpx" )]
	public class GpxMedication
	{
		private DateTime _enteredDate;
		private bool _current;
		/// <summary>
		/// The coded-text members are created up front, so callers can fill them in place; their
		/// setters let the XML serializer write and read them.
		/// </summary>
		private GpxCodedText _drug = new GpxCodedText ();
		private GpxCodedText _genericName = new GpxCodedText ();
		private GpxCodedText _therapeuticClass = new GpxCodedText ();
		private GpxCodedText _reason = new GpxCodedText ();
		private string _strength;
		private string _form;
		private string _dose;
		private string _frequency;
		private string _quantity;
		/// <summary>
		/// Left unset, the repeat count is the int default of 0, and that 0 is serialized like any
		/// other value.
		/// </summary>
		private int _repeats;
		private string _instructions;

		#region Entered Date
		/// <summary>
		/// XmlSerializer rejects a type where some serialized members set Order and others do not,
		/// so a new serialized property here needs its own Order, the next being 14.
		/// </summary>
		[XmlElement ( "entered_date", Order=1 )]
		public DateTime EnteredDate
		{
      get { return _enteredDate; }
      set { _enteredDate = value; }
		}
		#endregion

		#region Current
		[XmlElement ( "current", Order=2 )]
		public bool Current
		{
      get { return _current; }
      set { _current = value; }
		}
		#endregion

		#region Drug
		[XmlElement ( "drug", Order=3 )]
		public GpxCodedText Drug
		{
			get { return _drug; }
			// Assigning null replaces the instance created with the object, so later readers of
			// Drug get null; the same holds for the other three coded-text properties.
			set { _drug = value; }
		}
		#endregion
		
		#region Generic Name
		[XmlElement ( "generic_name", Order=4 )]
		public GpxCodedText GenericName
		{
			get { return _genericName; }
			set { _genericName = value; }
		}
		#endregion

		#region Therapeutic Class
		[XmlElement ( "therapeutic_class", Order=5 )]
		public GpxCodedText TherapeuticClass
		{
			get { return _therapeuticClass; }
			set { _therapeuticClass = value; }
		}
		#endregion

		#region Reason
		[XmlElement ( "reason", Order=6 )]
		public GpxCodedText Reason
		{
			get { return _reason; }
			set { _reason = value; }
		}
		#endregion

		#region Strength
		[XmlElement ( "strength", Order=7 )]
		public string Strength
		{
      get { return _strength; }
      // The getter returns the trimmed text because only the trimmed form is kept; the field is
      // never set directly anywhere else in the class.
      set { _strength = StringUtils.Trim(value); }
		}
		#endregion

		#region Form
		[XmlElement ( "form", Order=8 )]
		public string Form
		{
      get { return _form; }
      set { _form = StringUtils.Trim(value); }
		}
		#endregion

		#region Dose
		[XmlElement ( "dose", Order=9 )]
		public string Dose
		{
      get { return _dose; }
      set { _dose = StringUtils.Trim(value); }
		}
		#endregion

		#region Frequency
		[XmlElement ( "frequency", Order=10 )]
		public string Frequency
		{
      get { return _frequency; }
      set { _frequency = StringUtils.Trim(value); }
		}
		#endregion

		#region Quantity
		[XmlElement ( "quantity", Order=11 )]
		public string Quantity
		{
      get { return _quantity; }
      set { _quantity = StringUtils.Trim(value); }
		}
		#endregion

		#region Repeats
		[XmlElement ( "repeats", Order=12 )]
		public int Repeats
		{
      get { return _repeats; }
      set { _repeats = value; }
		}
		#endregion

		#region Instructions
		[XmlElement ( "instructions", Order=13 )]
		public string Instructions
		{
      get { return _instructions;	}
      set { _instructions = StringUtils.Trim(value);	}
		}
		#endregion

		#region Debug Trace
		public override string ToString ()
		{
			// Each Append takes the property value and a label, and the chain follows the XML
			// element order from EnteredDate to Instructions.
			return ( new TraceObject ( "Medication" )
				.Append ( EnteredDate, "EnteredDate" )
				.Append ( Current, "Current" )
				.Append ( Drug, "Drug" )
				.Append ( GenericName, "GenericName" )
				.Append ( TherapeuticClass, "TherapeuticClass" )
				.Append ( Reason, "Reason" )
				.Append ( Strength, "Strength" )
				.Append ( Form, "Form" )
				.Append ( Dose, "Dose" )
				.Append ( Frequency, "Frequency" )
				.Append ( Quantity, "Quantity" )
				.Append ( Repeats, "Repeats" )
				.Append ( Instructions, "Instructions" )
				).ToString ();
		}
		#endregion

	}
	#endregion

}
