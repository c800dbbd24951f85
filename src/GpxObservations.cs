/*
 * Models eye and foot assessments as observation groups whose members are coded items. Each typed
 * property creates its item on the first set that has a value, names it with a terminology term,
 * stamps it with the group's current ObservationDate and adds it through Add; later sets rewrite
 * the item's text in place. Values are kept as text, so dates and booleans are written with
 * ToString and parsed back on read. The SetXOnce methods run CheckSetOnce against the existing
 * item before going through the property. IsValid asks for at least one item, and the static
 * IsXObservationItem methods sort incoming items by code.
 */
using System;
using System.Xml.Serialization;
using Ers.Util;

namespace Gpx {
	public class GpxEyeAssessmentObservation : GpxObservation
	{
		/// <summary>
		/// Each field stays null until its property is first set, which is how the getters and
		/// IsValid tell an absent value from a present one.
		/// </summary>
		private GpxObservationItem _fundusLastExamDate = null;
		private GpxObservationItem _retinaLeftEye = null;
		private GpxObservationItem _retinaRightEye = null;
		private GpxObservationItem _acuityLeftEye = null;
		private GpxObservationItem _acuityRightEye = null;
		private GpxObservationItem _correctedAcuityLeftEye = null;
		private GpxObservationItem _correctedAcuityRightEye = null;
		private GpxObservationItem _comments = null;

		public GpxEyeAssessmentObservation(DateTime enteredDate, DateTime observationDate)
			: base(GpxTerminology.SNOMED_EYE_EXAM)
		{
			EnteredDate = enteredDate;
			ObservationDate = observationDate;
		}

		/// <summary>
		/// Leaves ObservationDate as the base sets it. Items copy ObservationDate when they are
		/// created, so set it before any item property, or those items keep the earlier value.
		/// </summary>
		public GpxEyeAssessmentObservation(DateTime enteredDate)
			: base(GpxTerminology.SNOMED_EYE_EXAM)
		{
			EnteredDate = enteredDate;
		}

		/// <summary>
		/// Tells whether an item belongs to an eye assessment. Only SNOMED and GPX names get their
		/// code compared.
		/// </summary>
		public static bool IsEyeObservationItem(GpxObservationItem item) {
			// Item and item.Name are dereferenced without a check, so both must be non-null.
			if (!GpxTerminology.IsSnomed(item.Name) && !item.Name.ContainsTerminology(GpxTerminology.GPX))
				return false;

			// Codes are compared as plain values; the terminology check above is what keeps
			// identical codes from other terminologies from matching.
			return (item.Name.Code == GpxTerminology.SNOMED_EYE_EXAM.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.GPX_FUNDUS_LAST_EXAM_DATE.GetCode("GPX")
					|| item.Name.Code == GpxTerminology.SNOMED_RETINA_LEFT_EYE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_RETINA_RIGHT_EYE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_VISUAL_ACUITY_LEFT_EYE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_VISUAL_ACUITY_RIGHT_EYE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_CORRECTED_VISUAL_ACUITY_LEFT_EYE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_CORRECTED_VISUAL_ACUITY_RIGHT_EYE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.GPX_EYE_ASSESSMENT_COMMENTS.GetCode("GPX"));
		}

		public DateTime FundusLastExamDate
		{
			get
			{
				// A missing item reads as DateTimeUtils.MIN_DATE instead of throwing.
				if (_fundusLastExamDate == null)
					return DateTimeUtils.MIN_DATE;
				// Parses the text written by DateTime.ToString in the setter. Both use the current
				// culture, so a round trip keeps the value to the second but drops fractions of a
				// second.
				return DateTime.Parse(_fundusLastExamDate.Value.Value);
			}
			set
			{
				// Dates that IsDefined rejects are ignored, so an existing date cannot be cleared
				// through this setter.
				if (DateTimeUtils.IsDefined(value)) {
					if (_fundusLastExamDate == null) {
						_fundusLastExamDate = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_EYE_EXAM, value.ToString());
						Add(_fundusLastExamDate);
					}
					else {
						_fundusLastExamDate.Value.Value = value.ToString();
					}
				}
			}
		}

		public void SetFundusLastExamDateOnce(GpxCodedText value)  {
			CheckSetOnce(value, _fundusLastExamDate);
			// value.Value must parse as a date; otherwise DateTime.Parse throws FormatException
			// after CheckSetOnce has already run.
			FundusLastExamDate = DateTime.Parse(value.Value);
		}

		public string RetinaLeftEye
		{
			get
			{
				// Null when never set; once set, the item always holds non-blank text, because
				// blank sets are skipped.
				return (_retinaLeftEye == null ? null : _retinaLeftEye.Value.Value);
			}
			set
			{
				// Blank or null text is ignored rather than clearing the item, the same rule every
				// string property in this file follows.
				if (StringUtils.IsNotBlank(value)) {
					if (_retinaLeftEye == null) {
						_retinaLeftEye = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_RETINA_LEFT_EYE, value);
						Add(_retinaLeftEye);
					}
					else {
						_retinaLeftEye.Value.Value = value;
					}
				}
			}
		}

		public void SetRetinaLeftEyeOnce(GpxCodedText value)  {
			CheckSetOnce(value, _retinaLeftEye);
			// Passes the text on unchanged; a blank value still reaches the setter, which then
			// ignores it.
			RetinaLeftEye = value.Value;
		}

		public string RetinaRightEye
		{
			get
			{
				return (_retinaRightEye == null ? null : _retinaRightEye.Value.Value);
			}
			set
			{
				if (StringUtils.IsNotBlank(value)) {
					if (_retinaRightEye == null) {
						_retinaRightEye = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_RETINA_RIGHT_EYE, value);
						Add(_retinaRightEye);
					}
					else {
						_retinaRightEye.Value.Value = value;
					}
				}
			}
		}
		
		public void SetRetinaRightEyeOnce(GpxCodedText value)  {
			CheckSetOnce(value, _retinaRightEye);
			RetinaRightEye = value.Value;
		}

		public string AcuityLeftEye
		{
			get
			{
				return (_acuityLeftEye == null ? null : _acuityLeftEye.Value.Value);
			}
			set
			{
				if (StringUtils.IsNotBlank(value)) {
					if (_acuityLeftEye == null) {
						_acuityLeftEye = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_VISUAL_ACUITY_LEFT_EYE, value);
						Add(_acuityLeftEye);
					}
					else {
						_acuityLeftEye.Value.Value = value;
					}
				}
			}
		}
		
		public void SetAcuityLeftEyeOnce(GpxCodedText value)  {
			CheckSetOnce(value, _acuityLeftEye);
			AcuityLeftEye = value.Value;
		}

		public string AcuityRightEye
		{
			get
			{
				return (_acuityRightEye == null ? null : _acuityRightEye.Value.Value);
			}
			set
			{
				if (StringUtils.IsNotBlank(value)) {
					if (_acuityRightEye == null) {
						_acuityRightEye = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_VISUAL_ACUITY_RIGHT_EYE, value);
						Add(_acuityRightEye);
					}
					else {
						_acuityRightEye.Value.Value = value;
					}
				}
			}
		}
		
		public void SetAcuityRightEyeOnce(GpxCodedText value)  {
			CheckSetOnce(value, _acuityRightEye);
			AcuityRightEye = value.Value;
		}

		public string CorrectedAcuityLeftEye
		{
			get
			{
				return (_correctedAcuityLeftEye == null ? null : _correctedAcuityLeftEye.Value.Value);
			}
			set
			{
				if (StringUtils.IsNotBlank(value)) {
					if (_correctedAcuityLeftEye == null) {
						_correctedAcuityLeftEye = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_CORRECTED_VISUAL_ACUITY_LEFT_EYE, value);
						Add(_correctedAcuityLeftEye);
					}
					else {
						_correctedAcuityLeftEye.Value.Value = value;
					}
				}
			}
		}
		
		public void SetCorrectedAcuityLeftEyeOnce(GpxCodedText value)  {
			CheckSetOnce(value, _correctedAcuityLeftEye);
			CorrectedAcuityLeftEye = value.Value;
		}

		public string CorrectedAcuityRightEye
		{
			get
			{
				return (_correctedAcuityRightEye == null ? null : _correctedAcuityRightEye.Value.Value);
			}
			set
			{
				if (StringUtils.IsNotBlank(value)) {
					if (_correctedAcuityRightEye == null) {
						_correctedAcuityRightEye = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_CORRECTED_VISUAL_ACUITY_RIGHT_EYE, value);
						Add(_correctedAcuityRightEye);
					}
					else {
						_correctedAcuityRightEye.Value.Value = value;
					}
				}
			}
		}
		
		public void SetCorrectedAcuityRightEyeOnce(GpxCodedText value)  {
			CheckSetOnce(value, _correctedAcuityRightEye);
			CorrectedAcuityRightEye = value.Value;
		}

		public string Comments
		{
			get
			{
				return (_comments == null ? null : _comments.Value.Value);
			}
			set
			{
				if (StringUtils.IsNotBlank(value)) {
					if (_comments == null) {
						// Comments are named with a GPX term rather than a SNOMED one, matching
						// the GPX entry that IsEyeObservationItem lists.
						_comments = new GpxObservationItem(ObservationDate, GpxTerminology.GPX_EYE_ASSESSMENT_COMMENTS, value);
						Add(_comments);
					}
					else {
						_comments.Value.Value = value;
					}
				}
			}
		}

		public void SetCommentsOnce(GpxCodedText value)  {
			CheckSetOnce(value, _comments);
			Comments = value.Value;
		}

		public bool IsValid() {
			// True only when at least one of the eight items exists; a group built by a
			// constructor alone, with nothing but its dates, is not valid.
			return !(EnteredDate == null || ObservationDate == null
					|| (_fundusLastExamDate == null
						&& _retinaLeftEye == null
						&& _retinaRightEye == null
						&& _acuityLeftEye == null
						&& _acuityRightEye == null
						&& _correctedAcuityLeftEye == null
						&& _correctedAcuityRightEye == null
						&& _comments == null
						));
		}
	}


	// -----------------------


	public class GpxFootAssessmentObservation : GpxObservation
	{
		private GpxObservationItem _lastFootAssessmentDate;
		private GpxObservationItem _lastPodiatristVisitDate;
		private GpxObservationItem _footDeformity;
		private GpxObservationItem _footLesion;
		private GpxObservationItem _footUlcer;
		private GpxObservationItem _peripheralVascularDisease;
		private GpxObservationItem _peripheralNeuropathy;
		private GpxObservationItem _comments;

		public GpxFootAssessmentObservation(DateTime enteredDate, DateTime observationDate)
			: base(GpxTerminology.SNOMED_FOOT_ASSESSMENT)
		{
			EnteredDate = enteredDate;
			ObservationDate = observationDate;
		}

		/// <summary>
		/// As with the eye group, set ObservationDate before any item property, since items copy it
		/// when they are created.
		/// </summary>
		public GpxFootAssessmentObservation(DateTime enteredDate)
			: base(GpxTerminology.SNOMED_FOOT_ASSESSMENT)
		{
			EnteredDate = enteredDate;
		}

		public static bool IsFootObservationItem(GpxObservationItem item) {

			// The same gate as the eye check: only names that are SNOMED or carry GPX terminology
			// go on to the code comparison.
			if (!GpxTerminology.IsSnomed(item.Name) && !item.Name.ContainsTerminology(GpxTerminology.GPX))
				return false;

			return (item.Name.Code == GpxTerminology.SNOMED_FOOT_ASSESSMENT.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_SEEN_BY_PODIATRIST.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_FOOT_DEFORMITY.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_FOOT_LESION.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_FOOT_ULCER.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_PERIPHERAL_VASCULAR_DISEASE.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.SNOMED_PERIPHERAL_NEUROPATHY.GetCode("SNOMED-CT")
					|| item.Name.Code == GpxTerminology.GPX_FOOT_ASSESSMENT_COMMENTS.GetCode("GPX"));
		}

		public DateTime? LastFootAssessmentDate
		{
			get
			{
				// Declared nullable but never returns null: a missing item reads as MIN_DATE, so
				// callers must compare with MIN_DATE rather than test HasValue.
				return (_lastFootAssessmentDate == null ? DateTimeUtils.MIN_DATE : DateTime.Parse(_lastFootAssessmentDate.Value.Value));
			}
			set
			{
				// Null and undefined dates are both ignored, so any earlier date stays in place.
				if (value.HasValue && DateTimeUtils.IsDefined(value.Value)) {
					if (_lastFootAssessmentDate == null) {
						_lastFootAssessmentDate = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_FOOT_ASSESSMENT, value.Value.ToString());
						Add(_lastFootAssessmentDate);
					}
					else {
						_lastFootAssessmentDate.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetLastFootAssessmentDateOnce(GpxCodedText value)  {
			CheckSetOnce(value, _lastFootAssessmentDate);
			// DateTime.Parse throws FormatException when the text is not a date.
			LastFootAssessmentDate = DateTime.Parse(value.Value);
		}

		public DateTime? LastPodiatristVisitDate
		{
			get
			{
				return (_lastPodiatristVisitDate == null ? DateTimeUtils.MIN_DATE : DateTime.Parse(_lastPodiatristVisitDate.Value.Value));
			}
			set
			{
				if (value.HasValue && DateTimeUtils.IsDefined(value.Value)) {
					if (_lastPodiatristVisitDate == null) {
						_lastPodiatristVisitDate = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_SEEN_BY_PODIATRIST, value.Value.ToString());
						Add(_lastPodiatristVisitDate);
					}
					else {
						_lastPodiatristVisitDate.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetLastPodiatristVisitDateOnce(GpxCodedText value)  {
			CheckSetOnce(value, _lastPodiatristVisitDate);
			LastPodiatristVisitDate = DateTime.Parse(value.Value);
		}

		public bool? FootDeformity
		{
			get
			{
				// A missing item reads as false, so an unrecorded finding and a recorded false
				// look the same through this getter; only the field tells them apart.
				return (_footDeformity == null ? false : Boolean.Parse(_footDeformity.Value.Value));
			}
			set
			{
				// Only null is skipped; false is stored as "False" and read back with
				// Boolean.Parse.
				if (value.HasValue) {
					if (_footDeformity == null) {
						_footDeformity = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_FOOT_DEFORMITY, value.Value.ToString());
						Add(_footDeformity);
					}
					else {
						_footDeformity.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetFootDeformityOnce(GpxCodedText value)  {
			CheckSetOnce(value, _footDeformity);
			// bool.Parse accepts only true or false, in any letter case; other text such as "yes"
			// or "1" throws FormatException.
			FootDeformity = bool.Parse(value.Value);
		}

		public bool? FootLesion
		{
			get
			{
				return (_footLesion == null ? false : Boolean.Parse(_footLesion.Value.Value));
			}
			set
			{
				if (value.HasValue) {
					if (_footLesion == null) {
						_footLesion = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_FOOT_LESION, value.Value.ToString());
						Add(_footLesion);
					}
					else {
						_footLesion.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetFootLesionOnce(GpxCodedText value)  {
			CheckSetOnce(value, _footLesion);
			FootLesion = bool.Parse(value.Value);
		}

		public bool? FootUlcer
		{
			get
			{
				return (_footUlcer == null ? false : Boolean.Parse(_footUlcer.Value.Value));
			}
			set
			{
				if (value.HasValue) {
					if (_footUlcer == null) {
						_footUlcer = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_FOOT_ULCER, value.Value.ToString());
						Add(_footUlcer);
					}
					else {
						_footUlcer.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetFootUlcerOnce(GpxCodedText value)  {
			CheckSetOnce(value, _footUlcer);
			FootUlcer = bool.Parse(value.Value);
		}

		public bool? PeripheralVascularDisease
		{
			get
			{
				return (_peripheralVascularDisease == null ? false : Boolean.Parse(_peripheralVascularDisease.Value.Value));
			}
			set
			{
				if (value.HasValue) {
					if (_peripheralVascularDisease == null) {
						_peripheralVascularDisease = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_PERIPHERAL_VASCULAR_DISEASE, value.Value.ToString());
						Add(_peripheralVascularDisease);
					}
					else {
						_peripheralVascularDisease.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetPeripheralVascularDiseaseOnce(GpxCodedText value)  {
			CheckSetOnce(value, _peripheralVascularDisease);
			PeripheralVascularDisease = bool.Parse(value.Value);
		}

		public bool? PeripheralNeuropathy
		{
			get
			{
				return (_peripheralNeuropathy == null ? false : Boolean.Parse(_peripheralNeuropathy.Value.Value));
			}
			set
			{
				if (value.HasValue) {
					if (_peripheralNeuropathy == null) {
						_peripheralNeuropathy = new GpxObservationItem(ObservationDate, GpxTerminology.SNOMED_PERIPHERAL_NEUROPATHY, value.Value.ToString());
						Add(_peripheralNeuropathy);
					}
					else {
						_peripheralNeuropathy.Value.Value = value.Value.ToString();
					}
				}
			}
		}

		public void SetPeripheralNeuropathyOnce(GpxCodedText value)  {
			CheckSetOnce(value, _peripheralNeuropathy);
			PeripheralNeuropathy = bool.Parse(value.Value);
		}

		public string Comments
		{
			get
			{
				return (_comments == null ? null : _comments.Value.Value);
			}
			set
			{
				// Blank text is ignored, so comments cannot be cleared once written.
				if (StringUtils.IsNotBlank(value)) {
					if (_comments == null) {
						// Named with the GPX foot comments term, the one GPX code that
						// IsFootObservationItem lists.
						_comments = new GpxObservationItem(ObservationDate, GpxTerminology.GPX_FOOT_ASSESSMENT_COMMENTS, value);
						Add(_comments);
					}
					else {
						_comments.Value.Value = value;
					}
				}
			}
		}

		public void SetCommentsOnce(GpxCodedText value)  {
			CheckSetOnce(value, _comments);
			Comments = value.Value;
		}

		public bool IsValid() {
			// Requires at least one of the eight items. Setting a finding to false still creates
			// an item, so a group that records only negative findings counts as valid.
			return !(EnteredDate == null || ObservationDate == null
					|| (_lastFootAssessmentDate == null
						&& _lastPodiatristVisitDate == null
						&& _footDeformity == null
						&& _footLesion == null
						&& _footUlcer == null
						&& _peripheralVascularDisease == null
						&& _peripheralNeuropathy == null
						&& _comments == null
						));
		}
	}
}
