/*
 * Holds one pathology result line: a coded test name created with the object and filled in place,
 * plus value, units, criticality and reference range kept as untrimmed strings.
 */
namespace Gpx
{
	public class GpxPathologyResult
	{
		private GpxCodedText _name=new GpxCodedText();
		private string _value;
		private string _units;
		private string _criticality;
		private string _referenceRange;

		public GpxPathologyResult()
		{
		}

		public GpxCodedText Name
		{
			get{return _name;}
		}

		public string Value
		{
			get{return _value;}
			set{_value=value;}
		}

		public string Units
		{
			get{return _units;}
			set{_units=value;}
		}

		public string Criticality
		{
			get{return _criticality;}
			set{_criticality=value;}
		}

		public string ReferenceRange
		{
			get{return _referenceRange;}
			set{_referenceRange=value;}
		}
	}
}
