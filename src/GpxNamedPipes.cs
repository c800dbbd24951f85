/*
 * Passes text to a listener on the same machine over WCF named pipes. A receiver hosts one shared
 * service object at the base pipe address plus its pipe name. A sender opens a channel to that
 * same address and calls PipeIn, and the service hands the text to the handlers attached to
 * DataReady. ServiceOn must have succeeded before a send can reach the pipe.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ers.Util;

namespace Gpx {
	/// <summary>
	/// Single is needed because the host is given a ready-made service object rather than a type.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)] //only allow for one instance of the listener at a time
	public class GpxNamedPipeService : IGpxNamedPipeService {
		public delegate void DataIsReady(string hotData);
		public DataIsReady DataReady;
		public static string URI = "net.pipe://localhost/pipe";
		public void PipeIn(string data) {//can be called by the client
			// With no handler attached, the message is dropped without notice.
			if (null != DataReady)
			{
				DataReady(data);
			}
		}
	}
	public class GpxNamedPipeReceiver : IDisposable{
		public const string DEFAULT_PIPE_NAME = "Gpx";
		private GpxNamedPipeService service = new GpxNamedPipeService();
		private String pipeName = String.Empty;
		private bool operational;
		private ServiceHost host;
		public Exception error;
		public GpxNamedPipeReceiver()
			: this(DEFAULT_PIPE_NAME)
		{
		}

		public GpxNamedPipeReceiver(string pipeName)
		{
			this.pipeName = pipeName;
		}
		public bool ServiceOn() {
			try {
				// Closing any earlier host first lets ServiceOn be called again to restart. A
				// failure leaves the exception in error and returns false.
				ServiceOff();
				host = new ServiceHost(service, new Uri(GpxNamedPipeService.URI));
				host.AddServiceEndpoint(typeof(IGpxNamedPipeService), new NetNamedPipeBinding(), this.pipeName);
				host.Open();
				operational = true;
			}
			catch (Exception e) {
				this.error = e;
				operational = false;
			}
			return operational;
		}
		public void ServiceOff() {
			// A faulted host is aborted because closing it would throw; a host that is already
			// closed is left alone.
			if (this.host != null && host.State == CommunicationState.Faulted)
				this.host.Abort();
			else if (this.host != null && host.State != CommunicationState.Closed)
				this.host.Close();
			this.operational = false;
		}
		public bool IsServiceOn {
			get {
				return this.operational;
			}
		}
		public GpxNamedPipeService.DataIsReady Data {
			get {
				return service.DataReady;
			}
			set {
				// Adds to the handlers rather than replacing them, so assigning the same handler
				// twice runs it twice for each message.
				service.DataReady += value;
			}
		}
		public String CurrentPipeName {
			get {
				return this.pipeName;
			}
		}
		#region IDisposable Members

		public void Dispose() {
			// After this the service reference is null, so a later ServiceOn cannot build its host
			// and returns false.
			ServiceOff();
			if (service != null)
				service = null;
		}

		#endregion
	}
	public class GpxNamedPipeSender {
		public static void SendMessage(string message) {
			SendMessage(message, GpxNamedPipeReceiver.DEFAULT_PIPE_NAME);
		}
		/// <summary>
		/// Sends one message to the receiver listening on the given pipe name; throws if no
		/// receiver is listening. The channel is closed after sending, or aborted when sending fails.
		/// </summary>
		public static void SendMessage(String message, String PipeName) {
			EndpointAddress endpointAddress =
				new EndpointAddress(string.Format("{0}/{1}", GpxNamedPipeService.URI, PipeName));

			IGpxNamedPipeService proxy =
				ChannelFactory<IGpxNamedPipeService>.CreateChannel(new NetNamedPipeBinding(), endpointAddress);
			try {
				proxy.PipeIn(message);
				((IClientChannel)proxy).Close();
			}
			catch {
				((IClientChannel)proxy).Abort();
				throw;
			}
		}
	}
}
