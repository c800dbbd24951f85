using System;
using System.Xml.Serialization;
using Ers.Util;


namespace Gpx
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.brarono.example/gpx")]
    [System.Xml.Serialization.XmlRootAttribute("code", Namespace="http://www.brarono.example/gpx")]
    public class GpxCode
    {
        /// <summary>
        /// Fields set through the constructor are not trimmed. Only the property setters trim.
        /// </summary>
        private string _terminologyId;
        private string _code;

        public GpxCode()
        {
        }

        public GpxCode(string terminologyId, string code)
        {
            _terminologyId = terminologyId;
            _code = code;
        }

        [XmlElement("terminology_id", Order = 1)]
        public string TerminologyId
        {
            get { return _terminologyId; }
            set { _terminologyId = StringUtils.Trim(value); }
        }

        [XmlElement("code", Order = 2)]
        public string Code
        {
            get { return _code; }
            set { _code = StringUtils.Trim(value); }
        }

        // close to correct xml, good for weblog so don't have to parse to see the codes in xml
        public override string ToString()
        {
            return "[" + StringUtils.NullSafeToString(TerminologyId) + ":" + StringUtils.NullSafeToString(Code) + "]";
        }

        /// <summary>
        /// Equality is ordinal on both strings with no normalisation, so "SNOMED-CT" and
        /// "SNOMED_CT" are different codes. Two null fields count as equal.
        /// </summary>
        public bool Equals(GpxCode other)
        {
            // Expecting that terminologyIds will be totally consistent.
            // e.g.  TerminologyId="SNOMED-CT" vs TerminologyId="SNOMED_CT"
            // would NOT hash together.
            if ((object)other == null)
            {
                return false;
            }
            return ((other.TerminologyId == TerminologyId) && (other.Code == Code));
        }

        public override bool Equals(Object obj) 
        {
            // If parameter is null or not a GpxCode, return false.
            GpxCode dataCode = obj as GpxCode;

            return Equals(dataCode);
        }

        /// <summary>
        /// Used in Hashtables.  GPX codes that are equal to another need to have a hash value
        /// that is equal so that the hashtable can determine that they are the same.
        /// A null terminology id or code contributes zero to the hash.
        /// </summary>
        /// <returns>hashcode based on terminology id and code.</returns>
        public override int GetHashCode() 
        { 
            // Must agree with Equals so that equal codes land in the same dictionary bucket. XOR
            // makes swapping the id and code values give the same hash, which only causes a
            // collision, never a wrong match.
            return (TerminologyId == null ? 0 : TerminologyId.GetHashCode()) ^ (Code == null ? 0 : Code.GetHashCode());  
        }

        // Return a copy of this gpx code.
        public GpxCode Clone()
        {
            return new GpxCode(TerminologyId, Code);
        }

        /// <summary>
        /// True only when both parts are non-blank.
        /// </summary>
        public Boolean IsCoded
        {
            get { return (StringUtils.IsNotBlank(_terminologyId) && StringUtils.IsNotBlank(_code)); }
        }
    }
}
