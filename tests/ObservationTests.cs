/*
 * Tests GpxObservationManager and the observation classes using a map from library terms to a
 * source system's LOCAL codes. Items are built without a date and grouped under Day1 or Day2, so a
 * group's date comes from its dictionary key. Each GetXObservations call takes such groups and the
 * map and returns only the groups it could fill. Other tests set the typed properties directly and
 * check the items those properties add, replace and remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Gpx.Tests
{
    public class ObservationTests
    {
        /// <summary>
        /// Two distinct keys, so items meant for different groups never share a date.
        /// </summary>
        private static readonly DateTime Day1 = new DateTime(2024, 3, 1);
        private static readonly DateTime Day2 = new DateTime(2024, 3, 2);

        /// <summary>
        /// A source system's own codes, mapped onto the library's terms.
        /// </summary>
        private static readonly Dictionary<GpxCode, List<GpxCode>> Map = new Dictionary<GpxCode, List<GpxCode>>
        {
            { GpxTerminology.SNOMED_SYSTOLIC_BLOOD_PRESSURE_CODE, Local("SBP") },
            { GpxTerminology.SNOMED_DIASTOLIC_BLOOD_PRESSURE_CODE, Local("DBP") },
            { GpxTerminology.SNOMED_PULSE_CODE, Local("PULSE") },
            { GpxTerminology.SNOMED_DRINKS_ALCOHOL_CODE, Local("DRINKS") },
            { GpxTerminology.GPX_ALCOHOL_INTAKE_PERWEEK_CODE, Local("PERWEEK") },
            { GpxTerminology.SNOMED_HEIGHT_CODE, Local("HT") },
            { GpxTerminology.SNOMED_WEIGHT_CODE, Local("WT") },
            { GpxTerminology.SNOMED_RETINA_LEFT_EYE.GetGpxCode(GpxTerminology.SNOMED_CT), Local("RETL") },
            { GpxTerminology.SNOMED_FOOT_ULCER.GetGpxCode(GpxTerminology.SNOMED_CT), Local("ULCER") },
            { GpxTerminology.SNOMED_SMOKER_CODE, Local("SMOKER") },
            { GpxTerminology.SNOMED_SMOKES_AMOUNT_CODE, Local("SMOKES") }
        };

        /// <summary>
        /// Each library term maps to one local code in these tests.
        /// </summary>
        private static List<GpxCode> Local(string code)
        {
            return new List<GpxCode> { new GpxCode("LOCAL", code) };
        }

        private static GpxObservationItem Item(string code, string value)
        {
            // The code doubles as the display text and the date is null; grouping and conversion
            // take the date from the group key instead.
            return new GpxObservationItem(null, new GpxCodedText("LOCAL", code, code), value);
        }

        private static Dictionary<DateTime, List<GpxObservationItem>> Group(params GpxObservationItem[] items)
        {
            // Puts every given item into a single Day1 group.
            return new Dictionary<DateTime, List<GpxObservationItem>> { { Day1, items.ToList() } };
        }

        [Fact]
        public void ManagerGroupsMovesAndKeepsTheRestAsGeneralObservations()
        {
            GpxObservationManager manager = new GpxObservationManager();
            manager.AddObservationItem(Day1, Item("SBP", "120"));
            manager.AddObservationItem(Day1, Item("NOTE", "well"));
            GpxObservation earlier = new GpxObservation(GpxTerminology.GPX_GENERAL_OBSERVATIONS);
            earlier.EnteredDate = Day2;
            earlier.Add(Item("DBP", "80"));
            // The null entry is skipped, so the total stays at three items: SBP, NOTE and DBP.
            manager.AddObservations(new List<GpxObservation> { earlier, null });
            // A null item is refused with an exception.
            Assert.Throws<Exception>(() => manager.AddObservationItem(Day1, null));
            Assert.Equal(3, manager.TotalObservationItems);

            // Mapped codes are taken out per date, SBP under Day1 and DBP under Day2; NOTE is not
            // mapped and stays. The count reported afterwards is still three.
            Dictionary<DateTime, List<GpxObservationItem>> removed =
                manager.RemoveObservations(GpxTerminology.getAllCodes(Map));
            Assert.Equal("120", removed[Day1].Single().Value.Value);
            Assert.Equal("80", removed[Day2].Single().Value.Value);
            Assert.Equal(3, manager.TotalObservationItems);

            // No date holds both readings, so no blood pressure group is made from them.
            manager.AddObservationGroups(GpxObservationManager.GetBloodPressureObservations(removed, Map));
            manager.ConvertRemainingObservations();

            List<GpxObservation> groups = manager.GetObservationGroups();
            // Day 2 is left empty and is not turned into a group.
            Assert.Equal(1, groups.Count);
            Assert.Equal(GpxTerminology.GPX_GENERAL_OBSERVATION_CODE, groups[0].Name.Code);
            Assert.Equal(Day1, groups[0].ObservationDate);
            Assert.Equal("well", groups[0].Single().Value.Value);
            // ToString lists items as Observation[Name=[system:code]: text, Value=..., Units=...].
            Assert.Contains("Observation[Name=[LOCAL:NOTE]: NOTE, Value=well, Units=]", manager.ToString());
        }

        [Fact]
        public void BloodPressureNeedsBothReadingsAndKeepsTheFirstValue()
        {
            // Day1 holds two systolic readings, a diastolic and an unmapped note; Day2 holds only
            // a pulse.
            Dictionary<DateTime, List<GpxObservationItem>> groups = Group(
                Item("SBP", "120"), Item("DBP", "80"), Item("SBP", "150"), Item("NOTE", "x"));
            groups.Add(Day2, new List<GpxObservationItem> { Item("PULSE", "70") });

            // Day2's pulse alone makes no group, so exactly one group results.
            List<GpxObservation> list = GpxObservationManager.GetBloodPressureObservations(groups, Map);

            GpxBloodPressureObservation bp = Assert.IsType<GpxBloodPressureObservation>(list.Single());
            // The first systolic, 120, is kept and 150 is ignored. The note is left out, so the
            // group has two items.
            Assert.Equal(120, bp.Systolic);
            Assert.Equal(80, bp.Diastolic);
            Assert.Equal(2, bp.Count);
            Assert.Equal(Day1, bp.EnteredDate);
        }

        [Fact]
        public void AlcoholConversion()
        {
            // Day2's weekly figure is not a number, so that date yields no group.
            Dictionary<DateTime, List<GpxObservationItem>> groups = Group(Item("DRINKS", "true"), Item("PERWEEK", "6"));
            groups.Add(Day2, new List<GpxObservationItem> { Item("PERWEEK", "many") });

            GpxAlcoholObservation alcohol = (GpxAlcoholObservation)GpxObservationManager.GetAlcoholObservations(groups, Map).Single();

            Assert.True(alcohol.DrinksAlcohol);
            Assert.Equal(6, alcohol.DrinksPerWeek);
            Assert.Equal(Day1, alcohol.ObservationDate);
        }

        [Fact]
        public void BodyMeasurementConversion()
        {
            GpxBodyMeasurementObservation body = (GpxBodyMeasurementObservation)GpxObservationManager
                .GetBodyMeasurementObservations(Group(Item("HT", "175"), Item("WT", "70.5")), Map).Single();

            Assert.Equal(175m, body.Height);
            Assert.Equal(70.5m, body.Weight);
            // A zero height leaves no measurement, so no group is returned.
            Assert.Empty(GpxObservationManager.GetBodyMeasurementObservations(Group(Item("HT", "0")), Map));
        }

        [Fact]
        public void EyeConversion()
        {
            GpxEyeAssessmentObservation eye = (GpxEyeAssessmentObservation)GpxObservationManager
                .GetEyeAssessmentObservations(Group(Item("RETL", "normal")), Map).Single();

            Assert.Equal("normal", eye.RetinaLeftEye);
            // A date with no eye item gives no group.
            Assert.Empty(GpxObservationManager.GetEyeAssessmentObservations(Group(Item("SBP", "1")), Map));
        }

        [Fact]
        public void FootConversion()
        {
            GpxFootAssessmentObservation foot = (GpxFootAssessmentObservation)GpxObservationManager
                .GetFootAssessmentObservations(Group(Item("ULCER", "True")), Map).Single();

            Assert.True(foot.FootUlcer);
            // The item takes the library's Foot Ulcer name instead of the local code.
            Assert.Equal("Foot Ulcer", foot.Single().Name.Value);
            // Yes is not read as a flag, so no group results, whereas True is.
            Assert.Empty(GpxObservationManager.GetFootAssessmentObservations(Group(Item("ULCER", "yes")), Map));
        }

        [Fact]
        public void SmokingConversion()
        {
            GpxSmokingObservation smoking = (GpxSmokingObservation)GpxObservationManager
                .GetSmokingObservations(Group(Item("SMOKER", "Yes"), Item("SMOKES", "10")), Map).Single();

            Assert.Equal("Yes", smoking.Smoker);
            Assert.Equal(10, smoking.SmokesPerDay);
            // A term missing from the map gives null, not an empty list.
            Assert.Null(GpxObservationManager.GetCodes(Map, GpxTerminology.GPX_SMOKING_COMMENTS_CODE));
        }

        [Fact]
        public void PropertiesAddUpdateAndRemoveTheirItem()
        {
            // The second date is the one the added items carry.
            GpxAlcoholObservation alcohol = new GpxAlcoholObservation(Day1, Day2);
            Assert.False(alcohol.IsValid());
            alcohol.AlcoholStatus = "Social";
            // A second value replaces the first item instead of adding another.
            alcohol.AlcoholStatus = "Heavy";
            Assert.Equal("Heavy", alcohol.Single().Value.Value);
            Assert.Equal(Day2, alcohol.Single().ObservationDate);
            Assert.True(alcohol.IsValid());
            // A blank status removes the item, and the observation becomes invalid again.
            alcohol.AlcoholStatus = " ";
            Assert.Empty(alcohol);
            Assert.False(alcohol.IsValid());

            GpxSmokingObservation smoking = new GpxSmokingObservation(Day1);
            smoking.SmokesPerDay = 5;
            // Null removes the item.
            smoking.SmokesPerDay = null;
            Assert.Empty(smoking);

            GpxBloodPressureObservation bp = new GpxBloodPressureObservation(Day1);
            bp.Systolic = 120;
            // Zero is ignored and 120 stays. Systolic and pulse without a diastolic reading are
            // not valid.
            bp.Systolic = 0;
            bp.Pulse = 60;
            Assert.Equal(120, bp.Systolic);
            Assert.False(bp.IsValid());

            GpxBodyMeasurementObservation body = new GpxBodyMeasurementObservation(Day1);
            body.Comments = "tall";
            // An empty comment is ignored here, so the earlier text is kept.
            body.Comments = "";
            Assert.Equal("tall", body.Comments);

            GpxEyeAssessmentObservation eye = new GpxEyeAssessmentObservation(Day1);
            // The exam date starts at MIN_DATE. DateTime.MinValue lies before MIN_DATE and leaves
            // the observation invalid.
            Assert.Equal(Ers.Util.DateTimeUtils.MIN_DATE, eye.FundusLastExamDate);
            eye.FundusLastExamDate = DateTime.MinValue;
            Assert.False(eye.IsValid());

            GpxFootAssessmentObservation foot = new GpxFootAssessmentObservation(Day1);
            // Deformity defaults to false, and setting the assessment date alone makes the
            // observation valid.
            Assert.False(foot.FootDeformity);
            foot.LastFootAssessmentDate = Day2;
            Assert.Equal(Day2, foot.LastFootAssessmentDate);
            Assert.True(foot.IsValid());
        }

        [Fact]
        public void SetOnceRefusesASecondValue()
        {
            GpxBloodPressureObservation bp = new GpxBloodPressureObservation(Day1);
            bp.SetSystolicOnce(new GpxCodedText("120"));
            // A second value throws with the method name in its message, and the first value
            // stays.
            Exception e = Assert.Throws<Exception>(() => bp.SetSystolicOnce(new GpxCodedText("130")));
            Assert.Contains("SetSystolicOnce", e.Message);
            Assert.Equal(120, bp.Systolic);

            GpxSmokingObservation smoking = new GpxSmokingObservation(Day1);
            smoking.SetCommentsOnce(new GpxCodedText("quit"));
            Assert.Throws<Exception>(() => smoking.SetCommentsOnce(new GpxCodedText("again")));
            // A blank value is never refused; it clears the comments.
            smoking.SetCommentsOnce(new GpxCodedText(" "));
            Assert.Null(smoking.Comments);
        }

        [Fact]
        public void ItemTestsNeedASnomedOrGpxName()
        {
            // Items named by the library's SNOMED or GPX terms pass each class's test.
            Assert.True(GpxAlcoholObservation.IsAlcoholObservationItem(new GpxObservationItem(null, GpxTerminology.SNOMED_DRINKS_ALCOHOL, "true")));
            Assert.True(GpxBodyMeasurementObservation.IsBodyObservationItem(new GpxObservationItem(null, GpxTerminology.SNOMED_BMI, "22")));
            Assert.True(GpxEyeAssessmentObservation.IsEyeObservationItem(new GpxObservationItem(null, GpxTerminology.SNOMED_RETINA_RIGHT_EYE, "ok")));
            Assert.True(GpxFootAssessmentObservation.IsFootObservationItem(new GpxObservationItem(null, GpxTerminology.SNOMED_FOOT_LESION, "False")));
            Assert.True(GpxSmokingObservation.IsSmokingObservationItem(new GpxObservationItem(null, GpxTerminology.SNOMED_SMOKER, "No")));
            Assert.True(GpxSmokingObservation.IsSmokingObservationItem(new GpxObservationItem(null, GpxTerminology.GPX_SMOKING_COMMENTS, "x")));
            Assert.True(GpxEyeAssessmentObservation.IsEyeObservationItem(new GpxObservationItem(null, GpxTerminology.GPX_FUNDUS_LAST_EXAM_DATE, "x")));
            Assert.True(GpxFootAssessmentObservation.IsFootObservationItem(new GpxObservationItem(null, GpxTerminology.GPX_FOOT_ASSESSMENT_COMMENTS, "x")));
            // A LOCAL item with the same code text fails, so the name's system matters.
            Assert.False(GpxFootAssessmentObservation.IsFootObservationItem(new GpxObservationItem(null, new GpxCodedText("LOCAL", "FOOTASSESSMENTCOMMENTS", "x"), "x")));

            // The items the classes create for their comments are their own items.
            GpxSmokingObservation smoking = new GpxSmokingObservation(Day1);
            smoking.Comments = "quit";
            GpxAlcoholObservation alcohol = new GpxAlcoholObservation(Day1);
            alcohol.Comments = "rarely";
            alcohol.AlcoholStatus = "Social";
            Assert.True(GpxSmokingObservation.IsSmokingObservationItem(smoking.Single()));
            Assert.All(alcohol, item => Assert.True(GpxAlcoholObservation.IsAlcoholObservationItem(item)));
            // A pulse item is not a body measurement.
            Assert.False(GpxBodyMeasurementObservation.IsBodyObservationItem(new GpxObservationItem(null, GpxTerminology.SNOMED_PULSE, "60")));
        }
    }
}
