/*
 * Runs one extract end to end against an in-memory adapter. TableAdapter overrides GpxBase's
 * per-category reads and pulls rows from four DataTables through a shared Select helper. Main
 * opens the adapter, builds a filter from the command line, asks GpxBase.GetExtract for the
 * current provider and patient, prints each record, writes the patient as XML and closes. IsOpen
 * reports only the flag that the Open and Close overrides set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using Gpx;

namespace Example
{
    /// <summary>
    /// The caller's part: an adapter for one clinical system, here a few in-memory tables.
    /// </summary>
    public class TableAdapter : GpxBase
    {
        /// <summary>
        /// The drug, problem and reading tables share leading entered and name columns, which the
        /// constructor's loop adds. Every row's values must therefore come in that order, before
        /// each table's own columns. The people table holds both the provider and the patient.
        /// </summary>
        private DataTable _people = new DataTable(), _drugs = new DataTable(), _problems = new DataTable(), _readings = new DataTable();
        /// <summary>
        /// Backs IsOpen. It is set only after base.Open returns and cleared only after base.Close
        /// returns, so a throwing base call leaves the flag as it was.
        /// </summary>
        private bool _open;

        public TableAdapter()
        {
            _people.Columns.Add("id"); _people.Columns.Add("given"); _people.Columns.Add("surname"); _people.Columns.Add("postcode");
            // DR1 and PT42 are the ids GetCurrentProviderId and GetCurrentPatientId return, so the
            // extract finds both rows here.
            _people.Rows.Add("DR1", "Jane", "Carter", "2600");
            _people.Rows.Add("PT42", "Sam", "Nguyen", "3000");
            // Only entered is typed DateTime, so ReadDateTime gets a real date; every other column
            // holds strings.
            foreach (DataTable t in new[] { _drugs, _problems, _readings }) { t.Columns.Add("entered", typeof(DateTime)); t.Columns.Add("name"); }
            // Holds T or F, the character form that ReadBooleanChar reads as a flag.
            _drugs.Columns.Add("current");
            _drugs.Rows.Add(DateTime.Today, "Metformin 500mg", "T");
            // A year old, so a start date later than that, such as today under current-only,
            // leaves this row out.
            _drugs.Rows.Add(DateTime.Today.AddYears(-1), "Amoxicillin 250mg", "F");
            _problems.Rows.Add(DateTime.Today.AddYears(-2), "Type 2 diabetes");
            _readings.Columns.Add("code"); _readings.Columns.Add("value"); _readings.Columns.Add("units");
            // Values follow the column order entered, name, code, value, units. The code column is
            // what the blood pressure map in GetObservations matches.
            _readings.Rows.Add(DateTime.Today, "Systolic", "SYS", "128", "mmHg");
            _readings.Rows.Add(DateTime.Today, "Diastolic", "DIA", "82", "mmHg");
            _readings.Rows.Add(DateTime.Today, "Temperature", "TEMP", "36.8", "C");
        }

        public override void Open(string connectionString) { base.Open(connectionString); _open = true; }
        public override void Close() { base.Close(); _open = false; }
        public override bool IsOpen { get { return _open; } }
        public override string GetCurrentProviderId() { return "DR1"; }
        public override string GetCurrentPatientId() { return "PT42"; }

        public override GpxProvider GetProviderDetails(string providerId)
        {
            // Select returns every row whose id matches. [0] takes the first and throws
            // ArgumentOutOfRangeException when the id is unknown.
            return Select(_people, r => ReadString(r, "id") == providerId, r => new GpxProvider
                { ProviderId = ReadString(r, "id"), GivenNames = ReadString(r, "given"), Surname = ReadString(r, "surname") })[0];
        }

        public override GpxPatient GetPatientDetails(string patientId)
        {
            // Address = { ... } sets properties on the Address object GpxPatient already holds
            // rather than creating one, so it throws NullReferenceException if that object is
            // null. The state is derived from the same postcode.
            return Select(_people, r => ReadString(r, "id") == patientId, r => new GpxPatient
                { PatientId = ReadString(r, "id"), GivenNames = ReadString(r, "given"), Surname = ReadString(r, "surname"),
                  Address = { Postcode = ReadString(r, "postcode"), State = GetStateForPostcode(ReadString(r, "postcode")) } })[0];
        }

        public override List<GpxMedication> GetMedications(string patientId, DateTime minEnteredDate)
        {
            // Only the date test applies; patientId is not used, since the table holds one
            // patient. A row passes when entered is on or after minEnteredDate, so with a start of
            // today Metformin stays and Amoxicillin drops.
            return Select(_drugs, r => ReadDateTime(r, "entered") >= minEnteredDate, r => new GpxMedication
                { EnteredDate = ReadDateTime(r, "entered"), Current = ReadBooleanChar(r, "current"), Drug = { Value = ReadString(r, "name") } });
        }

        public override List<GpxDiagnosis> GetDiagnoses(string patientId, DateTime minEnteredDate)
        {
            return Select(_problems, r => ReadDateTime(r, "entered") >= minEnteredDate, r => new GpxDiagnosis
                { EnteredDate = ReadDateTime(r, "entered"), DiagnosisName = { Value = ReadString(r, "name") } });
        }

        public override List<GpxObservation> GetObservations(string patientId, DateTime minEnteredDate)
        {
            // Items are gathered by entered date, the blood pressure items are taken out and
            // rebuilt as blood pressure groups, and only then are the leftovers turned into
            // general observations. RemoveObservations must run before
            // ConvertRemainingObservations so that the items it takes out are not among the
            // leftovers.
            GpxObservationManager manager = new GpxObservationManager();
            // ObservationDate.Value is safe to read because each item is built with its entered
            // date; that date is the key the manager groups items under.
            foreach (GpxObservationItem item in Select(_readings, r => ReadDateTime(r, "entered") >= minEnteredDate, r => new GpxObservationItem(
                ReadDateTime(r, "entered"), new GpxCodedText("LOCAL", ReadString(r, "code"), ReadString(r, "name")), ReadString(r, "value"), ReadString(r, "units"))))
                manager.AddObservationItem(item.ObservationDate.Value, item);
            // This system's own codes for the blood pressure terms; the other readings stay General Observations.
            Dictionary<GpxCode, List<GpxCode>> map = new Dictionary<GpxCode, List<GpxCode>>();
            // Keys are the library's SNOMED terms and values are the local codes that stand for
            // them. Items match by the LOCAL system and the code given to each GpxCodedText above.
            map.Add(GpxTerminology.SNOMED_SYSTOLIC_BLOOD_PRESSURE_CODE, new List<GpxCode> { new GpxCode("LOCAL", "SYS") });
            map.Add(GpxTerminology.SNOMED_DIASTOLIC_BLOOD_PRESSURE_CODE, new List<GpxCode> { new GpxCode("LOCAL", "DIA") });
            // Traced on today's rows: SYS 128 and DIA 82 share a date, so they become one blood
            // pressure group. TEMP 36.8 is not in the map and stays behind.
            manager.AddObservationGroups(GpxObservationManager.GetBloodPressureObservations(manager.RemoveObservations(GpxTerminology.getAllCodes(map)), map));
            manager.ConvertRemainingObservations();
            return manager.GetObservationGroups();
        }

        /// <summary>
        /// Reads the rows that pass the test, as a query's WHERE clause would, into records.
        /// </summary>
        private static List<T> Select<T>(DataTable table, Func<DataTableReader, bool> where, Func<DataTableReader, T> read)
        {
            List<T> list = new List<T>();
            // The DataTableReader lets rows go through the same ReadString and ReadDateTime calls
            // a database reader would. The using block disposes it even when a delegate throws.
            using (DataTableReader r = table.CreateDataReader())
                while (r.Read()) if (where(r)) list.Add(read(r));
            return list;
        }
    }

    public class TableConnection : GpxConnectionProperties
    {
        /// <summary>
        /// Builds a fresh dictionary on every read, so a caller can change one without affecting
        /// later reads.
        /// </summary>
        public override Dictionary<string, string> Properties { get { return new Dictionary<string, string> { { "Source", "memory" } }; } }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            TableAdapter gpx = new TableAdapter();
            gpx.Open(new TableConnection().Properties);
            GpxExtractFilter filter = new GpxExtractFilter(true);
            // Array.IndexOf finds the flag anywhere in args, and any other argument is ignored.
            // Current-only moves the start date to today, which leaves out the year-old medication
            // and the two-year-old diagnosis.
            filter.CurrentOnly = Array.IndexOf(args, "--current-only") >= 0;
            GpxExtract extract = gpx.GetExtract(gpx.GetCurrentProviderId(), gpx.GetCurrentPatientId(), filter);
            List<object> records = new List<object> { extract.Provider, extract.Patient };
            // Only the categories this adapter overrides are printed. AddRange throws if any of
            // these lists is null.
            records.AddRange(extract.Medications); records.AddRange(extract.Diagnoses); records.AddRange(extract.ObservationGroups);
            // Console.WriteLine(object) prints each record's ToString.
            records.ForEach(Console.WriteLine);
            // XmlSerializer needs GpxPatient to be public with a parameterless constructor;
            // otherwise it throws InvalidOperationException.
            new XmlSerializer(typeof(GpxPatient)).Serialize(Console.Out, extract.Patient);
            // Ends the line after the XML, which the serializer leaves unterminated.
            Console.WriteLine();
            gpx.Close();
        }
    }
}
