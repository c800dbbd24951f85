/*
 * Holds patient demographics and contact details, serialized as a patient element in the gpx
 * namespace. Text properties trim on set, while PatientId and FullName are kept out of XML;
 * FullName is composed from Title, GivenNames and Surname on each read. IsAtsi is derived: while
 * AtsiStatus is Undefined it returns the stored flag, otherwise it follows the status code.
 * Address is created on first read, and the date-of-birth and gender fields, declared at the end
 * of the class, start as null and NotStated.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Ers.Util;

namespace Gpx
{
	#region GpxPatient
	[XmlRoot ( "patient", Namespace = "http://www.brarono.com.au/gpx" )]
	[XmlType ( Namespace = "http://www.brarono.com.au/gpx" )]
	public class GpxPatient
	{
		private string _patientId;
		private string _title;
		private string _givenNames;
		private string _surname;
		private bool _isAtsi;
		private GpxATSICode _atsiStatus;
		private string _email;
		private string _homePhone;
		private string _workPhone;
		private string _mobilePhone;
		private GpxAddress _address;

		#region Patient Id
		[XmlIgnore()]
		public string PatientId
		{
			get { return _patientId; }
			set { _patientId = StringUtils.Trim(value); }
		}
		#endregion

		#region Title
		[XmlElement ( "title", Order=1 )]
		public string Title
		{
			get { return _title; }
			set { _title = StringUtils.Trim(value); }
		}
		#endregion

		#region Given Names
		[XmlElement ( "given_names", Order=2 )]
		public string GivenNames
		{
			get { return _givenNames; }
			set { _givenNames = StringUtils.Trim(value); }
		}
		#endregion

		#region Surname
		[XmlElement ( "surname", Order=3 )]
		public string Surname
		{
			get { return _surname; }
			set { _surname = StringUtils.Trim(value); }
		}
		#endregion

		#region Full Name
		[XmlIgnore()]
		public string FullName
		{
			get
			{
				// With Title "Dr", GivenNames "Ann" and Surname "Lee" the result is "Dr Ann Lee";
				// with a blank title it is "Ann Lee", and null parts concatenate as empty text, so
				// null GivenNames gives " Lee".
				if ( StringUtils.IsNotBlank ( Title ) )
					return Title + " " + GivenNames + " " + Surname;

				return GivenNames + " " + Surname;
			}
		}
		#endregion

		#region Date of Birth
		[XmlElement ( "date_of_birth", Order=4 )]
		public DateTime? DateOfBirth
		{
			get	{	return _dateOfBirth; }
			set	{	_dateOfBirth = value; }
		}
		#endregion

		#region Gender
		[XmlElement ( "gender", Order=5 )]
		public GpxGenderCode Gender
		{
			get	{	return _gender; }
			set	{	_gender = value; }
		}
		#endregion

		#region Atsi
		[XmlElement ( "atsi", Order=6 )]
		public bool IsAtsi
		{
			get
			{
				// A code other than Undefined overrides the stored flag: A, T or B yields true,
				// while Neither or NotStated yields false even if IsAtsi was set to true.
				if ( GpxATSICode.Undefined.Equals ( _atsiStatus ) )
					return _isAtsi;
				else
					return GpxATSICode.AboriginalButNotTorresStraitIslanderOrigin.Equals(_atsiStatus)
						|| GpxATSICode.TorresStraitIslanderButNotAboriginalOrigin.Equals(_atsiStatus)
						|| GpxATSICode.BothAboriginalAndTorresStraitIslanderOrigin.Equals(_atsiStatus);
			}
			set
			{	
				// The stored flag only affects the getter while AtsiStatus is Undefined;
				// serialization writes the derived getter value and deserialization reads into
				// this flag.
				_isAtsi = value;	
			}
		}
		#endregion

		#region Atsi Status
		/// <summary>
		/// Order 12 puts atsi_status after address in the XML, even though the property is declared
		/// between atsi and email.
		/// </summary>
		[XmlElement ( "atsi_status", Order=12 )]
		public GpxATSICode AtsiStatus
		{
			get	{	return _atsiStatus; }
			set	{	_atsiStatus = value; }
		}
		#endregion

		#region Email
		[XmlElement ( "email", Order=7 )]
		public string Email
		{
			get { return _email; }
			set { _email = StringUtils.Trim(value); }
		}
		#endregion
		
		#region Home Phone
		[XmlElement ( "home_phone", Order=8 )]
		public string HomePhone
		{
      get { return _homePhone; }
      set { _homePhone = StringUtils.Trim(value); }
		}
		#endregion

		#region Work Phone
		[XmlElement ( "work_phone", Order=9 )]
		public string WorkPhone
		{
			get { return _workPhone; }
			set { _workPhone = StringUtils.Trim(value); }
		}
		#endregion

		#region Mobile Phone
		[XmlElement ( "mobile_phone", Order=10 )]
		public string MobilePhone
		{
			get { return _mobilePhone; }
			set { _mobilePhone = StringUtils.Trim(value); }
		}
		#endregion

		#region Address
		/// <summary>
		/// Created on first read so callers and the serializer always get an instance; the setter
		/// lets the serializer read it back.
		/// </summary>
		[XmlElement ( "address", Order=11 )]
		public GpxAddress Address
		{
			get
			{
				// Creating the address here means a read never returns null, including reads made
				// by ToString and the serializer.
				if (_address == null)
					_address = new GpxAddress();
				
				return _address;
			}
			set { _address = value; }
		}
		#endregion

		#region Debug
		public override string ToString ()
		{
			// Reading Address here creates an empty address on a patient that had none.
			return ( new TraceObject ( "Patient" )
				.Append ( PatientId, "PatientId" )
				.Append ( GivenNames, "GivenNames" )
				.Append ( Surname, "Surname" )
				.Append ( DateOfBirth, "DateOfBirth" )
				.Append ( Gender, "Gender" )
				.Append ( IsAtsi, "IsAtsi" )
				.Append ( Email, "Email" )
				.Append ( HomePhone, "HomePhone" )
				.Append ( WorkPhone, "WorkPhone" )
				.Append ( MobilePhone, "MobilePhone" )
				.Append ( Address, "Address" )
				).ToString ();
		}
		#endregion

		/// <summary>
		/// Field initializers run at construction wherever they are declared, so both defaults are
		/// in place before any property is read.
		/// </summary>
		private DateTime? _dateOfBirth = null;
		private GpxGenderCode _gender = GpxGenderCode.NotStated;
		
	}
	#endregion

}
