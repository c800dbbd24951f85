/*
 * Holds one blood-pressure observation with systolic, diastolic, pulse, position and comments
 * items. Each item is kept in a private field and added to the base observation's item list the
 * first time it is set. The numeric setters ignore values of zero or less, and their getters
 * report 0 when no item is stored; the text setters remove the item on blank input. Each SetXOnce
 * method passes the coded text and the current item to CheckSetOnce before assigning through the
 * property. IsValid requires both pressures.
 */
using System;
using Ers.Util;

namespace Gpx
{
    public class GpxBloodPressureObservation : GpxObservation
    {
        #region Private Fields

        /// <summary>
        /// Each field is null until first set. IsValid tests these fields directly rather than the
        /// getters.
        /// </summary>
        private GpxObservationItem _systolic;
        private GpxObservationItem _diastolic;
        private GpxObservationItem _pulse;
        private GpxObservationItem _position;
        private GpxObservationItem _comments;

        #endregion 

        /// <summary>
        /// Leaves ObservationDate as the base holds it. Each new item copies the ObservationDate
        /// current when it is created, so set the date before any value.
        /// </summary>
        public GpxBloodPressureObservation(DateTime enteredDate)
            : base(GpxTerminology.SNOMED_BLOOD_PRESSURE_MEASUREMENT)
        {
            EnteredDate = enteredDate;
        }
        public GpxBloodPressureObservation(DateTime enteredDate, DateTime observationDate)
            : base(GpxTerminology.SNOMED_BLOOD_PRESSURE_MEASUREMENT)
        {
            EnteredDate = enteredDate;
            ObservationDate = observationDate;
        }

        /// <summary>
        /// Stored as text with the unit "mmHg"; for 120 the item holds "120" and the getter parses
        /// it back. A getter result of 0 means no item exists.
        /// </summary>
        public int Systolic
        {
            get
            {
                return (_systolic == null) ? 0 : int.Parse(_systolic.Value.Value);
            }
            set
            {
                // Zero or negative input changes nothing, and any item already stored stays as it
                // is.
                if (value > 0)
                {
                    if (_systolic == null)
                    {
                        _systolic = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_SYSTOLIC_BLOOD_PRESSURE, value.ToString(), "mmHg");
                        Add(_systolic);
                    }
                    else
                    {
                        _systolic.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetSystolicOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _systolic);
            // int.Parse throws FormatException for text such as "120/80" and OverflowException
            // outside the int range. This happens after CheckSetOnce has already run.
            Systolic = int.Parse(value.Value);
        }


        public int Diastolic
        {
            get
            {
                return (_diastolic == null) ? 0 : int.Parse(_diastolic.Value.Value);
            }
            set
            {
                if (value > 0)
                {
                    if (_diastolic == null)
                    {
                        _diastolic = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_DIASTOLIC_BLOOD_PRESSURE, value.ToString(), "mmHg");
                        Add(_diastolic);
                    }
                    else
                    {
                        _diastolic.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetDiastolicOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _diastolic);
            Diastolic = int.Parse(value.Value);
        }


        public int Pulse
        {
            get
            {
                return (_pulse == null) ? 0 : int.Parse(_pulse.Value.Value);
            }
            set
            {
                if (value > 0)
                {
                    if (_pulse == null)
                    {
                        // Pulse is added without a unit, unlike the two pressures.
                        _pulse = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_PULSE, value.ToString());
                        Add(_pulse);
                    }
                    else
                    {
                        _pulse.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetPulseOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _pulse);
            Pulse = int.Parse(value.Value);
        }

        public String Position
        {
            get { return (_position == null) ? null : _position.Value.Value; }
            set
            {
                if (StringUtils.IsNotBlank(value))
                {
                    if (_position == null)
                    {
                        _position = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_POSITION, value);
                        Add(_position);
                    }
                    else
                    {
                        // The value is already a string, so ToString returns the same text.
                        _position.Value.Value = value.ToString();
                    }
                }
                else
                {
                    if (_position != null)
                    {
                        Remove(_position);
                        _position = null;
                    }
                }
            }
        }
        public void SetPositionOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _position);
            Position = value.Value;
        }


        public String Comments
        {
            get { return (_comments == null) ? null : _comments.Value.Value; }
            set
            {
                if (StringUtils.IsNotBlank(value))
                {
                    if (_comments == null)
                    {
                        _comments = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_COMMENTS, value);
                        Add(_comments);
                    }
                    else
                    {
                        _comments.Value.Value = value.ToString();
                    }
                }
                else
                {
                    if (_comments != null)
                    {
                        Remove(_comments);
                        _comments = null;
                    }
                }
            }
        }
        public void SetCommentsOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _comments);
            Comments = value.Value;
        }

        public Boolean IsValid()
        {
            DateTime entered = EnteredDate;
            DateTime observed = ObservationDate;

            // Pulse, position and comments alone do not make the observation valid. For example,
            // 120 systolic with no diastolic gives false.
            return (_systolic != null && _diastolic != null);
        }

    }
}
