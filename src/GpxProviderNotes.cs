/*
 * Records a provider note: its entry date, a coded note type created with the object and filled in
 * place, and note text passed through StringUtils.Trim on set, all echoed by ToString.
 */
using System;
using Ers.Util;

namespace Gpx
{
	public class GpxProviderNotes
	{
		private DateTime _enteredDate;
		private GpxCodedText _noteType=new GpxCodedText();
		private string _notes;

		public GpxProviderNotes()
		{
		}

		public DateTime EnteredDate
		{
			get{return _enteredDate;}
			set {_enteredDate=value;}
		}

		public GpxCodedText NoteType
		{
			get{return _noteType;}
		}

		public string Notes
		{
			get {return _notes;}
			set {_notes=StringUtils.Trim(value);}
		}

		public override String ToString()
		{
			return new TraceObject("Provider Notes")
				.Append(EnteredDate,"EnteredDate")
				.Append(NoteType,"NoteType")
				.Append(Notes,"Notes").ToString();
		}
	}
}
