/*
 * Holds the choices for one extraction as public fields: whether only current items are wanted,
 * the earliest entered date, and one switch per section, all switched on by default.
 */
using System;
using Ers.Util;

namespace Gpx
{
	public class GpxExtractFilter
	{
		public bool CurrentOnly = false;
		public DateTime MinEnteredDate = DateTimeUtils.MIN_DATE;
	
		public bool ExtractAdverseReactions = true;
		public bool ExtractDiagnoses = true;
		public bool ExtractDocuments = true;
		public bool ExtractImmunisations = true;
		public bool ExtractMedications = true;
		public bool ExtractObservations = true;
		public bool ExtractPathologyReports = true;
		public bool ExtractProcedures = true;
		public bool ExtractProviderNotes = true;

		public GpxExtractFilter() {}
		public GpxExtractFilter(bool setting) {
			ResetAll(setting);
		}
		
		/// <summary>
		/// Sets all nine section switches at once; calling it with false and then turning one back
		/// on extracts a single section. CurrentOnly and MinEnteredDate keep their values.
		/// </summary>
		public void ResetAll(bool setting) {
			ExtractAdverseReactions = setting;
			ExtractDiagnoses = setting;
			ExtractDocuments = setting;
			ExtractImmunisations = setting;
			ExtractMedications = setting;
			ExtractObservations = setting;
			ExtractPathologyReports = setting;
			ExtractProcedures= setting;
			ExtractProviderNotes = setting;
		}
	}
}
