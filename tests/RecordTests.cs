using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace Gpx.Tests
{
    public class RecordTests
    {
        private static string ToXml<T>(T value)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        private static T FromXml<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void RecordsTraceEveryField()
        {
            GpxMedication medication = new GpxMedication();
            medication.Drug.setCodedText("Aspirin", GpxTerminology.MIMS, "1234");
            medication.Repeats = 2;
            Assert.Contains("Medication[EnteredDate=", medication.ToString());
            Assert.Contains("Drug=[MIMS:1234]: Aspirin, GenericName=, ", medication.ToString());
            Assert.Contains("Repeats=2, Instructions=]", medication.ToString());

            GpxProcedure procedure = new GpxProcedure();
            procedure.ProcedureDate = new GpxPartialDate(2001, null, null);
            Assert.Equal("Procedure[EnteredDate=, ProcedureDate=[2001          ] , ProcedureName=]", procedure.ToString());

            GpxObservation group = new GpxObservation("GPX", "G", "Group");
            group.Add(new GpxObservationItem(null, "Pulse", "60", "bpm"));
            Assert.EndsWith("Name=[GPX:G]: Group, Observation[Name=Pulse, Value=60, Units=bpm]]", group.ToString());
            Assert.StartsWith("Provider Notes[", new GpxProviderNotes().ToString());
            Assert.StartsWith("Immunisation[", new GpxImmunisation().ToString());
            Assert.StartsWith("AdverseReacion[", new GpxAdverseReaction().ToString());
            Assert.StartsWith("Diagnosis[", new GpxDiagnosis().ToString());
        }

        [Fact]
        public void CodedTextReadsBackFromXml()
        {
            GpxCodedText back = FromXml<GpxCodedText>(ToXml(new GpxCodedText("ICPC", "K86", "Hypertension")));

            Assert.Equal("Hypertension", back.Value);
            Assert.Equal("K86", back.Code);
            Assert.Equal("ICPC", back.TerminologyId);
        }
    }
}
