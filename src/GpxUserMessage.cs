/*
 * Carries a user-facing message made of a severity, a code and a text. It also holds public string
 * constants naming the general extract sections that can be reported as incomplete. ToString
 * renders the message as a bracketed severity and code followed by the text.
 */
using System;
using Ers.Util;

namespace Gpx
{
	[Serializable]
	public class GpxUserMessage
	{
        // Domain could use this property to filter Messages from  MelvadorException

        // Used by General Extract
        public static string EXTRACT_ADVERSE_REACTION_INCOMPLETE = "EXTRACT_ADVERSE_REACTION_INCOMPLETE";
        public static string EXTRACT_DIAGNOSIS_INCOMPLETE = "EXTRACT_DIAGNOSIS_INCOMPLETE";
        public static string EXTRACT_MEDICATIONS_INCOMPLETE = "EXTRACT_MEDICATIONS_INCOMPLETE";
        public static string EXTRACT_OBSERVATIONS_INCOMPLETE = "EXTRACT_OBSERVATIONS_INCOMPLETE";
        public static string EXTRACT_PATHOLOGY_INCOMPLETE = "EXTRACT_PATHOLOGY_INCOMPLETE";
        public static string EXTRACT_PROCEDURE_INCOMPLETE = "EXTRACT_PROCEDURE_INCOMPLETE";
        public static string EXTRACT_DOCUMENTS_INCOMPLETE = "EXTRACT_DOCUMENTS_INCOMPLETE";
        public static string EXTRACT_PROVIDERNOTES_INCOMPLETE = "EXTRACT_PROVIDERNOTES_INCOMPLETE";

        /// <summary>
        /// The values are numbered explicitly, so Error, being 0, is the default for a new message.
        /// </summary>
        public enum SeverityType
		{
			Error = 0,
			Warning = 1,
			Information = 2
		}

		private SeverityType _severity;
		private string _code;
		private string _message;

		/// <summary>
		/// Leaves the severity at Error, the zero value of SeverityType, and the code and message
		/// null until set.
		/// </summary>
		public GpxUserMessage()
		{
		}

		public GpxUserMessage(SeverityType severity, string code, string message)
		{
			_severity = severity;
			_code = code;
			_message = message;
		}

		public SeverityType Severity
		{
			get { return _severity; }
			set { _severity = value; }
		}

		public string Code
		{
			get { return _code; }
			set { _code = value; }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public override string ToString()
		{
			// Warning with code "X" and message "Hi" gives "[Warning:X] Hi". Enum.GetName returns
			// null for a value outside the enum, which joins as empty and gives "[:X] Hi".
			return "[" + System.Enum.GetName(typeof(SeverityType), this.Severity) + ":" + StringUtils.NullSafeToString(this.Code) + "] " + StringUtils.NullSafeToString(this.Message);
		}
	}
}
