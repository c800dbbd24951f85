/*
 * Serves one fixed patient from an in-memory DataTable and one empty record for each clinical
 * category through the GpxBase overrides, so GpxBase code can run on known data. Open and Close
 * keep or clear the connection string, and IsOpen checks that string. The category overrides store
 * the date they receive in Received under the category name. Medications are also filtered by that
 * date, and the date is recorded only when it is not the minimum. GetDiagnoses also adds a warning
 * to the inherited message list, and two public wrappers expose protected helpers to direct tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Gpx.Tests
{
    /// <summary>
    /// A caller's adapter over in-memory tables, as a clinical system's adapter would be written.
    /// It records the date each Get... call receives.
    /// </summary>
    public class TestAdapter : GpxBase
    {
        public string ConnectionString;
        /// <summary>
        /// Maps a category name to the last date its Get... method received; a repeated call
        /// overwrites the entry.
        /// </summary>
        public Dictionary<string, DateTime> Received = new Dictionary<string, DateTime>();
        public DataTable Patients = new DataTable();

        public TestAdapter()
        {
            Patients.Columns.Add("id", typeof(string));
            Patients.Columns.Add("surname", typeof(string));
            Patients.Columns.Add("given", typeof(string));
            Patients.Columns.Add("atsi", typeof(string));
            Patients.Columns.Add("postcode", typeof(string));
            Patients.Columns.Add("born", typeof(DateTime));
            // The only row has a padded surname, a whitespace-only given name, a one-letter flag
            // and a DBNull birth date, so reading it exercises how the readers treat each of
            // these.
            Patients.Rows.Add("42", " Smith  ", "   ", "t", "2600", DBNull.Value);
        }

        public override void Open(string connectionString)
        {
            // The base class opens first, then the connection string is kept, which makes IsOpen
            // true.
            base.Open(connectionString);
            ConnectionString = connectionString;
        }

        public override void Close()
        {
            // Clearing the connection string after the base closes makes IsOpen false again.
            base.Close();
            ConnectionString = null;
        }

        public override bool IsOpen { get { return ConnectionString != null; } }

        public override string GetCurrentProviderId() { return "P1"; }
        public override string GetCurrentPatientId() { return "42"; }

        public override GpxProvider GetProviderDetails(string providerId)
        {
            GpxProvider provider = new GpxProvider();
            provider.ProviderId = providerId;
            provider.FullName = "John Paul Jones";
            return provider;
        }

        public override GpxPatient GetPatientDetails(string patientId)
        {
            // Scans the rows in order and builds a patient from the first row whose id matches;
            // with no match the method returns null.
            using (DbDataReader rdr = Patients.CreateDataReader())
            {
                while (rdr.Read())
                {
                    if (ReadString(rdr, "id") != patientId)
                        continue;
                    GpxPatient patient = new GpxPatient();
                    patient.PatientId = ReadString(rdr, "id");
                    patient.Surname = ReadString(rdr, "surname");
                    patient.GivenNames = ReadString(rdr, "given", "Unknown");
                    patient.IsAtsi = ReadBooleanChar(rdr, "atsi", false);
                    patient.Address.Postcode = ReadString(rdr, "postcode");
                    // The state is not stored in the table. It is worked out from the postcode
                    // just read, so the postcode must be set first.
                    patient.Address.State = GetStateForPostcode(patient.Address.Postcode);
                    patient.DateOfBirth = ReadDateTime(rdr, "born", (DateTime?)null);
                    return patient;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the date under the category, overwriting any earlier one, and wraps the single
        /// entry in a new list.
        /// </summary>
        private List<T> One<T>(string category, DateTime minEnteredDate, T entry)
        {
            Received[category] = minEnteredDate;
            return new List<T> { entry };
        }

        public override List<GpxAdverseReaction> GetAdverseReactions(string patientId, DateTime minEnteredDate)
        {
            return One("AdverseReactions", minEnteredDate, new GpxAdverseReaction());
        }

        public override List<GpxDiagnosis> GetDiagnoses(string patientId, DateTime minEnteredDate)
        {
            // Adds a warning to the inherited user messages before returning, so tests have a
            // message raised during a Get... call to look for.
            _userMessages.addMessage(new GpxUserMessage(GpxUserMessage.SeverityType.Warning, GpxUserMessage.EXTRACT_DIAGNOSIS_INCOMPLETE, "one diagnosis skipped"));
            return One("Diagnoses", minEnteredDate, new GpxDiagnosis());
        }

        public override List<GpxDocument> GetDocuments(string patientId, DateTime minEnteredDate)
        {
            return One("Documents", minEnteredDate, new GpxDocument());
        }

        public override List<GpxImmunisation> GetImmunisations(string patientId, DateTime minEnteredDate)
        {
            return One("Immunisations", minEnteredDate, new GpxImmunisation());
        }

        public override List<GpxObservation> GetObservations(string patientId, DateTime minEnteredDate)
        {
            return One("Observations", minEnteredDate, new GpxObservation(GpxTerminology.GPX_GENERAL_OBSERVATIONS));
        }

        public override List<GpxPathologyReport> GetPathologyReports(string patientId, DateTime minEnteredDate)
        {
            return One("PathologyReports", minEnteredDate, new GpxPathologyReport());
        }

        public override List<GpxProcedure> GetProcedures(string patientId, DateTime minEnteredDate)
        {
            return One("Procedures", minEnteredDate, new GpxProcedure());
        }

        public override List<GpxProviderNotes> GetProviderNotes(string patientId, DateTime minEnteredDate)
        {
            return One("ProviderNotes", minEnteredDate, new GpxProviderNotes());
        }

        /// <summary>
        /// A current and a stopped medication from 2000, and a stopped one from 2020; the full
        /// history is asked for with the minimum date.
        /// </summary>
        public override List<GpxMedication> GetMedications(string patientId, DateTime minEnteredDate)
        {
            // A request for the full history leaves no Medications entry, so a missing key shows
            // that the minimum date was passed.
            if (minEnteredDate != Ers.Util.DateTimeUtils.MIN_DATE)
                Received["Medications"] = minEnteredDate;
            List<GpxMedication> all = new List<GpxMedication>
            {
                Medication("current", new DateTime(2000, 1, 1), true),
                Medication("stopped", new DateTime(2000, 1, 1), false),
                Medication("recent", new DateTime(2020, 1, 1), false)
            };
            // Keeps medications entered on or after the date. For example, 1 January 2010 keeps
            // only recent, while the minimum date keeps all three.
            return all.FindAll(m => m.EnteredDate >= minEnteredDate);
        }

        private static GpxMedication Medication(string name, DateTime entered, bool current)
        {
            GpxMedication medication = new GpxMedication();
            // Only the drug's words are set, so the three medications are told apart by name.
            medication.Drug.Value = name;
            medication.EnteredDate = entered;
            medication.Current = current;
            return medication;
        }

        // The protected readers, open to the tests of their rules.
        public bool BooleanChar(DbDataReader rdr, string column) { return ReadBooleanChar(rdr, column); }
        /// <summary>
        /// Exposes the static postcode-to-state lookup that GetPatientDetails also uses.
        /// </summary>
        public static string State(string postcode) { return GetStateForPostcode(postcode); }
    }
}
