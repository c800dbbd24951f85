/*
 * Models a smoking observation as up to three items, smoker status, smokes per day and comments,
 * held both in private fields and in the base observation's item collection. Each property setter
 * creates and adds its item the first time a non-blank value arrives, updates it in place
 * afterwards, and removes it when given a blank or null value. The Set...Once methods run
 * GpxObservation.CheckSetOnce against the current item before delegating to the property.
 */
using System;
using Ers.Util;

namespace Gpx
{
	public class GpxSmokingObservation : GpxObservation
	{
		private GpxObservationItem _smoker;
		private GpxObservationItem _smokesPerDay;
		private GpxObservationItem _comments;
		
		public GpxSmokingObservation(DateTime enteredDate, DateTime observationDate) : base(GpxTerminology.SNOMED_SMOKING_OBSERVATIONS)
		{
			EnteredDate=enteredDate;
			ObservationDate=observationDate;
		}
		
		public GpxSmokingObservation(DateTime enteredDate) : base(GpxTerminology.SNOMED_SMOKING_OBSERVATIONS)
		{
			EnteredDate=enteredDate;
		}

		public static Boolean IsSmokingObservationItem(GpxObservationItem item)
		{
			// Comments carry a GPX terminology code, so a GPX name passes the terminology check as
			// well as a SNOMED one.
			return (GpxTerminology.IsSnomed(item.Name) || item.Name.ContainsTerminology(GpxTerminology.GPX)) &&
				(item.Name.Code == GpxTerminology.SNOMED_SMOKER.GetCode("SNOMED-CT") ||
                item.Name.Code == GpxTerminology.SNOMED_SMOKES_AMOUNT.GetCode("SNOMED-CT") ||
				item.Name.Code == GpxTerminology.GPX_SMOKING_COMMENTS.GetCode("GPX"));
		}
		
		public string Smoker
		{
			get {return _smoker!=null?_smoker.Value.Value:null;}
			set
			{
				if(StringUtils.IsNotBlank(value))
				{
					if(_smoker==null)
					{
						// The item is built with the ObservationDate current at this moment; later
						// value updates pass no date.
						_smoker=new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_SMOKER, value);
						Add(_smoker);
					}
					else
						_smoker.Value.Value=value;
				}
				else if (_smoker!=null)
				{
					Remove(_smoker);
					_smoker=null;
				}
			}
		}
		
		public void SetSmokerOnce(GpxCodedText value)
		{
			GpxObservation.CheckSetOnce(value,_smoker);
			Smoker=value.Value;
		}

		public int? SmokesPerDay
		{
			// Stored as text: 20 is kept as "20" with unit "smokes/day" and parsed back with
			// int.Parse on each read.
			get {return _smokesPerDay!=null?new Nullable<int>(int.Parse(_smokesPerDay.Value.Value)):null;}
			set
			{
				if(value.HasValue)
				{
					if(_smokesPerDay==null)
					{
						_smokesPerDay=new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_SMOKES_AMOUNT, value.ToString(), "smokes/day");
						Add(_smokesPerDay);
					}
					else
						_smokesPerDay.Value.Value=value.ToString();
				}
				else if (_smokesPerDay!=null)
				{
					Remove(_smokesPerDay);
					_smokesPerDay=null;
				}
			}
		}

		public void SetSmokesPerDayOnce(GpxCodedText value)
		{
			GpxObservation.CheckSetOnce(value,_smokesPerDay);
			// int.Parse throws when the coded text's value is not a whole number.
			SmokesPerDay = int.Parse(value.Value);
		}	

		public string Comments
		{
			get {return _comments!=null?_comments.Value.Value:null;}
			set
			{
				if(StringUtils.IsNotBlank(value))
				{
					if(_comments==null)
					{
						_comments=new GpxObservationItem(ObservationDate, GpxTerminology.GPX_SMOKING_COMMENTS, value);
						Add(_comments);
					}
					else
						_comments.Value.Value=value;
				}
				else if (_comments!=null)
				{
					Remove(_comments);
					_comments=null;
				}
			}
		}
		
		public void SetCommentsOnce(GpxCodedText value)
		{
			GpxObservation.CheckSetOnce(value,_comments);
			Comments=value.Value;
		}		
		
		/// <summary>
		/// Besides the date checks, at least one of the three items must be present.
		/// </summary>
		public bool IsValid()
		{
			bool isValid =
				EnteredDate!=null &&
				ObservationDate!=null &&
				(_smoker!=null || _smokesPerDay!=null || _comments!=null);
			return isValid;
		}
	}
}
