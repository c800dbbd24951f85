/*
 * Checks GpxBase's connection, current-record and extract behaviour through TestAdapter. Its
 * Received dictionary records the start date each category query was handed, keyed by category
 * name, and its Patients table feeds the row readers. The extract tests vary GpxExtractFilter and
 * compare Received with the extract's lists. The other tests cover the user message cache, the row
 * readers and formatter, postcode states and the trace level. The trace test adds a listener to
 * the process-wide Trace and removes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ers.Util;
using Xunit;

namespace Gpx.Tests
{
    public class ExtractTests
    {
        /// <summary>
        /// Its two properties are expected to join in insertion order as Server=gp;User=reader.
        /// </summary>
        private class Connection : GpxConnectionProperties
        {
            public override Dictionary<string, string> Properties
            {
                get { return new Dictionary<string, string> { { "Server", "gp" }, { "User", "reader" } }; }
            }
        }

        [Fact]
        public void OpenJoinsThePropertiesAndClose()
        {
            TestAdapter adapter = new TestAdapter();
            Connection connection = new Connection();
            // The notification method does not appear in the joined string the test expects.
            connection.NotificationMethod = GpxNotificationMethod.Poll;
            IGpx gpx = adapter;

            gpx.Open(connection.Properties);
            Assert.Equal("Server=gp;User=reader", adapter.ConnectionString);
            Assert.True(gpx.IsOpen);
            gpx.Close();
            Assert.False(gpx.IsOpen);
            // A bare GpxBase that was never opened reports false.
            Assert.False(new GpxBase().IsOpen);
        }

        [Fact]
        public void CurrentProviderAndPatient()
        {
            IGpx gpx = new TestAdapter();
            Assert.Equal("P1", gpx.GetCurrentProviderId());
            Assert.Equal("42", gpx.GetCurrentPatientId());
            Assert.True(gpx.IsPatientOpen("42"));
            Assert.False(gpx.IsPatientOpen("7"));
            // Null matches no patient, both on the adapter and on a bare GpxBase.
            Assert.False(gpx.IsPatientOpen(null));
            Assert.False(new GpxBase().IsPatientOpen(null));
        }

        [Fact]
        public void ExtractHoldsEveryCategoryAndTheMessagesLast()
        {
            TestAdapter adapter = new TestAdapter();
            // The default filter requests every category, each with the start date left at
            // DateTimeUtils.MIN_DATE.
            GpxExtract extract = adapter.GetExtract("P1", "42", new GpxExtractFilter());

            Assert.Equal("P1", extract.Provider.ProviderId);
            Assert.Equal("Smith", extract.Patient.Surname);
            Assert.Single(extract.AdverseReactions);
            Assert.Single(extract.Diagnoses);
            Assert.Single(extract.Documents);
            Assert.Single(extract.Immunisations);
            Assert.Single(extract.ObservationGroups);
            Assert.Single(extract.PathologyReports);
            Assert.Single(extract.Procedures);
            Assert.Single(extract.ProviderNotes);
            Assert.Equal(3, extract.Medications.Count);
            Assert.All(adapter.Received.Values, date => Assert.Equal(DateTimeUtils.MIN_DATE, date));
            // Reading the diagnoses leaves exactly one user message, and the extract carries it.
            Assert.Equal(GpxUserMessage.EXTRACT_DIAGNOSIS_INCOMPLETE, extract.UserMessages.Single().Code);
            Assert.False(extract.IsEmpty());
            Assert.Empty(adapter.GetDocumentContent(extract.Documents[0]));
        }

        [Fact]
        public void FilterFlagsChooseTheCategories()
        {
            TestAdapter adapter = new TestAdapter();
            GpxExtractFilter filter = new GpxExtractFilter(false);
            // The false constructor turns every category off, so only procedures are queried;
            // provider and patient are read regardless.
            filter.ExtractProcedures = true;

            GpxExtract extract = adapter.GetExtract("P1", "42", filter);

            Assert.NotNull(extract.Provider);
            Assert.NotNull(extract.Patient);
            Assert.Equal(new[] { "Procedures" }, adapter.Received.Keys.ToArray());
            Assert.Single(extract.Procedures);
            Assert.False(extract.IsEmpty());

            // ResetAll(false) turns procedures off as well, leaving nothing to extract.
            filter.ResetAll(false);
            extract = adapter.GetExtract("P1", "42", filter);
            Assert.True(extract.IsEmpty());
            // Once the patient is null, the extract still counts as empty even after a procedure
            // is added.
            extract.Patient = null;
            extract.Procedures.Add(new GpxProcedure());
            Assert.True(extract.IsEmpty());
        }

        [Fact]
        public void MinEnteredDateIsHandedOnAndKeepsCurrentMedications()
        {
            TestAdapter adapter = new TestAdapter();
            GpxExtractFilter filter = new GpxExtractFilter();
            // A later start date is handed unchanged to all nine category queries.
            filter.MinEnteredDate = new DateTime(2010, 1, 1);

            GpxExtract extract = adapter.GetExtract("P1", "42", filter);

            Assert.Equal(9, adapter.Received.Count);
            Assert.All(adapter.Received.Values, date => Assert.Equal(filter.MinEnteredDate, date));
            // Of the adapter's three medications, the ones named current and recent remain, in
            // that order.
            Assert.Equal(new[] { "current", "recent" }, extract.Medications.Select(m => m.Drug.Value).ToArray());
        }

        [Fact]
        public void CurrentOnlyStartsTodayAndPathologyAMonthBack()
        {
            TestAdapter adapter = new TestAdapter();
            GpxExtractFilter filter = new GpxExtractFilter();
            filter.MinEnteredDate = new DateTime(2010, 1, 1);
            // CurrentOnly takes precedence over MinEnteredDate: diagnoses start today and
            // pathology reports one month before today.
            filter.CurrentOnly = true;

            GpxExtract extract = adapter.GetExtract("P1", "42", filter);

            Assert.Equal(DateTime.Today, adapter.Received["Diagnoses"]);
            Assert.Equal(DateTime.Today.AddMonths(-1), adapter.Received["PathologyReports"]);
            // Nothing entered from today, so not even the current medication is pulled.
            Assert.Empty(extract.Medications);
        }

        [Fact]
        public void UserMessagesKeepTheNewestAndEmptyOnRead()
        {
            // Holds at most two messages. After three real messages and a null, the two newest
            // remain and the first is gone.
            GpxUserMessageCache cache = new GpxUserMessageCache(2);
            cache.addMessage(new GpxUserMessage(GpxUserMessage.SeverityType.Error, "A", "first"));
            cache.addMessage(null);
            cache.addMessage(new GpxUserMessage(GpxUserMessage.SeverityType.Warning, "B", "second"));
            cache.addMessage(new GpxUserMessage(GpxUserMessage.SeverityType.Information, "C", "third"));

            Assert.Equal(new[] { "[Warning:B] second", "[Information:C] third" },
                cache.getMessages().Select(m => m.ToString()).ToArray());
            // Reading the messages empties the cache.
            Assert.Empty(cache.getMessages());
            // A default message is an Error with an empty code and empty text, formatted as
            // [Severity:Code] text.
            Assert.Equal("[Error:] ", new GpxUserMessage().ToString());

            cache.addMessage(new GpxUserMessage());
            cache.addMessage(new GpxUserMessage());
            cache.CacheSize = 0;
            Assert.Single(cache.getMessages());

            TestAdapter adapter = new TestAdapter();
            // With room for one message, two diagnosis reads each leave a message but only one is
            // kept; a second read returns nothing.
            adapter.MaxUserMessages = 1;
            adapter.GetDiagnoses("42", DateTimeUtils.MIN_DATE);
            adapter.GetDiagnoses("42", DateTimeUtils.MIN_DATE);
            Assert.Single(adapter.GetUserMessages());
            Assert.Empty(adapter.GetUserMessages());
        }

        [Fact]
        public void ReadersTrimDefaultAndFormatRows()
        {
            TestAdapter adapter = new TestAdapter();
            // The Patients row has a padded surname, a blank given name, a lower-case t for atsi,
            // postcode 2600 and a blank birth date. The reader trims, puts Unknown for the blank
            // name, takes t as true, maps 2600 to ACT and leaves the date null.
            GpxPatient patient = adapter.GetPatientDetails("42");

            Assert.Equal("Smith", patient.Surname);
            Assert.Equal("Unknown", patient.GivenNames);
            Assert.True(patient.IsAtsi);
            Assert.Equal("ACT", patient.Address.State);
            Assert.Null(patient.DateOfBirth);

            using (DbDataReader rdr = adapter.Patients.CreateDataReader())
            {
                rdr.Read();
                // FormatRow shows the raw column values, spaces included, as name [ column=value,
                // ... ].
                Assert.Equal("row [ id=42, surname= Smith  , given=   , atsi=t, postcode=2600, born= ]", GpxBase.FormatRow("row", rdr));
            }
        }

        [Fact]
        public void BooleanCharAcceptsOnlyTOrF()
        {
            DataTable table = new DataTable();
            table.Columns.Add("f");
            table.Columns.Add("x");
            table.Columns.Add("blank");
            // F reads as false. X throws with the found value in the message, and a blank throws a
            // message that names blank.
            table.Rows.Add("F", "X", " ");
            TestAdapter adapter = new TestAdapter();

            using (DbDataReader rdr = table.CreateDataReader())
            {
                rdr.Read();
                Assert.False(adapter.BooleanChar(rdr, "f"));
                Assert.Contains("found: 'X'", Assert.Throws<Exception>(() => adapter.BooleanChar(rdr, "x")).Message);
                Assert.Contains("blank", Assert.Throws<Exception>(() => adapter.BooleanChar(rdr, "blank")).Message);
            }
        }

        [Fact]
        public void PostcodesGiveStates()
        {
            Assert.Equal("ACT", TestAdapter.State("2601"));
            Assert.Equal("NSW", TestAdapter.State("2000"));
            Assert.Equal("NT", TestAdapter.State("0800"));
            Assert.Equal("WA", TestAdapter.State("6000"));
            Assert.Equal("TAS", TestAdapter.State("7000"));
            // A null postcode gives a null state rather than throwing.
            Assert.Null(TestAdapter.State(null));
        }

        [Fact]
        public void TraceWritesAtOrAboveTheLevel()
        {
            StringWriter log = new StringWriter();
            // A listener over a StringWriter collects everything Trace writes while the test runs.
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                TestAdapter adapter = new TestAdapter();
                // At Warning, information messages are dropped while warnings and errors are
                // written.
                adapter.TraceLevel = TraceLevel.Warning;
                adapter.TraceInfo("info-below-level");
                adapter.TraceWarning("warning-at-level");
                adapter.TraceError("error-above-level");
                adapter.TraceLevel = TraceLevel.Verbose;
                using (DbDataReader rdr = adapter.Patients.CreateDataReader())
                {
                    rdr.Read();
                    adapter.TraceRow("traced-row", rdr);
                }
                // Flush moves buffered text into the StringWriter before it is read.
                listener.Flush();
                string text = log.ToString();

                Assert.DoesNotContain("info-below-level", text);
                Assert.Contains("warning-at-level", text);
                Assert.Contains("error-above-level", text);
                Assert.Contains("traced-row [ id=42", text);
            }
            finally
            {
                // Trace.Listeners is shared by the whole process, so the listener is removed even
                // when an assertion fails.
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
