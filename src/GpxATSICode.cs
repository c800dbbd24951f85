/*
 * Enumerates a coded Aboriginal and Torres Strait Islander status; each named member carries a
 * one-letter StringValue code, while Undefined, the zero value, carries none.
 */
using Ers.Util;

namespace Gpx
{
	#region GpxATSICode
	public enum GpxATSICode
	{
		Undefined = 0,

		[StringValue("A")]
		AboriginalButNotTorresStraitIslanderOrigin,

		[StringValue("T")]
		TorresStraitIslanderButNotAboriginalOrigin,

		[StringValue("B")]
		BothAboriginalAndTorresStraitIslanderOrigin,

		[StringValue("N")]
		NeitherAboriginalNorTorresStraitIslanderOrigin,

		[StringValue("D")]
		NotStatedOrInadequatelyDescribed
	}
	#endregion
}
