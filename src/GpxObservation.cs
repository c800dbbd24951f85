using System;
using System.Collections.Generic;
using System.Diagnostics;
using Ers.Util;
using System.Reflection;

namespace Gpx
{
    /// <summary>
    /// The ObservationGroup used to hold many individual ObservationItems that share an EnteredDate =groupTimeStamp. e.g. the date they were read in to the permanent store.
    /// </summary>
    public class GpxObservation : List<GpxObservationItem>
    {
        private DateTime _enteredDate;
        private DateTime _observationDate;
        private GpxCodedText _name;

        public GpxObservation(GpxCodedText name)
        {
            _name = name;
        }

        public GpxObservation(string terminologyId, string code, string name)
        {
            _name = new GpxCodedText(terminologyId, code, name);
        }

        // date that the observations were read from the site store.
        public DateTime EnteredDate
        {
            get { return _enteredDate; }
            set { _enteredDate = value; }
        }

        // date that the observations were entered into the patient summary.
        public DateTime ObservationDate
        {
            get { return _observationDate; }
            set { _observationDate = value; }
        }

        //**
        //*** Object Name that this object represents, e.g. SmokingObservation, BloodPressureObservation
        //*** gpxcode+displayTerm=Name
        //**
        public GpxCodedText Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Throws when a non-blank value arrives and the destination is already set. A null or
        /// blank value never throws, even if the destination is set. The error message names the
        /// calling method, read from the stack frame one level up, so it must be called directly
        /// from the setter.
        /// </summary>
        protected static void CheckSetOnce(GpxCodedText value, GpxObservationItem destination)
        {
            if (value != null && StringUtils.IsNotBlank(value.Value))
            {
                if (destination != null)
                {
                    StackFrame stackFrame = new StackTrace().GetFrame(1);
                    string className = stackFrame.GetMethod().ReflectedType.FullName;
                    string methodName = stackFrame.GetMethod().Name;
                    throw new Exception(className + "." + methodName + "():  ERROR - attempt to set value twice detected.");
                }
            }
        }

        public override string ToString()
        {
            TraceObject traceObject = new TraceObject("ObservationGroup")
                                            .Append(EnteredDate, "EnteredDate")
                                            .Append(ObservationDate, "ObservationDate")
                                            .Append(Name, "Name");

            foreach (GpxObservationItem item in this)
            {
                traceObject.Append(item);
            }
            return traceObject.ToString();
        }
    }
}
