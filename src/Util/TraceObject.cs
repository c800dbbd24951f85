using System.Text;

namespace Ers.Util
{
    /// <summary>
    /// Builds the trace text of a record: its name followed by each appended value, e.g.
    /// "Patient[PatientId=42, Surname=Smith]". A null value appends an empty text.
    /// </summary>
    public class TraceObject
    {
        private string _name;
        private StringBuilder _values = new StringBuilder();

        public TraceObject(string name)
        {
            _name = name;
        }

        public TraceObject Append(object value, string label)
        {
            return Append(label + "=" + StringUtils.NullSafeToString(value));
        }

        public TraceObject Append(object value)
        {
            if (_values.Length > 0)
            {
                _values.Append(", ");
            }
            _values.Append(StringUtils.NullSafeToString(value));
            return this;
        }

        public override string ToString()
        {
            return _name + "[" + _values + "]";
        }
    }
}
