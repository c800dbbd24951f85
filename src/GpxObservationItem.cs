/*
 * Holds a single observation: an optional date, a coded name, a coded value and units. Two
 * constructors take the name as plain text and write it into a coded-text object created with the
 * item. The other two take a GpxCodedText and store the object returned by its Clone() rather than
 * the caller's instance. A date is kept only when it has a value and DateTimeUtils.IsDefined
 * accepts it; otherwise ObservationDate stays null.
 */
using System;
using System.Xml.Serialization;

using Ers.Util;

namespace Gpx
{
	#region GpxObservationItem
	public class GpxObservationItem
	{
		private DateTime? _observationDate = null;
		private GpxCodedText _name = new GpxCodedText ();
		private GpxCodedText _value = new GpxCodedText ();
		private string _units = null;
		
		#region Constructors
		public GpxObservationItem ( DateTime? date, string name, string value, string units )
		{
			///
			/// If date is defined
			///
			if ( date.HasValue && DateTimeUtils.IsDefined ( date.Value ) )
				_observationDate = date;

			///
			/// Required values
			///
			_name.Value = name;
			_value.Value = value;
			// Units are stored as given here; only the Units setter applies StringUtils.Trim.
			_units = units;
		}

		/// <summary>
		/// The three-argument form chains to the full constructor with null units.
		/// </summary>
		public GpxObservationItem ( DateTime? date, string name, string value ) : this ( date, name, value, null ) {}

		public GpxObservationItem ( DateTime? date, GpxCodedText name, string value, string units )
		{
			///
			/// If date is defined
			///
			if ( date.HasValue && DateTimeUtils.IsDefined ( date.Value ) )
				_observationDate = date;

			///
			/// Required values
			///
			_name = name.Clone ();
			_value.Value = value;
			_units = units;
		}

		public GpxObservationItem ( DateTime? date, GpxCodedText name, string value ) : this ( date, name, value, null ) {}
		#endregion

		#region Date
		public DateTime? ObservationDate
		{
			get { return _observationDate; }
			set { _observationDate = value; }
		}			
		#endregion

		#region Name
		public GpxCodedText Name
		{
      // Name and Value have no setters, so callers change an observation by editing the returned
      // coded-text objects in place.
      get { return _name; }
		}			
		#endregion

		#region Value
		public GpxCodedText Value
		{
      get { return _value; }
		}			
		#endregion

		#region Units
		public string Units
		{
      get { return _units; }
      set { _units = StringUtils.Trim(value); }
		}			
		#endregion

		#region Debug Trace
		public override string ToString ()
		{
			return ( new TraceObject ( "Observation" )
				.Append ( Name, "Name" )
				.Append ( Value, "Value" )
				.Append ( Units, "Units" )
			).ToString ();
		}
		#endregion

	}
	#endregion

}
