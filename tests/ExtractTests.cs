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
            connection.NotificationMethod = GpxNotificationMethod.Poll;
            IGpx gpx = adapter;

            gpx.Open(connection.Properties);
            Assert.Equal("Server=gp;User=reader", adapter.ConnectionString);
            Assert.True(gpx.IsOpen);
            gpx.Close();
            Assert.False(gpx.IsOpen);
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
            Assert.False(gpx.IsPatientOpen(null));
            Assert.False(new GpxBase().IsPatientOpen(null));
        }

        [Fact]
        public void ExtractHoldsEveryCategoryAndTheMessagesLast()
        {
            TestAdapter adapter = new TestAdapter();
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
            Assert.Equal(GpxUserMessage.EXTRACT_DIAGNOSIS_INCOMPLETE, extract.UserMessages.Single().Code);
            Assert.False(extract.IsEmpty());
            Assert.Empty(adapter.GetDocumentContent(extract.Documents[0]));
        }

        [Fact]
        public void MinEnteredDateIsHandedOnAndKeepsCurrentMedications()
        {
            TestAdapter adapter = new TestAdapter();
            GpxExtractFilter filter = new GpxExtractFilter();
            filter.MinEnteredDate = new DateTime(2010, 1, 1);

            GpxExtract extract = adapter.GetExtract("P1", "42", filter);

            Assert.Equal(9, adapter.Received.Count);
            Assert.All(adapter.Received.Values, date => Assert.Equal(filter.MinEnteredDate, date));
            Assert.Equal(new[] { "current", "recent" }, extract.Medications.Select(m => m.Drug.Value).ToArray());
        }
    }
}
