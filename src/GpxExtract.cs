/*
 * Gathers everything extracted for one patient and provider. Each section list except
 * ObservationGroups is created with the object and has no setter, so callers fill the returned
 * list in place. ObservationGroups can be replaced and is created on first read when it is null.
 * IsEmpty reports whether there is anything clinical to send.
 */
using System.Collections.Generic;
using Ers.Util;

namespace Gpx {
	public class GpxExtract {
		private GpxPatient  _patient;
		private GpxProvider _provider;
		private bool        _uploadToNSEHR;
		
		private List<GpxUserMessage>   _userMessages = new List<GpxUserMessage>();
		private List<GpxAdverseReaction> _adverseReactions = new List<GpxAdverseReaction>();
		private List<GpxDiagnosis>       _diagnoses = new List<GpxDiagnosis>();
		private List<GpxDocument>        _documents = new List<GpxDocument>();
		private List<GpxImmunisation>    _immunisations = new List<GpxImmunisation>();
		private List<GpxMedication>      _medications = new List<GpxMedication>();
		/// <summary>
		/// Not created up front. Code in this class reads it through ObservationGroups, which
		/// creates it on demand, so a null field never causes a failure.
		/// </summary>
		private List<GpxObservation>     _observationGroups;
		private List<GpxPathologyReport> _pathologyReports = new List<GpxPathologyReport>();
		private List<GpxProcedure>       _procedures = new List<GpxProcedure>();
		private List<GpxProviderNotes>   _providerNotes = new List<GpxProviderNotes>();
		
		public GpxExtract() {}
		public GpxPatient Patient { get { return _patient; } set { _patient = value; } }
		public GpxProvider Provider { get { return _provider; } set { _provider = value; } }
		public bool UploadToNSEHR { get { return _uploadToNSEHR; } set { _uploadToNSEHR = value; } }
		
		public List<GpxUserMessage> UserMessages { get { return _userMessages; } }
		public List<GpxAdverseReaction> AdverseReactions { get { return _adverseReactions; } }
		public List<GpxDiagnosis> Diagnoses { get { return _diagnoses; } }
		public List<GpxDocument> Documents { get { return _documents; } }
		public List<GpxImmunisation> Immunisations { get { return _immunisations; } }
		public List<GpxMedication> Medications { get { return _medications; } }
		/// <summary>
		/// Assigning null is allowed; the next read swaps in a new empty list, so this getter never
		/// returns null.
		/// </summary>
		public List<GpxObservation> ObservationGroups { get { if (_observationGroups == null) _observationGroups = new List<GpxObservation>();
 return _observationGroups; } set { _observationGroups = value; } }
		public List<GpxPathologyReport> PathologyReports { get { return _pathologyReports; } }
		public List<GpxProcedure> Procedures { get { return _procedures; } }
		public List<GpxProviderNotes> ProviderNotes { get { return _providerNotes; } }
		
		/// <summary>
		/// True when there is no patient at all, or when there is a patient and every clinical list
		/// is empty. UserMessages, Provider and UploadToNSEHR do not count, so an extract holding
		/// only user messages is still empty.
		/// </summary>
		public bool IsEmpty() {
			return (_patient == null
				|| (_adverseReactions.Count == 0
					&& _diagnoses.Count == 0
					&& _documents.Count == 0
					&& _immunisations.Count == 0
					&& _medications.Count == 0
					&& ObservationGroups.Count == 0
					&& _pathologyReports.Count == 0
					&& _procedures.Count == 0
					&& _providerNotes.Count == 0
				)
			);
		}
	}
}
