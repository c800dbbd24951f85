/*
 * Holds a provider's identifiers, name and contact details, serialized as a provider element in
 * the gpx namespace with elements ordered 1 to 9. Text properties trim on set, ProviderId and
 * FullName are kept out of XML, and Address is created on first read. FullName composes Title,
 * GivenNames and Surname when read. When written, it splits a name into given names and surname,
 * or clears all three name parts on blank input.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Ers.Util;

namespace Gpx
{
	#region GpxProvider
	[XmlType ( Namespace = "http://www.brarono.com.au/gpx" )]
	[XmlRoot ( "provider", Namespace = "http://www.brarono.com.au/gpx" )]
	public class GpxProvider
	{
		private string _providerId;
		private string _providerNumber;
		private string _prescriberNumber;
		private string _title;
		private string _givenNames;
		private string _surname;
		private string _email;
		private string _workPhone;
		private string _fax;
		private GpxAddress _address;
		
		#region Provider Id
		[XmlIgnore()]
		public string ProviderId
		{
			get { return _providerId; }
			set { _providerId = StringUtils.Trim(value); }
		}			
		#endregion

		#region Provider Number
		[XmlElement ( "provider_number", Order=1 )]
		public string ProviderNumber
		{
      get { return _providerNumber; }
      set { _providerNumber = StringUtils.Trim(value); }
		}
		#endregion

		#region Prescriber Number
		[XmlElement ( "prescriber_number", Order=2 )]
		public string PrescriberNumber
		{
			get { return _prescriberNumber; }
			set { _prescriberNumber = StringUtils.Trim(value); }
		}
		#endregion

		#region Title
		[XmlElement ( "title", Order=3 )]
		public string Title
		{
			get { return _title; }
			set { _title = StringUtils.Trim ( value ); }
		}
		#endregion

		#region Given Names
		[XmlElement ( "given_names", Order=4 )]
		public string GivenNames
		{
      get { return _givenNames; }
      set { _givenNames = StringUtils.Trim(value); }
		}
		#endregion

		#region Surname
		[XmlElement ( "surname", Order=5 )]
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
				if ( StringUtils.IsNotBlank ( Title ) )
					return Title + " " + GivenNames + " " + Surname;

				return GivenNames + " " + Surname;
			}
			set
			{
				if (StringUtils.IsNotBlank(value))
				{
					// Splitting on single spaces with empty entries removed means runs of spaces
					// do not create empty name parts.
					string[] fullname = value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

					// "Mary Jane Smith" gives Surname "Smith" and GivenNames "Mary Jane"; a single
					// word "Smith" gives GivenNames "" because joining zero parts yields an empty
					// string. Title is left unchanged on this path, so "Dr Ann Lee" puts "Dr Ann"
					// into GivenNames.
					if (fullname.Length > 0)
					{
						Surname = fullname[fullname.Length-1];
						GivenNames = string.Join(" ", fullname, 0, fullname.Length-1);
					}
				}
				else
				{
					// Blank or null input clears Title too, even though the non-blank path never
					// touches it.
					Title = null;
					GivenNames = null;
					Surname = null;
				}
			}
		}
		#endregion

		#region Email
		[XmlElement ( "email", Order=6 )]
		public string Email
		{
      get { return _email; }
      set { _email = StringUtils.Trim(value); }
		}
		#endregion
		
		#region Work Phone
		[XmlElement ( "work_phone", Order=7 )]
		public string WorkPhone
		{
      get { return _workPhone; }
      set { _workPhone = StringUtils.Trim(value); }
		}
		#endregion

		#region Fax
		[XmlElement ( "fax", Order=8 )]
		public string Fax
		{
      get { return _fax; }
      set { _fax = StringUtils.Trim(value); }
		}
		#endregion

		#region Address
		[XmlElement ( "address", Order=9 )]
		public GpxAddress Address
		{
			// Created on first read so callers get an instance; the setter lets the serializer
			// read it back.
			get
			{
				if (_address == null)
					_address = new GpxAddress();
				
				return _address;
			}
			// The setter lets the serializer and callers replace the address, including with null,
			// which the next read turns back into a new empty address.
			set { _address = value; }
		}
		#endregion

		#region Debug
		public override string ToString ()
		{
			// Reading Address here creates an empty address on a provider that had none.
			return ( new TraceObject ( "Provider" )
				.Append ( ProviderId, "ProviderId" )
				.Append ( ProviderNumber, "ProviderNumber" )
				.Append ( PrescriberNumber, "PrescriberNumber" )
				.Append ( Title, "Title" )
				.Append ( GivenNames, "GivenNames" )
				.Append ( Surname, "Surname" )
				.Append ( Email, "Email" )
				.Append ( WorkPhone, "WorkPhone" )
				.Append ( Fax, "Fax" )
				.Append ( Address, "Address" )
				).ToString ();
		}
		#endregion
		
	}
	#endregion

}
