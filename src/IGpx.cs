/*
 * Declares the contract for a record source: trace and user-message settings, Open with a property
 * dictionary and Close, the current provider and patient, and their details. It also covers
 * per-patient clinical lists taken with a minimum entered date, document content, and a combined
 * extract for a provider, patient and filter. A separate WCF service contract exposes one
 * operation, PipeIn, which receives string data in the RecordConnect namespace.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using Ers.Util;

namespace Gpx
{
	#region IGpx
	public interface IGpx
	{
		System.Diagnostics.TraceLevel TraceLevel { get; set; }
		/// <summary>
		/// Write-only: the contract lets callers set the limit but offers no way to read it back.
		/// </summary>
		int MaxUserMessages { set; }
		bool DelayedLoading{ get; set; }

		List<GpxUserMessage> GetUserMessages ();

		void Open ( Dictionary<string,string> properties );
		void Close ();

		bool IsOpen { get; }
		string GetCurrentProviderId ();
		GpxProvider GetProviderDetails ( string providerId );

		string GetCurrentPatientId ();
		bool IsPatientOpen ( string patientId );
		GpxPatient GetPatientDetails ( string patientId );

		List<GpxAdverseReaction> GetAdverseReactions ( string patientId, DateTime minEnteredDate );
		List<GpxDiagnosis> GetDiagnoses ( string patientId, DateTime minEnteredDate );
		List<GpxImmunisation> GetImmunisations ( string patientId, DateTime minEnteredDate );
		List<GpxMedication> GetMedications ( string patientId, DateTime minEnteredDate );
		List<GpxObservation> GetObservations ( string patientId, DateTime minEnteredDate );
		List<GpxPathologyReport> GetPathologyReports ( string patientId, DateTime minEnteredDate );
		List<GpxProcedure> GetProcedures ( string patientId, DateTime minEnteredDate );
		List<GpxProviderNotes> GetProviderNotes ( string patientId, DateTime minEnteredDate );
		List<GpxDocument> GetDocuments ( string patientId, DateTime minEnteredDate );

		List<GpxDocument> GetDocumentContent ( GpxDocument document );

		GpxExtract GetExtract ( string providerId, string patientId, GpxExtractFilter filter );

	}
	#endregion

	#region IGpxNamedPipeService
	[ServiceContract ( Namespace="http://www.brarono.com.au/RecordConnect" )]
	public interface IGpxNamedPipeService
	{
		/// <summary>
		/// With IsOneWay left at its default of false, this operation is request-reply even though
		/// it returns void.
		/// </summary>
		[OperationContract]
		void PipeIn ( string data );
	}
	#endregion
}
