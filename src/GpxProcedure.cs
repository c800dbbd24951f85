/*
 * Records a procedure with an optional entry date, a partial procedure date and a coded name; the
 * name exists from construction, but ProcedureDate stays null until assigned, and ToString traces
 * all three.
 */
using System;
using Ers.Util;

namespace Gpx
{
	public class GpxProcedure
	{
		private DateTime? _enteredDate=null;
		private GpxPartialDate _procedureDate;
		private GpxCodedText _procedureName=new GpxCodedText();

		public GpxProcedure()
		{
		}

		public DateTime? EnteredDate
		{
			get{return _enteredDate;}
			set{_enteredDate=value;}
		}

		public GpxPartialDate ProcedureDate
		{
			get{return _procedureDate;}
			set{_procedureDate=value;}
		}

		public GpxCodedText ProcedureName
		{
			get{return _procedureName;}
		}

		public override String ToString()
		{
			return new TraceObject("Procedure")
				.Append(EnteredDate,"EnteredDate")
				.Append(ProcedureDate,"ProcedureDate")
				.Append(ProcedureName,"ProcedureName").ToString();
		}
	}
}
