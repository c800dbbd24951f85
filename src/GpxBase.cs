/*
 * Base implementation of the IGpx data source, whose methods concrete sources override. GetExtract
 * drives the flow. It works out the entered-date cut-offs from the filter, asks the overridable
 * getters for the provider, the patient and each enabled category, and then appends the cached
 * user messages. Here the category getters return empty lists and the provider and patient getters
 * throw, so GetExtract only completes once those two are overridden. Alongside this it offers
 * tracing gated by one shared TraceSwitch, DbDataReader helpers that map database nulls to
 * defaults, and a postcode-to-state lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ers.Util;
using System.Diagnostics;

namespace Gpx
{
    public class GpxBase : IGpx
    {
        public const int NULL_ID = -1;

        #region Private Variables
        private string _machineName;
        private string _windowsUserName;
        #endregion Private Variables


        #region Constructors

        /// <summary>
        /// Field initializers, _traceSwitch among them, run before this body. That is why the
        /// TraceInfo calls here can use the switch even though it is declared further down.
        /// </summary>
        public GpxBase()
        {
            _machineName = Environment.MachineName;
            // The user name comes from Windows Forms SystemInformation, so this class depends on
            // System.Windows.Forms at run time.
            _windowsUserName = System.Windows.Forms.SystemInformation.UserName;

            TraceInfo("Machine Name: " + _machineName);
            TraceInfo("Windows User Name: " + _windowsUserName);
        }

        #endregion Constructors


        #region Methods to set and get key workstation identifiers

        public string MachineName { get { return _machineName; } }
        public string WindowsUserName { get { return _windowsUserName; } }

        #endregion Methods to set and get key workstation identifiers


        #region Maximum user message count

        /// <summary>
        /// Shared cache of user-facing messages. GetExtract copies what it holds into each extract,
        /// and MaxUserMessages can only write its CacheSize.
        /// </summary>
        protected GpxUserMessageCache _userMessages = new GpxUserMessageCache();
        public int MaxUserMessages { set { _userMessages.CacheSize = value; } }

        #endregion 


        #region Delayed Loading

        public virtual bool DelayedLoading { get; set; }

        #endregion


        #region Get User Messages

        public List<GpxUserMessage> GetUserMessages()
        {
            return _userMessages.getMessages();
        }

        #endregion


        #region Open/Close and IsOpen

        /// <summary>
        /// Joins the entries as key=value pairs separated by semicolons, in the dictionary's
        /// enumeration order, and passes the result to the string overload. For example, {Server:
        /// "a", Db: "b"} becomes "Server=a;Db=b". Values are appended as they stand. An empty
        /// dictionary gives an empty string, and a null dictionary throws at Keys.
        /// </summary>
        public virtual void Open(Dictionary<String, String> properties)
        {
            StringBuilder builder = new StringBuilder();
            foreach (String key in properties.Keys)
            {
                if (builder.Length > 0) builder.Append(";");
                builder.Append(key);
                builder.Append("=");
                builder.Append(properties[key]);
            }
            Open(builder.ToString());
        }


        /// <summary>
        /// Only traces here; sources that connect to something override this together with Close.
        /// </summary>
        public virtual void Open(String connectionString)
        {
            TraceInfo("Gpx: Open()");
        }


        public virtual void Close()
        {
            TraceInfo("Gpx: Close()");
        }

        #endregion


        #region Test Methods 

        /// <summary>
        /// Always false in the base class, so a plain GpxBase never reports itself as open.
        /// </summary>
        public virtual Boolean IsOpen { get { return false; } }

        #endregion



        #region Extract Data Methods

        public virtual String GetCurrentProviderId()
        {
            return null;
        }

        public virtual GpxProvider GetProviderDetails(string providerId)
        {
            // Throws instead of returning null. GetExtract calls this whatever the filter says, so
            // any source used for extracts has to override it.
            throw new InvalidOperationException("GetProviderDetails() is not implemented");
        }

        public virtual String GetCurrentPatientId()
        {
            return null;
        }

        /// <summary>
        /// True when the id is given and is the one GetCurrentPatientId reports.
        /// </summary>
        public virtual bool IsPatientOpen(string patientId)
        {
            return StringUtils.IsNotBlank(patientId) && patientId.Equals(GetCurrentPatientId());
        }

        public virtual GpxPatient GetPatientDetails(string patientId)
        {
            // Throws like GetProviderDetails, and GetExtract calls it unconditionally too.
            throw new InvalidOperationException("GetPatientDetails() is not implemented");
        }

        public virtual List<GpxAdverseReaction> GetAdverseReactions(string patientId, DateTime minEnteredDate)
        {
            // The default category getters return a fresh empty list. GetExtract passes each
            // result to AddRange, which throws ArgumentNullException on null, so an empty list is
            // how a source reports that it has nothing.
            return new List<GpxAdverseReaction>();
        }

        public virtual List<GpxDiagnosis> GetDiagnoses(String patientId, DateTime minEnteredDate)
        {
            return new List<GpxDiagnosis>();
        }

        public virtual List<GpxDocument> GetDocuments(string patientId, DateTime minEnteredDate)
        {
            return new List<GpxDocument>();
        }

        public virtual List<GpxImmunisation> GetImmunisations(string patientId, DateTime minEnteredDate)
        {
            return new List<GpxImmunisation>();
        }

        public virtual List<GpxMedication> GetMedications(String patientId, DateTime minEnteredDate)
        {
            return new List<GpxMedication>();
        }

        public virtual List<GpxObservation> GetObservations(String patientId, DateTime minEnteredDate)
        {
            return new List<GpxObservation>();
        }

        public virtual List<GpxPathologyReport> GetPathologyReports(string patientId, DateTime minEnteredDate)
        {
            return new List<GpxPathologyReport>();
        }

        public virtual List<GpxProcedure> GetProcedures(String patientId, DateTime minEnteredDate)
        {
            return new List<GpxProcedure>();
        }

        public virtual List<GpxProviderNotes> GetProviderNotes(string patientId, DateTime minEnteredDate)
        {
            return new List<GpxProviderNotes>();
        }

        #endregion Extract Data Methods



        #region Get Extract

        public GpxExtract GetExtract(String providerId, String patientId, GpxExtractFilter filter)
        {
            // The inner braces below only scope the cut-off dates and the per-category locals.
            var extract = new GpxExtract();
            {
                DateTime minEnteredDate = filter.MinEnteredDate;
                DateTime minEnteredDateForPathologyReports = filter.MinEnteredDate;
                // Both dates start at the filter's MinEnteredDate. With CurrentOnly, most categories
                // are limited to entries made from today onward instead.
                // Pathology goes back one month, so running on 15 March would include reports from
                // 15 February.
                if (filter.CurrentOnly)
                {
                    minEnteredDate = DateTime.Today;
                    minEnteredDateForPathologyReports = DateTime.Today.AddMonths(-1);
                }

                // Provider and patient are fetched before any category and regardless of the
                // filter's flags. A failure here aborts the extract before anything else is
                // fetched.
                extract.Provider = GetProviderDetails(providerId);
                extract.Patient = GetPatientDetails(patientId);

                if (filter.ExtractAdverseReactions)
                {
                    extract.AdverseReactions.AddRange(GetAdverseReactions(patientId, minEnteredDate));
                }
                if (filter.ExtractDiagnoses)
                {
                    extract.Diagnoses.AddRange(GetDiagnoses(patientId, minEnteredDate));
                }
                if (filter.ExtractDocuments)
                {
                    extract.Documents.AddRange(GetDocuments(patientId, minEnteredDate));
                }
                if (filter.ExtractImmunisations)
                {
                    extract.Immunisations.AddRange(GetImmunisations(patientId, minEnteredDate));
                }
                if (filter.ExtractMedications)
                {
                    List<GpxMedication> entries = GetMedications(patientId, minEnteredDate);
                    // Checks the medications from the cut-off first, and pulls medications at all
                    // only if there is at least one.
                    if (entries.Count > 0)
                    {
                        // When filtered by date, the full history is re-fetched. Everything still
                        // current is kept, even if it was entered before the cut-off; only
                        // non-current entries older than the cut-off are dropped.
                        if (minEnteredDate != DateTimeUtils.MIN_DATE)
                        {
                            entries = GetMedications(patientId, DateTimeUtils.MIN_DATE);
                            entries.RemoveAll(delegate(GpxMedication val)
                                {
                                    // Example with CurrentOnly set: a current medication entered
                                    // last year is kept, and a stopped one entered last year is
                                    // removed. A stopped one entered today is kept, because its
                                    // date is not earlier than midnight today.
                                    return val.Current == false && val.EnteredDate < minEnteredDate;
                                });
                        }
                        extract.Medications.AddRange(entries);
                    }
                }
                if (filter.ExtractObservations)
                {
                    extract.ObservationGroups.AddRange(GetObservations(patientId, minEnteredDate));
                }
                if (filter.ExtractPathologyReports)
                {
                    extract.PathologyReports.AddRange(GetPathologyReports(patientId, minEnteredDateForPathologyReports));
                }
                if (filter.ExtractProcedures)
                {
                    extract.Procedures.AddRange(GetProcedures(patientId, minEnteredDate));
                }
                if (filter.ExtractProviderNotes)
                {
                    extract.ProviderNotes.AddRange(GetProviderNotes(patientId, minEnteredDate));
                }
            }
            // Messages are read only after every category fetch has run. A null result is
            // tolerated and simply adds nothing.
            List<GpxUserMessage> messages = GetUserMessages();
            if (messages != null)
            {
                extract.UserMessages.AddRange(messages);
            }
            return extract;
        }

        #endregion Get Extract


        #region Get State for Postcode

        /// <summary>
        /// Maps an Australian postcode to its state by leading digits. The "26" test has to precede
        /// "2", otherwise ACT codes would return NSW. Codes starting with 8 or 9, and empty
        /// strings, return null.
        /// </summary>
        protected static string GetStateForPostcode(string postcode)
        {
            // Examples: "2600" gives ACT through the "26" test, "2000" gives NSW and "0870" gives
            // NT. The input is not trimmed, so " 3000" with a leading space returns null.
            if (postcode == null)
            {
                return null;
            }
            else if (postcode.StartsWith("0"))
            {
                return "NT";
            }
            else if (postcode.StartsWith("26"))
            {
                return "ACT";
            }
            else if (postcode.StartsWith("2"))
            {
                return "NSW";
            }
            else if (postcode.StartsWith("3"))
            {
                return "VIC";
            }
            else if (postcode.StartsWith("4"))
            {
                return "QLD";
            }
            else if (postcode.StartsWith("5"))
            {
                return "SA";
            }
            else if (postcode.StartsWith("6"))
            {
                return "WA";
            }
            else if (postcode.StartsWith("7"))
            {
                return "TAS";
            }
            else
            {
                return null;
            }
        }

        #endregion Get State for Postcode



        #region Trace Options

        /// <summary>
        /// One switch, named "Gpx", gates all four trace methods and TraceRow. Its level can be
        /// changed at run time through TraceLevel, or the whole switch replaced through
        /// GpxTraceSwitch. If GpxTraceSwitch is set to null, every trace call throws
        /// NullReferenceException.
        /// </summary>
        private TraceSwitch _traceSwitch = new TraceSwitch("Gpx", "GP Exchange API");

        public TraceLevel TraceLevel
        {
            get { return _traceSwitch.Level; }
            set { _traceSwitch.Level = value; }
        }
        public TraceSwitch GpxTraceSwitch
        {
            get { return _traceSwitch; }
            set { _traceSwitch = value; }
        }

        /// <summary>
        /// Verbose messages go out through Trace.TraceInformation, the same call TraceInfo uses, so
        /// the two differ only in the switch level that lets them through.
        /// </summary>
        public void TraceDebug(String message)
        {
            if (_traceSwitch.TraceVerbose)
            {
                // Each message is prefixed with the local DateTime.Now, formatted in the current
                // culture, followed by ": ".
                Trace.TraceInformation(DateTime.Now.ToString() + ": " + message);
            }
        }
        public void TraceInfo(String message)
        {
            if (_traceSwitch.TraceInfo)
            {
                Trace.TraceInformation(DateTime.Now.ToString() + ": " + message);
            }
        }
        public void TraceWarning(String message)
        {
            if (_traceSwitch.TraceWarning)
            {
                Trace.TraceWarning(DateTime.Now.ToString() + ": " + message);
            }
        }
        public void TraceError(String message)
        {
            if (_traceSwitch.TraceError)
            {
                Trace.TraceError(DateTime.Now.ToString() + ": " + message);
            }
        }

        #endregion Trace Options


        #region Data Reader Helpers

        /// <summary>
        /// Every reader looks the column up by name with GetOrdinal on each call, then tests
        /// IsDBNull at that ordinal before reading.
        /// </summary>
        protected bool IsNull(DbDataReader rdr, string colName)
        {
            return (rdr.IsDBNull(rdr.GetOrdinal(colName)));
        }
        protected bool IsNotNull(DbDataReader rdr, string colName)
        {
            return (!rdr.IsDBNull(rdr.GetOrdinal(colName)));
        }
        /// <summary>
        /// Trims the text and returns null for DBNull, so callers can tell a database null from
        /// blank text. For example, "  " comes back as "".
        /// </summary>
        protected string ReadString(DbDataReader rdr, string colName)
        {
            string result = null;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr[colOrd].ToString().Trim();
            }
            return result;
        }
        /// <summary>
        /// Blank covers both DBNull and text that trims to nothing, so NULL and "  " both yield
        /// defaultValue.
        /// </summary>
        protected string ReadString(DbDataReader rdr, string colName, string defaultValue)
        {
            string result = ReadString(rdr, colName);
            if (StringUtils.IsBlank(result))
            {
                result = defaultValue;
            }
            return result;
        }
        protected bool ReadBoolean(DbDataReader rdr, string colName)
        {
            bool result = false;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetBoolean(colOrd);
            }
            return result;
        }
        /// <summary>
        /// Reads through ReadString with an empty default, then matches "T" or "F" ignoring case,
        /// so " t " becomes true. NULL, blank text or any other text such as "Y" throws.
        /// </summary>
        protected bool ReadBooleanChar(DbDataReader rdr, string colName)
        {
            bool result;
            string s = ReadString(rdr, colName, "");
            if (StringUtils.IsNotBlank(s))
            {
                if ("T".Equals(s, StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                }
                else if ("F".Equals(s, StringComparison.OrdinalIgnoreCase))
                {
                    result = false;
                }
                else
                {
                    throw new Exception("ReadBooleanChar() Error parsing Boolean Value, expected 'T' or 'F', found: '" + s + "'");
                }
            }
            else
            {
                throw new Exception("ReadBooleanChar() Error parsing Boolean Value, expected 'T' or 'F', found blank value");
            }
            return result;
        }
        /// <summary>
        /// Swallows every exception from the strict overload, including one from a bad column name,
        /// and returns defaultValue. For example, "Y" yields defaultValue.
        /// </summary>
        protected bool ReadBooleanChar(DbDataReader rdr, string colName, bool defaultValue)
        {
            bool result = defaultValue;
            try
            {
                result = ReadBooleanChar(rdr, colName);
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// The numeric readers return 0 for DBNull, so callers cannot tell zero from NULL.
        /// ReadNullableInt keeps the two apart by returning null instead.
        /// </summary>
        protected byte ReadByte(DbDataReader rdr, string colName)
        {
            byte result = 0;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetByte(colOrd);
            }
            return result;
        }
        protected Int16 ReadShort(DbDataReader rdr, string colName)
        {
            Int16 result = 0;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetInt16(colOrd);
            }
            return result;
        }
        protected int ReadInt(DbDataReader rdr, string colName)
        {
            int result = 0;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetInt32(colOrd);
            }
            return result;
        }
        protected int? ReadNullableInt(DbDataReader rdr, string colName)
        {
            int? result = null;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetInt32(colOrd);
            }
            return result;
        }
        protected long ReadLong(DbDataReader rdr, string colName)
        {
            long result = 0;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetInt64(colOrd);
            }
            return result;
        }
        protected DateTime ReadDateTime(DbDataReader rdr, string colName)
        {
            // With no default given, DBNull yields DateTime.MinValue.
            return ReadDateTime(rdr, colName, DateTime.MinValue);
        }
        protected DateTime ReadDateTime(DbDataReader rdr, string colName, DateTime defaultValue)
        {
            DateTime result = defaultValue;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetDateTime(colOrd);
            }
            return result;
        }
        /// <summary>
        /// A caller passing a null literal as the default gets this overload, since null cannot
        /// convert to DateTime.
        /// </summary>
        protected DateTime? ReadDateTime(DbDataReader rdr, string colName, DateTime? defaultValue)
        {
            DateTime? result = defaultValue;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = rdr.GetDateTime(colOrd);
            }
            return result;
        }
        /// <summary>
        /// Casts the raw value to byte[], so the column has to hold binary data; DBNull yields
        /// null.
        /// </summary>
        protected byte[] ReadBytes(DbDataReader rdr, string colName)
        {
            byte[] result = null;
            int colOrd = rdr.GetOrdinal(colName);
            if (!rdr.IsDBNull(colOrd))
            {
                result = (byte[])rdr[colOrd];
            }
            return result;
        }

        public void TraceRow(string message, DbDataReader rdr)
        {
            // Checking the level here skips building the row text when verbose tracing is off.
            // FormatRow reads every column, so that text is not cheap to build.
            if (_traceSwitch.TraceVerbose)
            {
                TraceDebug(FormatRow(message, rdr));
            }
        }

        /// <summary>
        /// Produces text such as "msg [ Id=1, Name=x ]". With a null message the output starts at
        /// "[ ", and a row with no fields gives "[  ]".
        /// </summary>
        public static string FormatRow(string message, DbDataReader rdr)
        {
            StringBuilder sb = new StringBuilder();
            if (message != null)
            {
                sb.Append(message).Append(" ");
            }

            sb.Append("[ ");
            for (int i = 0; i < rdr.FieldCount; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }

                // Look to see if the value fetch triggers an error
                object val = rdr.GetValue(i);

                sb.Append(rdr.GetName(i)).Append("=").Append(rdr.GetValue(i));
            }
            sb.Append(" ]");
            return sb.ToString();
        }


        #endregion Data Reader Helpers


        #region Attachment Content 

        /// <summary>
        /// Returns an empty list by default; sources that hold attachment content override it.
        /// </summary>
        public virtual List<GpxDocument> GetDocumentContent(GpxDocument document)
        {
            return new List<GpxDocument>();
        }

        #endregion
    }
}
