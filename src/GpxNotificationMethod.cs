/*
 * Names two notification methods, NamedPipe and Poll, with implicit values 0 and 1.
 */
namespace Gpx
{
	#region GpxNotificationMethod
	public enum GpxNotificationMethod
	{
		NamedPipe,
		Poll
	}
	#endregion
}
