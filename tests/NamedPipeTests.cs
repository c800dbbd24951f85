/*
 * Checks that the named-pipe receiver switches on and off, and that text pushed into
 * GpxNamedPipeService reaches DataReady subscribers or the receiver's Data delegate.
 */
using System.Collections.Generic;
using Xunit;

namespace Gpx.Tests
{
    public class NamedPipeTests
    {
        [Fact]
        public void ReceiverOpensAndCloses()
        {
            using (GpxNamedPipeReceiver receiver = new GpxNamedPipeReceiver("GpxTests"))
            {
                // The receiver's error goes into the failure message, so a failed start shows its
                // cause.
                Assert.True(receiver.ServiceOn(), "" + receiver.error);
                Assert.True(receiver.IsServiceOn);
                receiver.ServiceOff();
                Assert.False(receiver.IsServiceOn);
            }
        }

        [Fact]
        public void PipeInHandsTheTextToDataReady()
        {
            List<string> received = new List<string>();
            GpxNamedPipeService service = new GpxNamedPipeService();
            // Text sent before any handler subscribes is not delivered later.
            service.PipeIn("dropped");
            service.DataReady += received.Add;
            service.PipeIn("patient 42");
            Assert.Equal(new[] { "patient 42" }, received);

            GpxNamedPipeReceiver receiver = new GpxNamedPipeReceiver();
            receiver.Data = received.Add;
            receiver.Data("via receiver");
            Assert.Equal("via receiver", received[1]);
        }

        // GpxNamedPipeSender.SendMessage is not tested: Mono's WCF cannot create the named-pipe
        // client channel, so the send path cannot run here.
    }
}
