/*
 * Holds one body-measurement observation with height, weight, waist, BMI and comments items. Each
 * is cached in a field and added to the base observation's item list when first set. The decimal
 * setters store only values that NumericUtils.IsNonZero accepts, and their getters return 0 when
 * no item exists. IsBodyObservationItem lets callers classify incoming items, and IsValid needs
 * any one item to be present. Each SetXOnce method calls CheckSetOnce, then parses the text and
 * assigns it through the property.
 */
using System;
using Ers.Util;

namespace Gpx
{
    public class GpxBodyMeasurementObservation : GpxObservation
    {
        #region Private Variables 

        /// <summary>
        /// Each field is null until its setter stores a value. IsValid tests these fields directly.
        /// </summary>
        private GpxObservationItem _height;
        private GpxObservationItem _weight;
        private GpxObservationItem _waist;
        private GpxObservationItem _bmi;
        private GpxObservationItem _comments;

        #endregion Private Variables 

        /// <summary>
        /// Sets ObservationDate before any item exists, so every item added later carries this
        /// date.
        /// </summary>
        public GpxBodyMeasurementObservation(DateTime enteredDate, DateTime observationDate)
            : base(GpxTerminology.SNOMED_BODY_MEASUREMENT)
        {
            EnteredDate = enteredDate;
            ObservationDate = observationDate;
        }
        /// <summary>
        /// Leaves ObservationDate as the base holds it. DateTime is copied into each item when it
        /// is created, so assign the date before any value.
        /// </summary>
        public GpxBodyMeasurementObservation(DateTime enteredDate)
            : base(GpxTerminology.SNOMED_BODY_MEASUREMENT)
        {
            EnteredDate = enteredDate;
        }

        #region Is Body Observation Item

        public static bool IsBodyObservationItem(GpxObservationItem item)
        {
            // Accepts only SNOMED names, and compares the code against each constant's "SNOMED-CT"
            // code. Only height, weight, waist and BMI match, and the comments item's name is not
            // among the four codes checked.
            return (GpxTerminology.IsSnomed(item.Name) &&
                (item.Name.Code == GpxTerminology.SNOMED_WEIGHT.GetCode("SNOMED-CT") ||
                 item.Name.Code == GpxTerminology.SNOMED_HEIGHT.GetCode("SNOMED-CT") ||
                 item.Name.Code == GpxTerminology.SNOMED_WAIST.GetCode("SNOMED-CT") ||
                 item.Name.Code == GpxTerminology.SNOMED_BMI.GetCode("SNOMED-CT")));
        }

        #endregion Is Body Observation Item


        /// <summary>
        /// The value and unit are stored separately: 172.5 is kept as the text "172.5" with the
        /// unit "cm". Both ToString and the getter's decimal.Parse use the current culture, so the
        /// round trip holds within one culture.
        /// </summary>
        public decimal Height
        {
            get
            {
                return (_height == null) ? 0 : decimal.Parse(_height.Value.Value);
            }
            set
            {
                // Values that NumericUtils.IsNonZero rejects change nothing, and any item already
                // stored stays as it is.
                if (NumericUtils.IsNonZero(value))
                {
                    if (_height == null)
                    {
                        _height = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_HEIGHT, value.ToString(), "cm");
                        Add(_height);
                    }
                    else
                    {
                        _height.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetHeightOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _height);
            // decimal.Parse uses the current culture, so whether "72,5" or "72.5" is accepted
            // depends on the machine's number format. Text it cannot parse throws FormatException.
            Height = decimal.Parse(value.Value);
        }

        public decimal Weight
        {
            get
            {
                return (_weight == null) ? 0 : decimal.Parse(_weight.Value.Value);
            }
            set
            {
                if (NumericUtils.IsNonZero(value))
                {
                    if (_weight == null)
                    {
                        _weight = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_WEIGHT, value.ToString(), "kg");
                        Add(_weight);
                    }
                    else
                    {
                        _weight.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetWeightOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _weight);
            Weight = decimal.Parse(value.Value);
        }

        public decimal Waist
        {
            get
            {
                return (_waist == null) ? 0 : decimal.Parse(_waist.Value.Value);
            }
            set
            {
                if (NumericUtils.IsNonZero(value))
                {
                    if (_waist == null)
                    {
                        _waist = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_WAIST, value.ToString(), "cm");
                        Add(_waist);
                    }
                    else
                    {
                        _waist.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetWaistOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _waist);
            Waist = decimal.Parse(value.Value);
        }

        public decimal Bmi
        {
            get
            {
                return (_bmi == null) ? 0 : decimal.Parse(_bmi.Value.Value);
            }
            set
            {
                if (NumericUtils.IsNonZero(value))
                {
                    if (_bmi == null)
                    {
                        // BMI is stored without a unit, unlike height, weight and waist.
                        _bmi = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_BMI, value.ToString());
                        Add(_bmi);
                    }
                    else
                    {
                        _bmi.Value.Value = value.ToString();
                    }
                }
            }
        }
        public void SetBMIOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _bmi);
            Bmi = decimal.Parse(value.Value);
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
                        _comments = new GpxObservationItem(ObservationDate, GpxTerminology.GPX_BODY_MEASUREMENT_COMMENTS, value);
                        Add(_comments);
                    }
                    else
                    {
                        _comments.Value.Value = value;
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

            // True when any one item exists, so a record holding only a comment counts as valid.
            return (
                _height != null ||
                _weight != null ||
                _waist != null ||
                _bmi != null ||
                _comments != null
                );
        }
    }
}
