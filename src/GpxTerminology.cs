/*
 * Gathers the fixed strings and shared coded-text values the program uses to name source systems,
 * code sets and clinical observations. Most entries pair a terminology name (SNOMED_CT or GPX)
 * with a code and a display text, sometimes through a separate GpxCode field. Two helpers sit
 * alongside the values: one builds a MIMS code string from three numbers, and one flattens a code
 * map into a single list.
 */
using System;
using System.Collections.Generic;

namespace Gpx
{
	/// <summary>
	/// Static, so every value here is created once per application domain and shared by all
	/// callers. Readonly fixes only the reference, not the contents of the object it points to.
	/// </summary>
	public static class GpxTerminology
	{
		/// <summary>
		/// These plain strings are terminology or system names. The code sets below use SNOMED_CT
		/// and GPX when building their codes.
		/// </summary>
		public const string AUSLAB = "AUSLAB";
		public const string DOCLE = "DOCLE";
		public const string MEDICAL_DIRECTOR3 = "MD3";
		public const string BEST_PRACTICE = "BP";
		public const string COMMUNICARE = "CCARE";
		public const string HIC = "HIC";
		/// <summary>
		/// GPX is the terminology name for every locally defined code in this class, such as
		/// DOCUMENT, SMOKINGCOMMENTS or PULSELIE.
		/// </summary>
		public const string GPX = "GPX";
		// codesets
		public const string ICD10 = "ICD10";
		public const string ICPC = "ICPC";
		public const string MIMS = "MIMS";
		public const string LOINC = "LOINC";
		/// <summary>
		/// Every SNOMED field below and IsSnomed use this exact string, hyphen included. Changing
		/// it changes the terminology those codes carry.
		/// </summary>
		public const string SNOMED_CT = "SNOMED-CT";

        /// <summary>
        /// Unlike the names above, this is a whole name=value string rather than a terminology or
        /// system name.
        /// </summary>
        public const string UploadToNSEHR = "UploadToNSEHR=true";

        // Terminology ID for local clinical system
        public const string LocalClinicalSystemPropertyName = "LocalClinicalSystem";

#region Terminology
		/************ GPX Central Observations **************/
		public static readonly GpxCodedText GPX_GENERAL_OBSERVATIONS = new GpxCodedText(GPX, "GENERAL_OBSERVATIONS", "General Observations");
		/// <summary>
		/// This repeats the code literal given to GPX_GENERAL_OBSERVATIONS just above as a separate
		/// string. The two must be kept equal by hand.
		/// </summary>
		public const string GPX_GENERAL_OBSERVATION_CODE = "GENERAL_OBSERVATIONS";

		// Allergies
		public static readonly GpxCodedText SNOMED_COMMENTS = new GpxCodedText(SNOMED_CT, "393206001", "Comments");

        /// <summary>
        /// A GPX-local notes code, separate from the SNOMED comments code above it.
        /// </summary>
        public static readonly GpxCodedText GPX_NOTES = new GpxCodedText(GPX, "NOTES", "Notes");

		public static readonly GpxCodedText SNOMED_TEMPERATURE = new GpxCodedText(SNOMED_CT, "363816005", "Temperature");

        /*
         * follow NCTS-Pathology (528-2007): -
         * 406082006 |Warning for (finding)|
         * 429910002 |Sensitivity contraindicated (finding)|
         * 421008004 |Allergy to substance contraindicated (finding)|
         */
        private const string PRECAUTION_TYPE_CODE_ALLERGY = "allergy";
        /// <summary>
        /// The private constant is passed as both the code and the display text, so renaming it
        /// changes both. These precaution types are built in GPX terminology, not SNOMED.
        /// </summary>
        public static readonly GpxCodedText PRECAUTION_TYPE_ALLERGY = new GpxCodedText(GPX, PRECAUTION_TYPE_CODE_ALLERGY, PRECAUTION_TYPE_CODE_ALLERGY);

        /// <summary>
        /// Same pattern as the allergy type: one private string serves as both code and text of the
        /// public value.
        /// </summary>
        private const string PRECAUTION_TYPE_CODE_INTOLERANCE = "intolerance";
        public static readonly GpxCodedText PRECAUTION_TYPE_INTOLERANCE = new GpxCodedText(GPX, PRECAUTION_TYPE_CODE_INTOLERANCE, PRECAUTION_TYPE_CODE_INTOLERANCE);
        
        /// <summary>
        /// Warning type, built the same way with the code doubling as display text.
        /// </summary>
        private const string PRECAUTION_TYPE_CODE_WARNING = "warning";
        public static readonly GpxCodedText PRECAUTION_TYPE_WARNING = new GpxCodedText(GPX, PRECAUTION_TYPE_CODE_WARNING, PRECAUTION_TYPE_CODE_WARNING);
        
        /// <summary>
        /// Sensitivity type, the last of the four precaution types that share this pattern.
        /// </summary>
        private const string PRECAUTION_TYPE_CODE_SENSITIVITY = "sensitivity";
        public static readonly GpxCodedText PRECAUTION_TYPE_SENSITIVITY = new GpxCodedText(GPX, PRECAUTION_TYPE_CODE_SENSITIVITY, PRECAUTION_TYPE_CODE_SENSITIVITY);

		/// <summary>
		/// The result comes entirely from GpxCodedText.ContainsTerminology, asked about the
		/// SNOMED_CT string. It does not compare against any code listed in this class.
		/// </summary>
		public static bool IsSnomed(GpxCodedText codedText)
		{
			return codedText.ContainsTerminology(SNOMED_CT);
		}

		// Documents
		public static readonly GpxCodedText GPX_DOCUMENT = new GpxCodedText(GPX, "DOCUMENT", "Document");
		/// <summary>
		/// All document parts are GPX-local codes with a DOCUMENT_ prefix and short labels. Only
		/// the code distinguishes them from other fields with similar text.
		/// </summary>
		public static readonly GpxCodedText GPX_DOCUMENT_TYPE = new GpxCodedText(GPX, "DOCUMENT_TYPE", "Type");
		public static readonly GpxCodedText GPX_DOCUMENT_NAME = new GpxCodedText(GPX, "DOCUMENT_NAME", "Name");
		public static readonly GpxCodedText GPX_DOCUMENT_AUTHOR = new GpxCodedText(GPX, "DOCUMENT_AUTHOR", "Author");
		public static readonly GpxCodedText GPX_DOCUMENT_RECIPIENTS = new GpxCodedText(GPX, "DOCUMENT_RECIPIENTS", "Recipients");
		public static readonly GpxCodedText GPX_DOCUMENT_SUBJECT = new GpxCodedText(GPX, "DOCUMENT_SUBJECT", "Subject");
		public static readonly GpxCodedText GPX_DOCUMENT_DESCRIPTION = new GpxCodedText(GPX, "DOCUMENT_DESCRIPTION", "Description");
		public static readonly GpxCodedText GPX_DOCUMENT_DATA = new GpxCodedText(GPX, "DOCUMENT_DATA", "Data");

        // Smoking Obervations
        public static readonly GpxCode SNOMED_SMOKING_OBSERVATIONS_CODE = new GpxCode(SNOMED_CT, "228484007");
        /// <summary>
        /// Static field initializers run in textual order. Each GpxCode field must therefore stay
        /// above the GpxCodedText built from it, or the coded text would be built with a null code.
        /// </summary>
        public static readonly GpxCodedText SNOMED_SMOKING_OBSERVATIONS = new GpxCodedText(SNOMED_SMOKING_OBSERVATIONS_CODE, "Smoking Observations");
        public static readonly GpxCode SNOMED_SMOKER_CODE = new GpxCode(SNOMED_CT, "77176002");
        /// <summary>
        /// This repeats the smoker code literal instead of reusing SNOMED_SMOKER_CODE. The two are
        /// separate objects, so editing one code string does not update the other.
        /// </summary>
        public static readonly GpxCodedText SNOMED_SMOKER = new GpxCodedText(SNOMED_CT, "77176002", "Smoker");
        
        public static readonly GpxCode SNOMED_SMOKES_AMOUNT_CODE = new GpxCode(SNOMED_CT, "137981001");
		/// <summary>
		/// Built from the code field just above it, so it depends on that field's declaration
		/// order.
		/// </summary>
		public static readonly GpxCodedText SNOMED_SMOKES_AMOUNT = new GpxCodedText(SNOMED_SMOKES_AMOUNT_CODE, "Amount Smoked");
		
		public static readonly GpxCode GPX_SMOKING_COMMENTS_CODE = new GpxCode(GPX, "SMOKINGCOMMENTS");
		/// <summary>
		/// A GPX-local code, used where the observation group has no SNOMED item for the value.
		/// </summary>
		public static readonly GpxCodedText GPX_SMOKING_COMMENTS = new GpxCodedText(GPX_SMOKING_COMMENTS_CODE, "Smoking Comments");
		
		// Alcohol Obervations
		public static readonly GpxCode SNOMED_ALCOHOL_OBSERVATIONS_CODE = new GpxCode(SNOMED_CT, "363905002");
		/// <summary>
		/// Group value for alcohol, built from its GpxCode field like the smoking group.
		/// </summary>
		public static readonly GpxCodedText SNOMED_ALCOHOL_OBSERVATIONS = new GpxCodedText(SNOMED_ALCOHOL_OBSERVATIONS_CODE, "Alcohol Observations");

		public static readonly GpxCode SNOMED_DRINKS_ALCOHOL_CODE = new GpxCode(SNOMED_CT, "219006");
		/// <summary>
		/// Drinks-alcohol item, built from its own code field declared just before it.
		/// </summary>
		public static readonly GpxCodedText SNOMED_DRINKS_ALCOHOL = new GpxCodedText(SNOMED_DRINKS_ALCOHOL_CODE, "Drinks Alcohol");
		
		/// <summary>
		/// Unlike its neighbours, this one has no matching GpxCode field. Callers needing a bare
		/// code must get it from the coded text.
		/// </summary>
		public static readonly GpxCodedText SNOMED_ALCOHOL_INTAKE = new GpxCodedText(SNOMED_CT, "160573003", "Alcohol Intake");
		
		public static readonly GpxCode GPX_ALCOHOL_STATUS_CODE = new GpxCode(GPX, "ALCOHOLSTATUS");
		/// <summary>
		/// The alcohol status and the per-day and per-week intakes are GPX-local codes, each with a
		/// GpxCode field that must stay above it.
		/// </summary>
		public static readonly GpxCodedText GPX_ALCOHOL_STATUS = new GpxCodedText(GPX_ALCOHOL_STATUS_CODE, "Alcohol Status");
		
		public static readonly GpxCode GPX_ALCOHOL_INTAKE_PERDAY_CODE = new GpxCode(GPX, "DRINKSPERDAY");
		/// <summary>
		/// Per-day intake, coded locally as DRINKSPERDAY.
		/// </summary>
		public static readonly GpxCodedText GPX_ALCOHOL_INTAKE_PERDAY = new GpxCodedText(GPX_ALCOHOL_INTAKE_PERDAY_CODE, "Alcohol Intake - per day");
		
		public static readonly GpxCode GPX_ALCOHOL_INTAKE_PERWEEK_CODE = new GpxCode(GPX, "DRINKSPERWEEK");
		/// <summary>
		/// Per-week intake, coded locally as DRINKSPERWEEK.
		/// </summary>
		public static readonly GpxCodedText GPX_ALCOHOL_INTAKE_PERWEEK = new GpxCodedText(GPX_ALCOHOL_INTAKE_PERWEEK_CODE, "Alcohol Intake - per week");
		
		public static readonly GpxCode GPX_ALCOHOL_COMMENTS_CODE = new GpxCode(GPX, "ALCOHOLCOMMENTS");
		/// <summary>
		/// Alcohol comments code, following the same code-then-text order as the smoking comments.
		/// </summary>
		public static readonly GpxCodedText GPX_ALCOHOL_COMMENTS = new GpxCodedText(GPX_ALCOHOL_COMMENTS_CODE, "Alcohol Comments");
		
		// Immunisation
		public static readonly GpxCodedText SNOMED_IMMUNISATION = new GpxCodedText(SNOMED_CT, "243188009", "Immunisation");
		/// <summary>
		/// Vaccine concept, built directly from a terminology, code and text with no separate
		/// GpxCode field.
		/// </summary>
		public static readonly GpxCodedText SNOMED_VACCINE = new GpxCodedText(SNOMED_CT, "398827000", "Vaccine");
		
		/// <summary>
		/// These three immunisation details are GPX-local codes rather than SNOMED. The display
		/// text here is written exactly as the string shows.
		/// </summary>
		public static readonly GpxCodedText GPX_ADMINISTERED_BY = new GpxCodedText(GPX, "ADMINISTEREDBY", "Administered BY");
		public static readonly GpxCodedText GPX_BATCH_CODE = new GpxCodedText(GPX, "BATCHCODE", "Batch Code");
		/// <summary>
		/// Sequence item of the immunisation details, also GPX-local.
		/// </summary>
		public static readonly GpxCodedText GPX_SEQUENCE = new GpxCodedText(GPX, "SEQUENCE", "Sequence");

		// Blood Pressure
		public static readonly GpxCode SNOMED_BLOOD_PRESSURE_MEASUREMENT_CODE = new GpxCode(SNOMED_CT, "75367002");
		/// <summary>
		/// The blood pressure group and each systolic and diastolic reading come in pairs: a
		/// GpxCode field, then a GpxCodedText built from it.
		/// </summary>
		public static readonly GpxCodedText SNOMED_BLOOD_PRESSURE_MEASUREMENT = new GpxCodedText(SNOMED_BLOOD_PRESSURE_MEASUREMENT_CODE, "Blood Pressure");

		public static readonly GpxCode SNOMED_SYSTOLIC_BLOOD_PRESSURE_CODE = new GpxCode(SNOMED_CT, "271649006");
		/// <summary>
		/// Plain systolic reading. The lying and standing variants that follow each have their own
		/// distinct SNOMED code.
		/// </summary>
		public static readonly GpxCodedText SNOMED_SYSTOLIC_BLOOD_PRESSURE = new GpxCodedText(SNOMED_SYSTOLIC_BLOOD_PRESSURE_CODE, "Systolic");

		public static readonly GpxCode SNOMED_SYSTOLIC_BLOOD_PRESSURE_LYING_CODE = new GpxCode(SNOMED_CT, "407556006");
		/// <summary>
		/// Lying systolic reading, separate from the standing one below.
		/// </summary>
		public static readonly GpxCodedText SNOMED_SYSTOLIC_BLOOD_PRESSURE_LYING = new GpxCodedText(SNOMED_SYSTOLIC_BLOOD_PRESSURE_LYING_CODE, "Systolic - Lying");
		
		public static readonly GpxCode SNOMED_SYSTOLIC_BLOOD_PRESSURE_STANDING_CODE = new GpxCode(SNOMED_CT, "400974009");
		/// <summary>
		/// Standing systolic reading.
		/// </summary>
		public static readonly GpxCodedText SNOMED_SYSTOLIC_BLOOD_PRESSURE_STANDING = new GpxCodedText(SNOMED_SYSTOLIC_BLOOD_PRESSURE_STANDING_CODE, "Systolic - Standing");
		
		public static readonly GpxCode SNOMED_DIASTOLIC_BLOOD_PRESSURE_CODE = new GpxCode(SNOMED_CT, "271650006");
		/// <summary>
		/// Plain diastolic reading, mirroring the systolic set with lying and standing variants
		/// after it.
		/// </summary>
		public static readonly GpxCodedText SNOMED_DIASTOLIC_BLOOD_PRESSURE = new GpxCodedText(SNOMED_DIASTOLIC_BLOOD_PRESSURE_CODE, "Diastolic");
		
		public static readonly GpxCode SNOMED_DIASTOLIC_BLOOD_PRESSURE_LYING_CODE = new GpxCode(SNOMED_CT, "407557002");
		/// <summary>
		/// Lying diastolic reading.
		/// </summary>
		public static readonly GpxCodedText SNOMED_DIASTOLIC_BLOOD_PRESSURE_LYING = new GpxCodedText(SNOMED_DIASTOLIC_BLOOD_PRESSURE_LYING_CODE, "Diastolic - Lying");
		
		public static readonly GpxCode SNOMED_DIASTOLIC_BLOOD_PRESSURE_STANDING_CODE = new GpxCode(SNOMED_CT, "400975005");
		/// <summary>
		/// Standing diastolic reading.
		/// </summary>
		public static readonly GpxCodedText SNOMED_DIASTOLIC_BLOOD_PRESSURE_STANDING = new GpxCodedText(SNOMED_DIASTOLIC_BLOOD_PRESSURE_STANDING_CODE, "Diastolic - Standing");
		
		public static readonly GpxCode SNOMED_POSITION_CODE = new GpxCode(SNOMED_CT, "424724000");
		/// <summary>
		/// Body position has its own code alongside the lying and standing readings, so both forms
		/// exist in this class.
		/// </summary>
		public static readonly GpxCodedText SNOMED_POSITION = new GpxCodedText(SNOMED_POSITION_CODE, "Body Position");

		// Pulse
		public static readonly GpxCode SNOMED_PULSE_CODE = new GpxCode(SNOMED_CT, "78564009");
		/// <summary>
		/// Pulse rate uses a SNOMED code. Its lying and standing variants below are GPX-local,
		/// unlike the SNOMED lying and standing blood pressure codes.
		/// </summary>
		public static readonly GpxCodedText SNOMED_PULSE = new GpxCodedText(SNOMED_PULSE_CODE, "Pulse Rate");

		public static readonly GpxCode GPX_PULSE_LYING_CODE = new GpxCode(GPX, "PULSELIE");
		/// <summary>
		/// Lying pulse, coded locally as PULSELIE.
		/// </summary>
		public static readonly GpxCodedText GPX_PULSE_LYING = new GpxCodedText(GPX_PULSE_LYING_CODE, "Pulse Rate - Lying");

		public static readonly GpxCode GPX_PULSE_STANDING_CODE = new GpxCode(GPX, "PULSESTAND");
		/// <summary>
		/// Standing pulse, coded locally as PULSESTAND.
		/// </summary>
		public static readonly GpxCodedText GPX_PULSE_STANDING = new GpxCodedText(GPX_PULSE_STANDING_CODE, "Pulse Rate - Standing");
		
		public static readonly GpxCode GPX_BLOOD_PRESSURE_COMMENTS_CODE = new GpxCode(GPX, "BLOODPRESSURECOMMENTS");
		/// <summary>
		/// Several comment fields share the display text Comments. Only their GPX code, here
		/// BLOODPRESSURECOMMENTS, tells them apart.
		/// </summary>
		public static readonly GpxCodedText GPX_BLOOD_PRESSURE_COMMENTS = new GpxCodedText(GPX_BLOOD_PRESSURE_COMMENTS_CODE, "Comments");

		// Body Measurement
		public static readonly GpxCode SNOMED_BODY_MEASUREMENT_CODE = new GpxCode(SNOMED_CT, "54709006");
		/// <summary>
		/// Body measurement group and its members use the paired code-field pattern, so declaration
		/// order matters here too.
		/// </summary>
		public static readonly GpxCodedText SNOMED_BODY_MEASUREMENT = new GpxCodedText(SNOMED_BODY_MEASUREMENT_CODE, "Body Measurement");

        public static readonly GpxCode SNOMED_BMI_CODE = new GpxCode(SNOMED_CT, "162859006");
        /// <summary>
        /// BMI item, built from the code field declared just before it.
        /// </summary>
        public static readonly GpxCodedText SNOMED_BMI = new GpxCodedText(SNOMED_BMI_CODE, "BMI");

		public static readonly GpxCode SNOMED_HEIGHT_CODE = new GpxCode(SNOMED_CT, "248333004");
		/// <summary>
		/// Height item, built from its own code field.
		/// </summary>
		public static readonly GpxCodedText SNOMED_HEIGHT = new GpxCodedText(SNOMED_HEIGHT_CODE, "Height");

		public static readonly GpxCode SNOMED_WEIGHT_CODE = new GpxCode(SNOMED_CT, "248345008");
		/// <summary>
		/// Weight item, built from its own code field.
		/// </summary>
		public static readonly GpxCodedText SNOMED_WEIGHT = new GpxCodedText(SNOMED_WEIGHT_CODE, "Weight");
		
		public static readonly GpxCode SNOMED_WAIST_CODE = new GpxCode(SNOMED_CT, "276361009");
		/// <summary>
		/// Waist circumference item, the last paired member of the body measurement group.
		/// </summary>
		public static readonly GpxCodedText SNOMED_WAIST = new GpxCodedText(SNOMED_WAIST_CODE, "Waist Circumference");
		
		/// <summary>
		/// Has no GpxCode field, and its text Comments is the same as the other comment codes.
		/// </summary>
		public static readonly GpxCodedText GPX_BODY_MEASUREMENT_COMMENTS = new GpxCodedText(GPX, "BODYMEASUREMENTCOMMENTS", "Comments");

		// Eyes
		public static readonly GpxCodedText SNOMED_EYE_EXAM = new GpxCodedText(SNOMED_CT, "225688004", "Eye Examination");
		/// <summary>
		/// The eye entries are built directly as coded text, with no separate GpxCode fields.
		/// </summary>
		public static readonly GpxCodedText SNOMED_SEEN_OPHTHALMOLOGIST = new GpxCodedText(SNOMED_CT, "389955006", "Seen Ophthalmologist");
		/// <summary>
		/// The only GPX-local code in the eye set, a date of the last fundus exam.
		/// </summary>
		public static readonly GpxCodedText GPX_FUNDUS_LAST_EXAM_DATE = new GpxCodedText(GPX, "FUNDUSLASTEXAMDATE", "Last Fundus Exam Date");
		/// <summary>
		/// Left and right eyes have separate codes for visual acuity, corrected visual acuity and
		/// retina.
		/// </summary>
		public static readonly GpxCodedText SNOMED_VISUAL_ACUITY_LEFT_EYE = new GpxCodedText(SNOMED_CT, "386708005", "Visual Acuity - Left Eye");
		public static readonly GpxCodedText SNOMED_VISUAL_ACUITY_RIGHT_EYE = new GpxCodedText(SNOMED_CT, "386709002", "Visual Acuity - Right Eye");
		public static readonly GpxCodedText SNOMED_CORRECTED_VISUAL_ACUITY_LEFT_EYE = new GpxCodedText(SNOMED_CT, "397534005", "Corrected Visual Acuity - Left Eye");
		public static readonly GpxCodedText SNOMED_CORRECTED_VISUAL_ACUITY_RIGHT_EYE = new GpxCodedText(SNOMED_CT, "397535006", "Corrected Visual Acuity - Right Eye");
		public static readonly GpxCodedText SNOMED_RETINA_LEFT_EYE = new GpxCodedText(SNOMED_CT, "368599009", "Retina - Left Eye");
		public static readonly GpxCodedText SNOMED_RETINA_RIGHT_EYE = new GpxCodedText(SNOMED_CT, "368577001", "Retina - Right Eye");
		/// <summary>
		/// Eye comments share the text Comments and differ only by the code EYEASSESSMENTCOMMENTS.
		/// </summary>
		public static readonly GpxCodedText GPX_EYE_ASSESSMENT_COMMENTS = new GpxCodedText(GPX, "EYEASSESSMENTCOMMENTS", "Comments");

		// Foot Assessment
		public static readonly GpxCodedText SNOMED_FOOT_ASSESSMENT = new GpxCodedText(SNOMED_CT, "284384005", "Foot Assessment");
		/// <summary>
		/// Foot assessment items follow the eye pattern: SNOMED coded text built inline, ending
		/// with a GPX-local comments code.
		/// </summary>
		public static readonly GpxCodedText SNOMED_SEEN_BY_PODIATRIST = new GpxCodedText(SNOMED_CT, "185303007", "Seen by Podiatrist");
		public static readonly GpxCodedText SNOMED_FOOT_DEFORMITY = new GpxCodedText(SNOMED_CT, "299561000", "Foot Deformity");
		public static readonly GpxCodedText SNOMED_FOOT_LESION = new GpxCodedText(SNOMED_CT, "240025005", "Foot Lesion");
		public static readonly GpxCodedText SNOMED_FOOT_ULCER = new GpxCodedText(SNOMED_CT, "95345008", "Foot Ulcer");
		public static readonly GpxCodedText SNOMED_PERIPHERAL_VASCULAR_DISEASE = new GpxCodedText(SNOMED_CT, "400047006", "Peripheral Vascular Disease");
		public static readonly GpxCodedText SNOMED_PERIPHERAL_NEUROPATHY = new GpxCodedText(SNOMED_CT, "424736006", "Peripheral Neuropathy");
		/// <summary>
		/// Differs from the other comment codes only by FOOTASSESSMENTCOMMENTS.
		/// </summary>
		public static readonly GpxCodedText GPX_FOOT_ASSESSMENT_COMMENTS = new GpxCodedText(GPX, "FOOTASSESSMENTCOMMENTS", "Comments");

		// Respiration
		public static readonly GpxCodedText SNOMED_RESPIRATORY_EXAM = new GpxCodedText(SNOMED_CT, "268925001", "Respiratory Examination");
		/// <summary>
		/// The respiratory entries give expected and actual values, and pre and post variants,
		/// separate codes. The display text records which variant each one is.
		/// </summary>
		public static readonly GpxCodedText SNOMED_RESPIRATORY_RATE = new GpxCodedText(SNOMED_CT, "86290005", "Respiratory Rate");
		public static readonly GpxCodedText SNOMED_FVC_EXPECTED = new GpxCodedText(SNOMED_CT, "310521000", "Forced Vital Capacity (FVC) - Expected");
		/// <summary>
		/// Actual FVC before dilation, distinct from the post-dilation code below.
		/// </summary>
		public static readonly GpxCodedText SNOMED_FVC_ACTUAL = new GpxCodedText(SNOMED_CT, "366151006", "Forced Vital Capacity (FVC) - Actual (pre dilation)");
		public static readonly GpxCodedText SNOMED_FVC_ACTUAL_POST = new GpxCodedText(SNOMED_CT, "407561008", "Forced Vital Capacity (FVC) - Actual (post dilation)");
		public static readonly GpxCodedText SNOMED_FEV1_EXPECTED = new GpxCodedText(SNOMED_CT, "142231007", "Forced Expiratory Volume 1 (FEV1) - Expected");
		/// <summary>
		/// FEV1 actual values are split into pre and post steroids, each with its own code.
		/// </summary>
		public static readonly GpxCodedText SNOMED_FEV1_ACTUAL_PRE_STEROIDS = new GpxCodedText(SNOMED_CT, "407599001", "Forced Expiratory Volume 1 (FEV1) - Actual (pre steroids)");
		public static readonly GpxCodedText SNOMED_FEV1_ACTUAL_POST_STEROIDS = new GpxCodedText(SNOMED_CT, "407601004", "Forced Expiratory Volume 1 (FEV1) - Actual (post steroids)");
		public static readonly GpxCodedText SNOMED_FEF_25_75_ACTUAL = new GpxCodedText(SNOMED_CT, "251932003", "Forced Expiratory Flow Rate (FEF) (25-75%)");
		/// <summary>
		/// PEF actual values are split the same way as FEV1, with an expected value after them.
		/// </summary>
		public static readonly GpxCodedText SNOMED_PEF_ACTUAL_PRE_STERIODS = new GpxCodedText(SNOMED_CT, "401014009", "Peak Expiratory Flow Rate (PEF) - Actual (pre steroids)");
		public static readonly GpxCodedText SNOMED_PEF_ACTUAL_POST_STERIODS = new GpxCodedText(SNOMED_CT, "401015005", "Peak Expiratory Flow Rate (PEF) - Actual (post steroids)");
		public static readonly GpxCodedText SNOMED_PEF_EXPECTED = new GpxCodedText(SNOMED_CT, "313192007", "Peak Expiratory Flow Rate (PEF) - Expected");

		// Chronic Disease
		public static readonly GpxCodedText SNOMED_DIABETES_OBSERVATIONS = new GpxCodedText(SNOMED_CT, "153941001", "Diabetes Observations");
		/// <summary>
		/// Chronic disease measurements are all SNOMED coded text built inline, with no matching
		/// GpxCode fields.
		/// </summary>
		public static readonly GpxCodedText SNOMED_DIFFERENTIAL_RENAL_FUNCTION = new GpxCodedText(SNOMED_CT, "270954007", "Renal Function");
		public static readonly GpxCodedText SNOMED_BILIRUBIN_URINE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "359992002", "Urinalysis - Bilirubin");
		/// <summary>
		/// The urinalysis items are separate codes, each labelled with a Urinalysis prefix.
		/// </summary>
		public static readonly GpxCodedText SNOMED_GLUCOSE_URINE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "30994003", "Urinalysis - Glucose");
		public static readonly GpxCodedText SNOMED_BLOOD_URINE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "307821001", "Urinalysis - Blood");
		public static readonly GpxCodedText SNOMED_KETONE_URINE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "47615003", "Urinalysis - Ketones");
		public static readonly GpxCodedText SNOMED_LEUCOCYTE_URINE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "393894002", "Urinalysis - Leucocytes");
		
		public static readonly GpxCodedText SNOMED_OEDEMA = new GpxCodedText(SNOMED_CT, "274726002", "Oedema");
		public static readonly GpxCodedText SNOMED_HYPOGLYCAEMIA = new GpxCodedText(SNOMED_CT, "154691006", "Hypoglycaemia");

		/// <summary>
		/// Currently pregnant and pregnant are two different codes with separate fields, so a
		/// lookup must name the one it wants.
		/// </summary>
		public static readonly GpxCodedText SNOMED_CURRENTLY_PREGNANT = new GpxCodedText(SNOMED_CT, "77386006", "Currently pregnant");
		public static readonly GpxCodedText SNOMED_PREGNANT = new GpxCodedText(SNOMED_CT, "169565003", "Pregnant");
		public static readonly GpxCodedText SNOMED_LACTATING = new GpxCodedText(SNOMED_CT, "163439005", "Lactating");

		public static readonly GpxCodedText SNOMED_BLOOD_GROUP = new GpxCodedText(SNOMED_CT, "250374009", "Blood Group");
		
		/// <summary>
		/// Pap smear and lifestyle observations sit here with their own SNOMED codes.
		/// </summary>
		public static readonly GpxCodedText SNOMED_PAP_SMEAR = new GpxCodedText(SNOMED_CT, "12833007", "Pap Smear");
		public static readonly GpxCodedText SNOMED_LIFESTYLE_OBSERVATIONS = new GpxCodedText(SNOMED_CT, "225060009", "Lifestyle Observations");

		public static readonly GpxCodedText SNOMED_ATTENDED_ENDOCRINOLOGIST = new GpxCodedText(SNOMED_CT, "305671002", "Attended Endocrinologist");
		/// <summary>
		/// Attendance items record which service was attended, each under its own code.
		/// </summary>
		public static readonly GpxCodedText SNOMED_ATTENDED_DIETICIAN = new GpxCodedText(SNOMED_CT, "275642007", "Attended Dietician");
		public static readonly GpxCodedText SNOMED_ATTENDED_DIABETES_EDUCATION = new GpxCodedText(SNOMED_CT, "413597006", "Attended Diabetes Education");
		/// <summary>
		/// Diabetes type, management and management plan given are three separate codes.
		/// </summary>
		public static readonly GpxCodedText SNOMED_DIABETES_TYPE = new GpxCodedText(SNOMED_CT, "405751000", "Diabetes Type");
		public static readonly GpxCodedText SNOMED_DIABETES_MANAGEMENT = new GpxCodedText(SNOMED_CT, "405124006", "Diabetes Management");
		public static readonly GpxCodedText SNOMED_DIABETES_MANAGEMENT_PLAN_GIVEN = new GpxCodedText(SNOMED_CT, "148002009", "Diabetes Management Plan Given");

		/// <summary>
		/// The laboratory measurements from here to the end of the group are built the same way,
		/// each with its own SNOMED code and label.
		/// </summary>
		public static readonly GpxCodedText SNOMED_CREATININE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "70901006", "Creatinine");
		public static readonly GpxCodedText SNOMED_GFR_MEASUREMENT = new GpxCodedText(SNOMED_CT, "80274001", "Glomerular Filtration Rate (GFR)");
		public static readonly GpxCodedText SNOMED_TOTAL_CHOLESTEROL_MEASUREMENT = new GpxCodedText(SNOMED_CT, "121868005", "Total Cholesterol");
		public static readonly GpxCodedText SNOMED_HDL_MEASUREMENT = new GpxCodedText(SNOMED_CT, "17888004", "High Density Lipoprotein (HDL)");
		public static readonly GpxCodedText SNOMED_LDL_MEASUREMENT = new GpxCodedText(SNOMED_CT, "22644003", "Low Density Lipoprotein (LDL)");
		public static readonly GpxCodedText SNOMED_TRIGLYCERIDES_MEASUREMENT = new GpxCodedText(SNOMED_CT, "14740000", "Triglycerides");
		public static readonly GpxCodedText SNOMED_HBA1C_MEASUREMENT = new GpxCodedText(SNOMED_CT, "143080000", "Glycated Haemoglobin (HbA1C)");
		public static readonly GpxCodedText SNOMED_MICROALBUMIN_MEASUREMENT = new GpxCodedText(SNOMED_CT, "104819000", "Microalbumin");
		/// <summary>
		/// Microalbumin, microalbuminuria and the microalbumin/creatinine ratio are three distinct
		/// codes with separate fields.
		/// </summary>
		public static readonly GpxCodedText SNOMED_MICROALBUMINURIA_MEASUREMENT = new GpxCodedText(SNOMED_CT, "46716003", "Microalbuminuria");
		public static readonly GpxCodedText SNOMED_MICROALBUMIN_CREATININE_RATIO_MEASUREMENT = new GpxCodedText(SNOMED_CT, "271076007", "Microalbumin/Creatinine Ratio");
		public static readonly GpxCodedText SNOMED_ALBUMIN_MEASUREMENT = new GpxCodedText(SNOMED_CT, "26758005", "Albumin");
		public static readonly GpxCodedText SNOMED_UREA_MEASUREMENT = new GpxCodedText(SNOMED_CT, "105010007", "Urea");
		public static readonly GpxCodedText SNOMED_HAEMOGLOBIN_MEASUREMENT = new GpxCodedText(SNOMED_CT, "142801005", "Haemoglobin");
		public static readonly GpxCodedText SNOMED_POTASSIUM_MEASUREMENT = new GpxCodedText(SNOMED_CT, "59573005", "Potassium");
		public static readonly GpxCodedText SNOMED_BICARBONATE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "88645003", "Bicarbonate");
		/// <summary>
		/// The blood sugar label carries its abbreviation BSL in the display text.
		/// </summary>
		public static readonly GpxCodedText SNOMED_BLOOD_SUGAR_MEASUREMENT = new GpxCodedText(SNOMED_CT, "166913007", "Blood Sugar Level (BSL)");
		public static readonly GpxCodedText SNOMED_CALCIUM_MEASUREMENT = new GpxCodedText(SNOMED_CT, "71878006", "Calcium");
		public static readonly GpxCodedText SNOMED_PHOSPHATE_MEASUREMENT = new GpxCodedText(SNOMED_CT, "104866001", "Phosphate");
		public static readonly GpxCodedText SNOMED_BNP_MEASUREMENT = new GpxCodedText(SNOMED_CT, "412905009", "B Natriuretic Peptide");
		public static readonly GpxCodedText SNOMED_SODIUM_MEASUREMENT = new GpxCodedText(SNOMED_CT, "25197003", "Sodium");
		/// <summary>
		/// Cardiac ejection fraction closes the chronic disease group.
		/// </summary>
		public static readonly GpxCodedText SNOMED_CARDIAC_EJECTION_FRACTION = new GpxCodedText(SNOMED_CT, "70822001", "Cardiac Ejection Fraction");

		// Pathology Request form
		public static readonly GpxCodedText SNOMED_PATHOLOGY_REPORT = new GpxCodedText(SNOMED_CT, "371528001", "Pathology Report");
		
		// Pathology Results form
		public static readonly GpxCodedText SNOMED_PATHOLOGY_RESULT = new GpxCodedText(SNOMED_CT, "2550471015", "Pathology Result");

		#endregion

		/// <summary>
		/// Builds a MIMS code string from three numbers. The product code is written as is, and the
		/// form and pack codes are each padded to at least two digits. For example, 1234, 5 and 7
		/// give "12340507".
		/// </summary>
		public static string FormatMIMSCode(int productCode, int formCode, int packCode)
		{
			// Because productCode is an int, the + here joins strings rather than adding numbers.
			// Values of 100 or more use three digits, so the result width is not fixed, and a
			// negative value such as -5 formats as "-05".
			return productCode + formCode.ToString("D2") + packCode.ToString("D2");
		}

		/// <summary>
		/// Flattens every list in the map into one new list, ignoring the keys. An empty map gives
		/// an empty list, and codes appearing in several lists are kept once per list.
		/// </summary>
		public static List<GpxCode> getAllCodes(Dictionary<GpxCode, List<GpxCode>> codesMap)
		{
			List<GpxCode> results = new List<GpxCode>();

			// Lists are read in the dictionary's enumeration order, which decides the order of the
			// result. A null map throws here when Values is read.
			foreach (List<GpxCode> currentList in codesMap.Values)
			{
				// AddRange copies each list's elements into results, so the lists in the map are
				// not changed. A null list inside the map makes AddRange throw
				// ArgumentNullException.
				results.AddRange(currentList);
			}

			return results;
		}
	}
}
