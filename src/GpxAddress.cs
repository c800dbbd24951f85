/*
 * Holds a postal address as five string parts, each passed through StringUtils.Trim on set, which
 * the XML serializer writes as line1, line2, suburb, state and postcode elements in that order,
 * and joins the filled parts into one display line.
 */
using System.Text;
using System.Xml.Serialization;
using Ers.Util;

namespace Gpx
{
	[XmlType(Namespace="http://www.vendor.example/gpx")]
	public class GpxAddress
	{
		private string _line1;
		private string _line2;
		private string _suburb;
		private string _state;
		private string _postcode;
		
		[XmlElement("line1",Order=1)]
		public string Line1
		{
			get {return _line1;}
			set {_line1=StringUtils.Trim(value);}
		}

		[XmlElement("line2",Order=2)]
		public string Line2
		{
			get{return _line2;}
			set{_line2=StringUtils.Trim(value);}
		}

		[XmlElement("suburb",Order=3)]
		public string Suburb
		{
			get{return _suburb;}
			set{_suburb=StringUtils.Trim(value);}
		}

		[XmlElement("state",Order=4)]
		public string State
		{
			get{return _state;}
			set{_state=StringUtils.Trim(value);}
		}

		[XmlElement("postcode",Order=5)]
		public string Postcode
		{
			get{return _postcode;}
			set{_postcode=StringUtils.Trim(value);}
		}

		/// <summary>
		/// Skips null or empty parts and adds a separator only once text is present: a comma before
		/// Line2, Suburb and State, but a space before Postcode. For example, Line1 A, Suburb B,
		/// State C and Postcode 1234 give "A, B, C 1234", and Postcode alone gives "1234".
		/// </summary>
		public override string ToString()
		{
			StringBuilder ret=new StringBuilder();
			if(!string.IsNullOrEmpty(Line1))
				ret.Append(Line1);
			if(!string.IsNullOrEmpty(Line2))
			{
				if(ret.Length>0)
					ret.Append(", ");
				ret.Append(Line2);
			}
			if(!string.IsNullOrEmpty(Suburb))
			{
				if(ret.Length>0)
					ret.Append(", ");
				ret.Append(Suburb);
			}
			if(!string.IsNullOrEmpty(State))
			{
				if(ret.Length>0)
					ret.Append(", ");
				ret.Append(State);
			}
			if(!string.IsNullOrEmpty(Postcode))
			{
				if(ret.Length>0)
					ret.Append(" ");
				ret.Append(Postcode);
			}
			return ret.ToString();
		}
	}
}
