/*
 * Lists gender values for XML serialization, each written as text equal to its member name;
 * GpxPatient defaults to NotStated.
 */
using System.Xml.Serialization;

namespace Gpx
{
	#region GpxGenderCode
	[XmlType ( AnonymousType=true )]
	public enum GpxGenderCode
	{
		[XmlEnum ( "Male" )]
		Male,

		[XmlEnum ( "Female" )]
		Female,

		[XmlEnum ( "NotStated" )]
		NotStated,

		[XmlEnum ( "Indeterminate" )]
		Indeterminate
    }
	#endregion
}
