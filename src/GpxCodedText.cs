/*
 * Pairs a free-text value with a list of terminology codes, serialized as XML with the codes
 * first, then a flattened terminology_id and code, then the value. The flattened properties go
 * through one private helper that handles at most one code, while the lookups scan the whole list.
 * Several setters store a code list by reference, so two coded texts can end up sharing one list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Ers.Util;

namespace Gpx
{
	[XmlType(Namespace="http://www.vendor.example/gpx")]
	[XmlRoot("coded_text",Namespace="http://www.vendor.example/gpx")]
    public class GpxCodedText
    {
        public GpxCodedText()
        {
        }
        public GpxCodedText(string value)
        {
            _value=value;
        }
		public GpxCodedText(string terminologyId, string code, string value)
		{
			_codes.Add(new GpxCode(terminologyId, code));
		    _value=value;
		}
		public GpxCodedText(GpxCode code, string value)
		{
			_codes.Add(code);
		    _value=value;
		}
		
		private List<GpxCode> _codes=new List<GpxCode>();
		private string _value;

		/// <summary>
		/// TerminologyId and Code read or write the single stored code and throw once more than one
		/// code is held, so the XML serializer writes them only while exactly one code is held.
		/// </summary>
		[XmlElement("terminology_id",Order=1)]
		public string TerminologyId
		{
			get
			{
				return getCode().TerminologyId;
			}
			set
			{
				getCode().TerminologyId=StringUtils.Trim(value);
			}
		}

		[XmlElement("code",Order=2)]
		public string Code
		{
			get
			{
				return getCode().Code;
			}
			set
			{
				getCode().Code=StringUtils.Trim(value);
			}
		}

		public bool ShouldSerializeTerminologyId()
		{
			return _codes.Count==1;
		}

		public bool ShouldSerializeCode()
		{
			return _codes.Count==1;
		}

		/// <summary>
		/// With no code held this adds an empty one, so even reading Code creates a code, and the
		/// flat terminology_id and code elements can fill a code when read back. With one code, the
		/// loop returns that sole element.
		/// </summary>
		private GpxCode getCode()
		{
			if(Codes.Count==0)
			{
				GpxCode code=new GpxCode();
				Codes.Add(code);
				return code;
			}
			else if(_codes.Count==1)
			{
				GpxCode ret=null;
				foreach(GpxCode code in Codes)
					ret=code;
				return ret;
			}
			else
				throw new InvalidOperationException("GpxCodedText: Deprecated methods TerminologyId or Code called when more than one Code stored.");
		}

		public GpxCode GetGpxCode(string terminology)
		{
			foreach(GpxCode code in Codes)
			{
				if(terminology.Equals(code.TerminologyId))
				{
					return code;
				}
			}
			return null;
		}

		public string GetCode(string terminology)
		{
			return GetGpxCode(terminology).Code;
		}

		[XmlElement("codes",Order=0)]
		public List<GpxCode> Codes
		{
			get{return _codes;}
			set{_codes=value;}
		}

		[XmlElement("value",Order=3)]
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value=StringUtils.Trim(value);
			}
		}

		/// <summary>
		/// Returns null when no value is set. Otherwise it returns the value alone, or every code's
		/// text run together without separators, then ": " and the value, so codes X and Y with
		/// value V give "XY: V".
		/// </summary>
		public override string ToString()
		{
			if(_value!=null)
			{
				if(_codes.Count>0)
				{
					StringBuilder buf=new StringBuilder();
					foreach(GpxCode code in _codes)
						buf.Append(code.ToString());

					buf.Append(": "+_value);
					return buf.ToString();
				}
				else
					return _value;
			}
			return null;
		}

		public bool IsCoded
		{
			get
			{
				foreach(GpxCode code in Codes)
				{
					if(code.IsCoded)
						return true;
				}
				return false;
			}
		}


		public bool ContainsCode(GpxCode code)
		{
			if(code!=null)
			{
				foreach(GpxCode cd in Codes)
				{
					if(cd.Equals(code))
						return true;
				}
			}
			return false;
		}

		public bool ContainsCodes(List<GpxCode> codes)
		{
			if(codes!=null)
			{
				foreach(GpxCode cd in Codes)
				{
					if(codes.Contains(cd))
						return true;
				}
			}
			return false;
		}

		public bool ContainsTerminology(string terminology)
		{
			foreach(GpxCode cd in Codes)
			{
				if(cd.TerminologyId.Equals(terminology))
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Two coded texts are equal when any code of one equals any code of the other, ignoring
		/// values; two texts without codes are unequal.
		/// </summary>
		public bool Equals(GpxCodedText other)
		{
			foreach(GpxCode thisCode in Codes)
			{
				foreach(GpxCode otherCode in other.Codes)
				{
					if(thisCode.Equals(otherCode))
						return true;
				}
			}
			return false;
		}

		public GpxCodedText Clone()
		{
			GpxCodedText clone=new GpxCodedText(Value);
			foreach(GpxCode code in Codes)
			{
				clone.Codes.Add(code.Clone());
			}
			return clone;
		}

		/// <summary>
		/// Copies the value but takes the other's code list by reference, and only when one of its
		/// codes reports IsCoded.
		/// </summary>
		public void setCodedText(GpxCodedText codedText)
		{
			Value=codedText.Value;
			if(codedText.IsCoded)
				Codes=codedText.Codes;
		}
		
		public void setCodedText(string value, string terminology, string code)
		{
			setCodedText(this, value, terminology, code);
		}
	
		/// <summary>
		/// Builds a one-code list only when both terminology and code are non-blank; otherwise just
		/// the value changes and the existing codes stay.
		/// </summary>
		public static void setCodedText(GpxCodedText codedText, string value, string terminology, string code)
		{
			if(StringUtils.IsNotBlank(code) && StringUtils.IsNotBlank(terminology))
			{
				List<GpxCode> codes=new List<GpxCode>(1);
				codes.Add(new GpxCode(terminology,code));
				setCodedText(codedText, value, codes); 
			}
			else
				codedText.Value=value;
		}

		/// <summary>
		/// An empty list leaves the existing codes in place; a non-empty one is stored as given,
		/// not copied.
		/// </summary>
		public static void setCodedText(GpxCodedText codedText, string value, List<GpxCode> codes)
		{
			codedText.Value=value;
			if(codes.Count>0)
				codedText.Codes=codes;
		}
    }
}
