/*
 * Holds a date whose year, month and day may each be unknown, with the setters turning
 * out-of-range parts into null. Date fills a missing month and day with 1, so year 2020 alone
 * gives 2020-01-01. ToString prints a bracketed form with placeholders for the gaps.
 */
using System;
using Ers.Util;
using System.Text;

namespace Gpx
{
	public class GpxPartialDate
	{
		private int? _year=null;
		private int? _month=null;
		private int? _day=null;
		
		public GpxPartialDate()
		{
		}
		
		public GpxPartialDate(int? year, int? month, int? day)
		{
			Year=year;
			Month=month;
			Day=day;
		}
		
		public GpxPartialDate(DateTime date)
		{
			Year=date.Year;
			Month=date.Month;
			Day=date.Day;
		}
		
		/// <summary>
		/// A null date passes 0 to each setter, and each setter maps 0 to null, leaving an empty
		/// partial date.
		/// </summary>
		public GpxPartialDate(DateTime? date)
		{
			Year=date.HasValue?date.Value.Year:0;
			Month=date.HasValue?date.Value.Month:0;
			Day=date.HasValue?date.Value.Day:0;
		}
		
		public int? Year
		{
			get{return _year;}
			// Zero or null becomes null; any other year, negatives included, is kept.
			set{_year=value.GetValueOrDefault(0)!=0?value:null;}
		}
		
		public int? Month
		{
			get{return _month;}
			set{_month=(value.GetValueOrDefault(0)>=1 && value.GetValueOrDefault(0)<=12)?value:null;}
		}
		
		public int? Day
		{
			get{return _day;}
			set{_day=(value.GetValueOrDefault(0)>=1 && value.GetValueOrDefault(0)<=31)?value:null;}
		}
		
		public bool HasValue
		{
			get{return _year.HasValue || _month.HasValue || _day.HasValue;}
		}
		
		/// <summary>
		/// This only approximates the date. If date properties arent 
		/// properly validated (using mutators) this may throw an exception.
		/// </summary>
		public DateTime? Date
		{
			get
			{
				Logger.LogInfo("Approximating Partial Date: "+_year.GetValueOrDefault(1)+"/"+_month.GetValueOrDefault(1)+"/"+_day.GetValueOrDefault(1));
				if(_year.HasValue)
				{
					return new DateTime(_year.GetValueOrDefault(1),_month.GetValueOrDefault(1),_day.GetValueOrDefault(1));
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Returns an empty string when all parts are null. Year 2020 alone gives "[2020" plus ten
		/// spaces and "] ", 2020-03 gives "[2020-03" plus five spaces and "] ", and day 7 with no
		/// year or month gives "[____-__-07] ".
		/// </summary>
		public override string ToString()
		{
			StringBuilder ret=new StringBuilder();
			if(HasValue)
			{						
				ret.Append("[");
				ret.Append(_year.HasValue?_year.Value.ToString("D4"):"____");
				if(_month.HasValue || _day.HasValue)
				{
					ret.Append("-");
					ret.Append(_month.HasValue?_month.Value.ToString("D2"):"__");
					if(_year.HasValue && _month.HasValue && !_day.HasValue)
						ret.Append("     ");
					else
					{
						ret.Append("-");
						ret.Append(_day.HasValue?_day.Value.ToString("D2"):"__");
					}
				}
				else
					ret.Append("          ");
				ret.Append("] ");
			}
			return ret.ToString();
		}
	}
}
