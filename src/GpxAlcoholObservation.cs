/*
 * Holds one alcohol-use observation as up to five optional items, each kept in a private field and
 * also in the base observation's item collection through Add and Remove. Every property setter
 * works the same way. A present value creates the item on first use or overwrites its text, and an
 * absent value removes the item and clears the field. Each SetXOnce method passes the coded text
 * and the current item to CheckSetOnce, then assigns through the property. Set ObservationDate
 * before any value, because each new item takes the date current when it is created.
 */
using System;
using Ers.Util;

namespace Gpx
{
    public class GpxAlcoholObservation : GpxObservation
    {
        #region Private variables

        /// <summary>
        /// Each field is null until its value is set and goes back to null when cleared. A null
        /// field therefore means the value is absent, which is what the getters and IsValid test.
        /// </summary>
        private GpxObservationItem _alcoholStatus;
        private GpxObservationItem _drinksAlcohol;
        private GpxObservationItem _drinksPerDay;
        private GpxObservationItem _drinksPerWeek;
        private GpxObservationItem _comments;

        #endregion

        /// <summary>
        /// Both constructors give the base the same observation name. This one also sets
        /// ObservationDate, so items added afterwards carry that date.
        /// </summary>
        public GpxAlcoholObservation(DateTime enteredDate, DateTime observationDate) : base(GpxTerminology.SNOMED_ALCOHOL_OBSERVATIONS)
        {
            EnteredDate = enteredDate;
            ObservationDate = observationDate;
        }

        /// <summary>
        /// Leaves ObservationDate as the base holds it. DateTime is copied into each item when the
        /// item is created, so assign ObservationDate before setting any value.
        /// </summary>
        public GpxAlcoholObservation(DateTime enteredDate) : base(GpxTerminology.SNOMED_ALCOHOL_OBSERVATIONS)
        {
            EnteredDate = enteredDate;
        }


        /// <summary>
        /// An item qualifies only if its name is SNOMED or GPX and its code matches one of the known
        /// alcohol codes. The codes are compared by code alone, so the GPX-specific ones must not
        /// clash with other SNOMED codes.
        /// </summary>
        public static bool IsAlcoholObservationItem(GpxObservationItem item)
        {
            return ((GpxTerminology.IsSnomed(item.Name) || item.Name.ContainsTerminology(GpxTerminology.GPX)) &&
                (item.Name.Code == GpxTerminology.SNOMED_DRINKS_ALCOHOL.Code ||
                 item.Name.Code == GpxTerminology.SNOMED_ALCOHOL_INTAKE.Code ||
                 item.Name.Code == GpxTerminology.GPX_ALCOHOL_STATUS_CODE.Code ||
                 item.Name.Code == GpxTerminology.GPX_ALCOHOL_INTAKE_PERDAY_CODE.Code ||
                 item.Name.Code == GpxTerminology.GPX_ALCOHOL_INTAKE_PERWEEK_CODE.Code ||
                 item.Name.Code == GpxTerminology.GPX_ALCOHOL_COMMENTS_CODE.Code)
                );
        }


        /// <summary>
        /// Blank input, as judged by StringUtils.IsNotBlank, removes the item instead of storing
        /// empty text. The getter then returns null rather than an empty string.
        /// </summary>
        public String AlcoholStatus
        {
            get { return (_alcoholStatus == null) ? null : _alcoholStatus.Value.Value; }
            set
            {
                if (StringUtils.IsNotBlank(value))
                {
                    if (_alcoholStatus == null)
                    {
                        _alcoholStatus = new GpxObservationItem(ObservationDate, GpxTerminology.GPX_ALCOHOL_STATUS, value);
                        Add(_alcoholStatus);
                    }
                    else
                    {
                        _alcoholStatus.Value.Value = value;
                    }
                }
                else
                {
                    if (_alcoholStatus != null)
                    {
                        Remove(_alcoholStatus);
                        _alcoholStatus = null;
                    }
                }
            }
        }

        public void SetAlcoholStatusOnce(GpxCodedText value)
        {
            // The check has to run before the assignment. The assignment creates the field, and
            // the check would otherwise see the new item instead of the one already held.
            CheckSetOnce(value, _alcoholStatus);
            AlcoholStatus = value.Value;
        }


        /// <summary>
        /// Stored as text through bool.ToString, so true is kept as "True". The getter turns it
        /// back with Boolean.Parse, which accepts either case.
        /// </summary>
        public Boolean? DrinksAlcohol
        {
            get { return (_drinksAlcohol == null) ? null : (Boolean?)Boolean.Parse(_drinksAlcohol.Value.Value); }
            set
            {
                if (value != null)
                {
                    if (_drinksAlcohol == null)
                    {
                        _drinksAlcohol = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_DRINKS_ALCOHOL, value.ToString());
                        Add(_drinksAlcohol);
                    }
                    else
                    {
                        _drinksAlcohol.Value.Value = value.ToString();
                    }
                }
                else
                {
                    if (_drinksAlcohol != null)
                    {
                        Remove(_drinksAlcohol);
                        _drinksAlcohol = null;
                    }
                }
            }
        }

        public void SetDrinksAlcoholOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _drinksAlcohol);
            // Boolean.Parse throws FormatException for text other than true or false (any case).
            // In that case the stored item is left as it was.
            DrinksAlcohol = Boolean.Parse(value.Value);
        }


        /// <summary>
        /// Per-day and per-week intake share the SNOMED_ALCOHOL_INTAKE name and differ only in unit
        /// text. For example, setting 3 per day and 20 per week adds two items with the same name
        /// code, one marked "drinks/day" and one "drinks/week".
        /// </summary>
        public int? DrinksPerDay
        {
            get { return (_drinksPerDay == null) ? null : (int?)int.Parse(_drinksPerDay.Value.Value); }
            set
            {
                if (value != null)
                {
                    if (_drinksPerDay == null)
                    {
                        _drinksPerDay = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_ALCOHOL_INTAKE, value.ToString(), "drinks/day");
                        Add(_drinksPerDay);
                    }
                    else
                    {
                        _drinksPerDay.Value.Value = value.ToString();
                    }
                }
                else
                {
                    if (_drinksPerDay != null)
                    {
                        Remove(_drinksPerDay);
                        _drinksPerDay = null;
                    }
                }
            }
        }

        public void SetDrinksPerDayOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _drinksPerDay);
            // int.Parse throws on text such as "2.5" and throws OverflowException beyond the int
            // range, so the property is never reached.
            DrinksPerDay = int.Parse(value.Value);
        }


        public int? DrinksPerWeek
        {
            // The getter parses the stored text back, so 20 round-trips through the text "20".
            get { return (_drinksPerWeek == null) ? null : (int?)int.Parse(_drinksPerWeek.Value.Value); }
            set
            {
                if (value != null)
                {
                    if (_drinksPerWeek == null)
                    {
                        _drinksPerWeek = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_ALCOHOL_INTAKE, value.ToString(), "drinks/week");
                        Add(_drinksPerWeek);
                    }
                    else
                    {
                        _drinksPerWeek.Value.Value = value.ToString();
                    }
                }
                else
                {
                    if (_drinksPerWeek != null)
                    {
                        Remove(_drinksPerWeek);
                        _drinksPerWeek = null;
                    }
                }
            }
        }

        public void SetDrinksPerWeekOnce(GpxCodedText value)
        {
            CheckSetOnce(value, _drinksPerWeek);
            DrinksPerWeek = int.Parse(value.Value);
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
                        _comments = new GpxObservationItem(ObservationDate, GpxTerminology.GPX_ALCOHOL_COMMENTS, value);
                        Add(_comments);
                    }
                    else
                    {
                        _comments.Value.Value = value;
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


        /// <summary>
        /// True as soon as any one of the five items is present. An observation whose values have
        /// all been cleared is not valid.
        /// </summary>
        public Boolean IsValid()
        {
            DateTime entered = EnteredDate;
            DateTime observed = ObservationDate;

            return (
                _alcoholStatus != null ||
                _drinksAlcohol != null ||
                _drinksPerDay != null ||
                _drinksPerWeek != null ||
                _comments != null
                );
        }
    }
}
