/*
 * Unit tests pin down how the record types behave: equality, cloning and text forms of codes and
 * coded texts, partial dates, names and addresses, documents, the trace strings of clinical
 * records, and XML round trips. Two private helpers turn a value into XML with an XmlSerializer
 * for its static type and parse it back. The round-trip tests then check the fresh object against
 * what was written. Each test builds its own objects, and the helpers hold no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace Gpx.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// Serializes into an in-memory StringWriter, and the serializer is chosen from typeof(T),
        /// the compile-time type, not the runtime type of value.
        /// </summary>
        private static string ToXml<T>(T value)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        /// <summary>
        /// Reads the text back with a serializer for T and casts the result, so together with ToXml
        /// it gives a round trip with no file involved.
        /// </summary>
        private static T FromXml<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void CodesCompareByTerminologyAndCode()
        {
            GpxCode code = new GpxCode("SNOMED-CT", "123");
            // The stored key is a clone and the lookup key is a new instance, so the lookup only
            // succeeds if equality and hashing go by terminology and code rather than by
            // reference.
            Dictionary<GpxCode, string> byCode = new Dictionary<GpxCode, string> { { code.Clone(), "found" } };

            Assert.Equal("found", byCode[new GpxCode("SNOMED-CT", "123")]);
            // The two terminology ids differ only in a hyphen versus an underscore, and they are
            // expected to compare unequal.
            Assert.False(code.Equals(new GpxCode("SNOMED_CT", "123")));
            Assert.False(code.Equals((object)"123"));
            // Two default codes must hash alike, so hashing has to cope with an unset terminology
            // and code.
            Assert.Equal(new GpxCode().GetHashCode(), new GpxCode().GetHashCode());
            Assert.Equal("[SNOMED-CT:123]", code.ToString());
            Assert.True(code.IsCoded);
            // A code made only of whitespace is expected not to count as coded.
            Assert.False(new GpxCode("SNOMED-CT", " ").IsCoded);
        }

        [Fact]
        public void CodedTextFindsAndComparesCodes()
        {
            GpxCodedText text = new GpxCodedText("ICPC", "K86", "Hypertension");
            text.Codes.Add(new GpxCode(GpxTerminology.SNOMED_CT, "38341003"));

            Assert.True(text.ContainsCode(new GpxCode("ICPC", "K86")));
            Assert.False(text.ContainsCode(null));
            // Only the second of the two codes is present, so ContainsCodes is expected to succeed
            // when any one of the given codes matches.
            Assert.True(text.ContainsCodes(new List<GpxCode> { new GpxCode("X", "1"), new GpxCode("ICPC", "K86") }));
            Assert.False(text.ContainsCodes(null));
            Assert.Equal("38341003", text.GetCode(GpxTerminology.SNOMED_CT));
            Assert.Null(text.GetGpxCode("LOINC"));
            Assert.True(text.ContainsTerminology("ICPC"));
            Assert.True(GpxTerminology.IsSnomed(text));
            Assert.Equal("[ICPC:K86][SNOMED-CT:38341003]: Hypertension", text.ToString());
            // The text now carries two codes, and the single Code property is expected to throw
            // rather than pick one.
            Assert.Throws<InvalidOperationException>(() => text.Code);

            // Equality is expected to follow the codes alone, so the same ICPC code with different
            // words still counts as equal.
            Assert.True(text.Equals(new GpxCodedText("ICPC", "K86", "other words")));
            // Without any code, two texts with identical words are expected to be unequal.
            Assert.False(new GpxCodedText("same").Equals(new GpxCodedText("same")));

            // Changing the copy's first code must leave the original alone, so Clone is expected
            // to copy the codes rather than share them.
            GpxCodedText copy = text.Clone();
            copy.Codes[0].Code = "K87";
            Assert.Equal("K86", text.Codes[0].Code);
        }

        [Fact]
        public void SetCodedTextReplacesCodesOnlyWhenGiven()
        {
            GpxCodedText text = new GpxCodedText("ICPC", "K86", "Hypertension");
            // A blank code leaves the existing K86 in place while the words are replaced.
            text.setCodedText("High blood pressure", "ICPC", " ");
            Assert.Equal("K86", text.Code);
            Assert.Equal("High blood pressure", text.Value);

            text.setCodedText("Asthma", "ICPC", "R96");
            Assert.Equal("R96", text.Code);

            // Copying from a text with no codes is expected to take its words but keep R96.
            text.setCodedText(new GpxCodedText("Plain"));
            Assert.Equal("R96", text.Code);
            Assert.Equal("Plain", text.ToString().Substring(text.ToString().Length - 5));

            GpxCodedText single = new GpxCodedText("note");
            // The padded terminology id is expected to show trimmed in the text form.
            single.TerminologyId = " GPX ";
            single.Code = "NOTE";
            Assert.Equal("[GPX:NOTE]: note", single.ToString());
            // A coded text with neither code nor words is expected to give null rather than an
            // empty string.
            Assert.Null(new GpxCodedText().ToString());
        }

        [Fact]
        public void TerminologyHelpers()
        {
            // The expected result joins 1234 with 05 and 12, with each of the last two numbers
            // zero-padded to two digits.
            Assert.Equal("12340512", GpxTerminology.FormatMIMSCode(1234, 5, 12));
            Dictionary<GpxCode, List<GpxCode>> map = new Dictionary<GpxCode, List<GpxCode>>
            {
                { new GpxCode("A", "1"), new List<GpxCode> { new GpxCode("L", "x"), new GpxCode("L", "y") } },
                { new GpxCode("A", "2"), new List<GpxCode> { new GpxCode("L", "x") } }
            };
            // The value lists hold three entries between them, counting the repeated L:x twice,
            // and three is the count expected.
            Assert.Equal(3, GpxTerminology.getAllCodes(map).Count);
            Assert.False(GpxTerminology.IsSnomed(GpxTerminology.GPX_NOTES));
        }

        [Fact]
        public void PartialDatesKeepUnknownParts()
        {
            // Month 0 and day 40 are expected to count as unknown, so Date falls back to 1 January
            // 2010 and the text shows only the year, padded with spaces.
            GpxPartialDate yearOnly = new GpxPartialDate(2010, 0, 40);
            Assert.Equal(new DateTime(2010, 1, 1), yearOnly.Date);
            Assert.Equal("[2010          ] ", yearOnly.ToString());

            // Without a year there is no Date, and the text marks the missing year with
            // underscores but keeps the month and day.
            GpxPartialDate noYear = new GpxPartialDate(null, 3, 15);
            Assert.Null(noYear.Date);
            Assert.Equal("[____-03-15] ", noYear.ToString());

            Assert.Equal("[2010-03     ] ", new GpxPartialDate(2010, 3, null).ToString());
            Assert.Equal("", new GpxPartialDate((DateTime?)null).ToString());
            Assert.Equal(new DateTime(2024, 2, 29), new GpxPartialDate(new DateTime(2024, 2, 29)).Date);
            // No 31 February exists in 2023, so building or reading this date is expected to
            // throw. The 29 February 2024 above is accepted because 2024 is a leap year.
            Assert.Throws<ArgumentOutOfRangeException>(() => new GpxPartialDate(2023, 2, 31).Date);
        }

        [Fact]
        public void PeopleAndAddresses()
        {
            GpxPatient patient = new GpxPatient();
            patient.Title = "Ms";
            // The padding around the given names is expected to be trimmed in FullName.
            patient.GivenNames = " Ann ";
            patient.Surname = "Lee";
            patient.IsAtsi = true;
            Assert.Equal("Ms Ann Lee", patient.FullName);
            Assert.True(patient.IsAtsi);
            patient.AtsiStatus = GpxATSICode.NeitherAboriginalNorTorresStraitIslanderOrigin;
            Assert.False(patient.IsAtsi);
            patient.AtsiStatus = GpxATSICode.BothAboriginalAndTorresStraitIslanderOrigin;
            // With the status set to both origins, setting IsAtsi to false is expected to change
            // nothing, so the status decides IsAtsi here.
            patient.IsAtsi = false;
            Assert.True(patient.IsAtsi);

            GpxProvider provider = new GpxProvider();
            // The last word becomes the surname, and the rest becomes the given names with the
            // double space collapsed.
            provider.FullName = "John  Paul Smith";
            Assert.Equal("John Paul", provider.GivenNames);
            Assert.Equal("Smith", provider.Surname);
            // A whitespace-only name is expected to clear the surname to null.
            provider.FullName = " ";
            Assert.Null(provider.Surname);

            provider.Address.Line1 = "1 Main St ";
            provider.Address.Suburb = "Town";
            provider.Address.State = "NSW";
            provider.Address.Postcode = "2000";
            // The trailing space of the first line is trimmed, the parts are joined with commas,
            // and the state and postcode share one space.
            Assert.Equal("1 Main St, Town, NSW 2000", provider.Address.ToString());
            GpxAddress postcodeOnly = new GpxAddress();
            postcodeOnly.Postcode = "2000";
            // With only a postcode set, no separators may appear.
            Assert.Equal("2000", postcodeOnly.ToString());
        }

        [Fact]
        public void DocumentsTakeTheirExtensionFromTheName()
        {
            GpxDocument document = new GpxDocument();
            document.DocumentName = "letter.pdf";
            document.DocumentSize = 99;
            document.DocumentType = new GpxCodedText("GPX", "LETTER", "Letter");
            Assert.Equal(".pdf", document.DocumentExtension);
            Assert.False(document.HasContent);
            // With no data, the size that was set directly is kept.
            Assert.Equal(99, document.DocumentSize);

            document.DocumentData = new byte[] { 1, 2, 3 };
            // Once data is set, the size is expected to follow its length, 3 here, in place of the
            // 99 set before.
            Assert.Equal(3, document.DocumentSize);

            // Both the data array and the document type are changed on the copy only, so Clone is
            // expected to copy each of them.
            GpxDocument copy = document.Clone();
            copy.DocumentData[0] = 9;
            copy.DocumentType.Value = "Other";
            Assert.Equal(1, document.DocumentData[0]);
            Assert.Equal("Letter", document.DocumentType.Value);
            Assert.True(copy.HasContent);

            GpxDocument unnamed = new GpxDocument();
            unnamed.DocumentName = "scan";
            // A name without a dot is expected to give an empty extension, and setting the
            // extension directly then takes effect.
            Assert.Equal("", unnamed.DocumentExtension);
            unnamed.DocumentExtension = ".tif";
            Assert.Equal(".tif", unnamed.DocumentExtension);
        }

        [Fact]
        public void RecordsTraceEveryField()
        {
            GpxMedication medication = new GpxMedication();
            medication.Drug.setCodedText("Aspirin", GpxTerminology.MIMS, "1234");
            medication.Repeats = 2;
            // The text form names the record type and lists every field as Name=value, with unset
            // fields left empty, so the checks cover the start, the coded drug and the end.
            Assert.Contains("Medication[EnteredDate=", medication.ToString());
            Assert.Contains("Drug=[MIMS:1234]: Aspirin, GenericName=, ", medication.ToString());
            Assert.Contains("Repeats=2, Instructions=]", medication.ToString());

            GpxProcedure procedure = new GpxProcedure();
            procedure.ProcedureDate = new GpxPartialDate(2001, null, null);
            Assert.Equal("Procedure[EnteredDate=, ProcedureDate=[2001          ] , ProcedureName=]", procedure.ToString());

            GpxObservation group = new GpxObservation("GPX", "G", "Group");
            group.Add(new GpxObservationItem(null, "Pulse", "60", "bpm"));
            // A group gives its own name, then each item in its own Observation[...] section.
            Assert.EndsWith("Name=[GPX:G]: Group, Observation[Name=Pulse, Value=60, Units=bpm]]", group.ToString());
            Assert.StartsWith("Provider Notes[", new GpxProviderNotes().ToString());
            Assert.StartsWith("Immunisation[", new GpxImmunisation().ToString());
            Assert.StartsWith("AdverseReacion[", new GpxAdverseReaction().ToString());
            Assert.StartsWith("Diagnosis[", new GpxDiagnosis().ToString());
        }

        [Fact]
        public void XmlRootTypesSerialise()
        {
            GpxPatient patient = new GpxPatient();
            patient.Surname = "Lee";
            patient.AtsiStatus = GpxATSICode.AboriginalButNotTorresStraitIslanderOrigin;
            // Lowercase element names are expected, and an Aboriginal status is expected to be
            // written as atsi true.
            string xml = ToXml(patient);
            Assert.Contains("<surname>Lee</surname>", xml);
            Assert.Contains("<atsi>true</atsi>", xml);
            // Gender is never set, so the value read back is expected to be NotStated.
            Assert.Equal(GpxGenderCode.NotStated, FromXml<GpxPatient>(xml).Gender);
            patient.Address.Postcode = "7000";
            // The nested address must survive the round trip as well as the top-level fields.
            Assert.Equal("7000", FromXml<GpxPatient>(ToXml(patient)).Address.Postcode);

            GpxProvider provider = new GpxProvider();
            provider.ProviderNumber = "2426621B";
            provider.Address.Suburb = "Hobart";
            GpxProvider providerBack = FromXml<GpxProvider>(ToXml(provider));
            Assert.Equal("2426621B", providerBack.ProviderNumber);
            Assert.Equal("Hobart", providerBack.Address.Suburb);

            GpxMedication medication = new GpxMedication();
            medication.Current = true;
            medication.Drug.setCodedText("Aspirin", GpxTerminology.MIMS, "1234");
            medication.GenericName.Value = "aspirin";
            medication.TherapeuticClass.Value = "analgesic";
            medication.Reason.Value = "pain";
            // Every coded-text field is set before the round trip, so a field dropped from the XML
            // would show up as a wrong value below.
            GpxMedication medicationBack = FromXml<GpxMedication>(ToXml(medication));
            Assert.True(medicationBack.Current);
            Assert.Equal("[MIMS:1234]: Aspirin", medicationBack.Drug.ToString());
            Assert.Equal(new[] { "aspirin", "analgesic", "pain" },
                new[] { medicationBack.GenericName.Value, medicationBack.TherapeuticClass.Value, medicationBack.Reason.Value });

            GpxDiagnosis diagnosis = new GpxDiagnosis();
            diagnosis.DiagnosisDate = new GpxPartialDate(2010, 3, null);
            diagnosis.DiagnosisName.Value = "Asthma";
            GpxDiagnosis diagnosisBack = FromXml<GpxDiagnosis>(ToXml(diagnosis));
            // A partial date with no day is expected to keep its month after the round trip.
            Assert.Equal(3, diagnosisBack.DiagnosisDate.Month);
            Assert.Equal("Asthma", diagnosisBack.DiagnosisName.Value);

            Assert.Equal("K86", FromXml<GpxCode>(ToXml(new GpxCode("ICPC", "K86"))).Code);
        }

        [Fact]
        public void CodedTextReadsBackFromXml()
        {
            GpxCodedText back = FromXml<GpxCodedText>(ToXml(new GpxCodedText("ICPC", "K86", "Hypertension")));

            Assert.Equal("Hypertension", back.Value);
            Assert.Equal("K86", back.Code);
            Assert.Equal("ICPC", back.TerminologyId);

            GpxCodedText twoCodes = new GpxCodedText("ICPC", "K86", "Hypertension");
            twoCodes.Codes.Add(new GpxCode(GpxTerminology.SNOMED_CT, "38341003"));
            // With a second code the whole text form is compared, so both codes and their order
            // must survive.
            back = FromXml<GpxCodedText>(ToXml(twoCodes));
            Assert.Equal("[ICPC:K86][SNOMED-CT:38341003]: Hypertension", back.ToString());
        }
    }
}
