using System;

namespace Ers.Util
{
    /// <summary>
    /// Gives an enum member the text that stands for it in a source system, e.g. "A" on
    /// GpxATSICode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        private string _value;

        public StringValueAttribute(string value)
        {
            _value = value;
        }

        public string Value { get { return _value; } }
    }
}
